using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// An activity a vehicle is allowed to perform: its category, type, user defined type id, the role
    /// of the vehicle (master or slave) and the activity times of each phase.
    /// </summary>
    [Serializable]
    public class ActivityInfo
    {
        /// <summary>
        /// The category of the activity
        /// </summary>
        public ActivityCategoryEnum ActivityCategory;

        /// <summary>
        /// The type of the activity
        /// </summary>
        public ActivityTypeEnum ActivityType;

        /// <summary>
        /// The id of the user defined activity type (0 if not user defined)
        /// </summary>
        public int TypeID;

        /// <summary>
        /// The role of the vehicle in the activity
        /// </summary>
        public ObjectTypeEnum ObjectType;

        /// <summary>
        /// The activity times, one list per phase of the activity
        /// </summary>
        public DistributionInfoList[] ActivityTimes;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="category">The category of the activity</param>
        /// <param name="type">The type of the activity</param>
        /// <param name="typeID">The id of the user defined activity type</param>
        /// <param name="objectType">The role of the vehicle in the activity</param>
        public ActivityInfo(ActivityCategoryEnum category, ActivityTypeEnum type, int typeID, ObjectTypeEnum objectType)
        {
            ActivityCategory = category;
            ActivityType = type;
            TypeID = typeID;
            ObjectType = objectType;

            bool hasSubFunctions;
            bool isSingleFace;
            int phases = Activity.GetSubFunctionInfo(type, out hasSubFunctions, out isSingleFace);
            ValueBasisEnum valueBasis = Activity.GetDefaultValueBasis(category, type);
            ActivityTimes = new DistributionInfoList[phases];
            for (int i = 0; i < phases; i++)
            {
                ActivityTimes[i] = new DistributionInfoList(valueBasis, isSingleFace);
            }
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="info">The activity info to copy</param>
        protected ActivityInfo(ActivityInfo info)
        {
            ActivityCategory = info.ActivityCategory;
            ActivityType = info.ActivityType;
            TypeID = info.TypeID;
            ObjectType = info.ObjectType;
            ActivityTimes = info.ActivityTimes;
        }
    }

    /// <summary>
    /// The activities a vehicle is allowed to perform, with their activity times.
    /// </summary>
    [Serializable]
    public class ActivityInfoList : List<ActivityInfo>
    {
        /// <summary>
        /// Sets the distribution type of all activity times in the list
        /// </summary>
        public DistributionInfo.DistributionEnum DistributionType
        {
            set
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].ActivityTimes == null)
                        continue;
                    for (int j = 0; j < this[i].ActivityTimes.Length; j++)
                    {
                        if (this[i].ActivityTimes[j] != null)
                            this[i].ActivityTimes[j].DistributionType = value;
                    }
                }
            }
        }
    }
}
