/*
 * Returns status data as whatever type the caller asks for.
 */
namespace SyvoLia.Baseclasses {
    public interface IStatusDataObject {
        T GetStatusData<T>();
    }
}
