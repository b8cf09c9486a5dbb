/*
 * Haulage choices: loader alone, loader feeding a truck, truck alone, none, or a loader driving its
 * load to a truck.
 */
namespace SyvoLia.Baseclasses {

    public enum TransportMethodEnum {
        Loader,
        Loader2Truck,
        Truck,
        None,
        LoaderDrivesToTruck
    }
}
