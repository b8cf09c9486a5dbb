/*
 * The two columns of a loading and transport activity's transport info that a location's destinations
 * are kept in: loading and transport.
 */
namespace SyvoLia.Baseclasses {
    public enum LoadingTransportActivityEnum {
        Load,
        Transport
    }
}
