/*
 * Effects a fired dependency has: none, enable or disable an object, or disable transport.
 */
namespace SyvoLia.Baseclasses {
    public enum TriggerTypeEnum {
        None,
        EnableObject,
        DisableObject,
        DisableTransport
    }
}
