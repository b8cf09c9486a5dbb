/*
 * Lists the broad categories of mining work, with NotApplicable as the zero default.
 */
namespace SyvoLia.Baseclasses {
    public enum ActivityCategoryEnum {
        NotApplicable,
        Development,
        LongHoleProduction,
        LoadingTransport,
        Proccessing,
    }
}
