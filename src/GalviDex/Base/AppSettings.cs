/*
 * Holds one installation-wide set of values on top of WTSettings. The overridden hooks give the
 * table name, user independence, setting mode and registry root. Each caption property reads
 * through GetSetting with a default and writes through SetSetting under its own name. GetInstance
 * shares one object.
 */
namespace GalviDex.Base
{
    /// <summary>
    /// Settings of the whole installation, kept in table "AppSettings" and under a registry key of
    /// their own: the captions of the NC folders' name and description columns.
    /// </summary>
    public class AppSettings : WTSettings
    {
        protected override string TableName
        {
            get { return "AppSettings"; }
        }
        protected override bool UserDependent
        {
            // False means one value serves every user, unlike the per-user AppUserSettings and
            // AppUserSelections.
            get { return false; }
        }
        protected override WTSettings.eMode Mode
        {
            get { return WTSettings.eMode.Setting; }
        }

        protected override string SettingRoot
        {
            get
            {
                // The LanriNor registry path is used when that root exists; otherwise the Datos
                // path is used.
                return WTDataExchange.GalviDexRegistryRootExists ? @"HKEY_CURRENT_USER\Software\LanriNor\LanriNor\Settings\App" : @"HKEY_CURRENT_USER\Software\Datos\LanriNor\Settings\App";
            }
        }

        public string NCFNameH
        {
            // The second argument is what the getter returns when nothing is stored, here "Name".
            get { return GetSetting("NCFNameH", "Name"); }
            set { SetSetting("NCFNameH", value); }
        }

        public string NCFDescript1H
        {
            get { return GetSetting("NCFDescript1H", "Description 1"); }
            set { SetSetting("NCFDescript1H", value); }
        }

        public string NCFDescript2H
        {
            get { return GetSetting("NCFDescript2H", "Description 2"); }
            set { SetSetting("NCFDescript2H", value); }
        }

        public string NCFDescript3H
        {
            get { return GetSetting("NCFDescript3H", "Description 3"); }
            set { SetSetting("NCFDescript3H", value); }
        }

        static AppSettings instance;
        /// <summary>
        /// The object is created on the first call, and later calls return that same object.
        /// </summary>
        public static AppSettings GetInstance()
        {
            return instance ?? (instance = new AppSettings());
        }
    }
}
