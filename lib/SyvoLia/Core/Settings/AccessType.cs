/*
 * Enumerates the two settings scopes: per user or global.
 */
namespace SyvoLia.Core.Settings
{
    public enum AccessType
    {
        User,
        Global
    }
}
