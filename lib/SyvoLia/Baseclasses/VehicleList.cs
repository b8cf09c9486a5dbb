/*
 * Holds a simulation's mine vehicles together with the shift schedule and availability settings
 * they share. It fans list-wide operations out to each vehicle, such as reset, verification, cost
 * conversion, statistics and start states, and sums the vehicles' output costs into one total.
 * Report queries through ISimStat read the GUID at treeInfo[atIndex] and route it either to the
 * summed work-hours entry or to the matching vehicle, passing the rest of the path to that
 * vehicle. The list persists itself in a current keyed layout and can still read two older
 * layouts. ConsumablesValues keeps seven per-work-hour rates, and its compact format writes only
 * the non-zero ones behind a bitmask.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Serialization;

using SyvoLia.Core;

using Framework.Serialization;


namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Derives from List&lt;MineVehicle&gt;, so vehicles are added and removed through the base
    /// list, and vehicles keep their stored order across a save and reload.
    /// </summary>
    [Serializable()]
    public class VehicleList : List<MineVehicle>, ISerializable, ISimStat
    {
        #region *** Public fields and properties ***

        public bool PMEnabled = false;
        /// <summary>
        /// Static, so one setting is shared by every list, and GetObjectData does not write it.
        /// </summary>
        public static bool UseAdvancedVehicles = false;

        /// <summary>
        /// Replaced wholesale by CalculateOutputCosts, and written only when saveOutputData is
        /// true, so after a reload without saved output it stays null.
        /// </summary>
        private VehicleOutputCostInfo outputCost;
        private bool saveOutputData;
        private bool collectLocationWorkStatistics;

        /// <summary>
        /// The defaults give 8 h × 20 shifts = 160 scheduled hours per week, which is under the
        /// 168-hour limit that Verify checks.
        /// </summary>
        private double m_HoursPerShift = 8.0;
        private int m_ShiftsPerWeek = 20;

        public bool AvailabilityEnabled = true;

        /// <summary>
        /// Percentage held in the range 1..100 by the property setter. The deserializing
        /// constructor assigns the field directly and skips that check.
        /// </summary>
        private int mGeneralAvailability = 100;

        /// <summary>Hours per shift for each vehicle.</summary>
        public double HoursPerShift
        {
            get { return m_HoursPerShift; }
            set
            {
                // Zero and negative values are rejected. The deserializing constructors write
                // m_HoursPerShift directly and bypass this check.
                if (value <= 0.0)
                    throw new Exception("Hours per shift must be above 0!");
                m_HoursPerShift = value;
            }
        }

        /// <summary>Shifts per week for all vehicles in this list.</summary>
        public int ShiftsPerWeek
        {
            get { return m_ShiftsPerWeek; }
            set
            {
                if (value <= 0)
                    throw new Exception("Shifts per week must be above 0!");
                m_ShiftsPerWeek = value;
            }
        }

        /// <summary>Availability for all vehicles, used when PM is disabled, i.e. AvailabilityEnabled is true.</summary>
        public int GeneralAvailability
        {
            get { return mGeneralAvailability; }
            set
            {
                // Both ends are inclusive, so 1 and 100 are accepted and 0 and 101 throw.
                if (value < 1 || value > 100)
                    throw new Exception(string.Format("General availability must be between 1 and 100%!"));
                mGeneralAvailability = value;
            }
        }

        /// <summary>
        /// Stays null until CalculateOutputCosts runs or until a stream that stored costs is
        /// deserialized.
        /// </summary>
        public VehicleOutputCostInfo OutputCost
        {
            get { return outputCost; }
        }

        public bool SaveOutputData
        {
            get { return saveOutputData; }
            set
            {
                // Pushes the flag to each vehicle currently in the list. Vehicles added afterwards
                // keep their own value until the property is set again.
                for (int i = 0; i < Count; ++i)
                    this[i].SaveOutputData = value;

                saveOutputData = value;
            }
        }

        public bool CollectLocationWorkStatistics
        {
            get { return collectLocationWorkStatistics; }
            set
            {
                // Like SaveOutputData, this reaches only the vehicles present at the time of the
                // call.
                collectLocationWorkStatistics = value;
                for (int i = 0; i < Count; ++i)
                    this[i].WorkTimeAtLocationsStatisticEnable = value;
            }
        }

        #endregion

        #region *** Public methods ***
        public VehicleList()
        {
        }

        /// <summary>Deserialization.</summary>
        protected VehicleList(SerializationInfo info, StreamingContext context)
        {
            // Check version
            int version = 0;
            // Streams without a "vlVer" key make GetInt32 throw. The empty catch leaves version at
            // 0, which routes the read to the older key names.
            try
            {
                version = info.GetInt32("vlVer");
            }
            catch { }

            switch (version)
            {
                case 0:
                    // Version 0 means the oldest layout, which carries its own version key, so
                    // LoadOldFormat does the whole read.
                    LoadOldFormat(info, context);
                    break;
                case 1:
                    #region Version 1
                    // Items are stored under the keys vI0 to vI{n-1}. Three vehicles, for example,
                    // are read from vI0, vI1 and vI2 and added in that order.
                    int itemCount = info.GetInt32("vlI");
                    // Create items

                    //Variables used inside loop
                    MineVehicle tmp = null;
                    for (int i = 0; i < itemCount; ++i)
                    {
                        tmp = (MineVehicle)info.GetValue(string.Format("vI{0}", i), typeof(MineVehicle));
                        this.Add(tmp);
                    }
                    this.m_HoursPerShift = info.GetDouble("HPS");
                    this.m_ShiftsPerWeek = info.GetInt32("SPW");
                    this.mGeneralAvailability = info.GetInt32("vlGA");

                    this.PMEnabled = info.GetBoolean("PME");
                    this.AvailabilityEnabled = info.GetBoolean("vlAE");

                    // In version 1 the cost block is always present, whatever the output setting.
                    this.outputCost = (VehicleOutputCostInfo)info.GetValue("vlOC", typeof(VehicleOutputCostInfo));
                    break;
                    #endregion
                // Version 2 differs from version 1 in two ways: the "SO" flag decides whether
                // costs follow, and "CLWS" may be absent.
                case 2:
                    #region Version 2
                    itemCount = info.GetInt32("vlI");
                    // Create items

                    //Variables used inside loop
                    tmp = null;
                    for (int i = 0; i < itemCount; ++i)
                    {
                        tmp = (MineVehicle)info.GetValue(string.Format("vI{0}", i), typeof(MineVehicle));
                        this.Add(tmp);
                    }
                    this.m_HoursPerShift = info.GetDouble("HPS");
                    this.m_ShiftsPerWeek = info.GetInt32("SPW");
                    this.mGeneralAvailability = info.GetInt32("vlGA");

                    this.PMEnabled = info.GetBoolean("PME");
                    this.AvailabilityEnabled = info.GetBoolean("vlAE");

                    // Assigns the field and not the property, so the vehicles' own SaveOutputData
                    // flags are not overwritten during the read.
                    this.saveOutputData = info.GetBoolean("SO");
                    if (this.saveOutputData)
                        this.outputCost = (VehicleOutputCostInfo)info.GetValue("vlOC", typeof(VehicleOutputCostInfo));
                    // Some version 2 streams lack "CLWS". The empty catch then leaves collection
                    // switched off, and the vehicles' WorkTimeAtLocationsStatisticEnable is not
                    // touched here.
                    try
                    {
                        this.collectLocationWorkStatistics = info.GetBoolean("CLWS");
                    }
                    catch { }

                    break;
                #endregion
                default:
                    throw new Exception("Not supported version for graphic vehicle list class!");
            }
        }

        /// <summary>Serialization.</summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Always writes the version 2 layout. The key names below must stay in step with case
            // 2 of the deserializing constructor.
            info.AddValue("vlVer", 2);
            info.AddValue("vlI", this.Count);
            for (int i = 0; i < this.Count; ++i)
            {
                info.AddValue(string.Format("vI{0}", i), this[i]);
            }
            info.AddValue("HPS", this.m_HoursPerShift);
            info.AddValue("SPW", this.m_ShiftsPerWeek);
            info.AddValue("vlGA", this.mGeneralAvailability);

            info.AddValue("PME", this.PMEnabled);
            info.AddValue("vlAE", this.AvailabilityEnabled);

            info.AddValue("SO", this.saveOutputData);
            // This mirrors the reader, which expects "vlOC" only when "SO" is true. Writing costs
            // without the flag, or the other way round, breaks loading.
            if (this.saveOutputData)
                info.AddValue("vlOC", this.outputCost);

            // Written unconditionally, although the reader still tolerates its absence.
            info.AddValue("CLWS", this.collectLocationWorkStatistics);

        }

        /// <summary>
        /// Reads the earliest layout, which uses descriptive key names. A missing "gvlVersion"
        /// reads as 0, and versions 0 and 1 share one layout.
        /// </summary>
        protected void LoadOldFormat(SerializationInfo info, StreamingContext context)
        {
            // Check version
            int version = 0;
            try
            {
                version = info.GetInt32("gvlVersion");
            }
            catch { }

            switch (version)
            {
                case 0:
                case 1:
                    int itemCount = info.GetInt32("gvlItems");
                    // Create items

                    //Variables used inside loop
                    object tmp = null;
                    for (int i = 0; i < itemCount; ++i)
                    {
                        // Each item is read as object and then cast, so a stored item that is not
                        // a MineVehicle throws InvalidCastException.
                        tmp = info.GetValue(string.Format("item{0}", i), typeof(object));
                        this.Add((MineVehicle)tmp);
                    }
                    this.m_HoursPerShift = info.GetDouble("HoursPerShift");
                    this.m_ShiftsPerWeek = info.GetInt32("ShiftsPerWeek");
                    this.mGeneralAvailability = info.GetInt32("GeneralAvailability");

                    this.PMEnabled = info.GetBoolean("PMEnabled");
                    this.AvailabilityEnabled = info.GetBoolean("AvailabilityEnabled");

                    this.outputCost = (VehicleOutputCostInfo)info.GetValue("vlOutputCosts", typeof(VehicleOutputCostInfo));

                    break;
                default:
                    throw new Exception("Not supported version for graphic vehicle list class!");
            }
        }

        /// <summary>
        /// Case-insensitive substring match on Name, done by lowercasing both sides. An empty
        /// search string matches every vehicle because Contains("") is true. The result is a new
        /// list that holds the same vehicle objects, not copies.
        /// </summary>
        public VehicleList Search(string searchString)
        {
            searchString = searchString.ToLower();
            List<MineVehicle> l = FindAll(
                delegate(MineVehicle v)
                {
                    return v.Name.ToLower().Contains(searchString);
                });

            if (l != null)
            {
                VehicleList l1 = new VehicleList();
                l1.AddRange(l);
                return l1;
            }
            else
                return null;
        }

        /// <summary>
        /// Checks only active vehicles and prefixes each failure with "Vehicle &lt;name&gt;: ",
        /// then checks the weekly schedule. For example, 9 h × 20 = 180 fails, while 8 h × 21 = 168
        /// passes because the limit itself is allowed. Returns true only when no message was
        /// collected.
        /// </summary>
        public bool Verify(LayoutData layout, out string error)
        {
            error = "";
            string errors = "";
            for (int i = 0; i < Count; ++i)
            {
                if (this[i].IsActive && !this[i].Verify(layout, out errors))
                    error = error + string.Format("Vehicle {0}: {1}", this[i].Name, errors);
            }

            if (this.HoursPerShift * this.ShiftsPerWeek > 168.0)
                error = error + "The total scheduled time (shifts per week and hours per shift) exceeds 168h!\n";

            if (error != "")
                return false;
            else
                return true;
        }

        public void Reset()
        {
            for (int i = 0; i < Count; ++i)
                this[i].Reset();
        }

        /// <summary>
        /// VehicleTypeEnum.None acts as a wildcard that returns every vehicle. When nothing
        /// matches, the method returns null rather than an empty list, so callers must check for
        /// null.
        /// </summary>
        public List<MineVehicle> FindVehicles(MineVehicle.VehicleTypeEnum type)
        {
            List<MineVehicle> found = new List<MineVehicle>();
            for (int i = 0; i < Count; ++i)
            {
                if (type == SyvoLia.Baseclasses.MineVehicle.VehicleTypeEnum.None || this[i].Type == type)
                    found.Add(this[i]);
            }
            if (found.Count > 0)
                return found;
            else
                return null;
        }

        /// <summary>
        /// Linear scan that returns the first vehicle with the given ID, or null when none has it.
        /// The two GUID lookups below work the same way.
        /// </summary>
        public MineVehicle FindVehicle(int id)
        {
            int i = 0;
            for (; i < Count && this[i].ID != id; ++i) ;
            if (i < Count)
                return this[i];
            else
                return null;
        }

        public MineVehicle FindVehicleWithTypeGuid(Guid guid)
        {
            int i = 0;
            for (; i < Count && this[i].TypeGUID != guid; ++i) ;
            if (i < Count)
                return this[i];
            else
                return null;
        }

        public MineVehicle FindVehicleWithUniqueGuid(Guid guid)
        {
            int i = 0;
            for (; i < Count && this[i].UniqueGuid != guid; ++i) ;
            if (i < Count)
                return this[i];
            else
                return null;
        }

        public void ConvertCosts(double factor, string oldCurrency, string newCurrency)
        {
            for (int i = 0; i < Count; ++i)
                this[i].ConvertCosts(factor, oldCurrency, newCurrency);
        }

        /// <summary>
        /// Each vehicle first receives the full profile list and then the active subset, in that
        /// order.
        /// </summary>
        public void UpdateFaceProfiles(FaceProfileList list, FaceProfileList activeFaceProfiles)
        {
            for (int i = 0; i < Count; ++i)
            {
                this[i].FaceProfileListChange(list);
                this[i].ChangeActiveFaceProfiles(activeFaceProfiles);
            }
        }

        /// <summary>
        /// Rebuilds the total from scratch. Each vehicle computes its own costs first, then its
        /// scalar costs are added and its arrays are summed element by element. For example,
        /// periodic costs [10,20] and [5,5] give [15,25]. Each array is summed over the length
        /// taken from the first vehicle that had periodic costs.
        /// </summary>
        public void CalculateOutputCosts(DateTime start, DateTime end, double simulatedYears, SimulationResultsInfo sri, OperatorCostList opCosts, ShiftList shifts, ShiftExceptionsList exceptions)
        {
            this.outputCost = new VehicleOutputCostInfo();
            for (int i = 0; i < Count; ++i)
            {
                this[i].CalculateOutputCosts(start, end, simulatedYears, sri, opCosts, shifts, exceptions);

                // The arrays are sized lazily. If no vehicle produces periodic costs, all four
                // arrays of the total stay null.
                if (this.outputCost.PeriodicTotalCost == null && this[i].OutputCost.PeriodicTotalCost != null)
                {
                    this.outputCost.PeriodicTotalCost = new double[this[i].OutputCost.PeriodicTotalCost.Length];
                    // The other three array lengths are read from the same vehicle, so that
                    // vehicle's hour-cost arrays must be non-null whenever its PeriodicTotalCost
                    // is.
                    this.outputCost.HourCostForWorkHours = new double[ this[i].OutputCost.HourCostForWorkHours.Length ];
                    this.outputCost.HourCostForPercussionHours = new double[ this[i].OutputCost.HourCostForPercussionHours.Length ];
                    this.outputCost.HourCostForDieselHours = new double[  this[i].OutputCost.HourCostForDieselHours.Length ];
                }

                this.outputCost.InvestmentCost += this[i].OutputCost.InvestmentCost;
                this.outputCost.OperatorCost += this[i].OutputCost.OperatorCost;
                this.outputCost.TotalWorkHours += this[i].OutputCost.TotalWorkHours;

                this.outputCost.MaintenanceLabourCost += this[i].OutputCost.MaintenanceLabourCost;

                if (this[i].OutputCost.PeriodicTotalCost != null)
                {
                    for (int j = 0; j < this.outputCost.PeriodicTotalCost.Length; ++j)
                        this.outputCost.PeriodicTotalCost[j] += this[i].OutputCost.PeriodicTotalCost[j];

                    for (int j = 0; j < this.outputCost.HourCostForWorkHours.Length; ++j)
                        this.outputCost.HourCostForWorkHours[j] += this[i].OutputCost.HourCostForWorkHours[j];
                    for (int j = 0; j < this.outputCost.HourCostForDieselHours.Length; ++j)
                        this.outputCost.HourCostForDieselHours[j] += this[i].OutputCost.HourCostForDieselHours[j];
                    for (int j = 0; j < this.outputCost.HourCostForPercussionHours.Length; ++j)
                        this.outputCost.HourCostForPercussionHours[j] += this[i].OutputCost.HourCostForPercussionHours[j];

                }
            }
        }

        public void MaterialListChanged(MaterialList list)
        {
            for (int i = 0; i < Count; ++i)
                this[i].MaterialListChange(list);
        }

        public void CalculateCycleTimes()
        {
        }

        #endregion

        #region *** Loading existing vehicle properties ***

        /// <summary>
        /// Pairs vehicles by TypeGUID and skips empty GUIDs on both sides. Each matching pair
        /// counts once. When several source vehicles share a type GUID, the target is updated once
        /// per match, and the last source in list order is applied last. Exceptions are written to
        /// the console and rethrown.
        /// </summary>
        public int UpdateVehiclesFromOtherVehicles(VehicleList list)
        {
            int count = 0;
            try
            {
                for (int i = 0; i < Count; ++i)
                {
                    if (!this[i].TypeGUID.Equals(Guid.Empty))
                    {
                        for (int k = 0; k < list.Count; ++k)
                        {
                            if (!list[k].TypeGUID.Equals(Guid.Empty))
                            {
                                if (list[k].TypeGUID.Equals(this[i].TypeGUID))
                                {
                                    this[i].UpdateFromOtherVehicle(list[k]);
                                    count++;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
            return count;
        }

        #endregion

        #region *** Calculating statistics ***

        public void CalculateStatistics()
        {
            for (int i = 0; i < Count; ++i)
                this[i].CalculateResults();
        }

        #endregion

        #region >>> IO <<<
        /// <summary>
        /// The dictionary is keyed by each vehicle's UniqueGuid. Null or empty change lists and
        /// keys with no matching vehicle are skipped. Changes are applied in list order, so a later
        /// entry for the same attribute overwrites an earlier one, except planned maintenance,
        /// which appends.
        /// </summary>
        public void ApplyStartStateToVehicles(StartStateSettings startSettings)
        {
            // Apply start state settings to the vehicles
            if (startSettings.StartStatesForVehicles != null)
                if (startSettings.StartStatesForVehicles.Count > 0)
                {
                    MineVehicle vehicle = null;
                    List<ValueChanged> list = null;
                    ValueChanged vc = null;
                    foreach (KeyValuePair<Guid, List<ValueChanged>> item in startSettings.StartStatesForVehicles)
                    {
                        list = item.Value;
                        if (list != null)
                            if (list.Count > 0)
                            {
                                vehicle = this.FindVehicleWithUniqueGuid(item.Key);
                                if (vehicle != null)
                                {
                                    for (int i = 0; i < list.Count; i++)
                                    {
                                        vc = list[i];
                                        ApplyStartStateToVehicle(vehicle, vc);
                                    }
                                }
                            }
                    }
                }

        }

        /// <summary>
        /// Clears both start-state holders on every vehicle. ApplyStartStateToVehicle recreates
        /// StartSettings on demand afterwards.
        /// </summary>
        public void ClearStartStateForVehicles()
        {
            for (int i = 0; i < this.Count; ++i)
            {
                this[i].StartSettings = null;
                this[i].PlannedPeriodsNotAvailable = null;
            }
        }

        /// <summary>
        /// Casts AttributeChanged to the vehicle attribute enum. StartSettings is created first
        /// even for attributes stored elsewhere; StartsToWorkOn, IsActive and PlannedMaintenance,
        /// for example, write to the vehicle itself.
        /// </summary>
        private void ApplyStartStateToVehicle(MineVehicle veh, ValueChanged vc)
        {
            StartStateSettings.VehicleAttributeEnum attr = (StartStateSettings.VehicleAttributeEnum)vc.AttributeChanged;
            if (veh.StartSettings == null)
                veh.StartSettings = new VehicleStartSettings();

            switch (attr)
            {
                case StartStateSettings.VehicleAttributeEnum.StartsToWorkAt:
                    veh.StartSettings.StartToWorkAt = Convert.ToInt32(vc.Value);
                    break;
                case StartStateSettings.VehicleAttributeEnum.StartsToWorkOn:
                    veh.StartDate = Convert.ToDateTime(vc.Value);
                    break;
                case StartStateSettings.VehicleAttributeEnum.StartPositionID:
                    veh.StartSettings.StartPositionID = Convert.ToInt32(vc.Value);
                    break;
                case StartStateSettings.VehicleAttributeEnum.UsePositionFromPreviousSimulation:
                    // The stored flag is inverted: true, meaning "use the previous simulation's
                    // position", sets UseStartPosition to false.
                    veh.StartSettings.UseStartPosition = Convert.ToBoolean(vc.Value) ? false : true;
                    break;
                case StartStateSettings.VehicleAttributeEnum.IsActive:
                    veh.IsActive = Convert.ToBoolean(vc.Value);
                    break;
                case StartStateSettings.VehicleAttributeEnum.PlannedMaintenance:
                    // A value that is not an Appointment throws inside the try, and the empty
                    // catch drops that entry silently. The list is created on the first
                    // appointment.
                    try
                    {
                        Appointment app = (Appointment)vc.Value;
                        if (veh.PlannedPeriodsNotAvailable == null)
                            veh.PlannedPeriodsNotAvailable = new AppointmentList();
                        veh.PlannedPeriodsNotAvailable.Add(app);
                    }
                    catch (Exception)
                    {
                    }
                    break;
                case StartStateSettings.VehicleAttributeEnum.VehicleState:
                    veh.StartSettings.VehicleState = (byte[])vc.Value;
                    break;
                default:
                    // Any attribute without a case here throws, naming the attribute.
                    throw new Exception(string.Format("Cannot apply attribute {0} to a vehicle!", attr));
            }
        }

        #endregion

        #region ISimStat Members

        /// <summary>
        /// The fixed GUID is the "Total work hours" entry offered by GetStructure. For it, WorkTime
        /// is summed over all vehicles, inactive ones included, and divided by 3600; for example,
        /// 7200 + 3600 gives 3.0, matching the "Hours" unit. Any other GUID is matched against
        /// TypeGUID and handed on with the same atIndex, and null is returned when no vehicle
        /// matches.
        /// </summary>
        public object GetValue(List<CommonInfo> treeInfo, int atIndex)
        {
            string str = treeInfo[atIndex].GUID.ToString();
            if (str == "3cea6da1-7e77-42bd-b98a-2d19014e410b")
            {
                double result = 0;
                for (int i = 0; i < Count; ++i)
                {
                    result += this[i].WorkTime;
                }
                return result/3600.0;
            }

            Guid guid = new Guid(str);

            int index = 0;
            for (; index < Count && this[index].TypeGUID != guid; ++index) ;
            if (index >= Count)
                return null;

            return this[index].GetValue(treeInfo, atIndex);
        }

        /// <summary>
        /// At or past the end of the path, the method returns the top level: one category per
        /// active vehicle plus the work-hours summary. Table reports key vehicles by TypeGUID and
        /// List reports by UniqueGuid. Deeper paths consume one element and delegate to that
        /// vehicle. The summary entry has no children.
        /// </summary>
        public CommonInfoList GetStructure(List<CommonInfo> treeInfo, int atIndex, ReportType reportType)
        {
            switch (reportType)
            {
                case ReportType.Table:
                    if (treeInfo == null || atIndex >= treeInfo.Count)
                    {
                        // Check vehicles
                        CommonInfoList infos = new CommonInfoList();
                        CommonInfo newInfo = null;
                        if (Count > 0)
                        {
                            for (int i = 0; i < Count; ++i)
                            {
                                if (this[i].IsActive)
                                {
                                    newInfo = new CommonInfo(InfoEnum.Category, string.Format("{0}", this[i].Name), this[i].TypeGUID, SyvoLia.Core.DirectionEnum.FromBottomToTop, null);
                                    infos.Add(newInfo);
                                }
                            }
                        }
                        newInfo = new CommonInfo(CategoryEnum.Summary, InfoEnum.Variable, "Total work hours", new Guid("3cea6da1-7e77-42bd-b98a-2d19014e410b"), SyvoLia.Core.DirectionEnum.FromTopToBottom, null, null, "Hours");
                        infos.Add(newInfo);
                        return infos;
                    }

                    // The post-increment reads the current path element and passes the index of
                    // the next one to the vehicle.
                    string str = treeInfo[atIndex++].GUID.ToString();
                    if (str == "3cea6da1-7e77-42bd-b98a-2d19014e410b")
                    { 
                        return null;
                    }

                    Guid guid = new Guid(str);

                    MineVehicle vehicle = FindVehicleWithTypeGuid(guid);
                    return vehicle.GetStructure(treeInfo, atIndex, reportType);
                case ReportType.List:
                    if (treeInfo == null || atIndex >= treeInfo.Count)
                    {
                        // Check vehicles
                        CommonInfoList infos = new CommonInfoList();
                        CommonInfo newInfo = null;
                        if (Count > 0)
                        {
                            for (int i = 0; i < Count; ++i)
                            {
                                if (this[i].IsActive)
                                {
                                    newInfo = new CommonInfo(InfoEnum.Category, string.Format("{0}", this[i].Name), this[i].UniqueGuid, SyvoLia.Core.DirectionEnum.FromBottomToTop, null);
                                    infos.Add(newInfo);
                                }
                            }
                        }
                        newInfo = new CommonInfo(CategoryEnum.Summary, InfoEnum.Variable, "Total work hours", new Guid("3cea6da1-7e77-42bd-b98a-2d19014e410b"), SyvoLia.Core.DirectionEnum.FromTopToBottom, null, null, "Hours");
                        infos.Add(newInfo);
                        return infos;
                    }
                    string str1 = treeInfo[atIndex++].GUID.ToString();
                    if (str1 == "3cea6da1-7e77-42bd-b98a-2d19014e410b")
                    {
                        return null;
                    }

                    Guid guid1 = new Guid(str1);


                    MineVehicle v = FindVehicleWithUniqueGuid(guid1);

                    return v.GetStructure(treeInfo, atIndex, reportType);
            }
            // Reached only for report types other than Table and List.
            return null;
        }

        /// <summary>
        /// Treats the converted value as a position among active vehicles only. With [active,
        /// inactive, active] and index 1, the loop stops after i=2 with i=3, and i-- backs up to
        /// vehicle 2. If the index exceeds the number of active vehicles, the loop runs to Count
        /// and the last vehicle receives the value.
        /// </summary>
        public void SetValue(List<CommonInfo> treeInfo, int atIndex, object Value)
        {
            int index = Convert.ToInt32(treeInfo[atIndex]);
            int visibleCount = -1;
            int i = 0;
            for (; i < Count && visibleCount != index; i++)
            {
                if (this[i].IsActive)
                    visibleCount++;
            }
            i--;

            if (treeInfo.Count == 0)
                throw new Exception("No values can be set in this class!");

            this[i].SetValue(treeInfo, atIndex, Value);
        }

        /// <summary>
        /// Counts every vehicle, including inactive ones that GetStructure hides.
        /// </summary>
        public int Values
        {
            get
            {
                return Count;
            }
        }

        #endregion
    }

    /// <summary>
    /// Seven per-work-hour consumption and generation rates. They can be stored through
    /// ISerializable keys or through the compact writer format below.
    /// </summary>
    [Serializable()]
    public class ConsumablesValues : ISerializable
    {
        #region *** Public fields and properties ***

        public double VentilationConsumptionPerWorkHour;
        public double ElectricityConsumptionPerWorkHour;
        public double DustGenerationPerWorkHour;
        public double HeatGenerationPerWorkHour;
        public double WaterConsumptionPerWorkHour;
        public double NoiseGenerationPerWorkHour;
        public double FuelConsumptionPerWorkHour;

        /// <summary>True when no consumption or generation value is set.</summary>
        public bool IsEmpty
        {
            // Uses exact comparison with 0.0, so any non-zero value, negative ones included, makes
            // the set non-empty.
            get
            {
                return this.VentilationConsumptionPerWorkHour == 0.0 &&
                    this.ElectricityConsumptionPerWorkHour == 0.0 &&
                    this.DustGenerationPerWorkHour == 0.0 &&
                    this.HeatGenerationPerWorkHour == 0.0 &&
                    this.WaterConsumptionPerWorkHour == 0.0 &&
                    this.NoiseGenerationPerWorkHour == 0.0 &&
                    this.FuelConsumptionPerWorkHour == 0.0;
            }
        }

        #endregion

        public ConsumablesValues()
        {
        }

        /// <summary>Deserialization.</summary>
        protected ConsumablesValues(SerializationInfo info, StreamingContext context)
        {
            // Check version
            int version = 0;
            // A missing "cV" key reads as 0 and hits the default branch, so only version 1 data
            // can be loaded.
            try
            {
                version = info.GetInt32("cV");
            }
            catch { }

            switch (version)
            {
                case 1:
                    this.DustGenerationPerWorkHour = info.GetDouble("DG");
                    this.ElectricityConsumptionPerWorkHour = info.GetDouble("EC");
                    this.FuelConsumptionPerWorkHour = info.GetDouble("FC");
                    this.HeatGenerationPerWorkHour = info.GetDouble("HG");
                    this.NoiseGenerationPerWorkHour = info.GetDouble("NG");
                    this.WaterConsumptionPerWorkHour = info.GetDouble("WC");
                    this.VentilationConsumptionPerWorkHour = info.GetDouble("VC");
                    break;
                default:
                    throw new Exception("Not supported version for consumables class!");
            }
        }

        /// <summary>Serialization.</summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("cV", 1);
            info.AddValue("DG", this.DustGenerationPerWorkHour);
            info.AddValue("EC", this.ElectricityConsumptionPerWorkHour);
            info.AddValue("FC", this.FuelConsumptionPerWorkHour);
            info.AddValue("HG", this.HeatGenerationPerWorkHour);
            info.AddValue("NG", this.NoiseGenerationPerWorkHour);
            info.AddValue("WC", this.WaterConsumptionPerWorkHour);
            info.AddValue("VC", this.VentilationConsumptionPerWorkHour);
        }

        #region >>> Fast serialization <<<

        /// <summary>
        /// Each CreateMask call doubles the previous mask, giving the bits 1, 2, 4, 8, 16, 32 and
        /// 64. Reordering these lines changes which bit means which value and breaks reading stored
        /// data.
        /// </summary>
        private static readonly int VentExistFlag = BitVector32.CreateMask();
        private static readonly int ElectricalExistFlag = BitVector32.CreateMask(VentExistFlag);
        private static readonly int DustExistFlag = BitVector32.CreateMask(ElectricalExistFlag);
        private static readonly int HeatExistFlag = BitVector32.CreateMask(DustExistFlag);
        private static readonly int WaterExistFlag = BitVector32.CreateMask(HeatExistFlag);
        private static readonly int NoiseExistFlag = BitVector32.CreateMask(WaterExistFlag);
        private static readonly int FuelExistFlag = BitVector32.CreateMask(NoiseExistFlag);

        /// <summary>
        /// Public entry points for the compact format, which delegate to the private Serialize and
        /// Deserialize.
        /// </summary>
        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        private void Serialize(SerializationWriter writer, object context)
        {
            try
            {
                // The version comes first so Deserialize can choose the layout before it reads the
                // flags.
                writer.WriteOptimized((short)1);

                // Only values that are set are written
                BitVector32 flags = new BitVector32();
                flags[VentExistFlag] = this.VentilationConsumptionPerWorkHour != 0.0;
                flags[ElectricalExistFlag] = this.ElectricityConsumptionPerWorkHour != 0.0;
                flags[DustExistFlag] = this.DustGenerationPerWorkHour != 0.0;
                flags[HeatExistFlag] = this.HeatGenerationPerWorkHour != 0.0;
                flags[WaterExistFlag] = this.WaterConsumptionPerWorkHour != 0.0;
                flags[NoiseExistFlag] = this.NoiseGenerationPerWorkHour != 0.0;
                flags[FuelExistFlag] = this.FuelConsumptionPerWorkHour != 0.0;
                writer.Write(flags);

                // The doubles go through BinaryWriter.Write(double) as plain 8-byte values, in the
                // same order Deserialize reads them. With only electricity and fuel set, for
                // example, the flags are 2 | 64 = 66, followed by two doubles.
                BinaryWriter binaryWriter = writer;
                if (flags[VentExistFlag])
                    binaryWriter.Write(this.VentilationConsumptionPerWorkHour);
                if (flags[ElectricalExistFlag])
                    binaryWriter.Write(this.ElectricityConsumptionPerWorkHour);
                if (flags[DustExistFlag])
                    binaryWriter.Write(this.DustGenerationPerWorkHour);
                if (flags[HeatExistFlag])
                    binaryWriter.Write(this.HeatGenerationPerWorkHour);
                if (flags[WaterExistFlag])
                    binaryWriter.Write(this.WaterConsumptionPerWorkHour);
                if (flags[NoiseExistFlag])
                    binaryWriter.Write(this.NoiseGenerationPerWorkHour);
                if (flags[FuelExistFlag])
                    binaryWriter.Write(this.FuelConsumptionPerWorkHour);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        private void Deserialize(SerializationReader reader, object context)
        {
            try
            {
                // A version other than 1 matches no case, so nothing more is read and the fields
                // keep their current values.
                short version = reader.ReadOptimizedInt16();
                switch (version)
                {
                    case 1:
                        BitVector32 flags = reader.ReadBitVector32();
                        if (flags[VentExistFlag])
                            this.VentilationConsumptionPerWorkHour = reader.ReadDouble();
                        if (flags[ElectricalExistFlag])
                            this.ElectricityConsumptionPerWorkHour = reader.ReadDouble();
                        if (flags[DustExistFlag])
                            this.DustGenerationPerWorkHour = reader.ReadDouble();
                        if (flags[HeatExistFlag])
                            this.HeatGenerationPerWorkHour = reader.ReadDouble();
                        if (flags[WaterExistFlag])
                            this.WaterConsumptionPerWorkHour = reader.ReadDouble();
                        if (flags[NoiseExistFlag])
                            this.NoiseGenerationPerWorkHour = reader.ReadDouble();
                        if (flags[FuelExistFlag])
                            this.FuelConsumptionPerWorkHour = reader.ReadDouble();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are written to the console and rethrown unchanged.
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        #endregion
    }
}
