/*
 * Per-user settings for the main window's state, position and size, kept by
 * ApplicationSettingsBase and reached through the single Default instance.
 */
using System.Configuration;
using System.Drawing;

namespace SyvoLiaPlayer.Properties
{
    /// <summary>
    /// The Player's user settings: the main window's state, position and size.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the one instance so that it can be read and written from more than
        /// one thread.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The default strings are converted to each property's type, so all three start at zero
        /// until a value is stored. Changes persist only when Save is called.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int MainWindowState
        {
            get { return (int)this["MainWindowState"]; }
            set { this["MainWindowState"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public Point MainWindowPosition
        {
            get { return (Point)this["MainWindowPosition"]; }
            set { this["MainWindowPosition"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public Size MainWindowSize
        {
            get { return (Size)this["MainWindowSize"]; }
            set { this["MainWindowSize"] = value; }
        }
    }
}
