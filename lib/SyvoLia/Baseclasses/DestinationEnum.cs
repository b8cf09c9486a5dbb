/*
 * Normal is zero and None is -1, while the special search targets use fixed negative values from
 * -5 to -11.
 */
namespace SyvoLia.Baseclasses {
    public enum DestinationEnum {
        Normal = 0,
        NearestLoadingbay = -5,
        NearestDestination = -6,
        NearestEndDestination = -7,
        Backfill = -8,
        None = -1,
        NearestAnyExceptWorkLocation=-9,
        NearestWorkshop=-10,
        NearestOutsideOneVehicleOnlyArea=-11,
    }
}
