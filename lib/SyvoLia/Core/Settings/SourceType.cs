/*
 * Enumerates where settings come from: a file or the registry.
 */
namespace SyvoLia.Core.Settings
{
    public enum SourceType
    {
        File,
        Registry
    }
}
