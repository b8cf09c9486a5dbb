/*
 * Debug switches use the bit values 1, 2, 4 and 8, so they can be OR-combined; None is zero.
 */
namespace SyvoLia.Baseclasses {
    public enum DebugLevelEnum {
        None =              0x00,
		ClientCommunication=0x01,
		BasicEvents=        0x02,
		Startup=            0x04,
        FixedCulture=0x08
    }
}
