using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Should contain information specific for a cycle of the application of the current section.
    /// </summary>
    [Serializable()]
    public class ActivityCycleInformation : ISerializable
    {
        /// <summary>
        /// The total number of drilled meters in all holes
        /// </summary>
        public double TotalDrillMeters;

        /// <summary>
        /// The total kilos of rock that shall be produced by this section
        /// </summary>
        public long TotalProductionKilos;

        /// <summary>
        /// The total length of tunnel that shall be created
        /// </summary>
        public double TotalProductionLength;

        /// <summary>
        /// The length of burden
        /// </summary>
        public double Burden;

        /// <summary>
        /// Guid of the rock type that should be produced first
        /// </summary>
        public Guid RockToProduce = Guid.Empty;

        /// <summary>
        /// Residential settings of amount to be produced for each shift, in percent. Goes in order 0 to n
        /// </summary>
        public int[] TempAmountPerTurnInPercent;

        /// <summary>
        /// The activity cycle that should be applied
        /// </summary>
        public ActivityCycle Cycle;

        /// <summary>
        /// Extra property available to save anything for an activity
        /// </summary>
        public object Property1;

        /// <summary>
        /// A flag so algorithms can know if the object is dirty
        /// </summary>
        public bool Dirty;

        /// <summary>
        /// Create the object
        /// </summary>
        /// <param name="list">Cycle to associate with this information</param>
        public ActivityCycleInformation(ActivityCycle list)
        {
            Cycle = list;
        }

        /// <summary>
        /// Initialization with serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ActivityCycleInformation(SerializationInfo info, StreamingContext context)
        {
            int version = 0;
            try
            {
                version = info.GetInt32("aciVer");
            }
            catch{}
            switch (version)
            {
                case 0:
                    TotalDrillMeters = (double)info.GetDouble("TotalDrillMeters");
                    TotalProductionKilos = (long)info.GetInt32("TotalProductionKilos");
                    TotalProductionLength = (double)info.GetDouble("TotalProductionLength");
                    Burden = (double)info.GetDouble("Burden");
                    TempAmountPerTurnInPercent = (int[])info.GetValue("AmountPerTurnInPercent", typeof(int[]));
                    Cycle = (ActivityCycle)info.GetValue("Cycle", typeof(ActivityCycle));
                    RockToProduce = (Guid)info.GetValue("RockToProduce", typeof(Guid));
                    Property1 = info.GetValue("Property1", typeof(Object));
                    break;
                case 1:
                    TotalDrillMeters = (double)info.GetDouble("aciTDM");
                    TotalProductionKilos = (long)info.GetInt64("aciTPK");
                    TotalProductionLength = (double)info.GetDouble("aciTPL");
                    Burden = (double)info.GetDouble("aciB");
                    Cycle = (ActivityCycle)info.GetValue("aciC", typeof(ActivityCycle));
                    RockToProduce = (Guid)info.GetValue("aciRTP", typeof(Guid));
                    Property1 = info.GetValue("aciP1", typeof(Object));
                    break;
                default:
                    throw new Exception("Not supported version for graphic VCR production module class!");
            }
        }

        /// <summary>
        /// Serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("aciVer", 1);
            info.AddValue("aciTDM", TotalDrillMeters);
            info.AddValue("aciTPK", TotalProductionKilos);
            info.AddValue("aciTPL", TotalProductionLength);
            info.AddValue("aciB", Burden);
            info.AddValue("aciC", Cycle);
            info.AddValue("aciRTP", RockToProduce);
            info.AddValue("aciP1", Property1);
        }

        /// <summary>
        /// Compare.
        /// </summary>
        /// <param name="aci2"></param>
        /// <returns></returns>
        public bool IsEqual(ActivityCycleInformation aci2)
        {
            if ((TotalDrillMeters == aci2.TotalDrillMeters) &&
                (TotalProductionKilos == aci2.TotalProductionKilos) &&
                (TotalProductionLength == aci2.TotalProductionLength) &&
                (Burden == aci2.Burden) &&
                ((TempAmountPerTurnInPercent == aci2.TempAmountPerTurnInPercent) ||
                ((TempAmountPerTurnInPercent != null) &&
                (aci2.TempAmountPerTurnInPercent != null) &&
                (TempAmountPerTurnInPercent.Length == aci2.TempAmountPerTurnInPercent.Length))))
            {
                for (int i = 0; TempAmountPerTurnInPercent != null && i < TempAmountPerTurnInPercent.Length; i++ )
                {
                    if(TempAmountPerTurnInPercent[i] != aci2.TempAmountPerTurnInPercent[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Verify that cycle is valid
        /// </summary>
        /// <param name="error">Error in verification</param>
        /// <param name="checkedCycles">Activity cycles already checked, to speed up verification in scenario</param>
        /// <param name="prodType">Production type</param>
        /// <returns>True if ok</returns>
        public bool Verify(ref ActivityCycleList checkedCycles, ProductionTypeEnum prodType, out string error)
        {
            error = "";
            int amount = 0;
            if (Cycle != null && Cycle.AmountPerTurnInPercent != null)
            {
                for (int j = 0; j < Cycle.AmountPerTurnInPercent.Length; j++)
                {
                    amount += Cycle.AmountPerTurnInPercent[j];
                }
                if (amount != 100)
                {
                    error += "The amount per turn doesn't end up with 100%\n";
                }
            }
            switch(prodType)
            {
                case ProductionTypeEnum.VCR:
                if ((TotalDrillMeters == 0) || (TotalProductionKilos == 0))
                {
                    error += "Total meters and total tonnage must be above 0!\n";
                }
                break;

                case ProductionTypeEnum.Backfill:
                    if (TotalProductionKilos == 0)
                    {
                        error += "Total tonnage must be above 0!\n";
                    }
                    break;

                default:
                    throw new NotImplementedException("A production type is not implemented!");
            }
            int pos;
            int posBlasting;
            string tempError;
            ActivityCycle list = Cycle;
            Activity tempAct = null;
            if ((list == null) || (list.Count == 0))
            {
                error += "No activity cycle is set!\n";
            }
            else
            {
                tempAct = list.FindActivity(ActivityTypeEnum.LoadingTransport, out pos);
                if (tempAct != null)
                {
                    if (!tempAct.Verify(LoadingTransportModeEnum.None, out tempError))
                    {
                        error += "Loading and transport destination is disabled!\n";
                    }
                }

                ActivityCycle c = checkedCycles.FindCycle(list.GUID);
                if (c == null)
                {
                    // check that the blasting activity exists, thus only if there exists a loading&transport activity
                    // in the cycle
                    if (tempAct != null)
                    {
                        posBlasting = 0;
                        tempAct = list.FindActivity(ActivityTypeEnum.Blasting, out posBlasting);
                        if(tempAct==null)
                            tempAct = list.FindActivity(ActivityTypeEnum.ContinuousMining, out posBlasting);

                        if ((posBlasting < 0) || (posBlasting > pos))
                        {
                            error += "A blasting activity or continuous mining activity must exist prior a loading&transport activity!\n";
                        }
                    }
                    checkedCycles.Add(list);
                }
            }
            if (error.Length != 0)
            {
                return false;
            }
            return true;
        }
    }
}
