/*
 * Exposes two user-scoped settings stored by ApplicationSettingsBase, Autorun and
 * SerializedServerSettings, with defaults False and empty; both are read through the base indexer
 * and are read-only here.
 */
using System.Configuration;

namespace TvServerQueryModel.Properties
{
    /// <summary>
    /// The user's settings, kept on disk by ApplicationSettingsBase across runs.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the one shared instance so that threads using Default access it in a
        /// thread-safe way.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Autorun
        {
            get { return (bool)this["Autorun"]; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SerializedServerSettings
        {
            get { return (string)this["SerializedServerSettings"]; }
        }
    }
}
