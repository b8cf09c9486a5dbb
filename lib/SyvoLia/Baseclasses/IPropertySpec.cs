/*
 * Reads and writes property values by name, boxed as object.
 */
namespace SyvoLia.Baseclasses
{
    public interface IPropertySpec
    {
        object GetPropertyValue(string valueName);

        void SetPropertyValue(string valueName, object newValue);
    }
}
