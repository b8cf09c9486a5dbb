/*
 * Production method contract that verifies its cycles and location requirements through shared ref
 * lists and reports problems through an error string.
 */
using System.Collections.Generic;
namespace SyvoLia.Baseclasses {
    /// <summary>
    /// VCR is 1 and Backfill is 2, so a zero default matches neither.
    /// </summary>
    public enum ProductionTypeEnum { VCR = 1, Backfill }
    public interface IProduction {
        ProductionTypeEnum ProductionType { get; }
        bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error);
        List<ActivityCycleInformation> Cycles { get; }
    }
}
