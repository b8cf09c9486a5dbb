/*
 * Feature bit flags; All is 0x7FFFFFFF, which sets all 31 low bits and so includes every defined
 * flag.
 */
using System;

namespace SyvoLia.Baseclasses {
    [Flags]
    public enum SupportedFeaturesEnum {
		All = 0x7FFFFFFF,
		Automation = 0x1,
		UserDefinedActivities = 0x2,
		RepairOptions = 0x4,
    }
}
