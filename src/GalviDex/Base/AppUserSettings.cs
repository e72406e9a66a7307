namespace GalviDex.Base
{
    /// <summary>
    /// Settings of the logged-in user, kept in table AppUserSettings (one row per user and
    /// setting) and under a registry key of their own.
    /// </summary>
    public class AppUserSettings : WTSettings
    {
        protected override string TableName
        {
            get { return "AppUserSettings"; }
        }
        protected override bool UserDependent
        {
            get { return true; }
        }
        protected override WTSettings.eMode Mode
        {
            get { return WTSettings.eMode.Setting; }
        }

        protected override string SettingRoot
        {
            get
            {
                return WTDataExchange.GalviDexRegistryRootExists ? @"HKEY_CURRENT_USER\Software\LanriNor\LanriNor\Settings\AppUser" : @"HKEY_CURRENT_USER\Software\Datos\LanriNor\Settings\AppUser";
            }
        }

        #region R/W Setting-Properties
        /// <summary>
        /// The Materials columns shown for a material.
        /// </summary>
        public string MaterialField1
        {
            get { return GetSetting("MaterialField1", (string)null); }
            set { SetSetting("MaterialField1", value); }
        }

        public string MaterialField2
        {
            get { return GetSetting("MaterialField2", (string)null); }
            set { SetSetting("MaterialField2", value); }
        }

        public string MaterialField3
        {
            get { return GetSetting("MaterialField3", (string)null); }
            set { SetSetting("MaterialField3", value); }
        }

        /// <summary>
        /// The owner new catalog items are created for.
        /// </summary>
        public short? MasterOwnerNr
        {
            get { return GetSetting("MasterOwnerNr", (short?)null); }
            set { SetSetting("MasterOwnerNr", value); }
        }
        #endregion R/W Setting-Properties

        static AppUserSettings instance;
        public static AppUserSettings GetInstance()
        {
            return instance ?? (instance = new AppUserSettings());
        }
    }
}
