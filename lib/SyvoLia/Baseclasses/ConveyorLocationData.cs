/*
 * Models a conveyor location that works as a start location, bound through endLocationID to an end
 * conveyor, or as an end location, bound to a transfer location where the rock goes next. The
 * EndLocationID setter and SetTransferToLocationID set the mode and refuse to give one location
 * both kinds of binding. Verify checks the bindings needed by the current mode, and ObjectRemoved
 * clears bindings to deleted locations. Two alternative capacity settings are stored side by side,
 * selected by UseCapacityMethod2. Serialization writes format version 2 and reads versions 1 and
 * 2.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using log4net;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class ConveyorLocationData : LocationData, ISerializable
    {
        /// <summary>
        /// Stays None until one of the bindings is set.
        /// </summary>
        public enum ModeEnum { None, StartLocation, EndLocation };
        public ModeEnum LocationMode;
        public double EmptySpeedInKilosPerHour = 1000;
        public double SpeedInMetersPerSecond = 10;
        public double LengthToEndLocationInMeters = 100;
        /// <summary>
        /// -1 means not bound. This applies to both IDs.
        /// </summary>
        private int endLocationID = -1;
        private int transferToLocationID = -1;

        /// <summary>
        /// The statistics lists are only written and read while LayoutData.SaveOutputData is set,
        /// so they may be null.
        /// </summary>
        public List<ValueInfo> StatisticsStopTime;

        /// <summary>
        /// new Boolean() is false and new Int32() is 0, so both capacity methods start limited and
        /// the maximum wait starts at 0.
        /// </summary>
        public bool UseCapacityMethod2 = new Boolean();
        public bool UnlimitedCapacityMethod1 = new Boolean();
        public double CapacityInKilosMethod1 = 1000;
        public double CapacityKilosPerSecond = 111;
        public bool UnlimitedCapacityMethod2 = new Boolean();
        private Guid shiftScheduleGUID = Guid.Empty;

        /// <summary>
        /// Used to indicate maximum time to wait when capacity not sufficient for waiting vehicles.
        /// If exceeded, the conveyor will start anyway
        /// </summary>
        public int MaxWaitTimeForVehicles = new Int32();
        public List<ValueInfo> StatisticsPeriodicMaxVehicleWaitTimeInSeconds;
        public List<ValueInfo> StatisticsPeriodicAverageVehicleWaitTime;

        public ConveyorLocationData() : base(LocationTypeEnum.Conveyor)
        {
            LocationSpecificType = LocationEnum.Conveyor;
            GraphicResource = "SyvoLia.Baseclasses.Resources.Raise_bottom.dxf";
            AllowedRockTypeToRecieve[2] = false;
        }

        #region Serialization Handling
        /// <summary>
        /// In version 1, the method 1 capacity is copied from the base class capacity fields. Every
        /// field after the core five sits inside one try block, so the first missing key silently
        /// leaves the rest at their defaults. EmptySpeedInKilosPerHour is not stored in version 1
        /// and keeps its default of 1000.
        /// </summary>
        protected ConveyorLocationData(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            LocationSpecificType = LocationEnum.Conveyor;
            // Deserialize the data:
            Int32 ver = info.GetInt32("gCLVer");
            switch (ver)
            {
                case 1:
                    LocationMode = (ConveyorLocationData.ModeEnum)info.GetValue("gCLM", typeof(ConveyorLocationData.ModeEnum));
                    endLocationID = info.GetInt32("gCLEL");
                    transferToLocationID = info.GetInt32("gCLTL");
                    SpeedInMetersPerSecond = info.GetDouble("gCLSp");
                    LengthToEndLocationInMeters = info.GetDouble("gCLLTEL");

                    try
                    {
                        UnlimitedCapacityMethod1 = this.UnlimitedCapacity;
                        CapacityInKilosMethod1 = this.MaximumCapacityKilo;

                        shiftScheduleGUID = (Guid)info.GetValue("grSS", typeof(Guid));

                        MaxWaitTimeForVehicles = info.GetInt32("grMWT");

                        if (LayoutData.SaveOutputData)
                        {
                            StatisticsStopTime = (List<ValueInfo>)info.GetValue("gCLSST", typeof(List<ValueInfo>));
                            StatisticsPeriodicMaxVehicleWaitTimeInSeconds = (List<ValueInfo>)info.GetValue("gCLSMWT", typeof(List<ValueInfo>));
                            StatisticsPeriodicAverageVehicleWaitTime = (List<ValueInfo>)info.GetValue("gCLSAWT", typeof(List<ValueInfo>));
                        }
                        UseCapacityMethod2 = info.GetBoolean("UM2");
                        CapacityKilosPerSecond = info.GetDouble("CKPS");
                        UnlimitedCapacityMethod2 = info.GetBoolean("UCM2");
                    }
                    catch
                    { }
                    break;
                case 2:
                    LocationMode = (ConveyorLocationData.ModeEnum)info.GetValue("gCLM", typeof(ConveyorLocationData.ModeEnum));
                    endLocationID = info.GetInt32("gCLEL");
                    transferToLocationID = info.GetInt32("gCLTL");
                    SpeedInMetersPerSecond = info.GetDouble("gCLSp");
                    LengthToEndLocationInMeters = info.GetDouble("gCLLTEL");

                    shiftScheduleGUID = (Guid)info.GetValue("grSS", typeof(Guid));

                    MaxWaitTimeForVehicles = info.GetInt32("grMWT");

                    // With SaveOutputData set, version 2 data must contain the statistics keys,
                    // because GetValue throws for a missing key and nothing catches it here.
                    if (LayoutData.SaveOutputData)
                    {
                        StatisticsStopTime = (List<ValueInfo>)info.GetValue("gCLSST", typeof(List<ValueInfo>));
                        StatisticsPeriodicMaxVehicleWaitTimeInSeconds = (List<ValueInfo>)info.GetValue("gCLSMWT", typeof(List<ValueInfo>));
                        StatisticsPeriodicAverageVehicleWaitTime = (List<ValueInfo>)info.GetValue("gCLSAWT", typeof(List<ValueInfo>));
                    }
                    UseCapacityMethod2 = info.GetBoolean("UM2");
                    CapacityKilosPerSecond = info.GetDouble("CKPS");
                    UnlimitedCapacityMethod2 = info.GetBoolean("UCM2");
                    EmptySpeedInKilosPerHour = info.GetDouble("ES");
                    CapacityInKilosMethod1 = info.GetDouble("C1");
                    UnlimitedCapacityMethod1 = info.GetBoolean("UCM1");
                    break;
                default:
                    throw new Exception("Not supported version for graphic conveyor location class!");
            }
        }
        
        /// <summary>
        /// Writes every key that case 2 of the deserializing constructor reads. The statistics keys
        /// are added only under the same SaveOutputData flag.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Serialize the class:
            info.AddValue("gCLVer", 2);
            info.AddValue("gCLM", LocationMode);
            info.AddValue("gCLEL", endLocationID);
            info.AddValue("gCLTL", transferToLocationID);
            info.AddValue("gCLSp", SpeedInMetersPerSecond);
            info.AddValue("gCLLTEL", LengthToEndLocationInMeters);
            info.AddValue("grSS", shiftScheduleGUID);
            info.AddValue("grMWT", MaxWaitTimeForVehicles);
            info.AddValue("UM2", UseCapacityMethod2);
            info.AddValue("CKPS", CapacityKilosPerSecond);
            info.AddValue("UCM2", UnlimitedCapacityMethod2);

            info.AddValue("ES", EmptySpeedInKilosPerHour);
            info.AddValue("C1", CapacityInKilosMethod1);
            info.AddValue("UCM1", UnlimitedCapacityMethod1);

            if (LayoutData.SaveOutputData)
            {
                info.AddValue("gCLSST", StatisticsStopTime);
                info.AddValue("gCLSMWT", StatisticsPeriodicMaxVehicleWaitTimeInSeconds);
                info.AddValue("gCLSAWT", StatisticsPeriodicAverageVehicleWaitTime);
            }
        }
        #endregion

        /// <summary>
        /// Verifies input from user such that the location object is valid for simulation.
        /// </summary>
        public override bool Verify(LayoutData layout, ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            // The rules depend on the mode. An end location needs at least one start conveyor
            // pointing to it and a transfer location. A start location needs an end location. None
            // is always an error. Messages are appended, and the result comes only from whether
            // error stays empty.
            bool result = base.Verify(layout, ref checkedCycles, ref LocationRequirements, out error);
            if (result)
            {
                switch (this.LocationMode)
                {
                    case ModeEnum.EndLocation:
                        List<ConveyorInfo> ttpList = GetAssignedStartLocations(layout);
                        if (ttpList.Count == 0)
                        {
                            error += string.Format("{0} must contain at least one top transfer pass!\n", Name);
                        }
                        if (transferToLocationID < 0)
                        {
                            error += string.Format("{0} must be bound to a transfer end location, where the rock shall be transferred when reaching the end conveyor location!\n", Name);
                        }
                        break;
                    case ModeEnum.StartLocation:
                        if (endLocationID < 0)
                        {
                            error += string.Format("{0} must be bound to a conveyor end location!\n", Name);
                        }
                        break;
                    case ModeEnum.None:
                        error += string.Format("{0} must be either an end location or start location!\n", Name);
                        break;
                    default:
                        break;
                }
            }

            if (error == "") return true;
            return false;
        }

        /// <summary>
        /// Finds the conveyor start locations that has this location object as its end location
        /// </summary>
        public List<ConveyorInfo> GetAssignedStartLocations(LayoutData ml)
        {
            // Casts every Conveyor location in the layout to ConveyorLocationData. It keeps the
            // start locations whose EndLocationID equals this ID, with the length truncated to
            // whole meters, so 99.9 becomes 99.
            List<LocationData> locs = ml.FindLocations(LocationEnum.Conveyor);
            List<ConveyorInfo> result = new List<ConveyorInfo>();
            ConveyorLocationData loc = null;
            for (int i = 0; i < locs.Count; i++)
            {
                loc = (ConveyorLocationData)locs[i];
                if (loc.LocationMode == ModeEnum.StartLocation)
                {
                    if (loc.EndLocationID == ID)
                    {
                        result.Add(new ConveyorInfo(loc, (int)loc.LengthToEndLocationInMeters));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Resets a binding to the removed location to -1 but leaves LocationMode unchanged, so
        /// Verify will then report the missing binding.
        /// </summary>
        public override void ObjectRemoved(LocationData loc2Remove)
        {
            base.ObjectRemoved(loc2Remove);
            if (endLocationID == loc2Remove.ID)
            {
                endLocationID = -1;
            }
            if (transferToLocationID == loc2Remove.ID)
            {
                transferToLocationID = -1;
            }
        }

        public int EndLocationID
        {
            get { return endLocationID; }
            // An end-mode location rejects any non-negative value, with a different message when a
            // transfer location is already set. A non-negative value switches the mode to
            // StartLocation. A negative value unbinds without changing the mode.
            set
            {
                if ((LocationMode == ModeEnum.EndLocation) && transferToLocationID >= 0 && value >= 0)
                {
                    throw new Exception("The end location ID cannot be set when a transfer location exist!");
                }
                else if ((LocationMode == ModeEnum.EndLocation) && value >= 0)
                {
                    throw new Exception("The location is already an end location. No end location can be set!");
                }
                endLocationID = value;
                if (value >= 0)
                {
                    LocationMode = ModeEnum.StartLocation;
                }
            }
        }
        public int TransferToLocationID { get { return transferToLocationID; }}

        /// <summary>
        /// A start location that still has an end binding rejects a non-negative ID. A non-negative
        /// ID switches the mode to EndLocation. A negative ID returns the mode to None only when no
        /// start conveyor in the layout still points here.
        /// </summary>
        public void SetTransferToLocationID(LayoutData layout, int locationID)
        {
            if (LocationMode == ModeEnum.StartLocation && endLocationID >= 0 && locationID >= 0)
            {
                throw new Exception("The transfer location ID cannot be set when an end location exist!");
            }
            transferToLocationID = locationID;
            if (locationID >= 0)
            {
                LocationMode = ModeEnum.EndLocation;
            }
            else if (GetAssignedStartLocations(layout).Count == 0)
            {
                LocationMode = ModeEnum.None;
            }
        }

        public Guid ShiftScheduleGUID
        {
            get { return shiftScheduleGUID; }
            set { shiftScheduleGUID = value; }
        }

        /// <summary>
        /// Clears the assigned schedule to Guid.Empty when it no longer exists in the updated shift
        /// list. An unassigned schedule is left alone.
        /// </summary>
        public override void ShiftScheduleListChanged(ShiftList list)
        {
            if (!shiftScheduleGUID.Equals(Guid.Empty))
            {
                if (list.FindShift(shiftScheduleGUID) == null)
                {
                    shiftScheduleGUID = Guid.Empty;
                }
            }
        }
    }
}
