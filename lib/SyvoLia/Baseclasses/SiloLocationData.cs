/*
 * Models a silo that receives rock and that trucks load from through its loading and transport
 * activity. It also stores an optional starting stock with its rock profile and a limit on empty
 * tramming speed. It keeps the activity's per-face time entries in step with the face profile
 * list, and it retargets transport destinations when locations are replaced. Serialization writes
 * format version 2 and reads versions 1 and 2, which differ in key names and activity format.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using log4net;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    /// <summary>
    /// Silo used in metal mines.
    /// </summary>
    public class SiloLocationData : LocationData, ISerializable, ILoadingTransportStatistics
    {
        /// <summary>
        /// This variable indicates that the silo shall contain a specified kilo of a specified rock type
        /// when the first activity starts at time=0
        /// </summary>
        public long AmountAtStart;
        /// <summary>
        /// The rock profile of the amount at start
        /// </summary>
        public RockProfile RockTypeAtStart;
        /// <summary>
        /// States whether an empty silo shall have a limited empty tramming speed or be a extreme tramming speed
        /// </summary>
        public bool LimitedEmptySpeed = true;
        /// <summary>
        /// Empty tramming speed in kilo / hour. Only used when limited empty tramming is checked.
        /// </summary>
        public int EmptySpeedKilosPerHour = 1000;

        /// <summary>
        /// Serialized under "LT" in version 2, or read from an older activity format under "grSLLT"
        /// in version 1.
        /// </summary>
        internal Activity loadingAndTransportActivity = new Activity(ActivityTypeEnum.LoadingTransport);

        /// <summary>
        /// Built with base type LoadingBay but with the specific type Silo. StartDelay is a single
        /// constant distribution, and only full loads are taken.
        /// </summary>
        public SiloLocationData() : base(LocationTypeEnum.LoadingBay)
        {
            LocationSpecificType = LocationEnum.Silo;
            GraphicResource = "SyvoLia.Baseclasses.figur.DXF";
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
            AllowedRockTypeToRecieve[2] = false;
            loadingAndTransportActivity.SetBackfill();

            StartDelay = new DistributionInfoList(ValueBasisEnum.AsSet, false);
            StartDelay.DistributionType = DistributionInfo.DistributionEnum.Constant;
            StartDelay.Add(new DistributionInfo(DistributionInfo.DistributionEnum.Constant));
            canRecieveRock = true;
            LoadAmountMode = LoadAmountModeEnum.OnlyFullLoads;
        }


        #region Serialization Handling
        /// <summary>
        /// Version 1 uses "gr"-prefixed keys and converts an older activity format, while version 2
        /// uses shorter keys. LoadAmountMode is forced to OnlyFullLoads after either version, so it
        /// never depends on stored data.
        /// </summary>
        protected SiloLocationData(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            LocationSpecificType = LocationEnum.Silo;
            canRecieveRock = true;

            // Deserialize the data:
            Int32 ver = info.GetInt32("grSLVer");
            switch (ver)
            {
                case 1:
                    tempObject = info.GetValue("grSLLT", typeof(OldFormat.ActivityOldFormat));
                    loadingAndTransportActivity = ((OldFormat.ActivityOldFormat)tempObject).ConvertToNewFormat();
                    AmountAtStart = info.GetInt64("grAAS");
                    RockTypeAtStart = (RockProfile)info.GetValue("grRTAS", typeof(RockProfile));
                    LimitedEmptySpeed = info.GetBoolean("grULES");
                    EmptySpeedKilosPerHour = info.GetInt32("grES");
                    break;
                case 2:
                    loadingAndTransportActivity = (Activity)info.GetValue("LT", typeof(Activity));
                    AmountAtStart = info.GetInt64("AAS");
                    RockTypeAtStart = (RockProfile)info.GetValue("RTAS", typeof(RockProfile));
                    LimitedEmptySpeed = info.GetBoolean("ULES");
                    EmptySpeedKilosPerHour = info.GetInt32("ES");
                    break;
                default:
                    throw new Exception("Not supported version for graphic silo location class!");
            }
            LoadAmountMode = LoadAmountModeEnum.OnlyFullLoads;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Serialize the class:
            info.AddValue("grSLVer", 2);
            info.AddValue("LT", loadingAndTransportActivity);
            info.AddValue("AAS", AmountAtStart);
            info.AddValue("RTAS", RockTypeAtStart);
            info.AddValue("ULES", LimitedEmptySpeed);
            info.AddValue("ES", EmptySpeedKilosPerHour);
        }
        #endregion

        /// <summary>
        /// Unlike the bottom transfer pass, only LTInfo columns 0 and 1 are retargeted for each
        /// alternative.
        /// </summary>
        public override void UpdateTransportDestinations(int fromID, int toID)
        {
            base.UpdateTransportDestinations(fromID, toID);
            if (LoadingAndTransportActivity != null)
            {
                for (int i = 0; i < Activity.Alternatives; i++)
                {
                    if (LoadingAndTransportActivity.LTInfo[i, 0].TransportDestinationID == fromID)
                    {
                        LoadingAndTransportActivity.LTInfo[i, 0].TransportDestinationID = toID;
                    }
                    if (LoadingAndTransportActivity.LTInfo[i, 1].TransportDestinationID == fromID)
                    {
                        LoadingAndTransportActivity.LTInfo[i, 1].TransportDestinationID = toID;
                    }
                }
            }
        }

        /// <summary>
        /// Verifies input from user such that the location object is valid for simulation.
        /// </summary>
        public override bool Verify(LayoutData layout, ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            // The activity's Verify writes its message into error. Any failure is then prefixed
            // with "At " and the silo name, so the message names the location.
            bool result = base.Verify(layout, ref checkedCycles, ref LocationRequirements, out error);
            if (result)
            {
                loadingAndTransportActivity.Verify(LoadingTransportModeEnum.None, out error);
            }
            if (error == "") return true;
            error = "At " + Name + ":" + error;
            return false;
        }

        /// <summary>
        /// Ignores null and any activity whose type is not LoadingTransport, keeping the current
        /// one.
        /// </summary>
        public void SetLTActivity(Activity act)
        {
            if (act != null)
            {
                if (act.Type == ActivityTypeEnum.LoadingTransport)
                {
                    loadingAndTransportActivity = act;
                }
            }
        }

        public override void RemoveUseFaceProfiles()
        {
            loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
        }

        public Activity LoadingAndTransportActivity { get { return loadingAndTransportActivity; } }

        public override void ObjectRemoved(LocationData loc2Remove)
        {
            base.ObjectRemoved(loc2Remove);
            if (loadingAndTransportActivity != null) loadingAndTransportActivity.ObjectRemoved(loc2Remove);
        }

        /// <summary>
        /// Runs in three steps. It first drops time entries whose face profile is gone from the
        /// list, then creates the times list if profiles exist and none is set, and finally adds an
        /// entry of the current distribution type for each profile that lacks one. For example,
        /// with profiles A and B and existing entries for A and C, C is removed and B is added.
        /// </summary>
        override internal void FaceProfileListChanged(FaceProfileList list)
        {
            FaceProfile prof = null;

            if (loadingAndTransportActivity.ActivityTimes != null)
            {
                System.Collections.Generic.List<Guid> ids = loadingAndTransportActivity.ActivityTimes.GetFaceProfileIDs();
                if (ids != null)
                {
                    for (int i = 0; i < ids.Count; i++)
                    {
                        if (list.FindProfile(ids[i]) == null)
                        {
                            loadingAndTransportActivity.ActivityTimes.Remove4Face(ids[i]);
                        }
                    }
                }
            }
            if (list.Count > 0)
            {
                if (loadingAndTransportActivity.ActivityTimes == null)
                {
                    loadingAndTransportActivity.ActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet);
                }
            }
            for (int i = 0; i < list.Count; i++)
            {
                prof = list[i];
                if (!loadingAndTransportActivity.ActivityTimes.DoesFaceProfileExist(prof.GUID))
                {
                    DistributionInfo.DistributionEnum ticks = loadingAndTransportActivity.ActivityTimes.DistributionType;
                    DistributionInfo dInfo = new DistributionInfo(ticks);
                    loadingAndTransportActivity.ActivityTimes.AddToList(prof.GUID, dInfo);
                }
            }
        }

        /// <summary>
        /// Returns a new array of two elements. Element 0 is left at the enum's default zero value,
        /// and element 1 is Loader2Truck.
        /// </summary>
        public override TransportMethodEnum[] AllowedTransportMethods
        {
            get
            {
                TransportMethodEnum[] result = new TransportMethodEnum[2];
                result[1] = TransportMethodEnum.Loader2Truck;
                return result;
            }
        }
    }
}
