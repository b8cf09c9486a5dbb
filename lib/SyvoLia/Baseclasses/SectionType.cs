/*
 * Shapes of mine sections: drift, shaft, or chamber.
 */
namespace SyvoLia.Baseclasses {
    public enum SectionType {
        Drift, Shaft, Chamber, TYPE_0, TYPE_1, Parallel, Orthogonal,
        DEFAULT = Drift
    }
}
