using System;
using System.Collections.Generic;


#region SyvoLia.Baseclasses
namespace SyvoLia.Baseclasses
{
	#region AppointmentStatusList
    [Serializable]
	public class AppointmentStatusList : List< AppointmentStatus >
	{
		private DateTimeKind DateTypeForDateOutput = DateTimeKind.Local;
		
		public AppointmentStatusList( AppointmentStatusList asl, 
			DateTime currentSimulationTime, DateTimeKind dateTypeForDateOutput )
		{
			if( asl != null )
			{
				AppointmentStatus apStat = null;
				for( int i = 0; i < asl.Count; i++ )
				{
					apStat = new AppointmentStatus( asl[ i ].TheAppointment,
						currentSimulationTime );

					//if the dude is never going to be on shift then just ignore him completely
					if( apStat.NextStartTime != DateTime.MinValue )
					{
						this.Add( apStat );
					}
				}
			}

			this.DateTypeForDateOutput = dateTypeForDateOutput;
		}
		
		public AppointmentStatusList( AppointmentList al, 
			DateTime currentSimulationTime, DateTimeKind dateTypeForDateOutput  )
		{
			if( al != null )
			{
				AppointmentStatus apStat = null;
				for( int i = 0; i < al.Count; i++ )
				{
					apStat = new AppointmentStatus( al[ i ],
						currentSimulationTime );

					//if the dude is never going to be on shift then just ignore him completely
					if( apStat.NextStartTime != DateTime.MinValue )
					{
						this.Add( apStat );
					}
				}
			}

			this.DateTypeForDateOutput = dateTypeForDateOutput;
		}
		
		public DateTime [] GetNextAppointmentTime( DateTime fromTime )
		{
			DateTime thisTime = DateTime.MinValue;
			DateTime earliestTime = DateTime.MinValue;
			AppointmentStatus earliestAps = null;
			
			if( fromTime.Kind == DateTimeKind.Utc )
			{
				fromTime = fromTime.ToLocalTime();
			}

			for( int i = 0; i < this.Count; i++ )
			{
				//Is this time before the fromTime but the end is after it so we return the fromTime.
				if( this[ i ].NextStartTime < fromTime )
				{
					//Are we in the middle of an appointment
					if( this[ i ].NextEndTime > fromTime )
					{
						//Return that the appointment starts 
						earliestTime = this[ i ].NextStartTime;
						earliestAps = this[ i ];
					}
					else 
                    {
						thisTime = this[ i ].GetNextStartTime( fromTime );
						
						//Get the next ones start time
						if( thisTime == DateTime.MinValue )
						{
							//Must be beyond the range of this appointment.
							//When we send fromTime we can never get a MinDate value.
							this.RemoveAt( i-- );
						}
						else if( this[ i ].NextStartTime < earliestTime || earliestTime == DateTime.MinValue )
						{
							earliestTime = this[ i ].NextStartTime;
							earliestAps = this[ i ];
						}
					}
				}	//this times end is before the from time.
				else if( this[ i ].NextStartTime < earliestTime || earliestTime == DateTime.MinValue )
				{
					//This time is still after the from time but it is
					//earlier than we had found yet.
					earliestTime = this[ i ].NextStartTime;
					earliestAps = this[ i ];
				}
			}

			if( earliestTime == DateTime.MinValue )
			{
				return null;
			}

			DateTime [] times = new DateTime[ 2 ];
			times[ 0 ] = earliestTime;
			times[ 1 ] = earliestTime.AddSeconds( earliestAps.GetAppointmentLengthInSeconds() );

			if( this.DateTypeForDateOutput == DateTimeKind.Utc )
			{
				times[ 0 ] = times[ 0 ].ToUniversalTime();
                times[ 1 ] = times[ 1 ].ToUniversalTime();
			}

			return times;
		}
	}
	#endregion	//AppointmentStatusList

	#region AppointmentStatus
    [Serializable]
	public class AppointmentStatus
	{
		public Appointment TheAppointment;
        //This is the next time the appointment will start
		private DateTime nextStartTime = DateTime.MinValue;
		//This is the last time the appointment started
		private DateTime lastStartTime = DateTime.MinValue;
		//This is the number of times this appointment can repeat before it is finished
		private Int16 RepeatedTimes;

		public AppointmentStatus( Appointment ap, DateTime currentSimulationTime )
		{
			this.TheAppointment = ap;

			this.nextStartTime = GetNextStartTime( currentSimulationTime );
		}

		public DateTime NextStartTime
		{
			get{ return this.nextStartTime; }
		}

		public DateTime NextEndTime
		{
			get{ return this.nextStartTime.AddSeconds( this.GetAppointmentLengthInSeconds() ); }
		}

		/// <summary>
		/// Get the start time of this or the next time this appointment starts
		/// depending on the parameter.
		/// </summary>
		/// <param name="fromThisTime">The time to get the lastStartTime from.</param>
		/// <returns></returns>
		public DateTime GetNextStartTime( DateTime fromThisTime )
		{
			if( fromThisTime.Kind == DateTimeKind.Utc )
			{
				fromThisTime = fromThisTime.ToLocalTime();
			}

			if( this.nextStartTime == DateTime.MinValue )
			{
				this.nextStartTime = this.TheAppointment.Starttime;
				this.RepeatedTimes = 1;

                switch( this.TheAppointment.FrequenceIntervalUnit )
                {
                    case Appointment.FrequenceEnum.Monthly:
                        {
                            DateTime firstTimeWithinMonth = this.GetFirstDateWithinMonth( this.TheAppointment.WeekOfMonthOccurance, this.nextStartTime, false );
                            if( firstTimeWithinMonth == DateTime.MinValue || ( firstTimeWithinMonth < fromThisTime && firstTimeWithinMonth.AddSeconds( GetAppointmentLengthInSeconds() ) <= fromThisTime ) )
                            {
                                //First time is set for this month but the simulation is past it. Don't start appointment until next month
                                if( TheAppointment.MaxRepeat == 1 )
                                {//This appointment should only run once and that is before simulation began
                                    return DateTime.MinValue;
                                }

                                if( firstTimeWithinMonth == DateTime.MinValue || this.nextStartTime < fromThisTime )
                                {
                                    this.nextStartTime = this.nextStartTime.AddMonths( this.TheAppointment.FrequencyInterval );

                                    this.nextStartTime = GetFirstDateWithinMonth( this.TheAppointment.WeekOfMonthOccurance, this.nextStartTime, this.TheAppointment.WeekOfMonthOccurance == Appointment.WeekOfMonth.None ? false : true );
                                }
                            }
                            else
                            {
                                this.nextStartTime = firstTimeWithinMonth;
                            }

                            this.GetNextTimeWithinWeek( this.nextStartTime, true, out this.nextStartTime );
                        }
                        break;
                    case Appointment.FrequenceEnum.Yearly:
                        {
                            bool addMonthsToBreak = false;

                            if( this.TheAppointment.Month > 0 && this.nextStartTime.Month != this.TheAppointment.Month )
                            {
                                int monthDifference = this.TheAppointment.Month - this.nextStartTime.Month;
                                if( monthDifference < 0 )
                                {
                                    monthDifference += 12;
                                }
                                this.nextStartTime = this.nextStartTime.AddMonths( monthDifference );

                                addMonthsToBreak = true;
                            }

                            this.nextStartTime = this.GetFirstDateWithinMonth( this.TheAppointment.WeekOfMonthOccurance, this.nextStartTime, addMonthsToBreak );
                            this.GetNextTimeWithinWeek( this.nextStartTime, true, out this.nextStartTime );
                        }
                        break;
                    case Appointment.FrequenceEnum.Weekly:
                        {
                            if( !this.GetNextTimeWithinWeek( this.nextStartTime, true, out this.nextStartTime ) )
                            {//was past the appointment date so jump ahead FrequencyInterval weeks and start from there
                                if( TheAppointment.MaxRepeat == 1 )
                                {//This appointment should only run once and that is before simulation began
                                    return DateTime.MinValue;
                                }
                                this.nextStartTime = this.nextStartTime.AddDays( ( this.TheAppointment.FrequencyInterval - 1 ) * 7 );

                                this.GetNextTimeWithinWeek( this.nextStartTime, true, out this.nextStartTime );
                            }
                        }
                        break;
                    default:
                        break;
                }
			}
            while( ( this.nextStartTime < fromThisTime && this.nextStartTime.AddSeconds( this.GetAppointmentLengthInSeconds() ) <= fromThisTime )
                && ( ( this.TheAppointment.MaxRepeat <= 0 || this.TheAppointment.MaxRepeat > this.RepeatedTimes ) 
                     && ( !this.TheAppointment.EndtimeSpecified || this.TheAppointment.Endtime >= this.nextStartTime ) ) )
			{//this is here if we want to start a simulation in the middle of an appointment
				switch( this.TheAppointment.FrequenceIntervalUnit )
				{
					case Appointment.FrequenceEnum.Daily:
						this.nextStartTime = this.nextStartTime.AddDays( this.TheAppointment.FrequencyInterval );
						break;
					case Appointment.FrequenceEnum.Monthly:
						if( this.TheAppointment.WeekOfMonthOccurance == Appointment.WeekOfMonth.None )
						{//When does week of month occurance != WeekOfMonth.None, FrequenceUnit MUST be Monthly as well
							this.nextStartTime = this.nextStartTime.AddMonths( this.TheAppointment.FrequencyInterval );
						}
						else
                        {
                            this.nextStartTime = this.nextStartTime.AddMonths( this.TheAppointment.FrequencyInterval );
                            if( this.TheAppointment.DaysOfWeekOccurance != null && this.TheAppointment.DaysOfWeekOccurance.Count > 0 )
                            {//Need to find the first occurance of the day of week and start there
                                this.nextStartTime = this.GetFirstDateWithinMonth( this.TheAppointment.WeekOfMonthOccurance, this.nextStartTime, true );
                                this.GetNextTimeWithinWeek( this.nextStartTime, false, out this.nextStartTime );
                            }
                        }
						break;
					case Appointment.FrequenceEnum.Weekly:
						if( this.TheAppointment.DaysOfWeekOccurance == null || this.TheAppointment.DaysOfWeekOccurance.Count == 0 )
						{//this guy is only on one day per week
							this.nextStartTime = this.nextStartTime.AddDays( this.TheAppointment.FrequencyInterval * 7 );
						}
						else
						{
                            bool found = false;
                            do
                            {//The DaysOfWeekOccurance is a sorted list
                                if( !this.GetNextTimeWithinWeek( this.nextStartTime, false, out this.nextStartTime ) )
                                {//this date is now at the start of the week. (ie: 03/04/05 into 03/07/05)
                                    this.nextStartTime = this.nextStartTime.AddDays( ( this.TheAppointment.FrequencyInterval - 1 ) * 7 );

                                    if( this.GetNextTimeWithinWeek( this.nextStartTime, true, out this.nextStartTime ) )
                                    {
                                        found = true;
                                    }
								}
                                else
                                {
                                    found = true;
                                }
							} while( !found );
						}
						break;
					case Appointment.FrequenceEnum.Yearly:
						if( this.TheAppointment.DaysOfWeekOccurance == null || this.TheAppointment.DaysOfWeekOccurance.Count == 0 )
						{
							this.nextStartTime = this.nextStartTime.AddMonths( 12 * this.TheAppointment.FrequencyInterval );
						}
						else
						{
                            bool found = false;
							do
							{
                                if( !this.GetNextTimeWithinWeek( this.nextStartTime, false, out this.nextStartTime ) )
                                {
                                    this.nextStartTime = this.nextStartTime.AddDays( -7 );
                                    this.nextStartTime = this.nextStartTime.AddMonths( 12 * this.TheAppointment.FrequencyInterval);
                                    this.nextStartTime = this.GetFirstDateWithinMonth( this.TheAppointment.WeekOfMonthOccurance, this.nextStartTime, true );

                                    if( this.GetNextTimeWithinWeek( this.nextStartTime, true, out this.nextStartTime ) )
                                    {
                                        found = true;
                                    }
                                }
                                else
                                {
                                    found = true;
                                }

							} while( !found );
						}
						break;
					case Appointment.FrequenceEnum.Hourly:
						this.nextStartTime = this.nextStartTime.AddHours( this.TheAppointment.FrequencyInterval );
						break;
					case Appointment.FrequenceEnum.Minutely:
						this.nextStartTime = this.nextStartTime.AddMinutes( this.TheAppointment.FrequencyInterval );
						break;
				}

				//count this repetition of the appointment
				this.RepeatedTimes++;
			}

			if( ( this.nextStartTime < fromThisTime && this.nextStartTime.AddSeconds( this.GetAppointmentLengthInSeconds() ) <= fromThisTime )
				|| ( this.TheAppointment.EndtimeSpecified && this.TheAppointment.Endtime < this.nextStartTime ) )
			{//Can't use an appointment as a start if we jumped over it's only usage on game play.
					this.nextStartTime = DateTime.MinValue;
			}
			
			return this.nextStartTime;
		}

		private bool GetNextTimeWithinWeek( DateTime currentTime, bool includeCurrentTime, out DateTime nextTime )
		{
			bool found = false;
			nextTime = currentTime;

			do
			{
				if( !includeCurrentTime )
				{
					nextTime = nextTime.AddDays( 1 );
				}
				
				if( this.TheAppointment.DaysOfWeekOccurance == null || this.TheAppointment.DaysOfWeekOccurance.Count == 0 )
				{
					return true;
				}

				DayOfWeek d = nextTime.DayOfWeek;

				if( d == DayOfWeek.Monday && !includeCurrentTime )
				{//We've wrapped around the week so need to go to the top
					return false;
				}

				if( this.TheAppointment.DaysOfWeekOccurance.Contains( d ) )
				{//Whoo Hoo! This is what we we're lookin' for!
					found = true;
				}

				if( includeCurrentTime )
				{
					includeCurrentTime = false;
				}

			} while( !found );

			return true;
		}

		private DateTime GetFirstDateWithinMonth( Appointment.WeekOfMonth week, DateTime currentTime, bool startFromStartOfMonth )
		{
			if( week == Appointment.WeekOfMonth.None )
			{
				return currentTime;
			}

			if( startFromStartOfMonth )
			{
				//Set the time to the first of the month
				currentTime = currentTime.AddDays( -( currentTime.Day - 1 ) );
			}
			
			//Set the start time to be the first day of the current month.
			DateTime monthStart = currentTime.AddDays( -( currentTime.Day - 1 ) );

			//Now we have to set the end time of the first week in the month.
			//This is done by progressing one day at a time from the begining until we find a Monday
			DateTime ds = currentTime;

			if( week != Appointment.WeekOfMonth.None )
			{
				//Set the time to the first of the month
				ds = currentTime.AddDays( -( currentTime.Day - 1 ) );

				//we don't add 1 to the day so we don't get in the infinite loop.
				ds = ds.AddDays( 1 );
				for(; ds.DayOfWeek != DayOfWeek.Monday; ds = ds.AddDays( 1 ) );

				switch( week )
				{
					case Appointment.WeekOfMonth.None:
						break;
					case Appointment.WeekOfMonth.First:
						break;
					case Appointment.WeekOfMonth.Second:
						ds = ds.AddDays( 7 );
						monthStart = ds.AddDays( -7 );
						break;
					case Appointment.WeekOfMonth.Third:
						ds = ds.AddDays( 14 );
						monthStart = ds.AddDays( -7 );
						break;
					case Appointment.WeekOfMonth.Fourth:
						ds = ds.AddDays( 21 );
						monthStart = ds.AddDays( -7 );
						break;
					case Appointment.WeekOfMonth.Last:
						//Set the date to the first day of the next month by going to the first of the month then adding one
						//month, and start from the Monday of the last week before it.
						ds = ds.AddDays( -( ds.Day - 1 ) ).AddMonths( 1 );
						monthStart = ds.AddDays( -7 );
						for(; monthStart.DayOfWeek != DayOfWeek.Monday; monthStart = monthStart.AddDays( 1 ) );
						break;
					default:
						break;
				}
			}

			if( currentTime < monthStart )
			{
				currentTime = monthStart;
			}

			if( currentTime < ds )
			{
				return currentTime;
			}

			return DateTime.MinValue;
		}

		public double GetAppointmentLengthInSeconds()
		{
			double duration = this.TheAppointment.Duration;
			
			switch( this.TheAppointment.DurationUnit )
			{
				//There is 24 hours per day
				case Appointment.DurationEnum.Day:
					return duration * 24 * 3600;

				//There is 3600 seconds per hour
				case Appointment.DurationEnum.Hour:
					return duration * 3600;

				case Appointment.DurationEnum.Month:
				{//Create a time span using the next start date and a nextStartDate+duration months
					//and sending this appointment in the duration field as the number of seconds in a month.
					TimeSpan ts = this.nextStartTime.AddMonths( (int)this.TheAppointment.Duration ) - this.nextStartTime;
					return ts.TotalSeconds;
				}
				
				//So this is easy
				case Appointment.DurationEnum.Second:
					return duration;

				//A week is 7 * 24 hours
				case Appointment.DurationEnum.Week:
					return duration * 7 * 24 * 3600;

				case Appointment.DurationEnum.Year:
				{//Create a time span using the next start date and a nextStartDate+duration months
					//and sending this appointment in the duration field as the number of seconds in a year.
					TimeSpan ts = this.nextStartTime.AddMonths( (int)this.TheAppointment.Duration * 12 ) - this.nextStartTime;
					return ts.TotalSeconds;
				}		

				default:
					throw new Exception( "No supported duration exist in appointment class. Obtain a new version and try again!" );
			}
		}
	}//end of class AppointmentStatus
	#endregion	//AppointmentStatus
}	//end of syvolia.baseclasses namespace
#endregion	//SyvoLia.Baseclasses
