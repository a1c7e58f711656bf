/*
 * Per-user settings that remember the last chosen database index and region index, both 0 until
 * first saved. All access goes through the single shared Default instance, and changes persist
 * only once Save is called on it.
 */
using System.Configuration;

namespace StandardCatalogue.Properties
{
    /// <summary>
    /// The last used configuration, kept per user.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that several threads can read and write settings
        /// through this one shared object.
        /// </summary>
        private static readonly Settings DefaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return DefaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int LastDatabaseIndex
        {
            get { return (int)this["LastDatabaseIndex"]; }
            set { this["LastDatabaseIndex"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int LastRegionIndex
        {
            get { return (int)this["LastRegionIndex"]; }
            set { this["LastRegionIndex"] = value; }
        }
    }
}
