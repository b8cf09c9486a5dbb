/*
 * Appointment describes a scheduled occurrence with a start time, an optional end time, a repeat
 * frequency and a duration, and AppointmentList is a plain list of them. It serializes itself
 * through ISerializable: GetObjectData always writes layout version 2 under short string keys, and
 * the protected constructor reads the version first and picks a matching branch. That lets streams
 * written in the older version 1 layout still load, with their values converted to the current
 * field types. The keys and value types written must stay in step with the case 2 branch.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization;
using System.Net.Sockets;


#region Schedule classes

namespace SyvoLia.Baseclasses 
{
    /// <summary>
    /// Appontment
    /// </summary>
    [Serializable]
    public class AppointmentList : List<Appointment> 
    {


    }

	
	/// <summary>
	/// ID is not part of the serialized state, so an appointment rebuilt by deserialization keeps
	/// the default ID of zero.
	/// </summary>
	[Serializable]
	public class Appointment : ISerializable
    {
        #region Enums
        /// <summary>
        /// Unit of the duration
        /// </summary>
        public enum DurationEnum
        {
            Second = 0,
            Hour = 1,
            Day = 2,
            Week = 3,
            Month = 4,
            Year = 5,
        }

        /// <summary>
        /// Unit of the repeat frequency
        /// </summary>
        public enum FrequenceEnum
        {
            Minutely = 0,
            Hourly = 1,
            Daily = 2,
            Weekly = 3,
            Monthly = 4,
            Yearly = 5,
        }

        /// <summary>
        /// Week in the month the appointment occurs
        /// </summary>
        public enum WeekOfMonth
        {
            None = 0,
            First = 1,
            Second = 2,
            Third = 3,
            Fourth = 4,
            Last = 5,
        }
        #endregion

        #region Fields
        public int ID;
        public string Description;
        public DateTime Starttime;
        public DateTime Endtime;
        public bool EndtimeSpecified;
        public object UserData;
        public List<DayOfWeek> DaysOfWeekOccurance;
        public WeekOfMonth WeekOfMonthOccurance;
        public int Month;
        public short MaxRepeat = 1;
        public FrequenceEnum FrequenceIntervalUnit = FrequenceEnum.Monthly;
        public int FrequencyInterval = 1;
        public DurationEnum DurationUnit = DurationEnum.Day;
        public double Duration = 1d;
        #endregion

		#region Constructors
		/// <summary>
		/// Constructs the Occurrence Item without a repeat. All constructors must
        /// have the start time.
		/// </summary>
        /// <param name="id">Unique id for this appointment. If -1 id will be generated</param>
		/// <param name="startTime">Start time of the appointment</param>
		public Appointment(int id, DateTime startTime, DurationEnum durationUnit, int duration) 
        {
            // Any negative id, such as -1, draws a new value from UniqueID.GetID(); zero and
            // positive ids are kept as given.
            if (id < 0)
                ID = UniqueID.GetID();
            else
                ID = id;
			
			Starttime = startTime;

            this.DurationUnit = durationUnit;
            // The integer duration is widened into the double field, so a duration of 3 is stored
            // as 3.0.
            this.Duration = duration;
		}

        //Constructors for complate serialization state only used when used in simulation
        
        /// <summary>
        /// Serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Version written first so the deserializing constructor can choose its branch; if
            // keys or value types change, raise this number and add a new case there.
            info.AddValue("apVer", 2);
            
            info.AddValue("apDe", Description);
            info.AddValue("apST", Starttime);
            info.AddValue("apET", Endtime);
            info.AddValue("apETS", EndtimeSpecified);           
            
            // MaxRepeat is a short and is read back with GetInt16, so its type must not change
            // without a new version.
            info.AddValue("apMR", MaxRepeat);
            info.AddValue("apFIU", FrequenceIntervalUnit);
            info.AddValue("apFI", FrequencyInterval);
            info.AddValue("apDU", DurationUnit);
            info.AddValue("apD", Duration);
            info.AddValue("apUD", UserData);

            info.AddValue("apDOWO", DaysOfWeekOccurance);
            info.AddValue("apWOMO", WeekOfMonthOccurance);
            info.AddValue("apM", Month);
        }

        /// <summary>
        /// Field initializers run before this body, so a stream with a version other than 1 or 2
        /// yields an appointment with MaxRepeat 1, Monthly frequency, interval 1, Day duration unit
        /// and duration 1.0.
        /// </summary>
        protected Appointment(SerializationInfo info, StreamingContext context)
        {
            int ver = info.GetInt32("apVer");
            ReportLengthEnum rle;
            switch (ver)
            {

                case 1:
                    Description = info.GetString("apDe");

                    this.Starttime = info.GetDateTime("apST");
                    this.Endtime = info.GetDateTime("apET");
                    this.EndtimeSpecified = info.GetBoolean("apETS");

                    this.MaxRepeat = info.GetInt16("apMR");
                    // Version 1 stored the frequency unit as a ReportLengthEnum; for example
                    // OneWeek becomes Weekly, and both OneMonth and ThreeMonth become Monthly. Any
                    // other value leaves the initializer's Monthly in place.
                    rle = (ReportLengthEnum)info.GetValue("apFIU", typeof(ReportLengthEnum));
                    switch (rle)
                    {
                        case ReportLengthEnum.OneDay:
                            this.FrequenceIntervalUnit = FrequenceEnum.Daily;
                            break;
                        case ReportLengthEnum.OneMonth:
                            this.FrequenceIntervalUnit = FrequenceEnum.Monthly;
                            break;
                        case ReportLengthEnum.OneWeek:
                            this.FrequenceIntervalUnit = FrequenceEnum.Weekly;
                            break;
                        case ReportLengthEnum.OneYear:
                            this.FrequenceIntervalUnit = FrequenceEnum.Yearly;
                            break;
                        case ReportLengthEnum.ThreeMonth:
                            this.FrequenceIntervalUnit = FrequenceEnum.Monthly;
                            break;                        
                    }

                    // Version 1 held the interval as a 16-bit integer and the duration as a 32-bit
                    // integer, while version 2 reads them as Int32 and Double.
                    this.FrequencyInterval = info.GetInt16("apFI");
                    this.DurationUnit = (DurationEnum)info.GetValue("apDU", typeof(DurationEnum));
                    this.Duration = info.GetInt32("apD");
                    // A UserData entry that cannot be read in a version 1 stream is ignored and
                    // leaves UserData null. Version 1 carries no weekday list, week of month or
                    // month, so those stay null, None and 0.
                    try
                    {
                        UserData = info.GetValue("apUD", typeof(object));
                    }
                    catch
                    {
                        
                    }
                    break;
                case 2:
                    Description = info.GetString("apDe");

                    this.Starttime = info.GetDateTime("apST");
                    this.Endtime = info.GetDateTime("apET");
                    this.EndtimeSpecified = info.GetBoolean("apETS");

                    this.MaxRepeat = info.GetInt16("apMR");
                    this.FrequenceIntervalUnit = (FrequenceEnum)info.GetValue("apFIU", typeof(FrequenceEnum));
                    this.FrequencyInterval = info.GetInt32("apFI");
                    this.DurationUnit = (DurationEnum)info.GetValue("apDU", typeof(DurationEnum));
                    this.Duration = info.GetDouble("apD");

                    // Unlike version 1, a failure reading UserData here is not caught and stops
                    // deserialization.
                    UserData = info.GetValue("apUD", typeof(object));

                    // The weekday list is read back as the same List<DayOfWeek> type that
                    // GetObjectData wrote under "apDOWO".
                    DaysOfWeekOccurance = (List<DayOfWeek>)info.GetValue("apDOWO", typeof(List<DayOfWeek>));
                    WeekOfMonthOccurance = (WeekOfMonth)info.GetValue("apWOMO", typeof(WeekOfMonth));
                    Month = info.GetInt32("apM");

                    break;
            }
        }

		#endregion
	}
}
#endregion
