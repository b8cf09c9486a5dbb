/*
 * ActivityTypeInfo identifies an activity kind by enum value, numeric ID and display name, and
 * orders instances by that name. It stores itself through ISerializable under short keys with a
 * version number, and it can still read an older layout that used full field names.
 * ActivityTypeInfoForPresentation holds the same identity plus a category, one or more
 * DistributionInfoList time sets and an optional FunctionInfo. Its CopyProperties pushes those
 * times and function settings into a second instance of matching shape.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class ActivityTypeInfo : IComparable, ISerializable
    {
        public ActivityTypeEnum ActivityType;
        public int ActivityTypeID;
        public string ActivityName;


        #region ISerializable Members

        /// <summary>
        /// Writes version 1 with the short keys "atT", "atTID" and "atN"; the deserialization
        /// constructor reads exactly these keys in its case 1.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("atVer", 1);
            info.AddValue("atT", ActivityType);
            info.AddValue("atTID", ActivityTypeID);
            info.AddValue("atN", ActivityName);
        }

        protected ActivityTypeInfo(SerializationInfo info, StreamingContext context)
        {
            // When "atVer" is absent, GetInt32 throws, the catch swallows it and version stays 0,
            // so data written in the older full-name layout is read by case 0. A version other
            // than 0 or 1 matches no case and leaves every field at its default.
            int version = 0;
            try
            {
                version = info.GetInt32("atVer");
            }
            catch (Exception)
            { }

            switch (version)
            {
                case 0: //old
                    ActivityType = (ActivityTypeEnum)info.GetValue("ActivityType", typeof(ActivityTypeEnum));
                    ActivityTypeID = info.GetInt32("ActivityTypeID");
                    ActivityName = info.GetString("ActivityName");
                    break;
                case 1:
                    ActivityType = (ActivityTypeEnum)info.GetValue("atT", typeof(ActivityTypeEnum));
                    ActivityTypeID = info.GetInt32("atTID");
                    ActivityName = info.GetString("atN");
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Only User activities carry a meaningful ID, so for any other type ActivityTypeID stays
        /// 0. ActivityName is left unset by this constructor.
        /// </summary>
        public ActivityTypeInfo(Activity act)
        {
            ActivityType = act.Type;
            if (act.Type == ActivityTypeEnum.User)
                ActivityTypeID = act.ActivityTypeID;
        }

        public ActivityTypeInfo(ActivityTypeEnum actType, int activityTypeID)
        {
            ActivityType = actType;
            ActivityTypeID = activityTypeID;
        }

        /// <summary>
        /// For a User type the given name is kept; for any other type the name is the enum name, so
        /// ActivityTypeEnum.Drilling gives "Drilling" whatever name is passed.
        /// </summary>
        public ActivityTypeInfo(ActivityTypeEnum type, int activityTypeID, string name)
        {
            ActivityType = type;
            ActivityTypeID = activityTypeID;
            if (type == ActivityTypeEnum.User)
                ActivityName = name;
            else
                ActivityName = type.ToString();
        }

        public override string ToString()
        {
            return ActivityName;
        }

        #region IComparable Members

        /// <summary>
        /// Orders by ActivityName using string comparison; obj must be an ActivityTypeInfo or the
        /// cast throws InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return ActivityName.CompareTo(((ActivityTypeInfo)obj).ActivityName);
        }

        #endregion
    }

    /// <summary>
    /// Display-side view of an activity type. ActivityTimes holds one DistributionInfoList per time
    /// set, and Function is set only by the FunctionInfo constructor.
    /// </summary>
    public class ActivityTypeInfoForPresentation : IComparable
    {
        public ActivityCategoryEnum ActivityCategory;
        public ActivityTypeEnum ActivityType;
        public int ActivityTypeID;
        public string ActivityName;
        public List<DistributionInfoList> ActivityTimes;
        public FunctionInfo Function;
        public object UserData;

        public ActivityTypeInfoForPresentation(ActivityCategoryEnum actCategory, ActivityTypeEnum type, int activityTypeID, List<DistributionInfoList> activityTimes)
        {
            ActivityType = type;
            ActivityTypeID = activityTypeID;
            ActivityCategory = actCategory;
            ActivityTimes = activityTimes;
        }

        /// <summary>
        /// Wraps the single list into a new one-element list, so ActivityTimes[0] is always that
        /// list.
        /// </summary>
        public ActivityTypeInfoForPresentation(ActivityCategoryEnum actCategory, ActivityTypeEnum type, int activityTypeID, DistributionInfoList activityTimes)
        {
            ActivityType = type;
            ActivityTypeID = activityTypeID;
            ActivityCategory = actCategory;
            ActivityTimes = new List<DistributionInfoList>();
            ActivityTimes.Add(activityTimes);
        }

        public ActivityTypeInfoForPresentation(ActivityCategoryEnum actCategory, ActivityTypeEnum type, int activityTypeID, FunctionInfo function)
        {
            ActivityType = type;
            ActivityTypeID = activityTypeID;
            ActivityCategory = actCategory;
            Function = function;
            // Builds a new outer list holding the same DistributionInfoList references as the
            // function's list, so editing an entry affects both, while adding or removing entries
            // does not.
            ActivityTimes = new List<DistributionInfoList>(function.ActivityTimes);
            
        }

        public override string ToString()
        {
            return ActivityName;
        }

        /// <summary>
        /// Without a Function the basis comes from the first time set, so ActivityTimes needs at
        /// least one entry; with a Function it is the function's ActivityTimeType cast to
        /// ValueBasisEnum.
        /// </summary>
        public ValueBasisEnum ValueBasis
        {
            get
            {
                if (Function == null)
                    return ActivityTimes[0].ValueBasis;
                else
                    return (ValueBasisEnum)Function.ActivityTimeType;
                
            }
        }



        /// <summary>
        /// dest must have at least as many ActivityTimes entries as this object, because both lists
        /// are indexed by the same l. For each entry the distribution type and value basis are
        /// copied, then the distributions are merged: matching ones get their values overwritten in
        /// place and unmatched ones are appended as clones.
        /// </summary>
        public void CopyProperties(ActivityTypeInfoForPresentation dest)
        {

            for (int l = 0; l < ActivityTimes.Count; l++)
            {
                dest.ActivityTimes[l].DistributionType = ActivityTimes[l].DistributionType;
                dest.ActivityTimes[l].ValueBasis = ActivityTimes[l].ValueBasis;
                List<DistributionInfo> list1 = ActivityTimes[l].GetDistributions(true);
                List<DistributionInfo> list2 = dest.ActivityTimes[l].GetDistributions(true);
                // When the source has no distributions for this entry, only the type and basis are
                // copied and dest keeps its distributions unchanged.
                if (list1 != null)
                {
                    if (list2 == null)
                    {
                        // dest has no distributions yet, so deep copies of the whole source list
                        // are added via Cloner and the per-item matching is skipped.
                        dest.ActivityTimes[l].AddRange((List<DistributionInfo>)Cloner.Clone(list1));
						continue;
                    }
                    else
                    for (int j = 0; j < list1.Count; j++)
                    {
                        //We have to find the right list to update the values for
                        DistributionInfo destInfo = list2.Find(delegate(DistributionInfo d)
                        {
                            // A destination distribution matches when it has the same FaceInfo
                            // object or a FaceInfo with an equal GUID.
                            return list1[j].FaceInfo == d.FaceInfo || list1[j].FaceInfo.GUID.Equals(d.FaceInfo.GUID);
                        });
                        if (destInfo != null)
                        {
                            // Copies as many values as the source array holds into the existing
                            // destination array, so the destination ValueList must be at least
                            // that long.
                            Array.Copy(list1[j].ValueList, destInfo.ValueList, list1[j].ValueList.Length);
                        }
                        else
                        {
                            dest.ActivityTimes[l].Add((DistributionInfo)Cloner.Clone(list1[j]));
                        }

                    }
                }
            }
            // dest.Function must exist whenever this Function does. DrillLength is copied only
            // when dest is a Drilling activity, and then both functions are cast to
            // FunctionInfoDrilling.
            if (Function != null)
            {
                dest.Function.ActivityTimeType = Function.ActivityTimeType;
                Array.Copy(Function.MobilizationTimes, dest.Function.MobilizationTimes, Function.MobilizationTimes.Length);
                if (dest.ActivityType == ActivityTypeEnum.Drilling)
                    ((FunctionInfoDrilling)dest.Function).DrillLength = ((FunctionInfoDrilling)Function).DrillLength;
            }
        }

        #region IComparable Members

        /// <summary>
        /// Same name ordering as ActivityTypeInfo; obj must be an ActivityTypeInfoForPresentation.
        /// </summary>
        public int CompareTo(object obj)
        {
            return ActivityName.CompareTo(((ActivityTypeInfoForPresentation)obj).ActivityName);
        }

        #endregion
    }
}
