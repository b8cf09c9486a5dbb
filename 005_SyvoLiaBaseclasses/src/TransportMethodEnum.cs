/*
 * Haulage choices: loader alone, loader feeding a truck, truck alone, or none.
 */
namespace SyvoLia.Baseclasses {

    public enum TransportMethodEnum {
        Loader,
        Loader2Truck,
        Truck,
        None
    }
}
