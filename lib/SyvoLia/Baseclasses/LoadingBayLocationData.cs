/*
 * Models a loading bay location that owns one loading-and-transport Activity, plus an extra
 * loading time and a flag that allows loading from it. The bay is always set to load only full
 * loads, both when it is created and after it is deserialized. Stored files come in five versions.
 * Versions 1 to 4 hold the activity as ActivityOldFormat, which is converted on load, and version
 * 5 stores an Activity directly. GetObjectData always writes version 5. The other overrides keep
 * the activity in step with layout edits: changed destination IDs, removed locations and changes
 * to the face profile list.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses.OldFormat;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class LoadingBayLocationData : LocationData, ISerializable, ILoadingTransportStatistics
    { 
        /// <summary>
        /// SetLTActivity replaces this activity only with another activity of type
        /// LoadingTransport.
        /// </summary>
        internal Activity loadingAndTransportActivity = new Activity(ActivityTypeEnum.LoadingTransport, false,Guid.Empty);
        public int ExtraLoadingTimeInSeconds = 0;
        public bool AllowLoadingFromThis = true;
        
        /// <summary>
        /// The activity starts with AsSet times and backfill set on it, while the bay itself
        /// refuses backfill (AllowedRockTypeToRecieve[2] = false) until that is changed.
        /// </summary>
        public LoadingBayLocationData(): base(LocationTypeEnum.LoadingBay)
        {
            LocationSpecificType = LocationEnum.LoadingBay1;
            GraphicResource = "SimDataStorage.figur.DXF";
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
            AllowedRockTypeToRecieve[2] = false; //backfill not allowed at start
            loadingAndTransportActivity.SetBackfill();
            LoadAmountMode = LoadAmountModeEnum.OnlyFullLoads;  // loadingbay should ONLY load full loads
        }

        /// <summary>
        /// Each version case is complete on its own, and LoadAmountMode is forced after the switch
        /// whatever the base constructor restored.
        /// </summary>
        protected LoadingBayLocationData(SerializationInfo info, StreamingContext context): base(info, context)
        {
            LocationSpecificType = LocationEnum.LoadingBay1;
            int version = info.GetInt32("grLbyVersion");
            switch (version)
            {
                case 1:
                    //Old version!
                    tempObject = info.GetValue("grLbyLoadTransport", typeof(ActivityOldFormat));
                    loadingAndTransportActivity = ((ActivityOldFormat)tempObject).ConvertToNewFormat();
                    //area removed, no need but left for backwards compatibility
                    try
                    {
                        area = info.GetInt32("grMineArea");
                        ExtraLoadingTimeInSeconds = info.GetInt32("grExtraLT");
                    }
                    catch
                    { Console.WriteLine("kljhklioi"); }
                    break;
                case 2:
                    tempObject = info.GetValue("grLbyLoadTransport", typeof(ActivityOldFormat));
                    loadingAndTransportActivity = ((ActivityOldFormat)tempObject).ConvertToNewFormat();
                    ExtraLoadingTimeInSeconds = info.GetInt32("grExtraLT");
                    // Everything in this block is optional. A failure after "grAAS" is read but
                    // before RockAtStart is assigned leaves RockAtStart unset, and
                    // AllowLoadingFromThis keeps its default of true.
                    try
                    {
                        long tms = info.GetInt64("grAAS");
                        RockProfile rp = (RockProfile)info.GetValue("grRTAS", typeof(RockProfile));
                        RockAtStart = new RockAtStartInfo(tms, rp);
                        // Versions 2 and 3 store the negated flag under "grDNLFT", hence the !.
                        AllowLoadingFromThis = !info.GetBoolean("grDNLFT");
                    }
                    catch
                    { }
                    break;
                case 3:
                    tempObject = info.GetValue("grLbyLoadTransport", typeof(ActivityOldFormat));
                    loadingAndTransportActivity = ((ActivityOldFormat)tempObject).ConvertToNewFormat();
                    ExtraLoadingTimeInSeconds = info.GetInt32("grExtraLT");
                    AllowLoadingFromThis = !info.GetBoolean("grDNLFT");
                    break;
                case 4:
                    tempObject = info.GetValue("grLbyLoadTransport", typeof(ActivityOldFormat));
                    loadingAndTransportActivity = ((ActivityOldFormat)tempObject).ConvertToNewFormat();
                    ExtraLoadingTimeInSeconds = info.GetInt32("grExtraLT");
                    // From version 4 on, the flag is stored as it is, under "ALFT".
                    AllowLoadingFromThis = info.GetBoolean("ALFT");
                    break;
                case 5:
                    // Version 5 stores the Activity itself and uses the short keys that
                    // GetObjectData writes.
                    loadingAndTransportActivity = (Activity)info.GetValue("LT", typeof(Activity));
                    ExtraLoadingTimeInSeconds = info.GetInt32("ELT");
                    AllowLoadingFromThis = info.GetBoolean("ALFT");
                    break;

                default:
                    throw new Exception("Not supported version for graphic loading bay location class!");
            }
            LoadAmountMode = LoadAmountModeEnum.OnlyFullLoads;  // loadingbay should ONLY load full loads from graphic layout file
        }

        /// <summary>
        /// After the base update, every alternative's LTInfo destination equal to fromID is pointed
        /// at toID. Columns 0 and 1 are always checked, and column 2 only when JustOreWaste is
        /// false. Example: with fromID 7 and toID 12, any entry aimed at 7 now aims at 12.
        /// </summary>
        public override void UpdateTransportDestinations(int fromID, int toID)
        {
            base.UpdateTransportDestinations(fromID, toID);
            //A tipping location ID has been changed. Action by the TippingAria -> needed for stockpiles
            if (LoadingAndTransportActivity != null)
            {
                for(int AltNumber = 0; AltNumber< Activity.Alternatives; AltNumber++)
                {
                    if (LoadingAndTransportActivity.LTInfo[AltNumber, 0].TransportDestinationID == fromID)
                        LoadingAndTransportActivity.LTInfo[AltNumber, 0].TransportDestinationID = toID;
                    if (LoadingAndTransportActivity.LTInfo[AltNumber, 1].TransportDestinationID == fromID)
                        LoadingAndTransportActivity.LTInfo[AltNumber, 1].TransportDestinationID = toID;
                    if (!LoadingAndTransportActivity.LTInfo.JustOreWaste &&
                        LoadingAndTransportActivity.LTInfo[AltNumber, 2].TransportDestinationID == fromID)
                        LoadingAndTransportActivity.LTInfo[AltNumber, 2].TransportDestinationID = toID;
                }
            }
        }

        //-----------------------------Layout Class methods--------------------------------------

        public override bool Verify(LayoutData layout, ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            // The activity check runs only if the base passed. Its out parameter replaces the
            // error text, and on failure the location name is prefixed, as in "At Bay A:" followed
            // by the message.
            bool worked = base.Verify(layout, ref checkedCycles, ref LocationRequirements, out error);
            if (worked)
            {
                loadingAndTransportActivity.Verify(LoadingTransportModeEnum.None,out error);                 
            }
            if (error == "")
                return true;                        
            error = "At "+this.Name +":"+ error;
            return false;
        }

        public override void ObjectRemoved(LocationData loc2Remove)
        {
            // The removal is passed on to the activity so it can drop references to the removed
            // location.
            base.ObjectRemoved(loc2Remove);
            if(loadingAndTransportActivity != null)
                loadingAndTransportActivity.ObjectRemoved(loc2Remove);          
        }

        /// <summary>
        /// Works in three steps: it drops time entries for faces no longer in the list, creates the
        /// time list if it is missing and the list has faces, and adds an entry for each face that
        /// lacks one. With an empty list, every face entry is pruned and nothing is added.
        /// </summary>
        internal override void FaceProfileListChanged(FaceProfileList list)
        {
            FaceProfile fp = null;
            if (loadingAndTransportActivity.ActivityTimes != null)
            {
                List<Guid> ids = loadingAndTransportActivity.ActivityTimes.GetFaceProfileIDs();
                if (ids != null)
                {
                    for (int i = 0; i < ids.Count; i++)
                    {
                        if (list.FindProfile(ids[i]) == null)
                            loadingAndTransportActivity.ActivityTimes.Remove4Face(ids[i]);
                    }
                }
            }
            // Creating the list before the loop is required; without it the DoesFaceProfileExist
            // call below would run on a null list.
            if (list.Count > 0 && loadingAndTransportActivity.ActivityTimes == null)
                loadingAndTransportActivity.ActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet);

            for (int i = 0; i < list.Count; i++)
            {
                fp = list[i];
                if (!loadingAndTransportActivity.ActivityTimes.DoesFaceProfileExist(fp.GUID))
                {
                    // New entries use the list's current distribution type, so they match the
                    // existing ones.
                    DistributionInfo.DistributionEnum disType = loadingAndTransportActivity.ActivityTimes.DistributionType;
                    DistributionInfo disInfo = new DistributionInfo(disType);
                    loadingAndTransportActivity.ActivityTimes.AddToList(fp.GUID, disInfo);
                }
            }
        }

        /// <summary>
        /// Expects ActivityTimes to be non-null. It clears the per-face times and returns the time
        /// basis to AsSet.
        /// </summary>
        public override void RemoveUseFaceProfiles()
        {
            loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
        }

        //-------------------------------------INode class methods-----------------------------------------------
        #region INode Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The version must stay in step with the highest case the constructor reads.
            info.AddValue("grLbyVersion", 5);
            info.AddValue("LT", loadingAndTransportActivity);
            info.AddValue("ELT",ExtraLoadingTimeInSeconds);
            info.AddValue("ALFT", AllowLoadingFromThis);
        }

        #endregion

        public Activity LoadingAndTransportActivity
        {
            get { return loadingAndTransportActivity; }
        }

        /// <summary>
        /// A new two-slot array is built on each call. Slot 0 holds the enum's zero value and slot
        /// 1 holds Loader2Truck.
        /// </summary>
        public override TransportMethodEnum[] AllowedTransportMethods
        {
            get
            {
                TransportMethodEnum[] allowedMethods = new TransportMethodEnum[2];
                allowedMethods[1] = TransportMethodEnum.Loader2Truck;
                return allowedMethods;
            }
        }

        public void SetLTActivity(Activity act)
        {
            // A null activity, or one of another type, is ignored without error.
            if (act != null)
                if (act.Type == ActivityTypeEnum.LoadingTransport)
                    loadingAndTransportActivity = act;
        }
    }
}
