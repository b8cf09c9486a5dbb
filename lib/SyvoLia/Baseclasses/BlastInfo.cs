/*
 * Keeps a daily schedule of blasts, each with a time in hours since midnight and an optional list
 * of mine areas where null means every area. BlastInfo builds entries from a number or "hh:mm"
 * time and a comma-separated area string. BlastInfoList checks and stores the schedule, filters it
 * by area and works out when the next blast for an area falls in simulation seconds. It maps
 * simulation seconds onto the time of day through the simulation start date.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

#region SyvoLia.Baseclasses
namespace SyvoLia.Baseclasses
{
	#region BlastInfoList
    [Serializable]
	public class BlastInfoList : List< BlastInfo >
	{
		public bool ProhibitWorkInAreaWhenBlasting;

		public void SetBlastTimes( List< BlastInfo > times )
		{
			if( times == null )
			{
				this.Clear();
				return;
			}

			for( int i = 0; i < times.Count; i++ )
			{
				// The whole list is checked before Clear, so one entry outside 0 to 24 hours
				// throws and leaves the old schedule untouched.
				if( times[ i ].Time < 0 || times[ i ].Time > 24 )
				{
					throw new Exception( "Blast time must be a valid time between 0 and 24 hours!" );
				}
			}
			
			this.Clear();
			this.AddRange( times );
		}

		public double GetNextBlastTime( int mineArea, DateTime simStartDate, double currentSimTime )
		{
			double nextTime = currentSimTime;

            DateTime dt = simStartDate;

			if( this.Count == 0 )
			{
				return nextTime;
			}
			
			//Set the seconds since midnight to be where started on this day
			double secondsSinceMidn = dt.Hour * 3600 + dt.Minute * 60 + dt.Second;
			nextTime += secondsSinceMidn;
			// For example, a start at 06:00 is 21600 seconds, and a currentSimTime of 7200 gives
			// 28800 seconds, which is 08:00.
			nextTime %= 3600 * 24;			//this is now where we are within today

			double minTimeTill = double.MaxValue;
			double possTimeTill = 0;
			bool areaMatchOK = false;
			int i;
			for( int j = 0; j < this.Count; j++ )
			{
				areaMatchOK = false;

				if( this[ j ].MineAreas == null )
				{
					areaMatchOK = true;
				}
				else
				{
					//look for the requested mine area among the areas of this blast
					for( i = 0; i < this[ j ].MineAreas.Length && this[ j ].MineAreas[ i ] != mineArea; i++ );
					
					if( i < this[ j ].MineAreas.Length )
					{
						areaMatchOK = true;
					}
				}	//end of else mine-areas == null

				if( areaMatchOK )
				{
					possTimeTill = this[ j ].Time * 3600;
					
					// A blast later today is taken as it is; a blast at exactly the current time
					// of day matches neither branch and is skipped.
					if( possTimeTill > nextTime )
					{
						if( possTimeTill < minTimeTill )
						{
							minTimeTill = possTimeTill;
						}
					}
					else if( possTimeTill < nextTime )
					{
						// A blast earlier today is moved to the same time tomorrow.
						possTimeTill += 3600 * 24;

						if( possTimeTill < minTimeTill )
						{
							minTimeTill = possTimeTill;
						}
					}
				}
			}

			// When no blast applies to the area, the current simulation time is returned
			// unchanged.
			if( minTimeTill == double.MaxValue )
			{
				minTimeTill = currentSimTime;
			}
			else
			{
				// The division is done in doubles, so the first term equals currentSimTime and the
				// result is currentSimTime plus the wait, e.g. a 10:00 blast at 08:00 gives 7200 +
				// 36000 - 28800 = 14400.
				minTimeTill = currentSimTime / ( 3600 * 24 ) * 24 * 3600 + minTimeTill
					- nextTime;
			}

			return minTimeTill;
		}

        public List< BlastInfo > GetBlastInfoForArea( int area )
        {
            return this.FindAll( delegate( BlastInfo bi )
            {
                // A blast with no area list applies to every area.
                return bi.MineAreas == null || Array.IndexOf( bi.MineAreas, area ) >= 0;
            } );
        }
	}
	#endregion	//BlastInfoList
    
	#region BlastInfo
    [Serializable]
	public class BlastInfo
	{
		public double Time;
		public int [] MineAreas;

		public BlastInfo()
		{}

		public BlastInfo( double time, string mineAreas )
		{
			this.Time = time;
			this.MineAreas = this.ConvertMineAreas2Values( mineAreas );
		}

		public BlastInfo( string time, string mineAreas )
		{
			DateTime dtTime = DateTime.Parse( time );
			// Only hours and minutes are kept; seconds and the date part are dropped.
			this.Time = dtTime.Hour + (double)dtTime.Minute / 60.0 ;
			this.MineAreas = this.ConvertMineAreas2Values( mineAreas );
        }

		public string MineAreas2String()
		{
			if( this.MineAreas == null )
			{
				return null;
			}
			
			string returnString = "";
			returnString = "";

			for( int i = 0; i < this.MineAreas.Length; i++ )
			{
				returnString += "," + this.MineAreas[ i ].ToString();
			}
			
			return returnString.Substring( 1 );
		}

		public int [] ConvertMineAreas2Values( string mineArea )
		{
			// "all" or "a", in any case, means every area and is stored as null.
			if( mineArea == null || mineArea.ToLower() == "all" || mineArea.ToLower() == "a" )
			{
				return null;
			}
			
			try
			{
				string[] splitString = mineArea.Split( new char[] { ',' } );

				if( splitString.Length == 0 )
				{
					return null;
				}

				int i = 0;
				
				int[] mineAreaList = new int[ splitString.Length ];
				for( ; i < splitString.Length; i++ )
				{
					if( splitString[ i ].ToLower() == "all" )
					{
						return null;
					}

					// Spaces around each number are allowed; a non-numeric entry throws a
					// FormatException to the caller.
					mineAreaList[ i ] = int.Parse( splitString[ i ], NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite );
				}

				if( i >= splitString.Length )
				{
					return mineAreaList;
				}
			}
			catch
			{
				throw;
			}

			return null;
		}
		
		public double ConvertTimeString2Double( string timeString )
		{
			// Bare numbers are clamped to 0 to 24, and "7:30" gives 7.5 without clamping. Any
			// failure, including null input or the inner format exception, is caught by the outer
			// catch and returns -1.
			double time = -1;
			try
			{
				int indColon = timeString.IndexOf( ":" );
				if( indColon < 0 )
				{
					try
					{
						time = Convert.ToDouble( timeString );
						if( time > 24 )
						{
							time = 24;
						}
						else if( time < 0 )
						{
							time = 0;
						}
					}
					catch
					{
						throw new Exception( "Blast time must be in format [hh:mm] or a number!" );
 					}
				}
				else
				{
					time = Convert.ToDouble( timeString.Substring( 0, indColon ) );
					time += Convert.ToDouble( timeString.Substring( indColon + 1, timeString.Length - indColon - 1 ) ) / 60;
				}
			}
			catch
			{
				return -1;
			}

			return time;
		}
		
		public string ConvertMineAreas2String()
		{
			string mineAreas = "";
			if( this.MineAreas == null )
			{
				// Unlike MineAreas2String, a null list gives "All" instead of null.
				return "All";
			}

			mineAreas = "";
			for( int i = 0; i < this.MineAreas.Length; i++ )
			{
				mineAreas += "," + this.MineAreas[ i ].ToString();
			}
			
			return mineAreas.Substring( 1 );
		}

		public override string ToString()
		{
			// The time is cut to whole seconds, so 7.5 gives 27000 seconds and "07:30", and 24
			// gives "00:00".
			TimeSpan ts = new TimeSpan( 0, 0, (int)( this.Time * 3600.0 ) );
			return string.Format( "{0:00}:{1:00}", ts.Hours, ts.Minutes );
		}
	}	// end of BlastInfo class

	#endregion	//BlastInfo
}	//end of namespace SyvoLia.Baseclasses
#endregion	//SyvoLia.Baseclasses
