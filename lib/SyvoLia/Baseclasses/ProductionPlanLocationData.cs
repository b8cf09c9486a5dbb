/*
 * Holds the settings of an advanced production location whose output comes either from a
 * production plan or from a fixed amount per turn, as chosen by ProductionMode. Like the simple
 * production location, it owns one loading and transport activity that receives the destination,
 * removal and face-profile updates, and it writes format 3 while reading formats 1 to 3. The
 * nested ProductionAmountData carries the fixed-amount settings and is serialized with its own
 * version number. Verify checks the base data and the activity, and then checks the data that
 * belongs to the chosen mode.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses.OldFormat;

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class ProductionPlanLocationData : LocationData, ISerializable, ILTobject
    {
        #region Enums
        /// <summary>
        /// Chooses which settings Verify checks: ProdPlan or ProductionAmountSettings.
        /// </summary>
        public enum ProductionModeEnum
        {
            ProductionPlan,
            ProductionAmount
        }
        /// <summary>
        /// The fixed-amount production settings, saved under their own "PDV" version so that they
        /// can change apart from the location format.
        /// </summary>
        [Serializable()]
        public class ProductionAmountData : ISerializable
        {
            public int TimeBetweenProduction;
            public bool UseBlastSchedule;
            /// <summary>
            /// The defaults of 1000 kg, 1 turn, 0 seconds and no blast schedule are also the values
            /// that IsEmpty compares against.
            /// </summary>
            public long AmountToProducePerTurnInKilos = 1000;
            public int NumberOfProductionTurns = 1;

            public ProductionAmountData()
            {
            }

            #region Serialization/deserialization
            /// <summary>
            /// Only format 1 exists; any other number throws.
            /// </summary>
            protected ProductionAmountData(SerializationInfo info, StreamingContext context)
            {
                int versionNoFile = info.GetInt32("PDV");
                switch (versionNoFile)
                {
                    case 1:
                        AmountToProducePerTurnInKilos = info.GetInt64("APPT");
                        NumberOfProductionTurns = info.GetInt32("NPT");
                        TimeBetweenProduction = info.GetInt32("TBP");
                        UseBlastSchedule = info.GetBoolean("UBS");
                        break;
                    default:
                        throw new Exception("Not supported version for graphic production plan location class!");
                }
            }
            /// <summary>
            /// Writes format 1 with the keys that the constructor above reads.
            /// </summary>
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("PDV", 1); 
                info.AddValue("APPT", AmountToProducePerTurnInKilos); 
                info.AddValue("NPT", NumberOfProductionTurns);
                info.AddValue("TBP", TimeBetweenProduction);
                info.AddValue("UBS", UseBlastSchedule);
            }
            /// <summary>
            /// True only when all four fields still equal their initial values. For example, a 2000
            /// kg amount or a turn count of 2 makes it false.
            /// </summary>
            public bool IsEmpty
            {
                get
                {
                    if (AmountToProducePerTurnInKilos == 1000 && NumberOfProductionTurns == 1 && TimeBetweenProduction == 0 && UseBlastSchedule == false)
                        return true;
                    else
                        return false;
                }
            }
            #endregion
        }
        /// <summary>
        /// Not set in the constructor, so a new or format-1 location uses ProductionPlan, the first
        /// enum value.
        /// </summary>
        public ProductionModeEnum ProductionMode;
        /// <summary>
        /// Null until it is assigned or read from a format 2 or later file; in ProductionAmount
        /// mode Verify reports a null value.
        /// </summary>
        public ProductionAmountData ProductionAmountSettings;
        #endregion

        #region Member variables
        /// <summary>
        /// Starts as an empty plan and is replaced on load by the stored one.
        /// </summary>
        public ProductionPlanData ProdPlan = new ProductionPlanData();
        private Activity loadingAndTransportActivity = new Activity(ActivityTypeEnum.LoadingTransport, false, Guid.Empty);
        #endregion

        #region Constructor(s)
        /// <summary>
        /// The production subtype takes no rock, so no rock is allowed and canRecieveRock is
        /// cleared; the activity starts timed "as set".
        /// </summary>
        public ProductionPlanLocationData()
            : base(LocationTypeEnum.Production)
        {
            AllowNoRock();
            GraphicResource = "SyvoLia.Baseclasses.Resources.square_line.DXF";
            LocationSpecificType = LocationEnum.ProductionAdvanced;
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
            canRecieveRock = false;
        }
        #endregion

        #region Serialization/deserialization
        /// <summary>
        /// Reads formats 1 to 3 chosen by "gpplVersion" after the base constructor has run, and
        /// throws on any other number.
        /// </summary>
        protected ProductionPlanLocationData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            AllowNoRock();
            LocationSpecificType = LocationEnum.ProductionAdvanced;
            int versionNoFile = info.GetInt32("gpplVersion");
            switch (versionNoFile)
            {
                case 1:
                    // Format 1 has no mode or amount data, so those fields keep their defaults.
                    tempObject = info.GetValue("gpplLoadTransport", typeof(ActivityOldFormat));
                    loadingAndTransportActivity = ((ActivityOldFormat)tempObject).ConvertToNewFormat();
                    ProdPlan = (ProductionPlanData)info.GetValue("gpplPlan", typeof(ProductionPlanData));
                    canRecieveRock = false;
                    break;
                case 2:
                    // Format 2 still uses the old activity type and old keys, but adds the mode
                    // and the amount settings.
                    tempObject = info.GetValue("gpplLoadTransport", typeof(ActivityOldFormat));
                    loadingAndTransportActivity = ((ActivityOldFormat)tempObject).ConvertToNewFormat();
                    ProdPlan = (ProductionPlanData)info.GetValue("gpplPlan", typeof(ProductionPlanData));
                    canRecieveRock = false;
                    ProductionMode = (ProductionModeEnum)info.GetValue("PM", typeof(ProductionModeEnum));
                    ProductionAmountSettings = (ProductionAmountData)info.GetValue("PAD", typeof(ProductionAmountData));
                    break;
                case 3:
                    // The current format: the activity is stored in its current type and short
                    // keys are used.
                    loadingAndTransportActivity = (Activity)info.GetValue("LT", typeof(Activity));
                    ProdPlan = (ProductionPlanData)info.GetValue("PP", typeof(ProductionPlanData));
                    canRecieveRock = false;
                    ProductionMode = (ProductionModeEnum)info.GetValue("PM", typeof(ProductionModeEnum));
                    ProductionAmountSettings = (ProductionAmountData)info.GetValue("PAD", typeof(ProductionAmountData));
                    break;
                default:
                    throw new Exception("Not supported version for graphic production plan location class!");
            }
        }

        /// <summary>
        /// Because the class lists ISerializable again, serialization calls this method and not the
        /// hidden base one; the base data goes first, then version 3. A null
        /// ProductionAmountSettings is written as null.
        /// </summary>
        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context); //always call the base class to get gdVersion
            info.AddValue("gpplVersion", 3);
            info.AddValue("LT", loadingAndTransportActivity);
            info.AddValue("PP", ProdPlan);
            info.AddValue("PM", ProductionMode);
            info.AddValue("PAD", ProductionAmountSettings);
        }
        #endregion
        #region Public methods
        /// <summary>
        /// For each alternative, any Load or Transport slot that targets fromID is moved to toID;
        /// for example 3→7 rewrites only the slots that pointed at 3.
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
        /// The activity is checked only if the base passed. The mode check then writes or appends
        /// its message to the error text, and the result is decided by whether that text is empty.
        /// </summary>
        public override bool Verify(LayoutData layout, ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            bool ok = base.Verify(layout, ref checkedCycles, ref LocationRequirements, out error);
            if (ok)
                ok = loadingAndTransportActivity.Verify(LoadingTransportModeEnum.None, out error);
            if (ok)
            {
                switch (ProductionMode)
                {
                    case ProductionModeEnum.ProductionPlan:
                        // Its message replaces the error text, and the answer is decided by that
                        // text.
                        ProdPlan.Verify(out error);
                        break;
                    case ProductionModeEnum.ProductionAmount:
                        if (ProductionAmountSettings == null)
                            error += "No production amount data is specified!"; 
                        break;
                    default:
                        break;
                }
            }
            if (error == "")
                return true;
            else
                return false;
        }
        
        /// <summary>
        /// Clears the face-profile times and sets the activity back to timing "as set".
        /// </summary>
        public override void RemoveUseFaceProfiles()
        {
            loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
        }

        /// <summary>
        /// Passes a location deletion to the base class and then to the activity, so that no
        /// destination still refers to the removed location.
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
        /// A new array of three, indexed by TransportMethodEnumIndex, with Loader2Truck and Truck
        /// set; an index that is not assigned holds the enum's default value.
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
        /// Builds a new list on each get, holding one cycle that contains only the loading and
        /// transport activity.
        /// </summary>
        public override List<ActivityCycle> ActivityCycles
        {
            get
            {
                List<ActivityCycle> cycles = new List<ActivityCycle>();
                ActivityCycle cycle = new ActivityCycle();
                cycles.Add(cycle);
                cycle.AddActivity(loadingAndTransportActivity);
                return cycles;
            }
        }
        #endregion
        #region Event handling

        /// <summary>
        /// Sends a new rock profile list on to the production plan.
        /// </summary>
        private void DataStorage_RockProfileListChangedEvent(RockProfileList list)
        {
            ProdPlan.UpdateRockProfiles(list);
        }
        #endregion
    }
}
