namespace SyvoLia.Baseclasses.OldFormat
{
    using System;
    using System.Collections;
    using Framework.Serialization;
    using System.Runtime.Serialization;
    using Framework;
    using System.Diagnostics;
    using System.Collections.Specialized;
    using System.Collections.Generic;

    /// <summary>
    /// A class to hanlde an activity. This class uses multiple versions of serializations. Please NOTE to see if 
    /// everything is written right if you are using either of them.
    /// </summary>
    [Serializable()]
    public class ActivityOldFormat : ISerializable, IOwnedDataSerializableAndRecreatable
    {
        /// <summary>
        /// This is the default length that a drillrig would drill when making a round... Can be overridden!
        /// </summary>
        public static int DefaultFaceDrillLength = 3;

        public static int Alternatives = 2;

        private static readonly int UseActivityTimeFlag = BitVector32.CreateMask();
        private static readonly int VehicleNeededFlag = BitVector32.CreateMask(UseActivityTimeFlag);
        private static readonly int ExtraSettingFlag = BitVector32.CreateMask(VehicleNeededFlag);
        private static readonly int TransportDestinationMustExistFlag = BitVector32.CreateMask(ExtraSettingFlag);
        private static readonly int UseChansFlag = BitVector32.CreateMask(TransportDestinationMustExistFlag);

        private static readonly int AlwaysDoUndoneLengthFlag = BitVector32.CreateMask(UseChansFlag);
        private static readonly int ActivityTimesExist = BitVector32.CreateMask(AlwaysDoUndoneLengthFlag);
        private static readonly int OnlyByOtherObjects = BitVector32.CreateMask(ActivityTimesExist);
        private static readonly int PerformersIsNull = BitVector32.CreateMask(OnlyByOtherObjects);
        private static readonly int PerformAtMasterFlag = BitVector32.CreateMask(PerformersIsNull);
        private static readonly int CanRunInParallelFlag = BitVector32.CreateMask(PerformAtMasterFlag);
        private static readonly int ActivityTimesForProductionExist = BitVector32.CreateMask(CanRunInParallelFlag);
        private static readonly int AmountPerTurnExist = BitVector32.CreateMask(ActivityTimesForProductionExist);

        #region public fields
        /// <summary>
        /// This is the default distribution type to use, when the Activity uses estimation but gets its distribution from a database and it isn't overridden...
        /// </summary>
        public static DistributionInfo.DistributionEnum DefaultDistributionToUse = DistributionInfo.DistributionEnum.Triangular;

        /// <summary>
        /// The type of the activity
        /// </summary>
        public ActivityTypeEnum Type;

        /// <summary>
        /// Flag to indicate if the type of the activity defines that when (for example) 2 masters (driller) makes an round, if an additional masters might park at the same location to help out.
        /// </summary>
        public bool CanSeveralMastersWorkWithActivity;

        /// <summary>
        /// Flag to describe if the activity can be run in several parallels
        /// </summary>
        public bool CanRunInParallel;

        /// <summary>
        /// IMPORTANT! The simple way to set a value for an activity... NB! This can to some extend be means for the activity to do
        /// </summary>
        public int Value;

        /// <summary>
        /// In orden to next easier show the user what the activity could be, this value tells which type of things this activity would be connected to...
        /// 
        /// 0 = Nothing  1 = length  2 = Amount....
        /// </summary>
        public int DBID;

        /// <summary>
        /// Flag to indicate if this activity could override another activity, that is taking place at the same location. Only for global activities...
        /// This feature is not known to be used anymore?!? But it could be usefull for long iterations where several actions cannot take place in parallel
        /// </summary>
        public bool AllowOnlyOtherVehicles = true;

        /// <summary>
        /// This boolean describes the automatic performance of a root activity. On default it should be true, but for different reasons, it sometimes make sense
        /// that e.g. a task can be performed from a satelite location
        /// </summary>
        public bool ShallBePerformedAtPrimaryLocation = true;

        /// <summary>
        /// Amount of chance to perform the activity in a list per turn in percent. 
        /// </summary>
        public int[] AmountPerTurnInPercent;

        /// <summary>
        /// Settings about run type.
        /// </summary>
        public RunTypeEnum RunType;
        #endregion
        #region internal and private fields

        /// <summary>
        /// Internal field for extra activity time!
        /// </summary>
        private double extraTime;

        /// <summary>
        /// Internal field for interval
        /// </summary>
        private int interval = 1;

        /// <summary>
        /// Internal field for indicator if the activity needs a vehicle to perform it!
        /// </summary>
        private bool areVehiclesNeeded = true;

        /// <summary>
        /// List of allowed performers of the stage. If null all ids are allowed 
        /// </summary>
        private List<int> allowedPerformerIDs = null;

        /// <summary>
        /// The name of this activity
        /// </summary>
        private string activityName = "New activity";

        /// <summary>
        /// A dbID that to spot whether the roundtype is a face, bolting USD etc...
        /// </summary>
        protected int activityTypeID = -1;

        /// <summary>
        /// Internal field for indicator if the activity always shall be performed, even if it is under the area...
        /// ( i.e. not full round )
        /// </summary>
        private bool alwaysDoUndoneLength = false;

        /// <summary>
        /// Internal field for the minimum meters from face for this activity
        /// </summary>
        private int minMetersFromFace = 0;

        /// <summary>
        /// Internal field for specifying how to use the activitytime below
        /// </summary>
        private ActivityTimeTypeEnum activityTimePerDistance = ActivityTimeTypeEnum.PerMeter;

        /// <summary>
        /// The variable holding all the activity times!
        /// </summary>
        private DistributionInfoList activityTimes;

        /// <summary>
        /// Containing activity times used per production location
        /// </summary>
        private DistributionInfoList activityTimesForProduction;

        /// <summary>
        /// The id of the activity
        /// </summary>
        private int id = -1;

        /// <summary>
        /// This is the length the vehicle is supposed to work at (e.g. the face drill length of a drillrig...)
        /// </summary>
        private double drillLengthWithoutVehicle;

        /// <summary>
        /// Optional value for LoadingTransport
        /// </summary>
        protected LoadingTransportInfoList lTInfo;

        /// <summary>
        /// Internal variable holding the type of the interval
        /// </summary>
        private IntervalTypeEnum intervalType;

        /// <summary>
        /// Chance in percent 2 perform the activity
        /// </summary>
        private int chans2PerformActivity = 100;

        #endregion

        #region constructors
        public ActivityOldFormat()
        {
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// ISerializable - Get the object data, using the old serialization
        /// </summary>
        /// <param name="info">The info to serialize in</param>
        /// <param name="context">The context!</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ActivityVersion", 6);

            SerializationWriter writer = new SerializationWriter();
            this.Serialize(writer, null);
            info.AddValue("actData", writer.ToArray());
            writer.Close();
        }

        /// <summary>
        /// Serialization constructor!
        /// </summary>
        /// <param name="info">The information of the serialization i.e. what to deserialize</param>
        /// <param name="context">The context!</param>
        protected ActivityOldFormat(SerializationInfo info, StreamingContext context)
        {
            int Version = 0;
            Version = info.GetInt32("ActivityVersion");

            try
            {
                bool useChans = false;

                switch (Version)
                {
                    case 1: //the First version...
                        #region Version 1 - of a long time ago!
                        this.Type = (ActivityTypeEnum)info.GetValue("Type", typeof(ActivityTypeEnum));
                        this.interval = info.GetInt32("RoundInterval");

                        int areVehiclesNeeded = info.GetInt32("VehicleNeeded");
                        if (areVehiclesNeeded == 0)

                            this.areVehiclesNeeded = false;
                        else
                            this.areVehiclesNeeded = true;

                        this.extraTime = info.GetDouble("ExtraTime");

                        int[] intarr = (int[])info.GetValue("TrnspDest", typeof(int[]));
                        int[,] tDest = new int[2, 2];
                        tDest[0, 0] = intarr[0];
                        tDest[0, 1] = intarr[1];

                        TransportMethodEnum[,] tMethod = new TransportMethodEnum[2, 2];
                        TransportMethodEnum[] tmArr = (TransportMethodEnum[])info.GetValue("TrnspMethod", typeof(TransportMethodEnum[]));
                        tMethod[0, 0] = tmArr[0];
                        tMethod[0, 1] = tmArr[1];

                        if (this.Type == ActivityTypeEnum.LoadingTransport)
                        {
                            this.lTInfo = new LoadingTransportInfoList();
                            for (int i = 0; i < 2; i++)
                            {
                                this.lTInfo[i, 0].TransportDestinationID = tDest[i, 0];
                                this.lTInfo[i, 1].TransportDestinationID = tDest[i, 1];
                                this.lTInfo[i, 0].TransportMethod = tMethod[i, 0];
                                this.lTInfo[i, 1].TransportMethod = tMethod[i, 1];
                            }
                        }

                        this.activityName = info.GetString("ActivityName");

                        if (this.activityName == null)
                            this.activityName = this.Type.ToString();

                        //activity times...
                        this.activityTimes = (DistributionInfoList)info.GetValue("actActivityTimes", typeof(DistributionInfoList));

                        if (this.activityTimes == null)
                        {
                            //create a new one!
                            this.activityTimes = new DistributionInfoList(ValueBasisEnum.AsSet);
                        }

                        this.activityTypeID = info.GetInt32("ActivityTypeID");


                        try
                        {
                            this.drillLengthWithoutVehicle = info.GetDouble("ExtraValue");
                        }
                        catch
                        {
                            if (this.Type == ActivityTypeEnum.Drilling)
                                this.drillLengthWithoutVehicle = DefaultFaceDrillLength;
                        }

                        ArrayList AllowedPerformers = null;
                        try
                        {
                            AllowedPerformers = (ArrayList)info.GetValue("AllowedPerformers", typeof(ArrayList));
                            if (AllowedPerformers != null)
                            {
                                this.allowedPerformerIDs = new List<int>();
                                for (int i = 0; i < AllowedPerformers.Count; i++)
                                {
                                    this.allowedPerformerIDs.Add((int)AllowedPerformers[i]);
                                }
                            }
                        }
                        catch { }


                        //also add the last bool to give activitytimes a new "look" if some are used from before...
                        try
                        {
                            bool tPerM = info.GetBoolean("TimePerMeter");
                            if (tPerM)
                                this.activityTimePerDistance = ActivityTimeTypeEnum.PerMeter;
                            else
                                this.activityTimePerDistance = ActivityTimeTypeEnum.AsSet;

                            if (this.Type == ActivityTypeEnum.Shotcreting) //shotcrete is by default per cubic meter!
                                this.activityTimePerDistance = ActivityTimeTypeEnum.PerCubicMeter;

                        }
                        catch { }

                        //and set the distribution per distance value...
                        this.activityTimes.ValueBasis = (ValueBasisEnum)this.activityTimePerDistance;

                        this.intervalType = IntervalTypeEnum.Round;
                        if (this.intervalType == IntervalTypeEnum.Round)
                            this.alwaysDoUndoneLength = true;
                        #endregion
                        break;
                    case 2: //the Second version, Format kaput. Transport location destinations type changed, transportmethod type changed!
                        #region Version 2 - of a long time ago!
                        this.Type = (ActivityTypeEnum)info.GetValue("Type", typeof(ActivityTypeEnum));
                        this.interval = info.GetInt32("RoundInterval");

                        areVehiclesNeeded = info.GetInt32("VehicleNeeded");
                        if (areVehiclesNeeded == 0)

                            this.areVehiclesNeeded = false;
                        else
                            this.areVehiclesNeeded = true;

                        this.extraTime = info.GetDouble("ExtraTime");

                        tDest = new int[2, 2];
                        tDest = (int[,])info.GetValue("TrnspDest", typeof(int[,]));

                        tMethod = (TransportMethodEnum[,])info.GetValue("TrnspMethod", typeof(TransportMethodEnum[,]));
                        if (this.Type == ActivityTypeEnum.LoadingTransport)
                        {
                            this.lTInfo = new LoadingTransportInfoList();
                            for (int i = 0; i < 2; i++)
                            {
                                this.lTInfo[i, 0].TransportDestinationID = tDest[i, 0];
                                this.lTInfo[i, 1].TransportDestinationID = tDest[i, 1];
                                this.lTInfo[i, 0].TransportMethod = tMethod[i, 0];
                                this.lTInfo[i, 1].TransportMethod = tMethod[i, 1];
                            }
                        }

                        this.activityName = info.GetString("ActivityName");

                        if (this.activityName == null)
                            this.activityName = this.Type.ToString();

                        //activity times...
                        this.activityTimes = (DistributionInfoList)info.GetValue("actActivityTimes", typeof(DistributionInfoList));

                        if (this.activityTimes == null)
                        {
                            //create a new one!
                            this.activityTimes = new DistributionInfoList(ValueBasisEnum.AsSet);
                        }

                        this.activityTypeID = info.GetInt32("ActivityTypeID");

                        this.drillLengthWithoutVehicle = info.GetDouble("ExtraValue");

                        AllowedPerformers = (ArrayList)info.GetValue("AllowedPerformers", typeof(ArrayList));
                        if (AllowedPerformers != null)
                        {
                            this.allowedPerformerIDs = new List<int>();
                            for (int i = 0; i < AllowedPerformers.Count; i++)
                            {
                                this.allowedPerformerIDs.Add((int)AllowedPerformers[i]);
                            }
                        }

                        //also add the last bool to give activitytimes a new "look" if some are used from before...
                        try
                        {
                            bool tPerM = info.GetBoolean("TimePerMeter");
                            if (tPerM)
                                this.activityTimePerDistance = ActivityTimeTypeEnum.PerMeter;
                            else
                                this.activityTimePerDistance = ActivityTimeTypeEnum.AsSet;

                            if (this.Type == ActivityTypeEnum.Shotcreting) //shotcrete is by default per cubic meter!
                                this.activityTimePerDistance = ActivityTimeTypeEnum.PerCubicMeter;

                        }
                        catch { }

                        //and set the distribution per distance value...
                        this.activityTimes.ValueBasis = (ValueBasisEnum)this.activityTimePerDistance;

                        this.intervalType = IntervalTypeEnum.Round;

                        try
                        {
                            useChans = info.GetBoolean("UseChans");
                            if (useChans)
                                this.intervalType = IntervalTypeEnum.RoundProbability;

                            this.chans2PerformActivity = info.GetInt32("Chans");
                            this.alwaysDoUndoneLength = info.GetBoolean("DoUndone");
                            this.minMetersFromFace = info.GetInt32("acMtrFromFace");
                        }
                        catch { }

                        if (this.intervalType == IntervalTypeEnum.Round)
                            this.alwaysDoUndoneLength = true;
                        #endregion
                        break;
                    case 3: //the Third version, Format kaput. ActivityTypeID(s) system changed - now they are all unique...
                        #region Version 3 - of a long time ago!
                        this.Type = (ActivityTypeEnum)info.GetValue("Type", typeof(ActivityTypeEnum));
                        this.interval = info.GetInt32("RoundInterval");

                        areVehiclesNeeded = info.GetInt32("VehicleNeeded");
                        if (areVehiclesNeeded == 0)

                            this.areVehiclesNeeded = false;
                        else
                            this.areVehiclesNeeded = true;

                        this.extraTime = info.GetDouble("ExtraTime");

                        tDest = new int[2, 2];
                        tDest = (int[,])info.GetValue("TrnspDest", typeof(int[,]));

                        tMethod = (TransportMethodEnum[,])info.GetValue("TrnspMethod", typeof(TransportMethodEnum[,]));
                        if (this.Type == ActivityTypeEnum.LoadingTransport)
                        {
                            this.lTInfo = new LoadingTransportInfoList();
                            for (int i = 0; i < 2; i++)
                            {
                                this.lTInfo[i, 0].TransportDestinationID = tDest[i, 0];
                                this.lTInfo[i, 1].TransportDestinationID = tDest[i, 1];
                                this.lTInfo[i, 0].TransportMethod = tMethod[i, 0];
                                this.lTInfo[i, 1].TransportMethod = tMethod[i, 1];
                            }
                        }

                        this.activityName = info.GetString("ActivityName");

                        if (this.activityName == null)
                            this.activityName = this.Type.ToString();

                        //activity times...
                        this.activityTimes = (DistributionInfoList)info.GetValue("actActivityTimes", typeof(DistributionInfoList));

                        if (this.activityTimes == null)
                        {
                            //create a new one!
                            this.activityTimes = new DistributionInfoList(ValueBasisEnum.AsSet);
                        }

                        this.intervalType = IntervalTypeEnum.Round;

                        this.activityTypeID = info.GetInt32("ActivityTypeID");

                        this.drillLengthWithoutVehicle = info.GetDouble("ExtraValue");

                        AllowedPerformers = (ArrayList)info.GetValue("AllowedPerformers", typeof(ArrayList));
                        if (AllowedPerformers != null)
                        {
                            this.allowedPerformerIDs = new List<int>();
                            for (int i = 0; i < AllowedPerformers.Count; i++)
                            {
                                this.allowedPerformerIDs.Add((int)AllowedPerformers[i]);
                            }
                        }

                        //also add the last bool to give activitytimes a new "look" if some are used from before...
                        activityTimePerDistance = (ActivityTimeTypeEnum)info.GetValue("TimePerMeter", typeof(ActivityTimeTypeEnum));

                        //and set the distribution per distance value...
                        this.activityTimes.ValueBasis = (ValueBasisEnum)this.activityTimePerDistance;

                        useChans = info.GetBoolean("UseChans");
                        if (useChans)
                            this.intervalType = ActivityOldFormat.IntervalTypeEnum.RoundProbability;

                        this.chans2PerformActivity = info.GetInt32("Chans");
                        this.alwaysDoUndoneLength = info.GetBoolean("DoUndone");
                        this.minMetersFromFace = info.GetInt32("acMtrFromFace");

                        if (this.intervalType == ActivityOldFormat.IntervalTypeEnum.Round)
                            this.alwaysDoUndoneLength = true;
                        #endregion
                        break;
                    case 4: //the Fourth version, Format kaput.
                        #region Version 4 - of a long time ago!
                        this.Type = (ActivityTypeEnum)info.GetValue("Type", typeof(ActivityTypeEnum));
                        this.interval = info.GetInt32("RoundInterval");

                        areVehiclesNeeded = info.GetInt32("VehicleNeeded");
                        if (areVehiclesNeeded == 0)
                            this.areVehiclesNeeded = false;
                        else
                            this.areVehiclesNeeded = true;

                        this.extraTime = info.GetDouble("ExtraTime");

                        this.lTInfo = (LoadingTransportInfoList)info.GetValue("acLT", typeof(LoadingTransportInfoList));

                        this.activityName = info.GetString("ActivityName");

                        if (this.activityName == null)
                            this.activityName = this.Type.ToString();

                        //activity times...
                        this.activityTimes = (DistributionInfoList)info.GetValue("actActivityTimes", typeof(DistributionInfoList));

                        if (this.activityTimes == null)
                        {
                            //create a new one!
                            this.activityTimes = new DistributionInfoList(ValueBasisEnum.AsSet);
                        }

                        this.intervalType = IntervalTypeEnum.Round;

                        this.activityTypeID = info.GetInt32("ActivityTypeID");

                        this.drillLengthWithoutVehicle = info.GetDouble("ExtraValue");

                        AllowedPerformers = (ArrayList)info.GetValue("AllowedPerformers", typeof(ArrayList));
                        if (AllowedPerformers != null)
                        {
                            this.allowedPerformerIDs = new List<int>();
                            for (int i = 0; i < AllowedPerformers.Count; i++)
                            {
                                this.allowedPerformerIDs.Add((int)AllowedPerformers[i]);
                            }
                        }

                        //also add the last bool to give activitytimes a new "look" if some are used from before...
                        activityTimePerDistance = (ActivityTimeTypeEnum)info.GetValue("TimePerMeter", typeof(ActivityTimeTypeEnum));

                        //and set the distribution per distance value...
                        this.activityTimes.ValueBasis = (ValueBasisEnum)this.activityTimePerDistance;

                        useChans = info.GetBoolean("UseChans");
                        if (useChans)
                            this.intervalType = ActivityOldFormat.IntervalTypeEnum.RoundProbability;

                        this.chans2PerformActivity = info.GetInt32("Chans");
                        this.alwaysDoUndoneLength = info.GetBoolean("DoUndone");
                        this.minMetersFromFace = info.GetInt32("acMtrFromFace");

                        if (this.intervalType == ActivityOldFormat.IntervalTypeEnum.Round)
                            this.alwaysDoUndoneLength = true;
                        #endregion
                        break;
                    case 5: //the Fifth version, Format kaput.
                        #region Version 5 - of a long time ago!
                        this.Type = (ActivityTypeEnum)info.GetValue("Type", typeof(ActivityTypeEnum));
                        this.interval = info.GetInt32("RoundInterval");

                        this.areVehiclesNeeded = info.GetBoolean("VehicleNeeded");

                        this.extraTime = info.GetDouble("ExtraTime");

                        this.lTInfo = (LoadingTransportInfoList)info.GetValue("acLT", typeof(LoadingTransportInfoList));

                        this.activityName = info.GetString("ActivityName");

                        if (this.activityName == null)
                            this.activityName = this.Type.ToString();

                        //activity times...
                        this.activityTimes = (DistributionInfoList)info.GetValue("actActivityTimes", typeof(DistributionInfoList));

                        if (this.activityTimes == null)
                        {
                            //create a new one!
                            this.activityTimes = new DistributionInfoList(ValueBasisEnum.AsSet);
                        }

                        this.intervalType = IntervalTypeEnum.Round;

                        this.activityTypeID = info.GetInt32("ActivityTypeID");

                        this.drillLengthWithoutVehicle = info.GetDouble("ExtraValue");

                        AllowedPerformers = (ArrayList)info.GetValue("AllowedPerformers", typeof(ArrayList));
                        if (AllowedPerformers != null)
                        {
                            this.allowedPerformerIDs = new List<int>();
                            for (int i = 0; i < AllowedPerformers.Count; i++)
                            {
                                this.allowedPerformerIDs.Add((int)AllowedPerformers[i]);
                            }
                        }

                        //also add the last bool to give activitytimes a new "look" if some are used from before...
                        activityTimePerDistance = (ActivityTimeTypeEnum)info.GetValue("TimePerMeter", typeof(ActivityTimeTypeEnum));

                        //and set the distribution per distance value...
                        this.activityTimes.ValueBasis = (ValueBasisEnum)this.activityTimePerDistance;

                        useChans = info.GetBoolean("UseChans");
                        if (useChans)
                            this.intervalType = ActivityOldFormat.IntervalTypeEnum.RoundProbability;

                        this.chans2PerformActivity = info.GetInt32("Chans");
                        this.alwaysDoUndoneLength = info.GetBoolean("DoUndone");
                        this.minMetersFromFace = info.GetInt32("acMtrFromFace");

                        if (this.intervalType == ActivityOldFormat.IntervalTypeEnum.Round)
                            this.alwaysDoUndoneLength = true;
                        #endregion
                        break;
                    case 6: //Sixth Version
                        #region Version 6!

                        byte[] buf = (byte[])info.GetValue("actData", typeof(byte[]));

                        SerializationReader reader = new SerializationReader(buf);
                        this.Deserialize(reader, null);
                        reader.Close();

                        #endregion
                        break;
                    default:
                        Console.WriteLine("Not supported version for ActivityOldFormat class!");
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        #endregion

        public Activity ConvertToNewFormat()
        {
            Activity activity = null;

            if (this.Type == ActivityTypeEnum.User)
                activity = new Activity(this.Type, this.activityTypeID, this.activityName, Guid.Empty);
            else
                activity = new Activity(this.Type, Guid.Empty);

            activity.ActivityName = activityName;
            activity.ActivityTimeBasis = (Activity.ActivityTimeTypeEnum)activityTimePerDistance;
            activity.ActivityTimes = activityTimes;
            activity.AllowOnlyOtherVehicles = AllowOnlyOtherVehicles;
            activity.AlwaysDoUndoneLength = alwaysDoUndoneLength;
            activity.AmountPerTurnInPercent = AmountPerTurnInPercent;
            activity.AreVehiclesNeeded = areVehiclesNeeded;
            activity.CanRunInParallel = CanRunInParallel;
            activity.CanSeveralMastersWorkWithActivity = CanSeveralMastersWorkWithActivity;
            activity.Chans2PerformActivity = chans2PerformActivity;
            activity.DBID = DBID;
            activity.DrillLengthWithoutVehicle = drillLengthWithoutVehicle;
            activity.ExtraTime = extraTime;
            activity.Interval = interval;
            activity.IntervalType = (Activity.IntervalTypeEnum)intervalType;
            activity.LTInfo = lTInfo;
            activity.MinMetersFromFace = minMetersFromFace;
            activity.RunType = (Activity.RunTypeEnum)RunType;
            activity.ShallBePerformedAtPrimaryLocation = ShallBePerformedAtPrimaryLocation;
            activity.Value = Value;

            return activity;
        }

        #region Framework.Serialization.IOwnedDataSerializable Members

        public virtual void SerializeOwnedData(SerializationWriter writer, object context)
        {
            this.Serialize(writer, context);

        }

        public virtual void DeserializeOwnedData(SerializationReader reader, object context)
        {
            this.Deserialize(reader, context);
        }
        #endregion

        #region Serialization and deserialization methods

        /// <summary>
        /// Serialization of this class
        /// </summary>
        /// <param name="writer">The writer to it</param>
        /// <param name="context">A context!</param>
        private void Serialize(SerializationWriter writer, object context)
        {
            //first - important for cross versions!
            writer.WriteOptimized((short)12);

            BitVector32 vec = new BitVector32();
            vec[ActivityOldFormat.VehicleNeededFlag] = this.areVehiclesNeeded;
            vec[ActivityOldFormat.UseChansFlag] = false; //old value...
            vec[ActivityOldFormat.AlwaysDoUndoneLengthFlag] = this.alwaysDoUndoneLength;
            vec[ActivityOldFormat.ActivityTimesExist] = this.activityTimes != null;
            vec[ActivityOldFormat.OnlyByOtherObjects] = AllowOnlyOtherVehicles;
            vec[ActivityOldFormat.PerformersIsNull] = allowedPerformerIDs == null;
            vec[ActivityOldFormat.PerformAtMasterFlag] = ShallBePerformedAtPrimaryLocation;
            vec[ActivityOldFormat.CanRunInParallelFlag] = CanRunInParallel;
            vec[ActivityOldFormat.ActivityTimesForProductionExist] = activityTimesForProduction != null;
            vec[ActivityOldFormat.AmountPerTurnExist] = AmountPerTurnInPercent != null;
            writer.Write(vec);

            writer.WriteOptimized((int)this.Type);

            writer.WriteOptimized(this.interval);
            writer.Write(this.extraTime);
            writer.Write(this.activityName);
            writer.Write(this.activityTypeID);
            writer.Write(this.drillLengthWithoutVehicle);
            if (allowedPerformerIDs != null)
                writer.Write<int>(allowedPerformerIDs);

            writer.WriteOptimized((int)this.activityTimePerDistance);
            writer.WriteOptimized(this.chans2PerformActivity);
            writer.Write(this.minMetersFromFace);
            writer.WriteOptimized((int)this.intervalType);

            if (activityTimes != null)
                this.activityTimes.SerializeOwnedData(writer, context);

            if (this.Type == ActivityTypeEnum.LoadingTransport)
                this.lTInfo.SerializeOwnedData(writer, null);

            if (activityTimesForProduction != null)
                this.activityTimesForProduction.SerializeOwnedData(writer, context);

            writer.Write(this.Value);
            writer.WriteOptimized(AmountPerTurnInPercent);

            writer.Write(DBID);
            writer.WriteOptimized((int)RunType);
        }

        /// <summary>
        /// Deserialization of this class
        /// </summary>
        /// <param name="reader">The reader to it</param>
        /// <param name="context">A context!</param>
        private void Deserialize(SerializationReader reader, object context)
        {
            int Version = reader.ReadOptimizedInt16();

            switch (Version)
            {
                case 1:
                    this.Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();

                    //that should not be used! Is dummy...
                    this.intervalType = IntervalTypeEnum.Round;

                    this.interval = reader.ReadOptimizedInt32();
                    this.extraTime = reader.ReadDouble();
                    this.activityName = reader.ReadString();
                    if (this.activityName == null)
                        this.activityName = this.Type.ToString();
                    this.activityTypeID = reader.ReadOptimizedInt32();
                    this.drillLengthWithoutVehicle = reader.ReadDouble();

                    ArrayList allowed = reader.ReadArrayList();
                    if (allowed != null)
                    {
                        this.allowedPerformerIDs = new List<int>();
                        for (int i = 0; i < allowed.Count; i++)
                        {
                            this.allowedPerformerIDs.Add((int)allowed[i]);
                        }
                    }

                    activityTimePerDistance = (ActivityTimeTypeEnum)reader.ReadOptimizedInt32();
                    chans2PerformActivity = reader.ReadOptimizedInt32();
                    minMetersFromFace = reader.ReadInt32();

                    this.activityTimes = (DistributionInfoList)reader.ReadObject();
                    activityTimes.ValueBasis = (ValueBasisEnum)activityTimePerDistance;

                    BitVector32 vec = reader.ReadBitVector32();
                    this.areVehiclesNeeded = vec[ActivityOldFormat.VehicleNeededFlag];
                    if (vec[ActivityOldFormat.UseChansFlag])
                        this.intervalType = IntervalTypeEnum.RoundProbability;
                    this.alwaysDoUndoneLength = vec[ActivityOldFormat.AlwaysDoUndoneLengthFlag];

                    if (this.Type == ActivityTypeEnum.LoadingTransport)
                    {
                        this.lTInfo = new LoadingTransportInfoList();
                        this.lTInfo.DeserializeOwnedData(reader, null);
                    }


                    //BEGIN / UN-Documented serialization adjustments!
                    //Whoopp, lets mess up development by convert mis-shots!
                    if (this.intervalType == IntervalTypeEnum.Round)
                        this.alwaysDoUndoneLength = true;

                    if (reader.BytesRemaining > 0)
                    {
                        Version = reader.ReadOptimizedInt16(); //This is a bit confusing! This is the dbversion??!
                        this.DBID = reader.ReadOptimizedInt32();
                    }
                    break;
                case 2:
                    this.Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();

                    this.interval = reader.ReadOptimizedInt32();
                    this.extraTime = reader.ReadDouble();
                    this.activityName = reader.ReadString();

                    if (this.activityName == null)
                        this.activityName = this.Type.ToString();

                    this.activityTypeID = reader.ReadOptimizedInt32();

                    this.drillLengthWithoutVehicle = reader.ReadDouble();

                    allowed = reader.ReadArrayList();
                    if (allowed != null)
                    {
                        this.allowedPerformerIDs = new List<int>();
                        for (int i = 0; i < allowed.Count; i++)
                        {
                            this.allowedPerformerIDs.Add((int)allowed[i]);
                        }
                    }

                    activityTimePerDistance = (ActivityTimeTypeEnum)reader.ReadOptimizedInt32();
                    chans2PerformActivity = reader.ReadOptimizedInt32();
                    minMetersFromFace = reader.ReadInt32();

                    this.activityTimes = (DistributionInfoList)reader.ReadObject();
                    activityTimes.ValueBasis = (ValueBasisEnum)activityTimePerDistance;

                    this.intervalType = (IntervalTypeEnum)reader.ReadOptimizedInt32();

                    vec = reader.ReadBitVector32();
                    this.areVehiclesNeeded = vec[ActivityOldFormat.VehicleNeededFlag];
                    this.alwaysDoUndoneLength = vec[ActivityOldFormat.AlwaysDoUndoneLengthFlag];

                    if (this.Type == ActivityTypeEnum.LoadingTransport)
                    {
                        this.lTInfo = new LoadingTransportInfoList();
                        this.lTInfo.DeserializeOwnedData(reader, null);
                    }


                    //BEGIN / UN-Documented serialization adjustments!
                    //Whoopp, lets mess up development by convert mis-shots!
                    if (this.intervalType == IntervalTypeEnum.Round)
                        this.alwaysDoUndoneLength = true;

                    if (reader.BytesRemaining > 0)
                    {
                        Version = reader.ReadOptimizedInt16(); //This is a bit confusing! This is the dbversion??!
                        this.DBID = reader.ReadOptimizedInt32();
                    }
                    break;
                case 3:
                    this.Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();

                    this.interval = reader.ReadOptimizedInt32();
                    this.extraTime = reader.ReadDouble();
                    this.activityName = reader.ReadString();

                    if (this.activityName == null)
                        this.activityName = this.Type.ToString();

                    this.activityTypeID = reader.ReadOptimizedInt32();

                    this.drillLengthWithoutVehicle = reader.ReadDouble();

                    allowed = reader.ReadArrayList();
                    if (allowed != null)
                    {
                        this.allowedPerformerIDs = new List<int>();
                        for (int i = 0; i < allowed.Count; i++)
                        {
                            this.allowedPerformerIDs.Add((int)allowed[i]);
                        }
                    }

                    activityTimePerDistance = (ActivityTimeTypeEnum)reader.ReadOptimizedInt32();
                    chans2PerformActivity = reader.ReadOptimizedInt32();
                    minMetersFromFace = reader.ReadInt32();

                    this.intervalType = (IntervalTypeEnum)reader.ReadOptimizedInt32();


                    vec = reader.ReadBitVector32();
                    this.areVehiclesNeeded = vec[ActivityOldFormat.VehicleNeededFlag];
                    this.alwaysDoUndoneLength = vec[ActivityOldFormat.AlwaysDoUndoneLengthFlag];

                    if (vec[ActivityOldFormat.ActivityTimesExist])
                    {
                        this.activityTimes = new DistributionInfoList(ValueBasisEnum.AsSet);
                        this.activityTimes.DeserializeOwnedData(reader, null);
                        this.activityTimes.ValueBasis = (ValueBasisEnum)this.activityTimePerDistance;
                    }

                    if (this.Type == ActivityTypeEnum.LoadingTransport)
                    {
                        this.lTInfo = new LoadingTransportInfoList();
                        this.lTInfo.DeserializeOwnedData(reader, null);
                    }



                    //BEGIN / UN-Documented serialization adjustments!
                    //Whoopp, lets mess up development by convert mis-shots!
                    if (reader.BytesRemaining > 0)
                    {
                        Version = reader.ReadOptimizedInt16(); //This is a bit confusing! This is the dbversion??!
                        this.DBID = reader.ReadOptimizedInt32();
                    }
                    break;
                //I learned that it's wiser to use different versions according to ValueBasisEnum. The trick being, that a version to the level (not yet developed)
                //can continue, (ref. version 6)
                case 4: //Version for AsSet
                case 5: //Version for PerMeter
                    vec = reader.ReadBitVector32();
                    this.areVehiclesNeeded = vec[ActivityOldFormat.VehicleNeededFlag];
                    this.alwaysDoUndoneLength = vec[ActivityOldFormat.AlwaysDoUndoneLengthFlag];

                    this.AllowOnlyOtherVehicles = vec[ActivityOldFormat.OnlyByOtherObjects];

                    if (Version == 5)
                    {
                        this.ShallBePerformedAtPrimaryLocation = vec[ActivityOldFormat.PerformAtMasterFlag];
                        this.CanRunInParallel = vec[ActivityOldFormat.CanRunInParallelFlag];
                    }

                    this.Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();

                    this.interval = reader.ReadOptimizedInt32();
                    this.extraTime = reader.ReadDouble();
                    this.activityName = reader.ReadString();

                    if (this.activityName == null)
                        this.activityName = this.Type.ToString();

                    this.activityTypeID = reader.ReadOptimizedInt32();

                    this.drillLengthWithoutVehicle = reader.ReadDouble();

                    if (!vec[ActivityOldFormat.PerformersIsNull])
                    {
                        this.allowedPerformerIDs = reader.ReadList<int>();
                    }

                    activityTimePerDistance = (ActivityTimeTypeEnum)reader.ReadOptimizedInt32();
                    chans2PerformActivity = reader.ReadOptimizedInt32();
                    minMetersFromFace = reader.ReadInt32();

                    this.intervalType = (IntervalTypeEnum)reader.ReadOptimizedInt32();

                    if (vec[ActivityOldFormat.ActivityTimesExist])
                    {
                        this.activityTimes = new DistributionInfoList(ValueBasisEnum.AsSet);
                        this.activityTimes.DeserializeOwnedData(reader, null);
                        this.activityTimes.ValueBasis = (ValueBasisEnum)this.activityTimePerDistance;
                    }

                    if (this.Type == ActivityTypeEnum.LoadingTransport)
                    {
                        this.lTInfo = new LoadingTransportInfoList();
                        this.lTInfo.DeserializeOwnedData(reader, null);
                    }

                    //BEGIN / UN-Documented serialization adjustments!
                    //Whoopp, lets mess up development by convert mis-shots!
                    if (reader.BytesRemaining > 0)
                    {
                        Version = reader.ReadOptimizedInt16(); //This is a bit confusing! This is the dbversion??!
                        this.DBID = reader.ReadOptimizedInt32();
                    }
                    break;
                case 6:
                case 7:
                case 8:
                    vec = reader.ReadBitVector32();
                    this.areVehiclesNeeded = vec[ActivityOldFormat.VehicleNeededFlag];
                    this.alwaysDoUndoneLength = vec[ActivityOldFormat.AlwaysDoUndoneLengthFlag];

                    this.AllowOnlyOtherVehicles = vec[ActivityOldFormat.OnlyByOtherObjects];
                    this.ShallBePerformedAtPrimaryLocation = vec[ActivityOldFormat.PerformAtMasterFlag];
                    this.CanRunInParallel = vec[ActivityOldFormat.CanRunInParallelFlag];

                    this.Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();

                    this.interval = reader.ReadOptimizedInt32();
                    this.extraTime = reader.ReadDouble();
                    this.activityName = reader.ReadString();

                    if (this.activityName == null)
                        this.activityName = this.Type.ToString();

                    this.activityTypeID = reader.ReadOptimizedInt32();

                    this.drillLengthWithoutVehicle = reader.ReadDouble();

                    if (!vec[ActivityOldFormat.PerformersIsNull])
                    {
                        this.allowedPerformerIDs = reader.ReadList<int>();
                    }

                    activityTimePerDistance = (ActivityTimeTypeEnum)reader.ReadOptimizedInt32();
                    chans2PerformActivity = reader.ReadOptimizedInt32();
                    minMetersFromFace = reader.ReadInt32();

                    this.intervalType = (IntervalTypeEnum)reader.ReadOptimizedInt32();

                    if (vec[ActivityOldFormat.ActivityTimesExist])
                    {
                        this.activityTimes = new DistributionInfoList(ValueBasisEnum.AsSet);
                        this.activityTimes.DeserializeOwnedData(reader, null);
                        this.activityTimes.ValueBasis = (ValueBasisEnum)this.activityTimePerDistance;
                    }

                    if (this.Type == ActivityTypeEnum.LoadingTransport)
                    {
                        this.lTInfo = new LoadingTransportInfoList();
                        this.lTInfo.DeserializeOwnedData(reader, null);
                    }

                    if (vec[ActivityOldFormat.ActivityTimesForProductionExist])
                    {
                        this.activityTimesForProduction = new DistributionInfoList((ValueBasisEnum)this.activityTimePerDistance);
                        this.activityTimesForProduction.DeserializeOwnedData(reader, null);
                    }

                    if (Version > 6)
                    {
                        this.Value = reader.ReadOptimizedInt32();
                    }

                    if (Version > 7)
                    {
                        this.AmountPerTurnInPercent = reader.ReadOptimizedInt32Array();
                    }

                    //BEGIN / UN-Documented serialization adjustments!
                    //Whoopp, lets mess up development by convert mis-shots!
                    if (reader.BytesRemaining > 0)
                    {
                        Version = reader.ReadOptimizedInt16(); //This is a bit confusing! This is the dbversion??!
                        this.DBID = reader.ReadOptimizedInt32();
                    }
                    break;
                case 9:
                case 10:
                case 11:
                    vec = reader.ReadBitVector32();
                    this.areVehiclesNeeded = vec[ActivityOldFormat.VehicleNeededFlag];
                    this.alwaysDoUndoneLength = vec[ActivityOldFormat.AlwaysDoUndoneLengthFlag];

                    this.AllowOnlyOtherVehicles = vec[ActivityOldFormat.OnlyByOtherObjects];
                    this.ShallBePerformedAtPrimaryLocation = vec[ActivityOldFormat.PerformAtMasterFlag];
                    this.CanRunInParallel = vec[ActivityOldFormat.CanRunInParallelFlag];

                    this.Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();

                    this.interval = reader.ReadOptimizedInt32();
                    this.extraTime = reader.ReadDouble();
                    this.activityName = reader.ReadString();

                    if (this.activityName == null)
                        this.activityName = this.Type.ToString();

                    if (Version <= 10)
                        this.activityTypeID = reader.ReadOptimizedInt32();
                    else
                        this.activityTypeID = reader.ReadInt32();

                    this.drillLengthWithoutVehicle = reader.ReadDouble();

                    if (!vec[ActivityOldFormat.PerformersIsNull])
                    {
                        this.allowedPerformerIDs = reader.ReadList<int>();
                    }

                    activityTimePerDistance = (ActivityTimeTypeEnum)reader.ReadOptimizedInt32();
                    chans2PerformActivity = reader.ReadOptimizedInt32();
                    minMetersFromFace = reader.ReadInt32();

                    this.intervalType = (IntervalTypeEnum)reader.ReadOptimizedInt32();

                    if (vec[ActivityOldFormat.ActivityTimesExist])
                    {
                        this.activityTimes = new DistributionInfoList(ValueBasisEnum.AsSet);
                        this.activityTimes.DeserializeOwnedData(reader, null);
                        this.activityTimes.ValueBasis = (ValueBasisEnum)this.activityTimePerDistance;
                    }

                    if (this.Type == ActivityTypeEnum.LoadingTransport)
                    {
                        this.lTInfo = new LoadingTransportInfoList();
                        this.lTInfo.DeserializeOwnedData(reader, null);
                    }

                    if (vec[ActivityOldFormat.ActivityTimesForProductionExist])
                    {
                        this.activityTimesForProduction = new DistributionInfoList((ValueBasisEnum)this.activityTimePerDistance);
                        this.activityTimesForProduction.DeserializeOwnedData(reader, null);
                    }

                    this.Value = reader.ReadOptimizedInt32();
                    this.AmountPerTurnInPercent = reader.ReadOptimizedInt32Array();

                    this.DBID = reader.ReadOptimizedInt32();
                    if (Version > 9)
                    {
                        this.RunType = (ActivityOldFormat.RunTypeEnum)reader.ReadOptimizedInt32();
                    }

                    break;
                case 12:
                    vec = reader.ReadBitVector32();
                    this.areVehiclesNeeded = vec[ActivityOldFormat.VehicleNeededFlag];
                    this.alwaysDoUndoneLength = vec[ActivityOldFormat.AlwaysDoUndoneLengthFlag];

                    this.AllowOnlyOtherVehicles = vec[ActivityOldFormat.OnlyByOtherObjects];
                    this.ShallBePerformedAtPrimaryLocation = vec[ActivityOldFormat.PerformAtMasterFlag];
                    this.CanRunInParallel = vec[ActivityOldFormat.CanRunInParallelFlag];

                    this.Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();

                    this.interval = reader.ReadOptimizedInt32();
                    this.extraTime = reader.ReadDouble();
                    this.activityName = reader.ReadString();

                    if (this.activityName == null)
                        this.activityName = this.Type.ToString();

                    if (Version <= 10)
                        this.activityTypeID = reader.ReadOptimizedInt32();
                    else
                        this.activityTypeID = reader.ReadInt32();

                    this.drillLengthWithoutVehicle = reader.ReadDouble();

                    if (!vec[ActivityOldFormat.PerformersIsNull])
                    {
                        this.allowedPerformerIDs = reader.ReadList<int>();
                    }

                    activityTimePerDistance = (ActivityTimeTypeEnum)reader.ReadOptimizedInt32();
                    chans2PerformActivity = reader.ReadOptimizedInt32();
                    minMetersFromFace = reader.ReadInt32();

                    this.intervalType = (IntervalTypeEnum)reader.ReadOptimizedInt32();

                    if (vec[ActivityOldFormat.ActivityTimesExist])
                    {
                        this.activityTimes = new DistributionInfoList(ValueBasisEnum.AsSet);
                        this.activityTimes.DeserializeOwnedData(reader, null);
                        this.activityTimes.ValueBasis = (ValueBasisEnum)this.activityTimePerDistance;
                    }

                    if (this.Type == ActivityTypeEnum.LoadingTransport)
                    {
                        this.lTInfo = new LoadingTransportInfoList();
                        this.lTInfo.DeserializeOwnedData(reader, null);
                    }

                    if (vec[ActivityOldFormat.ActivityTimesForProductionExist])
                    {
                        this.activityTimesForProduction = new DistributionInfoList((ValueBasisEnum)this.activityTimePerDistance);
                        this.activityTimesForProduction.DeserializeOwnedData(reader, null);
                    }

                    this.Value = reader.ReadInt32();
                    this.AmountPerTurnInPercent = reader.ReadOptimizedInt32Array();

                    this.DBID = reader.ReadInt32();

                    if (Version > 9)
                    {
                        this.RunType = (ActivityOldFormat.RunTypeEnum)reader.ReadOptimizedInt32();
                    }

                    break;
            }

            //in some old versions, these happened...
            if (Version <= 12)
            {
                switch (this.Type)
                {
                    case ActivityTypeEnum.Bolting:
                        this.activityTimePerDistance = ActivityTimeTypeEnum.PerMeter;
                        break;

                    case ActivityTypeEnum.Shotcreting:
                        this.activityTimePerDistance = ActivityTimeTypeEnum.PerCubicMeter;
                        break;
                }
            }

        }
        #endregion

        #region enumerations
        /// <summary>
        /// How the activity time is applied...
        /// </summary>
        public enum ActivityTimeTypeEnum
        {
            AsSet,
            PerMeter,
            PerCubicMeter
        }

        /// <summary>
        /// The type of interval for this activity to perform
        /// </summary>
        public enum IntervalTypeEnum
        {
            /// <summary>
            /// Run the activity at defined rounds, with a certain probability to succeed. Can be (for example); Normal drilling, LHD loading
            /// </summary>
            Round,

            /// <summary>
            /// Run the activity at every defined meter. With no probability. Can be (for example); Bolting, spraying concrete (shotcrete)
            /// </summary>
            Meter,

            /// <summary>
            /// Run the activity at defined rounds, with a certain probability to succeed. Will influence the overall profiletimes...! Works only in conjunction with Face-rounds! Can be (for example); Normal drilling, LHD loading
            /// </summary>
            RoundProbability,

            /// <summary>
            /// Run the activity at approximately the (defined) interval (in meters), but then it should calculate with a probability if it really should happen...,
            /// to simulate failures... Works only with a probability less than 100!
            /// </summary>
            RoundWithProbability,

            /// <summary>
            /// Run the activity at approximately the (defined) interval (in meters), but then it should calculate with a probability if it really should happen...,
            /// to simulate failures... Works only with a probability less than 100!
            /// </summary>
            MeterWithProbability,

            /// <summary>
            /// Run only once during playing, and do it automatically, no matter which interval is told
            /// </summary>
            None
        }

        /// <summary>
        /// Variable to describe the run type of the Activity
        /// </summary>
        public enum RunTypeEnum
        {
            Normal,
            Once,
            Never,
            OnceAndRemove
        }
        #endregion
    }
}
