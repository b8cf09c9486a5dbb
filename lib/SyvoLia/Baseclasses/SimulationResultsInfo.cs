using System;

#region SyvoLia.Baseclasses
namespace SyvoLia.Baseclasses
{
	public class SimulationResultsInfo
	{
		public bool UseEasyShiftScheduling;
		public DateTime StartDate;
        public DateTime EndDate;
        
		public ReportLengthEnum ReportLength;
		public int ShiftsPerWeek;
		public double HoursPerShift;
		
		public int GeneralAvailability;
		
		public SimulationResultsInfo( DateTime dtStart, DateTime dtEnd, bool useEasyShifts, ReportLengthEnum reportLength, int shiftsPerWeek, double hoursPerShift, int generalAvailability )
		{
			this.UseEasyShiftScheduling = useEasyShifts;

			this.StartDate = dtStart;
			this.EndDate = dtEnd;

			this.ReportLength = reportLength;
			this.ShiftsPerWeek = shiftsPerWeek;
			this.HoursPerShift = hoursPerShift;
			this.GeneralAvailability = generalAvailability;
		}

		public double AdjustedFirstPeriodEnd
		{
			get
			{//This is to get the new enddate.
				//Return the seconds variance
				TimeSpan ts = TimeSpan.MinValue;
				switch( this.ReportLength )
				{
					case ReportLengthEnum.OneDay:
						//Make an adjustment so that it ends at midnight.
						ts = new TimeSpan( 0,
							this.EndDate.Hour, this.EndDate.Minute, this.EndDate.Second,
							this.EndDate.Millisecond );
						return -ts.TotalSeconds;
					
					case ReportLengthEnum.OneMonth:
						ts = new TimeSpan( this.EndDate.Day - 1, this.EndDate.Hour, this.EndDate.Minute,
							this.EndDate.Second, this.EndDate.Millisecond );
						return -ts.TotalSeconds;
					
					case ReportLengthEnum.OneWeek:
					{
						//There's no subsequent change if this ends on a midnight sunday night
						if( this.EndDate.DayOfWeek != DayOfWeek.Monday || this.EndDate.TimeOfDay != TimeSpan.Zero )
						{
							int dayDiff = (int)this.EndDate.DayOfWeek - 1;
							if( dayDiff < 0 )
							{
								dayDiff += 7;
							}
							
							ts = new TimeSpan( dayDiff, this.EndDate.Hour, this.EndDate.Minute,
								this.EndDate.Second, this.EndDate.Millisecond );

							return -ts.TotalSeconds;
						}
					}
						break;
					
					case ReportLengthEnum.OneYear:
						ts = new TimeSpan( this.EndDate.DayOfYear - 1, this.EndDate.Hour, this.EndDate.Minute,
							this.EndDate.Second, this.EndDate.Millisecond );
						return -ts.TotalSeconds;
					
					case ReportLengthEnum.ThreeMonth:
					{
						double totalSec = 0;
						ts = new TimeSpan( this.EndDate.Day - 1, this.EndDate.Hour, this.EndDate.Minute,
							this.EndDate.Second, this.EndDate.Millisecond );

						DateTime monthStart = this.EndDate.AddDays( -ts.TotalDays );
						
						//Set both to the first of the current/selected month so if it isn't the first of the 
						//year, we can adjust for the previous quarter not being finished
						totalSec = -ts.TotalSeconds;

						if( monthStart.Month % 3 != 0 )
						{
							ts = monthStart - monthStart.AddMonths( -monthStart.Month % 3 );
							totalSec -= ts.TotalSeconds;
						}
						return totalSec;
					}
				}

				return 0.0;
			}
		}
	}
}
#endregion	//SyvoLia.Baseclasses
