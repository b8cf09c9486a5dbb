/*
 * Defines small data holders for per-location mineral statistics, location-type requirements and
 * starting rock amounts, plus two production modules, VCR and backfill, that each own an ordered
 * list of activity cycles. Both modules compare cycle lists position by position. They validate by
 * gathering every problem into one error string and returning false if any text was gathered. They
 * serialize only the cycle list under a version key. Backfill validation also writes into the
 * caller's location requirement list, adding a backfill plant entry of 100 when a cycle holds a
 * backfill activity and no such entry exists yet.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Groups the mineral statistics for one location and period; Minerals starts as an empty list
    /// that the constructor does not touch.
    /// </summary>
    public class MineralInfoForLocation
    {
        public int LocID;
        public string LocationName;
        public int MineArea;

        public int Period;
        public List<MineralStatInfo> Minerals = new List<MineralStatInfo>();
        
        public MineralInfoForLocation(int period, int locID, int mineArea, string locName)
        {
            Period = period;
            LocID = locID;
            LocationName = locName;
            MineArea = mineArea;
        }
    }

    /// <summary>
    /// Pairs a location type with a numeric requirement; ProductionBackfill.Verify creates one with
    /// BackfillPlant and 100 when the list has none.
    /// </summary>
    public class LocationRequirementInfo
    {
        public LocationEnum LocationType;
        public int SpecificLocationTypeRequirement;

        public LocationRequirementInfo(LocationEnum locType, int requirement)
        {
            this.LocationType = locType;
            this.SpecificLocationTypeRequirement = requirement;
        }
    }

    /**
        * This class is used to store rock type that is at start, either ore or waste (hanging or foot wall)
        */
        
    [Serializable]
    public class RockAtStartInfo
    {
        public long AmountAtStartInKilos;
        public RockProfile RockType;

        public RockAtStartInfo(long amountAtStartInKilos, RockProfile rockType)
        {
            this.AmountAtStartInKilos = amountAtStartInKilos;
            this.RockType = rockType;
        }
    }

    [Serializable]
    public class ProductionVCR : IProduction, ISerializable
    {
        private List<ActivityCycleInformation> cycles = new List<ActivityCycleInformation>();

        /// <summary>
        /// Reads the version written by GetObjectData. A missing version key is swallowed, so the
        /// version stays 0, which, like any value other than 1, falls to the default case and
        /// throws.
        /// </summary>
        protected ProductionVCR(SerializationInfo info, StreamingContext context)
        {
            int startVersion = 0;
            try
            {
                startVersion = info.GetInt32("pvcrVer");
            }
            catch
            { }
            switch (startVersion)
            {
                case 1:
                    cycles = (List<ActivityCycleInformation>)info.GetValue("pvcrC", typeof(List<ActivityCycleInformation>));
                    break;
                default:
                    throw new Exception("Not supported version for graphic VCR production module class!");
            }                   
        }

        /// <summary>
        /// Writes version 1 and the cycle list under the exact keys the serialization constructor
        /// expects; a new key or version needs a matching case there.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("pvcrVer", 1);

            info.AddValue("pvcrC", cycles);    
        }

        // Class constructor
        public ProductionVCR()
        {
        }

        /// <summary>
        /// Equal only when both lists have the same length and each cycle equals the one at the
        /// same position, so the same cycles in another order compare unequal; two empty lists are
        /// equal.
        /// </summary>
        public bool IsEqual(ProductionVCR vcr2)
        {
            if (Cycles.Count != vcr2.Cycles.Count)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < Cycles.Count; i++)
                {
                    if (Cycles[i].IsEqual(vcr2.Cycles[i]) == false)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Runs each cycle's own Verify with VCR as the production type and rejects any cycle whose
        /// activity chain holds a backfill activity. Messages carry 1-based cycle numbers, and
        /// every cycle is checked rather than stopping at the first problem. The location
        /// requirement list is neither read nor changed here.
        /// </summary>
        public bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            error = "";
            string tempStr;


            { for (int i = 0; i < Cycles.Count; i++)
                {
                    if (!Cycles[i].Verify(ref checkedCycles, this.ProductionType, out tempStr))
                    {
                        error += String.Format("For VCR: At cycle {0}: {1}", i + 1, tempStr);
                    }
                    // Cycle may be null, so it is tested before it is searched for a backfill
                    // activity.
                    if (Cycles[i].Cycle != null && Cycles[i].Cycle.FindActivity(ActivityTypeEnum.Backfill) != null)
                    {
                        error += String.Format("For VCR: At cycle {0}: This production method cannot contain bacfill activity. Use backfill production method if backfill is required!", i + 1);
                    }
                }
            }

            // The result depends only on whether any message was gathered, so any check that
            // appends text also makes the method fail.
            if (error.Length != 0)
                return false;

            return true;
        }

        public ProductionTypeEnum ProductionType
        {
            get { return ProductionTypeEnum.VCR; }
        }

        public List<ActivityCycleInformation> Cycles
        {
            get { return cycles; }
        }
    }

    /// <summary>
    /// Backfill counterpart of ProductionVCR; its serialization constructor and GetObjectData use
    /// the same keys and version number as ProductionVCR.
    /// </summary>
    [Serializable]
    public class ProductionBackfill : IProduction, ISerializable
    {
        public BackfillMethodEnum BackfillMethod = BackfillMethodEnum.Waste;        
        public double TotalAmountInKilos;

        private List<ActivityCycleInformation> cycles = new List<ActivityCycleInformation>();

        /// <summary>
        /// Same version handling as ProductionVCR: only version 1 is read, and a missing or other
        /// version throws.
        /// </summary>
        protected ProductionBackfill(SerializationInfo info, StreamingContext context)
        {
            int startVersion = 0;
            try
            {
                startVersion = info.GetInt32("pvcrVer");
            }
            catch
            { }
            switch (startVersion)
            {
                case 1:
                    cycles = (List<ActivityCycleInformation>)info.GetValue("pvcrC", typeof(List<ActivityCycleInformation>));
                    break;
                default:
                    throw new Exception("Not supported version for graphic VCR production module class!");
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("pvcrVer", 1);

            info.AddValue("pvcrC", cycles);
        }

        // Class constructor
        public ProductionBackfill()
        {
        }

        /// <summary>
        /// Same positional comparison as ProductionVCR.IsEqual.
        /// </summary>
        public bool IsEqual(ProductionBackfill vcr2)
        {
            if (Cycles.Count != vcr2.Cycles.Count)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < Cycles.Count; i++)
                {
                    if (Cycles[i].IsEqual(vcr2.Cycles[i]) == false)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Walks every cycle once. Any cycle containing long hole drilling adds a message, and each
        /// cycle's own Verify runs with the backfill production type. If no cycle has a backfill
        /// activity the method fails. If one does, the caller's requirement list gains a
        /// BackfillPlant entry of 100 unless one is already there, even when other errors make the
        /// method return false.
        /// </summary>
        public bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> locationRequirements, out string error)
        {
            error = "";
            string tempStr;
            bool Backfill = false;
            Activity Act = null;

            for (int i = 0; i < cycles.Count; i++)
            {
                Act = cycles[i].Cycle != null ? cycles[i].Cycle.FindActivity(ActivityTypeEnum.LongHoleDrilling) : null;
                if (Act != null)
                {
                    error += "Long hole drilling cannot be part of any activity cycle for backfilling!\n";
                }

                // Backfill turns true at the first match, so only the first backfill activity
                // found has its value and vehicle setting checked; later ones are not inspected.
                if (Backfill == false && cycles[i].Cycle != null)
                {
                    Act = cycles[i].Cycle.FindActivity(ActivityTypeEnum.Backfill);
                    if (Act != null)
                    {
                        Backfill = true;
                        // paste fill
                        if (Act.Value != 2)
                            error += "The backfill method must be paste fill\n";
                        else if (Act.AreVehiclesNeeded)
                            error += "No vehicles can be set to perform backfill for production location\n";
                    }
                }

                if (Cycles[i].Verify(ref checkedCycles, this.ProductionType, out tempStr) == false)
                {
                    error += String.Format("For backfill: At cycle {0}: {1}", i + 1, tempStr);
                }
            }

            // Decided after the loop so that a backfill activity in any cycle counts.
            if (Backfill == false)
            {
                error += "No backfill activity exist in any activity cycle for the backfill method!\n";
            }
            else
            {
                // If location requirements is not set.. set it to 100% backfill
                LocationRequirementInfo locInfo = null;
                // The list is passed by ref and changed in place, so the caller sees the added
                // requirement.
                locInfo = locationRequirements.Find(delegate(LocationRequirementInfo lri)
                {
                    return lri.LocationType == LocationEnum.BackfillPlant;
                });

                if (locInfo == null)
                {
                    locationRequirements.Add(new LocationRequirementInfo(LocationEnum.BackfillPlant, 100));
                }
            }

            if (error.Length != 0)
                return false;

            return true;
        }

        public ProductionTypeEnum ProductionType
        {
            get { return ProductionTypeEnum.Backfill; }
        }

        public List<ActivityCycleInformation> Cycles
        {
            get { return cycles; }
        }
    }
}
