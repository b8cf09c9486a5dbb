/*
 * Positions of the transport methods in the array a location returns as its allowed transport methods.
 */
namespace SyvoLia.Baseclasses {
    public enum TransportMethodEnumIndex {
        Loader,
        Loader2Truck,
        Truck
    }
}
