using System.Configuration;

namespace GALRAVIO.Properties
{
    /// <summary>
    /// The user's settings, kept in user.config.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// True until the settings of an older version have been brought over (App.UpgradeSettings).
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UpgradeRequired
        {
            get { return (bool)this["UpgradeRequired"]; }
            set { this["UpgradeRequired"] = value; }
        }

        /// <summary>
        /// Most points a temperature-compensation run collects.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10000")]
        public int MaxTCCPoints
        {
            get { return (int)this["MaxTCCPoints"]; }
            set { this["MaxTCCPoints"] = value; }
        }

        /// <summary>
        /// Charts drawn on a white background.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool WhiteTeeChart
        {
            get { return (bool)this["WhiteTeeChart"]; }
            set { this["WhiteTeeChart"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("%")]
        public string ConcentrationUnits
        {
            get { return (string)this["ConcentrationUnits"]; }
            set { this["ConcentrationUnits"] = value; }
        }

        /// <summary>
        /// Folder last used for temperature-compensation data files.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string TCC_DataFolder
        {
            get { return (string)this["TCC_DataFolder"]; }
            set { this["TCC_DataFolder"] = value; }
        }

        /// <summary>
        /// Folder last used for temperature-compensation test data files.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string TCC_TestDataFolder
        {
            get { return (string)this["TCC_TestDataFolder"]; }
            set { this["TCC_TestDataFolder"] = value; }
        }

        /// <summary>
        /// Host name or address of the unit's network gateway.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("localhost")]
        public string UnitHost
        {
            get { return (string)this["UnitHost"]; }
            set { this["UnitHost"] = value; }
        }

        /// <summary>
        /// TCP port of the unit's network gateway.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("4001")]
        public int UnitPort
        {
            get { return (int)this["UnitPort"]; }
            set { this["UnitPort"] = value; }
        }
    }
}
