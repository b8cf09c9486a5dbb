/*
 * Whether a dependency is added after a check, on both ends, or only here; the importers also
 * say how the dependent is moved: not at all (NothingChanged), modified to follow the link
 * (Modify), moved to follow only when it would start earlier (MoveToFollowIfEarlier), or checked
 * for a direct overlap of the faces (DirectOverlapCheckFace).
 */
namespace SyvoLia.Baseclasses {
    public enum ModifyDependentEnum {
		CheckIfAdded,
		AddBoth,
		AddOnlyThis,
		NothingChanged,
		Modify,
		MoveToFollowIfEarlier,
		DirectOverlapCheckFace
	}
}
