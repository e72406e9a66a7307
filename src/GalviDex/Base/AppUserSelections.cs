/*
 * Stores the current user's last choices through WTSettings in selection mode. The properties are
 * nullable numbers read and written under their own setting names. GetInstance hands out one
 * shared object.
 */
namespace GalviDex.Base
{
    /// <summary>
    /// The last selections of the logged-in user, kept in table AppUserSelections (one row per
    /// user and selection) and under a registry key of their own.
    /// </summary>
    public class AppUserSelections : WTSettings
    {
        protected override string TableName
        {
            get { return "AppUserSelections"; }
        }
        protected override bool UserDependent
        {
            // True keeps a separate value for each logged-in user.
            get { return true; }
        }
        protected override WTSettings.eMode Mode
        {
            // Selection mode separates these from the Setting-mode classes that share WTSettings.
            get { return WTSettings.eMode.Selection; }
        }

        protected override string SettingRoot
        {
            get
            {
                return WTDataExchange.GalviDexRegistryRootExists ? @"HKEY_CURRENT_USER\Software\LanriNor\LanriNor\Selections" : @"HKEY_CURRENT_USER\Software\Datos\LanriNor\Selections";
            }
        }

        #region R/W Setting-Properties
        public int? SelMaterialNr
        {
            // A null default means the getter yields null until the user has chosen a material.
            get { return GetSetting("SelMaterialNr", (int?)null); }
            set { SetSetting("SelMaterialNr", value); }
        }

        public int? SelMatClassNr
        {
            get { return GetSetting("SelMatClassNr", (int?)null); }
            set { SetSetting("SelMatClassNr", value); }
        }
        #endregion R/W Setting-Properties

        static AppUserSelections instance;
        /// <summary>
        /// The object is created on the first call and reused afterwards.
        /// </summary>
        public static AppUserSelections GetInstance()
        {
            return instance ?? (instance = new AppUserSelections());
        }
    }
}
