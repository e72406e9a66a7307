
namespace GalviDex.Base
{
    /// <summary>
    /// Adds process values to TempSettings and keeps them under a separate registry key when the
    /// GalviDex root exists.
    /// </summary>
    public class ProcessTempSettings : TempSettings
    {
        protected override string SettingRoot
        {
            get
            {
                // Without the GalviDex root it shares the Temp key of the base class, so
                // same-named values overlap.
                return WTDataExchange.GalviDexRegistryRootExists ? @"HKEY_CURRENT_USER\Software\LanriNor\WT-Process" : base.SettingRoot;
            }
        }

        #region R/W Setting-Properties
        public int? JobId
        {
            get
            {
                return GetSetting("JobId", (int?)null);
            }
            set
            {
                SetSetting("JobId", value);
            }
        }
        public int? DuploId
        {
            get
            {
                return GetSetting("DuploId", (int?)null);
            }
            set
            {
                SetSetting("DuploId", value);
            }
        }
        public int? SearchDuploToolId
        {
            get
            {
                return GetSetting("SearchDuploToolId", (int?)null);
            }
            set
            {
                SetSetting("SearchDuploToolId", value);
            }
        }
        public int? SelLocationId
        {
            get
            {
                return GetSetting("SelLocationId", (int?)null);
            }
            set
            {
                SetSetting("SelLocationId", value);
            }
        }
        #endregion R/W Setting-Properties

        static ProcessTempSettings instance;
        /// <summary>
        /// "new" hides the base GetInstance; calling it through a TempSettings reference gives the
        /// base singleton.
        /// </summary>
        public static new ProcessTempSettings GetInstance()
        {
            return instance ?? (instance = new ProcessTempSettings());
        }
    }
}
