/*
 * Ok is zero, so a default status reads as success.
 */
namespace SyvoLia.Baseclasses {
    /// <summary>
    /// denotes reason for not finding a valid destination.
    /// </summary>
    public enum TransportDestinationFoundStatusEnum {
        Ok,
        NotFoundAnyDestination,
        DestinationFoundButCannotReceiveRock,
    }
}
