/*
 * Callback signature that reports whether an object, passed untyped as data, is available.
 */
namespace SyvoLia.Baseclasses {
    public delegate void AvailabilityCallbackDelegate(object data, bool available);
}
