/*
 * Holds the timing settings for one activity type: distribution lists of activity times,
 * production activity times, mobilization times and the unit each time is measured in. The
 * constructor derives the number of activity slots and the time units from the activity type.
 * ChangeFaceProfiles adds or removes per-face distributions in one slot. The ISerializable pair
 * stores the fields and restores them under a version number.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// FunctionInfo is a class that holds mobilization times for the activities belonging to it.
    /// </summary>
    [Serializable()]
    public class FunctionInfo : ISerializable
    {
        // Master/slave option is necessary for MF (multi functional) loaders...
        public enum SubTypeEnum
        {
            Master,
            Slave,
            Both
        }

        /// ActivityTimes
        /// The array is size depending on if the Function supports Master/slave or not
        public DistributionInfoList[] ActivityTimes;

        public ActivityTypeEnum FunctionType = ActivityTypeEnum.Any;

        public SubTypeEnum SubFunctions = SubTypeEnum.Both;
        /// <summary>
        /// The constructor gives this four entries.
        /// </summary>
        public int[] MobilizationTimes;
        public int TypeID;
        public Activity.ActivityTimeTypeEnum ActivityTimeType = Activity.ActivityTimeTypeEnum.PerMeter;
        public String Name;

        #region Ändringar i TabellGrid
        public int StatisticTotalFaces;

        /// <summary>
        /// The constructor does not create this list, so it stays null unless set elsewhere or
        /// loaded from version 2 data.
        /// </summary>
        public List<DistributionInfoList> ProductionActivityTimes;

        public Activity.ActivityTimeTypeEnum ProductionActivityTimeType = Activity.ActivityTimeTypeEnum.PerMeter;
        #endregion

        public FunctionInfo(ActivityTypeEnum functionType, SubTypeEnum subType)
        {
            FunctionType = functionType;

            bool dummy;
            bool isSingleFace;
            // Returns the activity count and fills two flags; the second flag is passed to every
            // distribution list created below.
            int nActivities = Activity.GetSubFunctionInfo(this.FunctionType, out dummy, out isSingleFace);
            this.SubFunctions = subType;

            if (!dummy)
            { // if false, then there are no subfunctions...
                nActivities = 1;
            }
            this.MobilizationTimes = new int[4];
            
            // Face-based types take activity times as set values and production times per meter,
            // while bolting and meshing take set values for both. Shotcreting takes activity times
            // per cubic meter and blasting takes production times as set values. Every other type
            // keeps the PerMeter default of both fields.
            switch (functionType)
            {
                // facebaser...
                case ActivityTypeEnum.Drilling:
                case ActivityTypeEnum.LoadingBlast:
                case ActivityTypeEnum.FaceCleaning:
                case ActivityTypeEnum.FaceScaling:
                case ActivityTypeEnum.Washing:
                case ActivityTypeEnum.WaterCleaning:
                    this.ActivityTimeType = Activity.ActivityTimeTypeEnum.AsSet;
                    this.ProductionActivityTimeType = Activity.ActivityTimeTypeEnum.PerMeter;
                    break;
                case ActivityTypeEnum.FaceBolting:
                case ActivityTypeEnum.FaceMeshing:
                    this.ActivityTimeType = Activity.ActivityTimeTypeEnum.AsSet;
                    this.ProductionActivityTimeType = Activity.ActivityTimeTypeEnum.AsSet;
                    break;
                // face independant
                case ActivityTypeEnum.Shotcreting:
                    this.ActivityTimeType = Activity.ActivityTimeTypeEnum.PerCubicMeter;
                    break;
                // production
                case ActivityTypeEnum.Blasting:
                    this.ProductionActivityTimeType = Activity.ActivityTimeTypeEnum.AsSet;
                    break;
                case ActivityTypeEnum.LoadingTransport:
                    break;                
                case ActivityTypeEnum.LongHoleDrilling:
                    break;                
                case ActivityTypeEnum.Grouting:
                    break;
                default:
                    break;
            }

            // Creates one list per slot; the activity time unit is cast by numeric value to
            // ValueBasisEnum, so this relies on the two enums' values lining up.
            this.ActivityTimes = new DistributionInfoList[nActivities];
            for (int i = 0; i < nActivities; i++)
            {
                this.ActivityTimes[i] = new DistributionInfoList((ValueBasisEnum)this.ActivityTimeType, isSingleFace);
            }
        }

        #region ISerializable Members

        /// <summary>
        /// When the data has no version entry, GetInt32 throws and the catch treats the data as
        /// version 0. Versions 0 and 1 read the same fields, version 2 also reads the production
        /// activity times under "fPAT", and any other version throws. After loading older data
        /// ProductionActivityTimes is null.
        /// </summary>
        protected FunctionInfo(SerializationInfo info, StreamingContext context)
        {
            int serVersion = 0;
            try
            {
                serVersion = info.GetInt32("fiVersion");
            }
            catch 
            {
                serVersion = 0;
            }
            switch (serVersion)
            {
                case 0:
                case 1:
                    this.FunctionType = (ActivityTypeEnum)info.GetValue("FunctionType", typeof(ActivityTypeEnum));
                    this.SubFunctions = (SubTypeEnum)info.GetValue("SubFunctions", typeof(SubTypeEnum));
                    this.ActivityTimes = (DistributionInfoList[])info.GetValue("ActivityTimes", typeof(DistributionInfoList[]));
                    this.MobilizationTimes = (int[])info.GetValue("MobilizationTimes", typeof(int[]));
                    this.StatisticTotalFaces = info.GetInt32("StatisticTotalFaces");
                    this.ActivityTimeType = (Activity.ActivityTimeTypeEnum)info.GetValue("ActivityTimeType", typeof(Activity.ActivityTimeTypeEnum));
                    this.TypeID = info.GetInt32("TypeID");
                    this.Name = info.GetString("Name");
                    break;

                case 2:
                    this.FunctionType = (ActivityTypeEnum)info.GetValue("FunctionType", typeof(ActivityTypeEnum));
                    this.SubFunctions = (SubTypeEnum)info.GetValue("SubFunctions", typeof(SubTypeEnum));
                    this.ActivityTimes = (DistributionInfoList[])info.GetValue("ActivityTimes", typeof(DistributionInfoList[]));
                    this.MobilizationTimes = (int[])info.GetValue("MobilizationTimes", typeof(int[]));
                    this.StatisticTotalFaces = info.GetInt32("StatisticTotalFaces");
                    this.ActivityTimeType = (Activity.ActivityTimeTypeEnum)info.GetValue("ActivityTimeType", typeof(Activity.ActivityTimeTypeEnum));
                    this.TypeID = info.GetInt32("TypeID");
                    this.Name = info.GetString("Name");
                    this.ProductionActivityTimes = (List<DistributionInfoList>)info.GetValue("fPAT", typeof(List<DistributionInfoList>));
                    break;
                default:
                    throw new Exception("Not supported version for multi functional list class!");
            }
        }
        /// <summary>
        /// Always writes version 2 with exactly the fields the loader reads for that version.
        /// ProductionActivityTimeType is not stored, so a loaded object holds its initializer
        /// value, PerMeter.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("fiVersion", 2);
            info.AddValue("FunctionType", this.FunctionType);
            info.AddValue("SubFunctions", this.SubFunctions);
            info.AddValue("ActivityTimes", this.ActivityTimes);
            info.AddValue("MobilizationTimes", this.MobilizationTimes);
            info.AddValue("StatisticTotalFaces", this.StatisticTotalFaces);
            info.AddValue("ActivityTimeType", this.ActivityTimeType);
            info.AddValue("TypeID", this.TypeID);
            info.AddValue("Name", this.Name);
            info.AddValue("fPAT", this.ProductionActivityTimes);

        }

        #endregion

        /// <summary>
        /// Does nothing in this class; derived types can override it.
        /// </summary>
        public virtual void Reset()
        {
        }

        /// <summary>
        /// With add set, creates the slot's list when it is null, here without the single-face flag
        /// the constructor passes, and adds the face's distribution. Otherwise it removes the
        /// face's entry from an existing list and ignores a null slot. actIndex must lie within
        /// ActivityTimes.
        /// </summary>
        public void ChangeFaceProfiles(Guid faceID, bool add, int actIndex, DistributionInfo di)
        {
            if (add)
            {
                if (this.ActivityTimes[actIndex] == null)
                {
                    this.ActivityTimes[actIndex] = new DistributionInfoList(
                        (ValueBasisEnum)this.ActivityTimeType);
                }
                this.ActivityTimes[actIndex].AddToList(faceID, di);
            }
            else
            {
                if (this.ActivityTimes[actIndex] != null)
                {
                    this.ActivityTimes[actIndex].Remove4Face(faceID);
                }
            }
        }
    }
}
