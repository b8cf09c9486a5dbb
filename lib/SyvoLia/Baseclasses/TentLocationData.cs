/*
 * Holds the settings of a loading-bay location of the tent subtype: a store with a start amount, a
 * trigger fill level, failure and repair times, transport limits, a rock restriction, a priority
 * and optional statistics. It owns one loading and transport activity, which receives the
 * destination and removal updates and is checked by Verify. Serialization writes format 3, and on
 * load formats 1 and 2 share one path under the old keys. The periodic statistics are saved and
 * loaded only when LayoutData.SaveOutputData is set at that moment.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses.OldFormat;

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class TentLocationData : LocationData, ISerializable, ILoadingTransportStatistics
    {
        #region Member variables
        /// <summary>
        /// The stock at the start, in kilograms; it is zero unless set or loaded.
        /// </summary>
        public long StartAmountInKilos;
        //Transport usage
        public bool AlwaysTransport = true;
        /// <summary>
        /// A two-element date array; it is stored and loaded together with AlwaysTransport.
        /// </summary>
        public DateTime[] TransportDates = new DateTime[2];

        //Rock constraint
        public Guid AllowedRockProfile = Guid.Empty;

        //Priority
        public int MaxPriority = 100;

        //Loading and transport
        private Activity loadingAndTransportActivity = new Activity(ActivityTypeEnum.LoadingTransport, false, Guid.Empty);

        /// <summary>
        /// A percentage from 0 to 100, kept in range by the TriggerFillLevel setter.
        /// </summary>
        private int triggerFillLevel = 100;
        /// <summary>
        /// -1 is both the default and the lowest value the setter accepts.
        /// </summary>
        private int mTBFInSeconds = -1;
        private int mTTRInSeconds;
        private int mTTRDeviation;

        //Statistics
        public bool EnableLoadingTransportFrequentyStatistics;
        /// <summary>
        /// Null until it is loaded; it is written only when LayoutData.SaveOutputData is set.
        /// </summary>
        public List<Double> StatisticPeriodicFreeAmountKilos;

        #endregion
        #region Constructor(s)
        /// <summary>
        /// Starts with a capacity of 1,000,000 kg and an activity timed "as set".
        /// </summary>
        public TentLocationData()
            : base(LocationTypeEnum.LoadingBay)
        {
            LocationSpecificType = LocationEnum.Tent;
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
            MaximumCapacityKilo = 1000000;
        }
        #endregion
        #region Serialization/deserialization
        /// <summary>
        /// Reads the format given by "gtlVersion" after the base constructor has run, and throws on
        /// unknown numbers. Fields are assigned directly, so the setter range checks do not apply.
        /// </summary>
        protected TentLocationData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            LocationSpecificType = LocationEnum.Tent;
            int versionNoFile = info.GetInt32("gtlVersion");
            switch (versionNoFile)
            {
                case 1:
                // Formats 1 and 2 share the old keys and differ only in the mine area, which only
                // format 1 stored.
                case 2:
                    #region Old format
                    tempObject = info.GetValue("gtlLoadTransport", typeof(ActivityOldFormat));
                    loadingAndTransportActivity = ((ActivityOldFormat)tempObject).ConvertToNewFormat();
                    if (versionNoFile == 1)
                    {
                        Area = info.GetInt32("gtlMineArea");
                    }
                    triggerFillLevel = info.GetInt32("gtlTriggerLevel");
                    // Nested catches let older files omit fields. A missing key stops reading at
                    // that point, and the fields already read are kept while the rest keep their
                    // defaults; the inner block covers the fields that were added later.
                    try
                    {
                        StartAmountInKilos = info.GetInt64("gtlStartAmount");
                        mTBFInSeconds = info.GetInt32("gtlMTBF");
                        mTTRInSeconds = info.GetInt32("gtlMTTR");
                        mTTRDeviation = info.GetInt32("gtlMTTRdev");

                        AlwaysTransport = info.GetBoolean("splTrnspAlways");
                        TransportDates = (DateTime[])info.GetValue("splTrnspPeriod", typeof(DateTime[]));
                        try
                        {
                            MaxPriority = info.GetInt32("gtlMaxPrio");
                            EnableLoadingTransportFrequentyStatistics = info.GetBoolean("UseLTStat");
                            AllowedRockProfile = (Guid)info.GetValue("splRockGuid", typeof(Guid));
                            // The statistics key is read only when output data is being kept. If
                            // the file was saved without it, the inner catch leaves the list null.
                            if (LayoutData.SaveOutputData)
                                StatisticPeriodicFreeAmountKilos = (List<double>)info.GetValue("gtPFA", typeof(List<double>));
                        }
                        catch
                        {
                        }
                    }
                    catch
                    {
                    }
                    #endregion
                    break;
                case 3:
                    // The current format with short keys; the statistics key keeps its old name
                    // "gtPFA".
                    loadingAndTransportActivity = (Activity)info.GetValue("LT", typeof(Activity));
                    triggerFillLevel = info.GetInt32("TL");
                    try
                    {
                        StartAmountInKilos = info.GetInt64("SA");
                        mTBFInSeconds = info.GetInt32("MTBF");
                        mTTRInSeconds = info.GetInt32("MTTR");
                        mTTRDeviation = info.GetInt32("MTTRdev");

                        AlwaysTransport = info.GetBoolean("TA");
                        TransportDates = (DateTime[])info.GetValue("TP", typeof(DateTime[]));
                        try
                        {
                            MaxPriority = info.GetInt32("MP");
                            EnableLoadingTransportFrequentyStatistics = info.GetBoolean("ULTS");
                            AllowedRockProfile = (Guid)info.GetValue("ARP", typeof(Guid));
                            if (LayoutData.SaveOutputData)
                                StatisticPeriodicFreeAmountKilos = (List<double>)info.GetValue("gtPFA", typeof(List<double>));
                        }
                        catch
                        {
                        }
                    }
                    catch
                    {
                    }
                    break;
                default:
                    throw new Exception("Not supported version for graphic tent location class!");
            }
        }

        /// <summary>
        /// Because the class lists ISerializable again, serialization calls this method. The base
        /// data goes first, then version 3 with every field under the keys that case 3 reads.
        /// </summary>
        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context); //always call the base class to get gdVersion
            info.AddValue("gtlVersion", 3);  //Added all information and removed future parameters
            info.AddValue("LT", loadingAndTransportActivity);
            info.AddValue("TL", triggerFillLevel);
            info.AddValue("SA", StartAmountInKilos);
            info.AddValue("MTBF", mTBFInSeconds);
            info.AddValue("MTTR", mTTRInSeconds);
            info.AddValue("MTTRdev", mTTRDeviation);

            //Transport usage
            info.AddValue("TA", AlwaysTransport);
            info.AddValue("TP", TransportDates);
            //Rock constraint
            info.AddValue("ARP", AllowedRockProfile);

            //Priority
            info.AddValue("MP", MaxPriority);

            //Statistics
            info.AddValue("ULTS", EnableLoadingTransportFrequentyStatistics);
            // Whether the statistics are written depends on this flag at save time, and whether
            // they are read depends on it at load time.
            if (LayoutData.SaveOutputData)
                info.AddValue("gtPFA", StatisticPeriodicFreeAmountKilos);
        }
        #endregion
        #region Public methods
        /// <summary>
        /// For each alternative, any Load or Transport slot that targets fromID is moved to toID.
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
        /// The activity is checked only when the base check passed; the result is decided by
        /// whether the error text it leaves is empty.
        /// </summary>
        public override bool Verify(LayoutData layout, ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            bool ok;
            ok = base.Verify(layout, ref checkedCycles, ref LocationRequirements, out error);            

            if (ok)
            {
                loadingAndTransportActivity.Verify(LoadingTransportModeEnum.None, out error);
            }

            if (error == "")
                return true;
            else
                return false;
        }
        /// <summary>
        /// Passes a location deletion to the base class and then to the activity.
        /// </summary>
        public override void ObjectRemoved(LocationData loc2Remove)
        {
            base.ObjectRemoved(loc2Remove);
            if (loadingAndTransportActivity != null)
            {
                loadingAndTransportActivity.ObjectRemoved(loc2Remove);
            }
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Clears the rock restriction when its profile is no longer listed; an Empty value is left
        /// alone.
        /// </summary>
        internal override void RockPropertyListChanged(RockProfileList list)
        {
            base.RockPropertyListChanged(list);
            if (!AllowedRockProfile.Equals(Guid.Empty))
                if (list.FindProfile(AllowedRockProfile) == null)
                    AllowedRockProfile = Guid.Empty;
        }
        /// <summary>
        /// Clears the face-profile times and sets the activity back to timing "as set".
        /// </summary>
        public override void RemoveUseFaceProfiles()
        {
            loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Read-only here, so the activity can be changed only through its own members.
        /// </summary>
        public Activity LoadingAndTransportActivity
        {
            get { return loadingAndTransportActivity; }
        }
        /// <summary>
        /// A new array of three, indexed by TransportMethodEnumIndex, with Loader2Truck and Truck
        /// set.
        /// </summary>
        public override TransportMethodEnum[] AllowedTransportMethods
        {
            get
            {
                TransportMethodEnum[] types = new TransportMethodEnum[3];
                types[(int)TransportMethodEnumIndex.Loader2Truck] = TransportMethodEnum.Loader2Truck;
                types[(int)TransportMethodEnumIndex.Truck] = TransportMethodEnum.Truck;
                return types;
            }
        }

        /// <summary>
        /// Accepts 0 to 100 inclusive, so 0 and 100 are valid and 101 or -1 throw.
        /// </summary>
        public int TriggerFillLevel
        {
            get { return triggerFillLevel; }
            set
            {
                if (value < 0 || value > 100)
                    throw new Exception("Trigger level must be between 0 and 100%!");
                triggerFillLevel = value;
            }
        }
        /// <summary>
        /// Mean Time Between Failures
        /// </summary>
        public int MTBFInSeconds
        {
            get { return mTBFInSeconds; }
            set
            {
                if (value < -1)
                    throw new Exception("MTBF must be -1 or above!");
                mTBFInSeconds = value;
            }
        }
        /// <summary>
        /// Mean Time To Repair
        /// </summary>
        public int MTTRInSeconds
        {
            get { return mTTRInSeconds; }
            set
            {
                if (value < 0)
                    throw new Exception("MTTR must be 0 or above!");
                mTTRInSeconds = value;
            }
        }
        /// <summary>
        /// Zero or above, like MTTRInSeconds.
        /// </summary>
        public int MTTRDeviation
        {
            get { return mTTRDeviation; }
            set
            {
                if (value < 0)
                    throw new Exception("MTTR must be 0 or above!");
                mTTRDeviation = value;
            }
        }
        #endregion
    }
}
