/*
 * Which loading and transport runs: normal only, backfill only, all, or none.
 */
namespace SyvoLia.Baseclasses {
    public enum LoadingTransportModeEnum {
        NormalNoBackfill,
        OnlyBackfill,
        All,
        None,
        OnlyOreWaste = NormalNoBackfill
    }
}
