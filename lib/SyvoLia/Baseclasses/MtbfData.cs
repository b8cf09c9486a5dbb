using System;

namespace SyvoLia.Baseclasses
{

	/// <summary>
	/// Failure (MTBF) and repair (MTTR) settings of a resource.
	/// </summary>
	public class MtbfData
	{
		public delegate void MTBFDelegate(bool Failure);

		// default vale for MTBF:
		// irrelevant for calculation, however "nice" for availability at 1%:
		private const int TimeBetweenFailureForEasyAvailabilityDefault = 108000; 

		// MTBF in seconds, used for calculation "normal" (Poisson) distribution
		private int mtbfSeconds;

		// MTTR in seconds, used for calculation "normal" (Poisson) distribution
		private int mttrSeconds;
		
		// seconds */- from MTTR, MTTR are added '*' resp. subtrascted '-' to get min and max repair times
		private int mttrDeviation; 
		
		// true means no probability used (0.123 means 0.122 will not yield any Failure)
		private bool testMode = false; 
		
		// true means, that the MTBF function will be used at all
		private bool enabled = true; 

		///mtbf value used for calculating mttr and mtbf based on the availability
		private int mtbfSecondsForEasyAvailability = TimeBetweenFailureForEasyAvailabilityDefault; 

		///If true create a new number everytime the first step (and only the first step) in a realization is performed, 
        ///if false: create the same number all the time at the first step..max steps
		private bool shallGenerateUniqueMtbf = true; 

		public MtbfData(int timeBetweenFailureForEasyAvailability)
		{
			if(timeBetweenFailureForEasyAvailability < 0)
				mtbfSecondsForEasyAvailability = MtbfData.TimeBetweenFailureForEasyAvailabilityDefault;
			else
				mtbfSecondsForEasyAvailability = timeBetweenFailureForEasyAvailability;
		}
		
		/// <summary>
		/// MTBF in seconds, used for calculation "normal" (Poisson) distribution
		/// </summary>
		/// <value>mtbfSeconds (int)</value>
		public int MtbfSeconds
		{
			get{ return mtbfSeconds;}
			set
			{
				if ((value <0)||(value>Int32.MaxValue)) 
				{
					throw new Exception("MTBF value must be between 0 and "+Int32.MaxValue);
				}
				else mtbfSeconds = value;
			}
		}

		/// <summary>
		/// MTTR in seconds, used for calculation "normal" (Poisson) distribution
		/// </summary>
		/// <value>mttrSeconds</value>
		public int MttrSeconds
		{
			get{ return mttrSeconds;}
			set
			{
				if ((value <0)||(value>Int32.MaxValue)) 
				{
					throw new Exception("MTTR value must be between 0 and "+Int32.MaxValue);
				}
				else mttrSeconds = value;
			}
		}
		/// <summary>
		/// seconds */- from MTTR, MTTR are added '*' resp. subtrascted '-' to get min and max repair times
		/// </summary>
		/// <value>mttrDeviation</value>
		public int MttrDeviation
		{
			get{ return mttrDeviation;}
			set
			{
				if ((value <0)||(value>Int32.MaxValue)) 
				{
					throw new Exception("MTTR deviation value must be between 0 and "+Int32.MaxValue);
				}
				else mttrDeviation = value;
			}
		}
		/// <summary>
        /// The resource availability can be calculated (based on the time between failure (mtbfSecondsForEasyAvailability)) using 
        /// availability = mtbfSecondsForEasyAvailability/(mtbfSecondsForEasyAvailability+mttr). This functionality has been introduced to 
        /// generate "nice" random numbers (!) for availabilities below 99%. Take the availability (needs to be between 0 and 100 (%)) 
        /// calculate the MTTR (write it to MttrSeconds) and MttrDeviation (10% of MTTR) using (100*MTBF-Availability*MTBF)/Availability. 
        /// At the end, write MtbfSeconds into the MTBF (irrelevant regarding the result)
		/// </summary>
		/// <value>availability between 0% and 100%</value>
		public int Availability
		{
			set
			{
				if ((value <0)||(value>100)) 
				{
					throw new Exception("Availability must be between 0 and 100%!");
				}
				else 
				{
					double mtbf = mtbfSecondsForEasyAvailability;
					double availability = value;
					availability = availability/100;
					double newMttrSeconds = availability > 0 ? ((mtbf-availability*mtbf)/availability) : Int32.MaxValue;
					MttrSeconds = (int)newMttrSeconds;
					MttrDeviation = (int)(newMttrSeconds*0.1);
					MtbfSeconds = (int)mtbf;    // mtbf is irrelevant here						
				} 
			}
		}

		/// <summary>
		/// true means, that the MTBF function will be used at all
		/// </summary>
		/// <value> true or false </value>
		public bool Enabled 
		{
			get{ return enabled;}
			set{ enabled = value;}
		}

		/// <summary>
		/// true means no probability used (0.123 means 0.122 will not yield any Failure)
		/// </summary>
		/// <value> true or false </value>
		public bool TestMode
		{
			get{ return testMode;}
			set{ testMode = value;}
		}
		/// <summary>
		/// If true create a new number everytime the first step (and only the first step) in a realization is performed, 
        /// if false: create the same number all the time at the first step..max steps
		/// </summary>
		/// <value> true or false </value>
		public bool ShallGenerateUniqueMtbf 
		{
			get{ return shallGenerateUniqueMtbf;}
			set{ shallGenerateUniqueMtbf = value;}
		}

	}
}
