/*
 * Models a loader that does loading and transport, face cleaning and cleaning, and turns road
 * grade into travel speed. The speed comes either from a grade-indexed speed table with linear
 * interpolation or from four flat easy-speed values. Its load, dump, dump-to-truck and cleaning
 * time lists go to the editing layer through GetActivityTimes, with row captions from
 * GetGuiCaptions in the same order, and the ActivityTimeType setter pushes one distribution type
 * into all of them. Serialization writes version 4 and reads versions 0 to 4, each version adding
 * fields to the one before. Per-period statistics travel separately as byte blocks that
 * SavePeriodicData appends after the base block and LoadPeriodicData reads back in the same order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Specialized;


namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class LoaderVehicle : MineVehicle, ILoadingTransportStatistics
    {
        /// <summary>
        /// Read only from version 3 streams, where each value is mapped onto the allowedActivities
        /// list and Any maps to null.
        /// </summary>
        public enum FeatureEnum
        {
            Any = 0,
            Loading,
            Cleaning,
            FaceCleaning,
            FaceAndCleaning
        }

        /// <summary>
        /// Bit values tested by UpdateFromOtherVehicle: Default copies only speed settings, and the
        /// LoadTimes bit also copies the load, dump and dump-to-truck time lists.
        /// </summary>
        public enum WhatToUpdateEnum
        {
            Default = 0,
            LoadTimes = 1
        }

        /// <summary>
        /// Tells which data is copied when a loader is updated from another loader
        /// </summary>
        public static WhatToUpdateEnum WhatToUpdate = WhatToUpdateEnum.Default;

        /// <summary>
        /// Holds the speed upmine with full load, downmine with and without load and flat without load in meters per second.
        /// [i,0] holds speeds for i:th grade, downmine or flat without a load
        /// [i,1] holds speeds for i:th grade, upmine or flat with full load.
        /// </summary>
        public double[,] Speeds = new double[GradeLimits.Length, 2];

        /// <summary>
        /// The grade limitations for the speed array.
        /// </summary>
        public static double[] GradeLimits = new double[] { 0.0, 2.0, 4.0, 8.0, 12.0, 14.0, 16.0, 18.0, 20.0, 25.0 };

        /// <summary>
        /// The distribution of load activity times
        /// </summary>
        public DistributionInfoList LoadTimes = new DistributionInfoList(ValueBasisEnum.AsSet, false);

        /// <summary>
        /// The distribution of dump activity times
        /// </summary>
        public DistributionInfoList DumpTimes = new DistributionInfoList(ValueBasisEnum.AsSet, false);

        /// <summary>
        /// The distribution of dump activity time to truck
        /// </summary>
        public DistributionInfoList DumpTimes2Truck = new DistributionInfoList(ValueBasisEnum.AsSet, false);

        /// <summary>
        /// Container for tram capacity in tons
        /// </summary>
        private int m_TrammingCapacity = 5000;

        /// <summary>
        /// Flag telling if we are using speed array or easyspeed on this loader.
        /// </summary>
        private bool useEasySpeed = false;

        /// <summary>
        /// The speed flat and down loaded, i.e. simple average speed used for easyspeed.
        /// </summary>
        private double speedFlatAndDownLoaded = 6.0;

        /// <summary>
        /// Speed up loaded, used for easyspeed
        /// </summary>
        private double speedUpLoaded = 6.0;

        /// <summary>
        /// Serialized under "PrioFaces" on every save, and read back from version 2 on, or in
        /// version 1 only when the key is present.
        /// </summary>
        public bool PrioritizeFaces = false;

        /// <summary>
        /// Gets one entry per period appended by LoadPeriodicData, while SavePeriodicData writes
        /// only the last entry; Reset clears it.
        /// </summary>
        public List<double[]> StatisticsLoadedAmount = new List<double[]>();

        /// <summary>
        /// Holds the roundturns statistics: 0% 20% 40% 60% 80% 100%
        /// </summary>
        public List<int[]> StatisticsRunTurns = new List<int[]>();

        /// <summary>
        /// Holds per-period values; SavePeriodicData writes the last entry only when the list holds
        /// more entries than the period index.
        /// </summary>
        public List<double> StatisticTonKmPerPeriod = new List<double>();

        /// <summary>
        /// Serialized under "LTStat1" on every save and replaced on load from version 2 on, or in
        /// version 1 when the key is present.
        /// </summary>
        private LTStatisticSettings lTSettings = new LTStatisticSettings();
        /// <summary>
        /// Null until set or loaded, and serialized under "LTStat2" only when SaveOutputData is
        /// true.
        /// </summary>
        private LTStatistic lTStatistic;

        /// <summary>
        /// Null until GetActivityTimes asks for cleaning times, ActivityTimeType is set, or a
        /// version 3 or 4 stream supplies it; every path here that creates or loads it sets it per
        /// meter.
        /// </summary>
        public DistributionInfoList CleaningActivityTimes;

        /// <summary>
        /// Fills every row of the speed table with 5.5 m/s for empty or downhill travel and 4.8 m/s
        /// for loaded uphill travel, so a new loader has a positive speed at every grade.
        /// </summary>
        public LoaderVehicle(string name, int id)
            : base(name, id, VehicleTypeEnum.Loader)
        {
            PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.LoadingTransport, ActivityTypeEnum.FaceCleaning, ActivityTypeEnum.Cleaning };
            for (int cnt = 0; cnt < Speeds.GetLength(0); cnt++)
            {
                Speeds[cnt, 0] = 5.5;
                Speeds[cnt, 1] = 4.8;
            }
            AnimationStateList = new string[] { "Default", "Fully loaded", "Broken", "Not working", "Loading", "Dumping" };
        }

        /// <summary>
        /// Must by present because of serialization
        /// </summary>
        protected LoaderVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Set again here because a deserialized object does not pass through the public
            // constructor.
            AnimationStateList = new string[] { "Default", "Fully loaded", "Broken", "Not working", "Loading", "Dumping" };

            // Stays 0 when "lvVersion" is missing, because GetInt32 throws a
            // SerializationException that is swallowed, so the oldest layout is assumed.
            int vsn = 0;
            try
            {
                vsn = info.GetInt32("lvVersion");
            }
            catch
            {
            }

            // Reset to the fixed list of three activities regardless of what the base data held.
            PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.LoadingTransport, ActivityTypeEnum.FaceCleaning, ActivityTypeEnum.Cleaning };
            object obj;

            switch (vsn)
            {
                case 0:
                    // Version 0 holds only the capacity, the speed table and the load and dump
                    // times. The other fields keep their initializer values, so DumpTimes2Truck is
                    // an empty list and easy speed is off.
                    m_TrammingCapacity = info.GetInt32("TrammingCapacity");
                    obj = info.GetValue("Speeds", typeof(object));
                    Speeds = (double[,])obj;
                    LoadTimes = (DistributionInfoList)info.GetValue("LoadTimes", typeof(DistributionInfoList));
                    DumpTimes = (DistributionInfoList)info.GetValue("DumpTimes", typeof(DistributionInfoList));
                    break;
                case 1:
                    m_TrammingCapacity = info.GetInt32("TrammingCapacity");
                    obj = info.GetValue("Speeds", typeof(object));
                    Speeds = (double[,])obj;
                    LoadTimes = (DistributionInfoList)info.GetValue("LoadTimes", typeof(DistributionInfoList));
                    DumpTimes = (DistributionInfoList)info.GetValue("DumpTimes", typeof(DistributionInfoList));
                    // Version 1 streams may lack these three entries. If one read fails, the
                    // remaining reads in the block are skipped and those fields keep their
                    // defaults.
                    try // backward compatibility
                    {
                        DumpTimes2Truck = (DistributionInfoList)info.GetValue("DumpTimes2Truck", typeof(DistributionInfoList));
                        PrioritizeFaces = info.GetBoolean("PrioFaces");
                        lTSettings = (LTStatisticSettings)info.GetValue("LTStat1", typeof(LTStatisticSettings));
                    }
                    catch
                    {
                        // Nothing needed in catch. This should not fail in V4x
                    }

                    // Version 1 carries no loaded easy speeds, so both are seeded from the
                    // inherited SpeedFlatAndDown and SpeedUp values.
                    useEasySpeed = info.GetBoolean("UseEasySpeed");
                    speedFlatAndDownLoaded = SpeedFlatAndDown;
                    speedUpLoaded = SpeedUp;
                    // Statistics are read only when SaveOutputData is true, matching
                    // GetObjectData, which writes them under the same condition. A missing entry
                    // leaves it and the later entries at their defaults.
                    if (SaveOutputData)
                    {
                        try
                        {
                            StatisticsRunTurns = (List<int[]>)info.GetValue("StatRun", typeof(List<int[]>));
                            StatisticsLoadedAmount = (List<double[]>)info.GetValue("StatAmount", typeof(List<double[]>));
                            lTStatistic = (LTStatistic)info.GetValue("LTStat2", typeof(LTStatistic));
                        }
                        catch
                        {
                        }
                    }
                    break;
                case 2: // Same as previous but SpeedUpLoaded and SpeedFlatAndDownLoaded will be
                    // read from serialization stream
                    m_TrammingCapacity = info.GetInt32("TrammingCapacity");
                    obj = info.GetValue("Speeds", typeof(object));
                    Speeds = (double[,])obj;
                    LoadTimes = (DistributionInfoList)info.GetValue("LoadTimes", typeof(DistributionInfoList));
                    DumpTimes = (DistributionInfoList)info.GetValue("DumpTimes", typeof(DistributionInfoList));
                    DumpTimes2Truck = (DistributionInfoList)info.GetValue("DumpTimes2Truck", typeof(DistributionInfoList));
                    PrioritizeFaces = info.GetBoolean("PrioFaces");
                    lTSettings = (LTStatisticSettings)info.GetValue("LTStat1", typeof(LTStatisticSettings));

                    useEasySpeed = info.GetBoolean("UseEasySpeed");
                    speedUpLoaded = info.GetDouble("spdUpL");
                    speedFlatAndDownLoaded = info.GetDouble("spdDwnL");

                    if (SaveOutputData)
                    {
                        try
                        {
                            StatisticsRunTurns = (List<int[]>)info.GetValue("StatRun", typeof(List<int[]>));
                            StatisticsLoadedAmount = (List<double[]>)info.GetValue("StatAmount", typeof(List<double[]>));
                            lTStatistic = (LTStatistic)info.GetValue("LTStat2", typeof(LTStatistic));
                        }
                        catch
                        {
                        }
                    }
                    break;
                case 3:// Same as previous but the allowed features and cleaning activity times will be
                    // read from serialization stream
                    m_TrammingCapacity = info.GetInt32("TrammingCapacity");
                    obj = info.GetValue("Speeds", typeof(object));
                    Speeds = (double[,])obj;
                    LoadTimes = (DistributionInfoList)info.GetValue("LoadTimes", typeof(DistributionInfoList));
                    DumpTimes = (DistributionInfoList)info.GetValue("DumpTimes", typeof(DistributionInfoList));
                    DumpTimes2Truck = (DistributionInfoList)info.GetValue("DumpTimes2Truck", typeof(DistributionInfoList));
                    PrioritizeFaces = info.GetBoolean("PrioFaces");
                    lTSettings = (LTStatisticSettings)info.GetValue("LTStat1", typeof(LTStatisticSettings));

                    useEasySpeed = info.GetBoolean("UseEasySpeed");
                    speedUpLoaded = info.GetDouble("spdUpL");
                    speedFlatAndDownLoaded = info.GetDouble("spdDwnL");

                    // Maps the stored feature choice onto allowedActivities: Any gives null,
                    // FaceAndCleaning gives both cleaning types, and each other value gives its
                    // single activity. Example: Loading yields a list holding only
                    // LoadingTransport.
                    FeatureEnum af = (FeatureEnum)info.GetValue("lvAF", typeof(FeatureEnum));
                    switch (af)
                    {
                        case FeatureEnum.Any:
                            allowedActivities = null;
                            break;
                        case FeatureEnum.Cleaning:
                            {
                                allowedActivities = new List<ActivityTypeEnum>();
                                allowedActivities.Add(ActivityTypeEnum.Cleaning);
                            }
                            break;
                        case FeatureEnum.FaceAndCleaning:
                            {
                                allowedActivities = new List<ActivityTypeEnum>();
                                allowedActivities.Add(ActivityTypeEnum.Cleaning);
                                allowedActivities.Add(ActivityTypeEnum.FaceCleaning);
                            }
                            break;
                        case FeatureEnum.FaceCleaning:
                            {
                                allowedActivities = new List< ActivityTypeEnum >();
                                allowedActivities.Add(ActivityTypeEnum.FaceCleaning);
                            }
                            break;
                        case FeatureEnum.Loading:
                            {
                                allowedActivities = new List<ActivityTypeEnum>();
                                allowedActivities.Add(ActivityTypeEnum.LoadingTransport);
                            }
                            break;
                    }
                    
                    // Version 3 is the first layout that stores cleaning times under "lvCAT", and
                    // a list saved as null comes back as null.
                    CleaningActivityTimes = (DistributionInfoList)info.GetValue("lvCAT", typeof(DistributionInfoList));

                    if (SaveOutputData)
                    {
                        try
                        {
                            StatisticsRunTurns = (List<int[]>)info.GetValue("StatRun", typeof(List<int[]>));
                            StatisticsLoadedAmount = (List<double[]>)info.GetValue("StatAmount", typeof(List<double[]>));
                            lTStatistic = (LTStatistic)info.GetValue("LTStat2", typeof(LTStatistic));
                        }
                        catch
                        {
                        }
                    }
                    break;
                case 4: // Same as previous but cleaning is saved with fixed activity
                    m_TrammingCapacity = info.GetInt32("TrammingCapacity");
                    obj = info.GetValue("Speeds", typeof(object));
                    Speeds = (double[,])obj;
                    LoadTimes = (DistributionInfoList)info.GetValue("LoadTimes", typeof(DistributionInfoList));
                    DumpTimes = (DistributionInfoList)info.GetValue("DumpTimes", typeof(DistributionInfoList));
                    DumpTimes2Truck = (DistributionInfoList)info.GetValue("DumpTimes2Truck", typeof(DistributionInfoList));
                    PrioritizeFaces = info.GetBoolean("PrioFaces");
                    lTSettings = (LTStatisticSettings)info.GetValue("LTStat1", typeof(LTStatisticSettings));

                    useEasySpeed = info.GetBoolean("UseEasySpeed");
                    speedUpLoaded = info.GetDouble("spdUpL");
                    speedFlatAndDownLoaded = info.GetDouble("spdDwnL");
                    // Unlike version 3, no "lvAF" entry is read here, so allowedActivities is not
                    // touched by this branch.
                    CleaningActivityTimes = (DistributionInfoList)info.GetValue("lvCAT", typeof(DistributionInfoList));

                    if (SaveOutputData)
                    {
                        try
                        {
                            StatisticsRunTurns = (List<int[]>)info.GetValue("StatRun", typeof(List<int[]>));
                            StatisticsLoadedAmount = (List<double[]>)info.GetValue("StatAmount", typeof(List<double[]>));
                            lTStatistic = (LTStatistic)info.GetValue("LTStat2", typeof(LTStatistic));
                        }
                        catch
                        {
                        }
                    }
                    break;
                default:
                    // Any version above 4, or a negative one, stops deserialization with an
                    // exception.
                    throw new Exception("Not supported version for loader vehicle class!");
            }

            // After every supported version, cleaning times are forced per meter and general
            // activity times to AsSet, whatever basis the stream held.
            if (CleaningActivityTimes != null)
            {
                CleaningActivityTimes.ValueBasis = ValueBasisEnum.PerMeter;
            }

            if (ActivityTimes != null)
            {
                ActivityTimes.ValueBasis = ValueBasisEnum.AsSet;
            }
        }

        /// <summary>
        /// Always writes the version 4 layout, so an object loaded from an older stream is saved
        /// back in the newest format. The key names must match the version 4 branch of the
        /// deserialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("lvVersion", 4);
            info.AddValue("TrammingCapacity", m_TrammingCapacity);
            info.AddValue("Speeds", Speeds);
            info.AddValue("LoadTimes", LoadTimes);
            info.AddValue("DumpTimes", DumpTimes);
            info.AddValue("DumpTimes2Truck", DumpTimes2Truck);
            info.AddValue("UseEasySpeed", useEasySpeed);
            info.AddValue("LTStat1", lTSettings);
            info.AddValue("PrioFaces", PrioritizeFaces);
            info.AddValue("spdUpL", speedUpLoaded);
            info.AddValue("spdDwnL", speedFlatAndDownLoaded);
            info.AddValue("lvCAT", CleaningActivityTimes);
            // The three statistics entries are written only under this flag, which is why the
            // reading side wraps them in a try block.
            if (SaveOutputData)
            {
                info.AddValue("StatAmount", StatisticsLoadedAmount);
                info.AddValue("StatRun", StatisticsRunTurns);
                info.AddValue("LTStat2", lTStatistic);
            }
        }

        /// <summary>
        /// Gets speed dimension of speeds containing array.
        /// </summary>
        /// <returns>the speed dimension of speeds containing array.</returns>
        public double[,] GetSpeeds()
        {
            // Returns the live table, not a copy, so changes made through the result change this
            // loader's speeds.
            return Speeds;
        }

        /// <summary>
        /// Sets a speed array sent with correct dimensions of the same meaning as for member array Speeds. 
        /// </summary>
        /// <param name="speedsInMetersPerSecond">A new speed array that must have equal dimensions to share speedinformation as with Speeds. 
        /// Array dimensions: Length of Speeds.GetLength(0) rows and 2 columns in this second dimension.</param>
        public void SetSpeeds(double[,] speedsInMetersPerSecond)
        {
            // Check input array dimensions
            if (speedsInMetersPerSecond.GetLength(0) != Speeds.GetLength(0) || speedsInMetersPerSecond.GetLength(1) != Speeds.GetLength(1))
            {
                // Example: a loader whose table has ten grade rows accepts only a 10 by 2 array.
                throw new Exception(string.Format("Speed array length mismatch! The new speed array must be of dimensions {0},{1}!",
                    Speeds.GetLength(0), Speeds.GetLength(1)));
            }
            // Check values
            for (int i = 0; i < Speeds.GetLength(0); i++)
            {
                for (int j = 0; j < Speeds.GetLength(1); j++)
                {
                    // Every entry must be strictly positive, so a single 0.0 anywhere rejects the
                    // whole array.
                    if (speedsInMetersPerSecond[i, j] <= 0.0)
                    {
                        // All checks finish before the assignment, so a rejected array never
                        // replaces the table. An accepted array is stored by reference, not
                        // copied.
                        throw new Exception(string.Format("New speed in speed array must be above 0"));
                    }
                }
            }

            //Now set new speeds.

            Speeds = speedsInMetersPerSecond;
        }

        /// <summary>
        /// Clears the loaded-amount and run-turn lists after the base reset, so a new run does not
        /// start with entries from the previous one.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            StatisticsLoadedAmount.Clear();
            StatisticsRunTurns.Clear();
        }

        /// <summary>
        /// Method to update the speed grade limitation array. Use this method to restructure the speed data according to a new
        /// gradelimits structure. Core gui calls this when new speed limits are entered in gui so the speed data is updated.
        /// The new grade limits must also be updated on all loaders in model that is not handled in gui.
        /// **CALLERS MUST TAKE CARE THAT THE SPEED DIMENSION IS THE SAME AS FOR GRADELIMITS AND SPEEDS!**
        /// </summary>
        /// <param name="gradeLimits">The new grade limits.</param>
        public void SetSpeedGradeLimits(double[] gradeLimits)
        {
            //Examine if there has been any change to speed grade limits.
            //if so we need to rebuild the speed array too!
            if (gradeLimits != null)
            {
                // Limits must not decrease, and equal neighbours pass. Starting from -1 means a
                // first limit below -1 is rejected. Example: {0, 2, 2, 5} passes and {0, 4, 3}
                // throws.
                double lastValue = -1;
                for (int cnt = 0; cnt < gradeLimits.Length; cnt++)
                {
                    if (gradeLimits[cnt] < lastValue)
                    {
                        throw new Exception("Each grade limit must be greater than the precieding one!");
                    }
                    lastValue = gradeLimits[cnt];
                }

                // The table is rebuilt only when the row count changes. With equal counts,
                // existing speeds stay row for row even if the limit values moved.
                if (gradeLimits.Length != Speeds.GetLength(0))
                {
                    //Ok, we have to rebuild the speed data array
                    //only forseen improbable situation (cause gui makes sure it does not happen) will be that these arrays are not from same length!
                    double[,] newSpeeds = new double[gradeLimits.Length, 2];

                    //The best we can do is to copy all speed data from old speed array until we reach length of the ones
                    //with least length - just to prevent crashes.
                    int max = Speeds.GetLength(0);
                    // Copies only the overlapping rows. Example: 10 old rows and 12 new limits
                    // copy rows 0 to 9 and leave rows 10 and 11 at 0.0, while 8 new limits keep
                    // only the first 8 rows.
                    if (gradeLimits.Length < max)
                    {
                        max = gradeLimits.Length;
                    }

                    for (int cnt = 0; cnt < max; cnt++)
                    {
                        newSpeeds[cnt, 0] = Speeds[cnt, 0];
                        newSpeeds[cnt, 1] = Speeds[cnt, 1];
                    }
                    Speeds = newSpeeds;
                }
            }
            //Finally make sure to store grade limit structure.
            if (gradeLimits != null)
            {
                // GradeLimits is static, so this replaces the limits for every loader and sizes
                // the tables of loaders created later, while only this loader's table was
                // reshaped. A null argument leaves both table and limits unchanged.
                GradeLimits = gradeLimits;
            }
        }

        /// <summary>
        /// After the base update, drops cleaning times for each face profile ID that the new list
        /// no longer contains.
        /// </summary>
        public override void FaceProfileListChange(FaceProfileList list)
        {
            base.FaceProfileListChange(list);
            if (CleaningActivityTimes != null)
            {
                List<Guid> actIdList = CleaningActivityTimes.GetFaceProfileIDs();
                FaceProfile fp = null;
                bool rm = false;
                int cnt = 0;
                if (actIdList != null)
                {
                    for (cnt = 0; cnt < actIdList.Count; cnt++)
                    {
                        fp = list.FindProfile(actIdList[cnt]);
                        if (fp == null)
                        {
                            CleaningActivityTimes.Remove4Face(actIdList[cnt]);
                            rm = true;
                        }
                    }
                    if (rm)
                    {
                        actIdList = CleaningActivityTimes.GetFaceProfileIDs();
                    }
                }
            }
        }

        /// <summary>
        /// Removes the face's cleaning times as well as whatever the base class holds for that
        /// face.
        /// </summary>
        public override void RemoveFaceProfile(Guid faceID)
        {
            base.RemoveFaceProfile(faceID);
            if (CleaningActivityTimes != null)
            {
                CleaningActivityTimes.Remove4Face(faceID);
            }
        }

        /// <summary>
        /// Applies the active state from the new list to the cleaning times too.
        /// </summary>
        public override void ChangeActiveFaceProfiles(FaceProfileList list)
        {
            base.ChangeActiveFaceProfiles(list);
            if (CleaningActivityTimes != null)
            {
                SetActivityActiveState(CleaningActivityTimes, list);
            }
        }


        /// <summary>
        /// The argument must be a LoaderVehicle; otherwise the cast throws InvalidCastException
        /// after the base copy has already run.
        /// </summary>
        internal override void UpdateFromOtherVehicle(MineVehicle veh)
        {
            base.UpdateFromOtherVehicle(veh);
            LoaderVehicle lv = (LoaderVehicle)veh;

            // The source table is cloned so that the two loaders do not share one array. SetSpeeds
            // throws if the source table has a different shape.
            SetSpeeds((double[,])lv.GetSpeeds().Clone());
            UseEasySpeed = lv.UseEasySpeed;
            // Goes through the property setters, so a loaded speed at or below 0 in the source
            // throws here.
            SpeedFlatAndDown = lv.SpeedFlatAndDown;
            SpeedUp = lv.SpeedUp;
            SpeedFlatAndDownLoaded = lv.SpeedFlatAndDownLoaded;
            SpeedUpLoaded = lv.SpeedUpLoaded;
            Acceleration = lv.Acceleration;
            Deceleration = lv.Deceleration;

            // Tests the LoadTimes bit of the static WhatToUpdate setting; with Default the three
            // time lists are left as they were.
            if ((WhatToUpdate & WhatToUpdateEnum.LoadTimes) == WhatToUpdateEnum.LoadTimes)
            {
                LoadTimes = (DistributionInfoList)Cloner.Clone(lv.LoadTimes);
                DumpTimes = (DistributionInfoList)Cloner.Clone(lv.DumpTimes);
                DumpTimes2Truck = (DistributionInfoList)Cloner.Clone(lv.DumpTimes2Truck);
            }
        }

        #region properties

        public override double GetSpeedAtGrade(double grade, bool empty)
        {
            // In easy-speed mode any grade above 0 gets the uphill speed and any other grade gets
            // the flat-and-down speed, loaded or empty as asked.
            if (UseEasySpeed)
            {
                if (grade > 0.0)
                {
                    if (!empty)
                    {
                        return SpeedUpLoaded;
                    }
                    return SpeedUp;
                }
                else
                {
                    if (!empty)
                    {
                        return SpeedFlatAndDownLoaded;
                    }
                    return SpeedFlatAndDown;
                }
            }

            // In table mode the row is index 0 for grades at or below 0, the last row for grades
            // past the last limit or infinite, and otherwise the first row whose limit is not
            // below the grade.
            int indx = 0;
            // Below zero grade using only empty speed index zero
            if (grade > 0.0)
            {
                if (double.IsInfinity(grade) || grade > GradeLimits[GradeLimits.Length - 1])
                {
                    indx = GradeLimits.Length - 1;
                }
                else
                {
                    indx = 1;
                    // Example with the default limits and grade 5: 5 > 2 and 5 > 4 advance the
                    // index, and 5 > 8 fails, so the index stops at 3.
                    for (; indx < GradeLimits.Length && grade > GradeLimits[indx]; indx++) ;
                }
            }
            int enpt = 0;
            if (!empty)
            {
                enpt = 1; // Column index of loaded speeds
            }
            double spd = Speeds[indx, enpt];
            // Interpolates linearly between this row and the previous one. Example, grade 5
            // loaded: stp = 8 - 4 = 4 and ratio = (5 - 4) / 4 = 0.25, so the result is 0.75 ×
            // Speeds[2,1] + 0.25 × Speeds[3,1].
            if (indx > 0 && !double.IsInfinity(grade))
            {
                double prevspd = Speeds[indx - 1, enpt];
                double stp = GradeLimits[indx] - GradeLimits[indx - 1];
                double ratio = (grade - GradeLimits[indx - 1]) / stp;
                // Grades past the last limit give a ratio above 1, and clamping returns the last
                // row's speed. Example: grade 30 gives (30 - 20) / 5 = 2, which is clamped to 1.
                if (ratio > 1.0)
                {
                    ratio = 1.0;
                }
                spd = ((prevspd - spd) * (1.0 - ratio)) + spd;
            }
            return spd;    
        }

        public override byte[] SavePeriodicData(int period)
        {
            byte[] dataHeap = base.SavePeriodicData(period);
            bool dataSaved = false;
            // CreateMask yields 1, then 2, then 4. The first bit marks the single per-period value
            // and the second marks the loaded-amount and run-turn pair.
            int mTKm = BitVector32.CreateMask();
            int statAmntRT = BitVector32.CreateMask(mTKm);
            int unused = BitVector32.CreateMask(statAmntRT);

            BinaryFormatter ser = new BinaryFormatter();
            MemoryStream memStr = null;
            MemoryStream dataSave = new MemoryStream();
            BitVector32 mask = new BitVector32();

            int memPosition = 0;
            int saveLength = 0;
            // Block layout: the serialized length of the base block, the base bytes, and, only if
            // some statistic is written, a serialized mask followed by the values in bit order.
            try
            {
                byte[] newDataHeap = null;
                memStr = new MemoryStream();
                // first save the datalength
                ser.Serialize(memStr, dataHeap == null ? 0 : dataHeap.Length);
                // GetBuffer can return a buffer longer than the data, so Position gives the real
                // byte count and the resize trims the copy to it.
                newDataHeap = memStr.GetBuffer();
                memPosition = (int)memStr.Position;
                memStr.Close();

                Array.Resize(ref newDataHeap, memPosition + dataHeap.Length);
                Buffer.BlockCopy(dataHeap, 0, newDataHeap, memPosition, dataHeap.Length);

                dataHeap = newDataHeap;

                // Writes the last list entry, and only when the list holds more entries than the
                // period index. Example: period 2 needs at least 3 entries.
                if (StatisticTonKmPerPeriod != null && StatisticTonKmPerPeriod.Count > period)
                {
                    dataSaved = true;
                    mask[mTKm] = true;

                    ser.Serialize(dataSave, StatisticTonKmPerPeriod[StatisticTonKmPerPeriod.Count - 1]);
                }

                // The last loaded-amount and run-turn entries are written together under one bit,
                // so LoadPeriodicData reads them as a pair.
                if (StatisticsLoadedAmount != null && StatisticsLoadedAmount.Count > 0)
                {
                    dataSaved = true;
                    mask[statAmntRT] = true;
                    ser.Serialize(dataSave, StatisticsLoadedAmount[StatisticsLoadedAmount.Count - 1]);
                    ser.Serialize(dataSave, StatisticsRunTurns[StatisticsRunTurns.Count - 1]);
                }

                // Without any statistic the result is just the length-prefixed base block with no
                // mask. LoadPeriodicData detects this by reaching the end of the stream.
                if (dataSaved)
                {
                    memStr = new MemoryStream();
                    ser.Serialize(memStr, mask.Data);
                    byte[] newData = memStr.GetBuffer();
                    memPosition = (int)memStr.Position;
                    memStr.Close();

                    byte[] newDataBytes = new byte[dataHeap.Length + memPosition + memPosition + dataSave.Position];
                    if (dataHeap != null)
                    {
                        Buffer.BlockCopy(dataHeap, 0, newDataBytes, saveLength, dataHeap.Length);
                        saveLength += dataHeap.Length;
                    }

                    Buffer.BlockCopy(newData, 0, newDataBytes, saveLength, memPosition);
                    saveLength += memPosition;

                    // datalength
                    newData = dataSave.GetBuffer();
                    // Copies only the written part of dataSave, using its Position as the length.
                    Buffer.BlockCopy(newData, 0, newDataBytes, saveLength, (int)dataSave.Position);

                    dataSave.Close();
                    dataHeap = newDataBytes;
                }
            }
            catch (Exception e)
            {
                // Errors are printed and swallowed, and the method then returns dataHeap as far as
                // it had been built.
                System.Console.WriteLine(e.Message);
            }
            return dataHeap;
        }

        /// <summary>
        /// Recover periodic data
        /// </summary>
        public override void LoadPeriodicData(int period, byte[] data)
        {
            BinaryFormatter dser = new BinaryFormatter();
            MemoryStream dsMS = null;
            BitVector32 mask;
            int dataLength = 0;
            byte[] dataBytes = null;

            try
            {
                dsMS = new MemoryStream(data);
                // first find length of serialized data
                dataLength = (int)dser.Deserialize(dsMS);

                // Uses the length prefix written by SavePeriodicData to cut out exactly the base
                // bytes, then moves the stream past them before the base class reads its block.
                dataBytes = new byte[dataLength];
                Array.Copy(data, dsMS.Position, dataBytes, 0, dataLength);
                dsMS.Position += dataLength;
                base.LoadPeriodicData(period, dataBytes);
                // Bytes left after the base block mean a mask and statistics follow; otherwise
                // nothing more was saved for this period.
                if (dsMS.Position < dsMS.Length)
                {
                    mask = new BitVector32((int)dser.Deserialize(dsMS));
                    // Values are read in the order they were written: the single value first, then
                    // the loaded-amount array and the run-turn array.
                    if (mask[Data1])
                    {
                        double ktkm = (double)dser.Deserialize(dsMS);
                        if (StatisticTonKmPerPeriod == null)
                        {
                            StatisticTonKmPerPeriod = new List<double>();
                        }
                        // Each call appends one entry, so list positions follow the order in which
                        // periods are loaded.
                        StatisticTonKmPerPeriod.Add(ktkm);
                    }

                    if (mask[Data2])
                    {
                        double[] loadedAmnt = (double[])dser.Deserialize(dsMS);
                        if (StatisticsLoadedAmount == null)
                        {
                            StatisticsLoadedAmount = new List<double[]>();
                        }

                        StatisticsLoadedAmount.Add(loadedAmnt);

                        int[] roundturns = (int[])dser.Deserialize(dsMS);
                        if (StatisticsRunTurns == null)
                        {
                            StatisticsRunTurns = new List<int[]>();
                        }
                        StatisticsRunTurns.Add(roundturns);
                    }
                }
            }
            catch (Exception e)
            {
                // A malformed block is reported on the console and reading stops at the failing
                // step, while entries already appended stay in the lists.
                Console.WriteLine(e.Message);
            }
            finally
            {
                // clean-up
                if (dsMS != null && dsMS.CanRead)
                {
                    dsMS.Close();
                }
            }
        }

        /// <summary>
        /// Loading and transport times are printed unscaled, and every other activity uses the base
        /// factor.
        /// </summary>
        public override double GetFactorForPrintingActivityTimes(GeneralSettings settings, ActivityTypeEnum actType, int typeID)
        {
            switch(actType)
            {
                case ActivityTypeEnum.LoadingTransport:
                    return 1.0;
                default:
                    return base.GetFactorForPrintingActivityTimes(settings, actType, typeID);
            }
        }

        /// <summary>
        /// Loading and transport rows share one grid, and other activities follow the base rule.
        /// </summary>
        public override bool ShallPrintInSameGrid(ActivityTypeEnum actType)
        {
            switch (actType)
            {
                case ActivityTypeEnum.LoadingTransport:
                    return true;
                default:
                    return base.ShallPrintInSameGrid(actType);
            }
        }

        /// <summary>
        /// Implementation of activity time type for this vehicle 
        /// </summary>
        /// <param name="actType">type of activity requested</param>
        /// <param name="typeID">Type indexing</param>
        /// <returns>a system work phase time represented with an object for editing</returns>
        public override ActivityTypeInfoForPresentation GetActivityTimes(ActivityCategoryEnum actCategory, ActivityTypeEnum actType, int typeID)
        {
            // Loading and transport times are always served under the Development category,
            // whatever category was asked for.
            if (actType == ActivityTypeEnum.LoadingTransport)
            {
                actCategory = ActivityCategoryEnum.Development;
            }

            switch(actCategory)
            {
                case ActivityCategoryEnum.LongHoleProduction:
                    return base.GetActivityTimes(actCategory, actType, typeID);
                case ActivityCategoryEnum.Development:
                    switch(actType)
                    {
                        // Shotcreting, and any type not listed here, falls through to the null
                        // result.
                        case ActivityTypeEnum.Shotcreting:
                            break;
                        case ActivityTypeEnum.FaceCleaning:
                            {
                                // Face cleaning edits the general ActivityTimes list.
                                return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, ActivityTimes);
                            }
                        case ActivityTypeEnum.Cleaning:
                            {
                                // Created on first request, per meter, so the editor always
                                // receives a list for cleaning.
                                if (CleaningActivityTimes == null)
                                {
                                    CleaningActivityTimes = new DistributionInfoList(ValueBasisEnum.PerMeter, true);
                                }
                                return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, CleaningActivityTimes);
                            }
                        case ActivityTypeEnum.LoadingTransport:
                            {
                                // The three lists are passed in the order load, dump, dump to
                                // truck, which matches the row captions from GetGuiCaptions.
                                if (DumpTimes2Truck == null)
                                {
                                    DumpTimes2Truck = new DistributionInfoList(ValueBasisEnum.AsSet, false);
                                }

                                return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, new List<DistributionInfoList>() { LoadTimes, DumpTimes, DumpTimes2Truck });
                            }
                        case ActivityTypeEnum.User:
                            {
                                return base.GetActivityTimes(actCategory, actType, typeID);
                            }
                    }
                    break;
            }

            // Categories other than long-hole production and development also get null.
            return null;
        }

        public override List<string> GetGuiCaptions(GuiStringTypeEnum captionType, ActivityTypeInfoForPresentation actInfo, int activityPhase)
        {
            switch (captionType)
            {
                case GuiStringTypeEnum.GridRowCaptions:
                    // Only loading and transport get their own three captions. Other activity
                    // types get the base grid captions with phase 0.
                    switch (actInfo.ActivityType)
                    {
                        case ActivityTypeEnum.LoadingTransport:
                            return new List<string>() { "Loading(s)", "Dump time(s)", "Dump time to truck(s)" };
                        default:
                            return base.GetGuiCaptions(GuiStringTypeEnum.GridRowCaptions, actInfo, 0);
                    }
                case GuiStringTypeEnum.ActivityCaption:
                    return base.GetGuiCaptions(captionType, actInfo, activityPhase);
                default:
                    // Caption types other than grid rows and activity captions return null.
                    return null;
            }
        }

        /// <summary>
        /// Property in tons >0 that gives the tonnes equivilation in tramming speed that are lost due too
        /// the weight between booms. A relative ten percent tramming load would give a decrease in speed by ten percent.
        /// </summary>
        public int TrammingCapacity
        {
            get
            {
                return m_TrammingCapacity;
            }

            set
            {
                // Rejects 0 and negatives; the stored value starts at 5000.
                if (value <= 0)
                {
                    throw new Exception(string.Format("Tramming capacity out of bounds. Must be above 0!"));
                }
                m_TrammingCapacity = value;
            }
        }
        
        /// <summary>
        /// Flag telling if we are using speed array or easyspeed on this loader.
        /// </summary>
        public bool UseEasySpeed
        {
            get
            {
                return useEasySpeed;
            }

            set
            {
                useEasySpeed = value;
            }
        }

        /// <summary>
        /// The speed up loaded of the vehicle. i.e. simple average speed used for easyspeed.
        /// </summary>
        public double SpeedUpLoaded
        {
            get
            {
                return speedUpLoaded;
            }

            set
            {
                // Rejects 0 and negatives; the field itself starts at 6.0.
                if (value <= 0.0)
                {
                    throw new Exception("Speed up loaded must be above 0!");
                }
                speedUpLoaded = value;
            }
        }

        /// <summary>
        /// The speed flat and down loaded of the vehicle. i.e. simple average speed used for easyspeed.
        /// </summary>
        public double SpeedFlatAndDownLoaded
        {
            get
            {
                return speedFlatAndDownLoaded;
            }

            set
            {
                // Rejects 0 and negatives; the field itself starts at 6.0.
                if (value <= 0.0)
                {
                    throw new Exception("Speed flat and down loaded must be above 0!");
                }
                speedFlatAndDownLoaded = value;
            }
        }

        /// <summary>
        /// Implementation of work phase time for this vehicle
        /// </summary>
        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            get
            {
                return base.ActivityTimeType;
            }

            set
            {
                // Pushes one distribution type into the general list and every loader time list.
                // It creates the general list as AsSet and the cleaning list per meter when they
                // are missing, and skips null load and dump lists.
                base.ActivityTimeType = value;
                if (ActivityTimes == null)
                {
                    ActivityTimes = CreateActivityTimesType(true, value, ValueBasisEnum.AsSet);
                }
                else
                {
                    ActivityTimes.DistributionType = value;
                }

                if (LoadTimes != null)
                {
                    LoadTimes.DistributionType = value;
                }

                if (DumpTimes != null)
                {
                    DumpTimes.DistributionType = value;
                }
                
                if (DumpTimes2Truck != null)
                {
                    DumpTimes2Truck.DistributionType = value;
                }

                if (CleaningActivityTimes == null)
                {
                    CleaningActivityTimes = new DistributionInfoList(ValueBasisEnum.PerMeter, true);
                }

                if (CleaningActivityTimes != null)
                {
                    CleaningActivityTimes.DistributionType = value;
                }
            }
        }

        public override SupportedFeaturesEnum SupportedFeatures
        {
            get
            {
                // Reports every feature as supported, independent of allowedActivities.
                return SupportedFeaturesEnum.All;
            }
        }

        public LTStatisticSettings LTSettings
        {
            get
            {
                return lTSettings;
            }

            set
            {
                lTSettings = value;
            }
        }

        public LTStatistic LTStatistic
        {
            get
            {
                return lTStatistic;
            }
            set
            {
                lTStatistic = value;
            }
        }

        #endregion
    }
}
