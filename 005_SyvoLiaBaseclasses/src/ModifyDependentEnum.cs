/*
 * Whether a dependency is added after a check, on both ends, or only here.
 */
namespace SyvoLia.Baseclasses {
    public enum ModifyDependentEnum {
		CheckIfAdded,
		AddBoth,
		AddOnlyThis
	}
}
