/*
 * Records the affection value of one activity type, as a fraction where -1.0 stands for -100%,
 * together with an activity ID.
 */
using System;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Contains info about the affection a rock has to a activity.
	/// </summary>
	[Serializable()]
	public class AffectionInfo
	{
		ActivityTypeEnum mActivityType;
		double mAffectionValue;
		int mActivityTypeID = -1;

		public AffectionInfo(ActivityTypeEnum actType, int actTypeID, double affectionValue)
		{
			mActivityType = actType;
			// Only User entries keep the given ID. For any other type the ID stays -1, so lookups
			// by type alone find them.
			if (actType == ActivityTypeEnum.User)
				mActivityTypeID = actTypeID;
			mAffectionValue = affectionValue;
		}

		public ActivityTypeEnum ActivityType
		{
			get {return mActivityType;}			
		}

		public double AffectionValue
		{
			get {return mAffectionValue;}
			// Values at or below -1.0 are rejected, so an affection set here never reaches -100%.
			set {if (value <= -1.0) throw new Exception("Affection value must be above -100%!"); mAffectionValue = value;}
		}

        public int ActivityTypeID
        {
            get { return mActivityTypeID; }
        }
	}
}
