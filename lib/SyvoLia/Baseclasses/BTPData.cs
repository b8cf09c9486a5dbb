/*
 * Holds a bottom-transfer-pass location: its loading-and-transport activity, a shift schedule
 * identifier, and an ordered list of the top transfer passes whose end location is this object.
 * GetAssignedTopTransferPasses rebuilds that list from the layout, sorted by Z coordinate, and
 * Verify, AddTopTransferPass and RemoveTopTransferPass each call it before relying on the order.
 * Capacities stored on the top passes are treated as running totals along the list.
 * GetAmount4ThisLocationOnlyInKilo recovers one pass's own share by subtracting the previous
 * entry, and SetMaximumAmount shifts later entries to keep the totals consistent. Serialization
 * writes version 2 and reads versions 1 and 2.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using log4net;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    /// <summary>
    /// Bottom transfer pass location data container class.
    /// </summary>
    public class BTPData : LocationData, ISerializable, ILTobject
    {
        /// <summary>
        /// Cleared and refilled by GetAssignedTopTransferPasses, so the order is ascending
        /// truncated Z and any entries added by hand are lost on the next rebuild.
        /// </summary>
        public List<TransferPassInfo> TransferPassConfiguration = new List<TransferPassInfo>();

        public Guid ShiftScheduleGUID = Guid.Empty;

        /// <summary>
        /// Created as a LoadingTransport activity; the constructor then sets its time basis to
        /// AsSet and calls SetBackfill on it.
        /// </summary>
        internal Activity loadingAndTransportActivity = new Activity(ActivityTypeEnum.LoadingTransport);

        public BTPData() : base(LocationTypeEnum.BTP)
        {
            LocationSpecificType = LocationEnum.BTP;
            GraphicResource = "SyvoLia.Baseclasses.Resources.Raise_bottom.dxf";
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
            canRecieveRock = false;
            AllowedRockTypeToRecieve[2] = false;
            loadingAndTransportActivity.SetBackfill();
            AllowNoRock();
        }


        #region Serialization Handling
        /// <summary>
        /// Deserialization constructor; AllowNoRock and the location type are applied before the
        /// version-specific fields are read.
        /// </summary>
        protected BTPData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            AllowNoRock();
            LocationSpecificType = LocationEnum.BTP;
            // Deserialize the data:
            Int32 ver = info.GetInt32("gBTPVer");
            switch (ver)
            {
                case 1:
                    // Version 1 stores the activity in an older format, so it is read into
                    // tempObject and converted.
                    tempObject = info.GetValue("grbtpLT", typeof(OldFormat.ActivityOldFormat));
                    loadingAndTransportActivity = ((OldFormat.ActivityOldFormat)tempObject).ConvertToNewFormat();
                    // In version 1 the shift schedule key is optional: any failure reading it is
                    // swallowed and ShiftScheduleGUID keeps Guid.Empty.
                    try
                    {
                        ShiftScheduleGUID = (Guid)info.GetValue("grSS", typeof(Guid));
                    }
                    catch { }
                    break;
                // Version 2 requires both keys; a missing one makes GetValue throw, which aborts
                // deserialization.
                case 2:
                    loadingAndTransportActivity = (Activity)info.GetValue("LT", typeof(Activity));
                    ShiftScheduleGUID = (Guid)info.GetValue("grSS", typeof(Guid));
                    break;
                default:
                    throw new Exception("Not supported version for graphic loading bay location class!");
            }
        }

        /// <summary>
        /// Always writes version 2 with the keys that case 2 of the deserialization constructor
        /// reads back, so the names must stay in step.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Serialize the class:
            info.AddValue("gBTPVer", 2);
            info.AddValue("LT", loadingAndTransportActivity);
            info.AddValue("grSS", ShiftScheduleGUID);
        }
        #endregion

        /// <summary>
        /// Comparison for List.Sort: Z is truncated to int before subtracting, e.g. Z 12.7 and 3.2
        /// give 12 - 3 = 9, ordering x after y, and 5.1 and 5.9 compare equal.
        /// </summary>
        public static int CompareZDepth(LocationData x, LocationData y)
        {
            int xLev = (int)x.GetSpace().GetPosition().Coord[2];
            int yLev = (int)y.GetSpace().GetPosition().Coord[2];
            return xLev - yLev;
        }

        public override void UpdateTransportDestinations(int fromID, int toID)
        {
            base.UpdateTransportDestinations(fromID, toID);

            if (LoadingAndTransportActivity != null)
            {
                // For each alternative, columns 0 and 1 are always retargeted, while column 2 is
                // touched only when the table is not JustOreWaste.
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
                    if (!LoadingAndTransportActivity.LTInfo.JustOreWaste &&
                        LoadingAndTransportActivity.LTInfo[i, 2].TransportDestinationID == fromID)
                    {
                        LoadingAndTransportActivity.LTInfo[i, 2].TransportDestinationID = toID;
                    }
                }
            }
        }

        /// <summary>
        /// Verifies input from user such that the location object is valid for simulation.
        /// </summary>
        public override bool Verify(LayoutData layout, ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            // The extra checks below run only when the base verification succeeds.
            bool result = base.Verify(layout, ref checkedCycles, ref LocationRequirements, out error);
            if (result)
            {
                // The activity's out value replaces error, and later messages are appended to it.
                loadingAndTransportActivity.Verify(LoadingTransportModeEnum.None, out error);
                // Rebuilds the sorted pass list from the layout so the capacity check sees the
                // current order.
                GetAssignedTopTransferPasses(layout);
                if (TransferPassConfiguration.Count == 0)
                {
                    error += string.Format("{0} must contain at least one top transfer pass!\n", Name);
                }
                else
                {
                    // prevLoc starts at 0, and each non-negative capacity must be at least the
                    // previous entry's. Capacities 500 then 200 flag the second pass, and 100, -1,
                    // 300 flag the third because the previous value is -1.
                    long prevLoc = 0;
                    for (int i = 0; i < TransferPassConfiguration.Count; i++)
                    {
                        if (TransferPassConfiguration[i].Location.MaximumCapacityKilo >= 0)
                        {
                            if ((prevLoc == -1) || (prevLoc > TransferPassConfiguration[i].Location.MaximumCapacityKilo))
                            {
                                error += string.Format("{0} must have higher capacity than locations below it!\n", TransferPassConfiguration[i].Location.Name);
                            }
                        }
                        prevLoc = TransferPassConfiguration[i].Location.MaximumCapacityKilo;
                    }
                }
            }

            // The outcome depends only on whether any error text has accumulated.
            if (error == "") return true;
            return false;
        }

        public override void RemoveUseFaceProfiles()
        {
            loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
            // Once face profiles are removed, the time basis is reset to AsSet.
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
        }

        /// <summary>
        /// Finds the top transfer passes that has this location object as its parent.
        /// </summary>
        public void GetAssignedTopTransferPasses(LayoutData ml)
        {
            // A null result is treated as an empty list. Sorting happens before filtering, so the
            // kept passes stay in Z order.
            List<LocationData> ttps = ml.FindLocations(LocationEnum.TTP) ?? new List<LocationData>();
            ttps.Sort(BTPData.CompareZDepth);
            TransferPassConfiguration.Clear();
            TopTransferPassData ttp = null;
            for (int i = 0; i < ttps.Count; i++)
            {
                // Assumes every TTP location is a TopTransferPassData; any other type makes the
                // cast throw.
                ttp = (TopTransferPassData)ttps[i];
                if (ttp.EndLocationID == ID)
                {
                    TransferPassConfiguration.Add(new TransferPassInfo(ttp));
                }
            }
        }

        /// <summary>
        /// Returns 0 when the list is empty or loc is not in it, and -1 when loc's capacity is
        /// negative. Otherwise it returns loc's running total minus the previous entry's, e.g.
        /// totals 200 and 500 give 200 for the first pass and 300 for the second.
        /// </summary>
        public long GetAmount4ThisLocationOnlyInKilo(TopTransferPassData loc)
        {
            if (TransferPassConfiguration.Count == 0)
            {
                return 0;
            }
            long result = 0;
            int i = 0;
            while (i < TransferPassConfiguration.Count && TransferPassConfiguration[i].Location.ID != loc.ID)
            {
                i++;
            }
            if (i == TransferPassConfiguration.Count)
            {
                return 0;
            }
            if (TransferPassConfiguration[i].Location.MaximumCapacityKilo < 0)
            {
                result = -1;
            }
            else if (i > 0)
            {
                result = TransferPassConfiguration[i].Location.MaximumCapacityKilo - TransferPassConfiguration[i - 1].Location.MaximumCapacityKilo;
            }
            else
            {
                result = TransferPassConfiguration[i].Location.MaximumCapacityKilo;
            }
            return result;
        }

        public void AddTopTransferPass(TopTransferPassData loc, LayoutData layout)
        {
            // Linking the pass and then rebuilding places it in its Z-ordered position.
            loc.EndLocationID = ID;
            GetAssignedTopTransferPasses(layout); //sort it!
        }

        public void RemoveTopTransferPass(TopTransferPassData loc, LayoutData layout)
        {
            // Detaching also marks the pass unlimited before the list is rebuilt without it.
            loc.EndLocationID = -1;
            loc.UnlimitedCapacity = true;
            GetAssignedTopTransferPasses(layout); //sort it!
        }

        /// <summary>
        /// set the amount -1 to get unlimited top allocation for all
        /// </summary>
        public void SetMaximumAmount(TopTransferPassData ttp, long amountInKilos)
        {
            // Nothing changes when ttp is not in the list.
            int i = 0;
            while (i < TransferPassConfiguration.Count && TransferPassConfiguration[i].Location.ID != ttp.ID)
            {
                i++;
            }
            if (i < TransferPassConfiguration.Count)
            {
                long diff = -1;
                if (amountInKilos >= 0)
                {
                    if (i > 0)
                    {
                        // amountInKilos is the pass's own share, and the stored value is a running
                        // total. With previous 200, ttp 500 and amount 400, diff = 400 - (500 -
                        // 200) = 100, so ttp becomes 600.
                        diff = amountInKilos - (ttp.MaximumCapacityKilo - TransferPassConfiguration[i - 1].Location.MaximumCapacityKilo);
                        ttp.MaximumCapacityKilo += diff;
                    }
                    else
                    {
                        // The first entry has no predecessor, so its total equals the requested
                        // amount and diff is the change.
                        diff = amountInKilos - ttp.MaximumCapacityKilo;
                        ttp.MaximumCapacityKilo = amountInKilos;
                    }
                    for (int j = i + 1; j < TransferPassConfiguration.Count; j++)
                    {
                        // Later passes with a negative capacity are left unchanged; every other
                        // later total moves by diff.
                        if (TransferPassConfiguration[j].Location.MaximumCapacityKilo >= 0) TransferPassConfiguration[j].Location.MaximumCapacityKilo += diff;
                    }
                }
                else
                {
                    // A negative amount marks this pass and every pass after it as unlimited.
                    ttp.UnlimitedCapacity = true;
                    for (int j = i + 1; j < TransferPassConfiguration.Count; j++)
                    {
                        TransferPassConfiguration[j].Location.UnlimitedCapacity = true;
                    }
                }
            }
        }

        public override void ObjectRemoved(LocationData loc2Remove)
        {
            base.ObjectRemoved(loc2Remove);
            // Base handling runs first; the activity is then told about the removal if it exists.
            if (loadingAndTransportActivity != null) loadingAndTransportActivity.ObjectRemoved(loc2Remove);
        }

        public override TransportMethodEnum[] AllowedTransportMethods
        {
            get
            {
                // Only truck transport is offered, and a new array is returned on each call.
                return new TransportMethodEnum[] { TransportMethodEnum.Truck };
            }
        }

        public Activity LoadingAndTransportActivity
        {
            get
            {
                return loadingAndTransportActivity;
            }
            // The setter accepts null; UpdateTransportDestinations and ObjectRemoved check for it.
            set { loadingAndTransportActivity = value; }
        }
    }
}
