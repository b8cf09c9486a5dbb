using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses {
	#region TimeSchedule
	/// <summary>
	/// Contains the periods of time that allow a vehicle to be serviced.
	/// </summary>
    [Serializable()]
    public class TimeSchedule :List<TimeSchedulePeriod> , ISerializable{
		public List<TimeSchedulePeriod> Periods = new List<TimeSchedulePeriod>(1);
		private short method = 1;
		public List<double[]> method2DataPerPeriod;
		public bool Enabled;
		double chansToCancelTurn = 0.0;
        private bool useDataPerPeriod = false;

        #region Constructor
		public TimeSchedule() {
		}

		#region Serialization routines
		protected TimeSchedule(SerializationInfo info, StreamingContext context) {

		}

		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			// Version 3
			info.AddValue("tsVersion", (int) 3);
			info.AddValue("tsEnable", Enabled);
			info.AddValue("tsTimes", Periods);
			info.AddValue("tsChans", chansToCancelTurn);
			info.AddValue("tsMethod", Method);
			info.AddValue("tsDataPerPeriod", useDataPerPeriod);
			info.AddValue("tsMeth2Temp", method2DataPerPeriod);
		}
        #endregion
        #endregion

        #region Other methods
        /// <summary>
		/// Clears all content from this schedule.
		/// </summary>
		new public void Clear() {
			base.Clear();
			Periods.Clear();
		}

		/// <summary>
		/// Gets all periods.
		/// </summary>
		/// <returns>The list of all periods.</returns>
		public List<TimeSchedulePeriod> GetAllPeriods() {
			return Periods;
        }
        #endregion

        #region List and indexer
        new public TimeSchedulePeriod this[int index] {
			get { return Periods[index]; }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Attribute for the whole time schedule: Number of chans (infinite wheel backing space) to cancel the turn in
        /// </summary>
        public double ChansToCancelTurn {
			get {
				return chansToCancelTurn;
			}
			set {
				chansToCancelTurn = value;
			}
		}

        /// <summary>
        /// Attribute for the whole time schedule: Gets or sets the method usage. Values from 1 to 3 are accepted, others are ignored.
        /// </summary>
        /// <value>The method.</value>
		public short Method {
			get { return method; }
			set {
				if(value != method && value >= 1 && value <= 3) {
					method = value;
					try {
						if(value == 1) {
							for(int i = 0; i < Periods.Count; i++) Periods[i].SetMethod2Use(true);
						}
						else {
							for(int i = 0; i < Periods.Count; i++) Periods[i].SetMethod2Use(false);
						}
					}
					catch { }
				}
			}
		}

        /// <summary>
        /// Attribute for the whole time schedule: Gets or sets a value indicating whether data per time period (method 2) is used.
        /// </summary>
        /// <value><c>true</c> if [use data per period]; otherwise, <c>false</c>.</value>
        public bool UseDataPerPeriod {
            get { return useDataPerPeriod; }
            set { 
                if(useDataPerPeriod != value) {
                    useDataPerPeriod = value;
                }
            }
        }

        /// <summary>
        /// Attribute for the whole time schedule: Gets the number of periods in this schedule.
        /// </summary>
        /// <value>The number of periods.</value>
        public int NumberOfPeriods {
            get { return Periods.Count; }
        }
        #endregion
    }
	#endregion

	#region TimeSchedulePeriod
	/// <summary>
	/// A specific period of time that allows servicing.
	/// </summary>
    [Serializable()]
    public class TimeSchedulePeriod : ISerializable{
		public bool AlwaysRun = true;

		public DateTime StartDate = DateTime.Now;
		public DateTime EndDate = DateTime.Now;
		private List<AllowedTimeStruct> DayAndTimeInformation;
		public List<double[]> Method2IntervalData;

		public double Value;

        #region Constructor
		public TimeSchedulePeriod(bool method1) {
			this.SetMethod2Use(method1);
		}

        #region Serialization routines
        protected TimeSchedulePeriod(SerializationInfo info, StreamingContext context) {
			AlwaysRun = info.GetBoolean("tspAlways");
			throw new Exception("Not yet implemented!");
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			info.AddValue("tspAlways", AlwaysRun);
			info.AddValue("tspTimes", DayAndTimeInformation);
			info.AddValue("tspStart", StartDate);
			info.AddValue("tspEnd", EndDate);
			info.AddValue("tspVal", Value);
			info.AddValue("tspMeth2", Method2IntervalData);
		}
        #endregion
        #endregion

		#region Methods
		/// <summary>
		/// Adds the specified time to this schedule.
		/// </summary>
		/// <param name="day">The day to add.</param>
		/// <param name="timeInDay">The time in seconds since 00:00:00 on the day.</param>
		public void Add(DayOfWeek day, double timeInDay) {
			if(timeInDay < 0.0 || timeInDay >= 24.0 * 3600.0) throw new Exception("TimeSchedule: Time must be within one day!");
			if(DayAndTimeInformation == null) DayAndTimeInformation = new List<AllowedTimeStruct>(2);

			int i;
			for(i = 0; i < DayAndTimeInformation.Count; i++) {
				AllowedTimeStruct at = DayAndTimeInformation[i];
				if(at.Day == day && at.TimeInDay > timeInDay) {
					DayAndTimeInformation.Insert(i, new AllowedTimeStruct(day, timeInDay));
					break;
				}

				if(at.Day > day) {
					DayAndTimeInformation.Insert(i, new AllowedTimeStruct(day, timeInDay));
					break;
				}
			}
			if(i >= DayAndTimeInformation.Count) DayAndTimeInformation.Add(new AllowedTimeStruct(day, timeInDay));
		}

		/// <summary>
		/// Clears all time information from this instance.
		/// </summary>
		public void Clear() {
			if(DayAndTimeInformation != null) DayAndTimeInformation.Clear();
		}

		/// <summary>
		/// Gets all servicing times for this schedule.
		/// </summary>
		/// <returns>A list containing all servicing times.</returns>
		public List<AllowedTimeStruct> GetAllTimes() {
			return DayAndTimeInformation;
		}

		/// <summary>
		/// Determines whether this instance's time span is valid at the specified date.
		/// </summary>
		/// <param name="date">The date to check.</param>
		/// <returns>
		/// 	<c>true</c> if this instance is valid at the specified date; otherwise, <c>false</c>.
		/// </returns>
		public bool IsActive(DateTime date) {
			if(AlwaysRun) return true;
			DateTime start = new DateTime(date.Year, StartDate.Month, StartDate.Day);
			if(start > date) start = start.AddMonths(-12);
			
			DateTime end = new DateTime(start.Year, EndDate.Month, EndDate.Day);
			if(end < start) end = end.AddMonths(12);
			end = end.AddDays(1);

			if(date >= start && date < end) return true;
			return false;
		}

		/// <summary>
		/// Determines whether this instance's time span conatins the specified day.
		/// </summary>
		/// <param name="day">The day to check.</param>
		/// <returns>
		/// 	<c>true</c> if this instance contains the specified day; otherwise, <c>false</c>.
		/// </returns>
		public bool ContainsDay(DayOfWeek day) {
			DateTime start = new DateTime(this.StartDate.Year, EndDate.Month, EndDate.Day);
			if(start < this.StartDate) start = start.AddMonths(12);

			DateTime cmprDate = StartDate;
			while(cmprDate <= start) {
                if (cmprDate.DayOfWeek == day) break;
				cmprDate = cmprDate.AddDays(1);
			}

			if(cmprDate <= start) return true;
			return false;
		}

		#endregion

		public void SetMethod2Use(bool method1) {
			if(!method1) {
				if(Method2IntervalData == null) {
					Method2IntervalData = new List<double[]>(1);
					Method2IntervalData.Add(new double[4]);
				}
				return;
			}

			if(DayAndTimeInformation == null) {
				DayAndTimeInformation = new List<AllowedTimeStruct>(2);
			}

			if(this.DayAndTimeInformation.Count == 0) {
				DayAndTimeInformation.Add(new AllowedTimeStruct(DateTime.Today.DayOfWeek, 12 * 3600));
			}

		}

        public void ClearMethodData() {
            if(DayAndTimeInformation != null) DayAndTimeInformation.Clear();
            Method2IntervalData = null;
        }

        /// <summary>
        /// Adds the new intervals for method 2.
        /// </summary>
        /// <returns>The list of intervals with all entries (also the new one).</returns>
        public List<double[]> AddNewMethod2() {
            if (Method2IntervalData == null) { 
                Method2IntervalData = new List<double[]>(1);
                Method2IntervalData.Add(new double[4]);
            } else {
                Method2IntervalData.Add(new double[4]);
            }

            return Method2IntervalData;
        }
    }

	#endregion

	#region AllowedTimeStruct
	[Serializable()]
	public struct AllowedTimeStruct {
		public DayOfWeek Day;
		public double TimeInDay;

		public AllowedTimeStruct(DayOfWeek day, double time) {
			this.Day = day;
			this.TimeInDay = time;
		}
	}

	#endregion
}
