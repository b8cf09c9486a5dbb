/*
 * Holds the settings of a production location that makes one chosen rock type, and supports the
 * editing, checking and saving of that location. The constructor sets the graphic, the location
 * subtype and an activity timed "as set"; the serialization pair writes format 4 and reads formats
 * 1 to 4. Layout-wide changes arrive through UpdateTransportDestinations, ObjectRemoved,
 * RockPropertyListChanged and FaceProfileListChanged, and each is passed on to the loading and
 * transport activity. Verify combines the base check, the activity check and a check that the
 * chosen rock profile exists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses.OldFormat;
namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class ProductionLocationData : LocationData, ISerializable, ILTobject
    {
        #region Member variables
        /// <summary>
        /// Guid.Empty means no rock is chosen. Verify then reports the location, because
        /// FindProfile gets an empty key, and RockPropertyListChanged puts this value back to Empty
        /// when its profile leaves the list.
        /// </summary>
        public Guid RockToProduceGUID = Guid.Empty;
        public bool UnlimitedProduction = true;
        /// <summary>
        /// The only activity this location owns; every layout-change handler below passes work on
        /// to it.
        /// </summary>
        private Activity loadingAndTransportActivity = new Activity(ActivityTypeEnum.LoadingTransport, false, Guid.Empty);
        /// <summary>
        /// Together with timeBetweenAmountInSeconds this gives the production rate; with both
        /// defaults it is 1000 kg per 3600 s, i.e. 1000 kg each hour.
        /// </summary>
        private double amountPerTimeInKilos = 1000;
        private int timeBetweenAmountInSeconds = 3600;
        #endregion
        #region Constructor(s)
        /// <summary>
        /// The production subtype takes no incoming rock, so canRecieveRock is cleared and
        /// AllowNoRock is called before any rock is chosen.
        /// </summary>
        public ProductionLocationData()
            : base(LocationTypeEnum.Production)
        {
            AllowNoRock();
            GraphicResource = "SyvoLia.Baseclasses.Resources.pyramid.DXF";
            LocationSpecificType = LocationEnum.ProductionEasy;
            // Starts the activity timed "as set", which is the same state that
            // RemoveUseFaceProfiles returns it to.
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
            canRecieveRock = false;
        }
        #endregion
        #region Serialization/deserialization
        /// <summary>
        /// Reads any of the formats 1 to 4 chosen by "gplVersion"; the base constructor must run
        /// first so that the base fields and tempObject are ready. Values are assigned straight to
        /// the fields, so the range checks in the property setters are not applied here.
        /// </summary>
        protected ProductionLocationData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            AllowNoRock();
            LocationSpecificType = LocationEnum.ProductionEasy;
            // An unknown number falls through to the default case and throws, so a file written by
            // a newer format is never half read.
            int versionNoFile = info.GetInt32("gplVersion");
            switch (versionNoFile)
            {
                case 1:
                    #region First format
                    // Formats 1 to 3 stored the activity in its old type and convert it to the
                    // current Activity on load.
                    tempObject = info.GetValue("gplLoadTransport", typeof(ActivityOldFormat));
                    loadingAndTransportActivity = ((ActivityOldFormat)tempObject).ConvertToNewFormat();
                    Area = info.GetInt32("gplMineArea");
                    // Format 1 stored the whole rock profile, and only its GUID is kept; a null
                    // profile leaves RockToProduceGUID at Empty.
                    RockProfile rockEasy = (RockProfile)info.GetValue("gplRock", typeof(RockProfile));
                    if (rockEasy != null)
                    {
                        RockToProduceGUID = rockEasy.GUID;
                    }
                    canRecieveRock = false;
                    // The rate fields may be missing from older files. A missing key throws, and
                    // the empty catch keeps the defaults for that field and the ones after it;
                    // e.g. a file with "plUnlimited" but no "plProd" keeps 1000 kg and 3600 s.
                    try
                    {
                        UnlimitedProduction = info.GetBoolean("plUnlimited");
                        amountPerTimeInKilos = info.GetDouble("plProd");
                        timeBetweenAmountInSeconds = info.GetInt32("plTime");
                    }
                    catch
                    {
                    }
                    #endregion
                    break;
                // Same as format 1, except that the rock is stored as a GUID instead of a full
                // profile.
                case 2:
                    #region Second version
                    tempObject = info.GetValue("gplLoadTransport", typeof(ActivityOldFormat));
                    loadingAndTransportActivity = ((ActivityOldFormat)tempObject).ConvertToNewFormat();
                    Area = info.GetInt32("gplMineArea");
                    RockToProduceGUID = (Guid)info.GetValue("gplRockGUID", typeof(Guid));
                    canRecieveRock = false;
                    try
                    {
                        UnlimitedProduction = info.GetBoolean("plUnlimited");
                        amountPerTimeInKilos = info.GetDouble("plProd");
                        timeBetweenAmountInSeconds = info.GetInt32("plTime");
                    }
                    catch
                    {
                    }
                    #endregion
                    break;
                // Format 3 no longer carries the mine area, so Area keeps the value the base
                // constructor gave it.
                case 3:
                    #region Third version
                    tempObject = info.GetValue("gplLoadTransport", typeof(ActivityOldFormat));
                    loadingAndTransportActivity = ((ActivityOldFormat)tempObject).ConvertToNewFormat();
                    RockToProduceGUID = (Guid)info.GetValue("gplRockGUID", typeof(Guid));
                    canRecieveRock = false;
                    try
                    {
                        UnlimitedProduction = info.GetBoolean("plUnlimited");
                        amountPerTimeInKilos = info.GetDouble("plProd");
                        timeBetweenAmountInSeconds = info.GetInt32("plTime");
                    }
                    catch
                    {
                    }
                    #endregion
                    break;
                // The current format written by GetObjectData, with short keys and all rate fields
                // present, so no try/catch is needed.
                case 4:
                    #region New format
                    loadingAndTransportActivity = (Activity)info.GetValue("LT", typeof(Activity));
                    RockToProduceGUID = (Guid)info.GetValue("RTP", typeof(Guid));
                    canRecieveRock = false;
                    UnlimitedProduction = info.GetBoolean("UP");
                    amountPerTimeInKilos = info.GetDouble("APT");
                    timeBetweenAmountInSeconds = info.GetInt32("TBA");
                    #endregion
                    break;
                default:
                    throw new Exception("Not supported version for graphic production location class!");
            }
        }

        /// <summary>
        /// Because the class lists ISerializable again, serialization calls this method and not the
        /// hidden base one. The base data goes first, and then version 4 with the keys that case 4
        /// of the constructor reads back.
        /// </summary>
        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context); //always call the base class to get gdVersion
            info.AddValue("gplVersion", 4);
            info.AddValue("LT", loadingAndTransportActivity);
            info.AddValue("RTP", RockToProduceGUID);
            info.AddValue("UP", UnlimitedProduction);
            info.AddValue("APT", amountPerTimeInKilos);
            info.AddValue("TBA", timeBetweenAmountInSeconds);
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Points the loading and transport steps of every alternative at a location's new ID. For
        /// example, with fromID 5 and toID 8, any Load or Transport slot that targets 5 now targets
        /// 8, and all other slots stay as they are.
        /// </summary>
        public override void UpdateTransportDestinations(int fromID, int toID)
        {
            base.UpdateTransportDestinations(fromID, toID);
            if (LoadingAndTransportActivity != null)
            {
                for (int i = 0; i < Activity.Alternatives; i++) //for each alternative
                {
                    if (LoadingAndTransportActivity.LTInfo[i, (int)LoadingTransportActivityEnum.Load].TransportDestinationID == fromID)
                        LoadingAndTransportActivity.LTInfo[i, (int)LoadingTransportActivityEnum.Load].TransportDestinationID = toID;
                    if (LoadingAndTransportActivity.LTInfo[i, (int)LoadingTransportActivityEnum.Transport].TransportDestinationID == fromID)
                        LoadingAndTransportActivity.LTInfo[i, (int)LoadingTransportActivityEnum.Transport].TransportDestinationID = toID;
                }
            }
        }

        /// <summary>
        /// The activity is checked only when the base check passed, and its call replaces the error
        /// text. The rock check appends to that text, and the final answer is decided by whether
        /// the error text is empty, not by ok.
        /// </summary>
        public override bool Verify(LayoutData layout, ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            bool ok = base.Verify(layout, ref checkedCycles, ref LocationRequirements, out error);
            if (ok)
                ok = loadingAndTransportActivity.Verify(LoadingTransportModeEnum.None, out error);
            // Runs only when the earlier checks passed, so a location with several faults reports
            // the first one before the missing rock.
            if (ok == true && ModelDataHolder.DefinedRockProperties.FindProfile(RockToProduceGUID) == null)
            {
                error += String.Format("At {0}:No valid rock to produce is specified!\n", Name);
            }
            if (error == "")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Lets the base class and the activity each drop their references to a location being
        /// deleted.
        /// </summary>
        public override void ObjectRemoved(LocationData loc2Remove)
        {
            base.ObjectRemoved(loc2Remove);
            if (loadingAndTransportActivity != null)
            {
                loadingAndTransportActivity.ObjectRemoved(loc2Remove);
            }
        }

        /// <summary>
        /// Clears the face-profile time entries and sets the activity back to timing "as set".
        /// </summary>
        public override void RemoveUseFaceProfiles()
        {
            loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Clears the rock choice when its profile is no longer in the new list; an Empty choice is
        /// left alone.
        /// </summary>
        internal override void RockPropertyListChanged(RockProfileList list)
        {
            base.RockPropertyListChanged(list);
            if (!RockToProduceGUID.Equals(Guid.Empty))
                if (list.FindProfile(RockToProduceGUID) == null)
                    RockToProduceGUID = Guid.Empty;
        }
        /// <summary>
        /// Brings the activity times in line with the face list in two passes: first it removes the
        /// entries for faces that are gone, then it adds an entry for each face that has none.
        /// </summary>
        internal override void FaceProfileListChanged(FaceProfileList list)
        {
            FaceProfile face;
            //Delete faces
            if (loadingAndTransportActivity.ActivityTimes != null)
            {
                // Takes the face IDs before any removal, so each face is compared against the new
                // list once.
                List<Guid> facesInCurr = loadingAndTransportActivity.ActivityTimes.GetFaceProfileIDs();
                if (facesInCurr != null)
                {
                    for (int i = 0; i < facesInCurr.Count; i++)
                    {
                        if (list.FindProfile(facesInCurr[i]) == null)
                            loadingAndTransportActivity.ActivityTimes.Remove4Face(facesInCurr[i]);
                    }
                }
            }

            // Times are created only when there are faces. With an empty list the adding loop
            // below does not run, so a null ActivityTimes is never used.
            if (list.Count > 0 && loadingAndTransportActivity.ActivityTimes == null)
            {
                loadingAndTransportActivity.ActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet);
            }

            /////////Create faces
            for (int i = 0; i < list.Count; i++)
            {
                face = list[i];
                // New faces get a DistributionInfo of the list's current distribution type;
                // existing entries keep their values.
                if (!loadingAndTransportActivity.ActivityTimes.DoesFaceProfileExist(face.GUID))
                {
                    DistributionInfo.DistributionEnum currDist = loadingAndTransportActivity.ActivityTimes.DistributionType;
                    DistributionInfo info = new DistributionInfo(currDist);
                    loadingAndTransportActivity.ActivityTimes.AddToList(face.GUID, info);
                }
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Assigning null is ignored and the current activity is kept.
        /// </summary>
        public Activity LoadingAndTransportActivity
        {
            get { return loadingAndTransportActivity; }
            set
            {
                if (value != null)
                    loadingAndTransportActivity = value;
            }
        }
        /// <summary>
        /// A new array is built on each call and indexed by TransportMethodEnumIndex, with only
        /// Loader2Truck set; entries that are not assigned hold the enum's default value.
        /// </summary>
        public override TransportMethodEnum[] AllowedTransportMethods
        {
            get
            {
                TransportMethodEnum[] types = new TransportMethodEnum[2];
                types[(int)TransportMethodEnumIndex.Loader2Truck] = TransportMethodEnum.Loader2Truck;
                return types;
            }
        }

        /// <summary>
        /// Zero is allowed and negative values throw.
        /// </summary>
        public double AmountPerTimeInKilos
        {
            get { return amountPerTimeInKilos; }
            set
            {
                if (value < 0)
                    throw new Exception("Production cannot be lower than 0!");
                amountPerTimeInKilos = value;
            }
        }

        /// <summary>
        /// Must be at least 1 second; zero or negative values throw.
        /// </summary>
        public int TimeBetweenAmountInSeconds
        {
            get { return timeBetweenAmountInSeconds; }
            set
            {
                if (value <= 0)
                    throw new Exception("The time between production must be above 0!");
                timeBetweenAmountInSeconds = value;
            }
        }
        #endregion
    }
}
