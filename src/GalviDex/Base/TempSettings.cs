
/*
 * Holds transient session values as typed properties over the inherited GetSetting and SetSetting.
 * These include the active part, group, tool, job and NC IDs, a few strings and three flags. They
 * are stored in the TempSettings table and under a Temp registry key beside the LocalSettings key.
 * Every property here is read/write. Unset IDs and strings read as null and the flags read as
 * false. GetInstance lazily creates one shared object. ProcessTempSettings derives from this
 * class, swaps the registry root and keeps its own separate instance through its own GetInstance.
 */
namespace GalviDex.Base
{
    public class TempSettings : WTSettings
    {

        /// <summary>
        /// A different table from LocalSettings, so the same key name in both classes refers to two
        /// separate values.
        /// </summary>
        protected override string TableName
        {
            get { return "TempSettings"; }
        }
        /// <summary>
        /// Returns false, so the values do not vary by user.
        /// </summary>
        protected override bool UserDependent
        {
            get { return false; }
        }
        protected override WTSettings.eMode Mode
        {
            get { return WTSettings.eMode.Setting; }
        }

        /// <summary>
        /// The same existence check as in LocalSettings selects the root, and a Temp subkey is
        /// appended. ProcessTempSettings falls back to this value when the GalviDex root is absent.
        /// </summary>
        protected override string SettingRoot
        {
            get
            {
                return WTDataExchange.GalviDexRegistryRootExists ? @"HKEY_CURRENT_USER\Software\LanriNor\LanriNor\Settings\Temp" : @"HKEY_CURRENT_USER\Software\Datos\LanriNor\Settings\Temp";
            }
        }

        #region R/W Setting-Properties
        /// <summary>
        /// Null means no value is stored. None of the ID properties here convert null to 0.
        /// </summary>
        public int? ActivePartID
        {
            get
            {
                return GetSetting("ActivePartID", (int?)null);
            }
            set
            {
                SetSetting("ActivePartID", value);
            }
        }

        public int? ActivePartPicID
        {
            get
            {
                return GetSetting("ActivePartPicID", (int?)null);
            }
            set
            {
                SetSetting("ActivePartPicID", value);
            }
        }

        public int? ActiveGroupID
        {
            get
            {
                return GetSetting("ActiveGroupID", (int?)null);
            }
            set
            {
                SetSetting("ActiveGroupID", value);
            }
        }

        public int? ActiveMatchCodeID
        {
            get
            {
                return GetSetting("ActiveMatchCodeID", (int?)null);
            }
            set
            {
                SetSetting("ActiveMatchCodeID", value);
            }
        }

        /// <summary>
        /// The only short-typed setting, so a value above 32767 cannot be assigned.
        /// </summary>
        public short? ActiveMaskNr
        {
            get
            {
                return GetSetting("ActiveMaskNr", (short?)null);
            }
            set
            {
                SetSetting("ActiveMaskNr", value);
            }
        }

        public int? ActiveMachineNr
        {
            get
            {
                return GetSetting("ActiveMachineNr", (int?)null);
            }
            set
            {
                SetSetting("ActiveMachineNr", value);
            }
        }

        public int? ActiveToolNr
        {
            get
            {
                return GetSetting("ActiveToolNr", (int?)null);
            }
            set
            {
                SetSetting("ActiveToolNr", value);
            }
        }

        public int? ActiveToolListNr
        {
            get
            {
                return GetSetting("ActiveToolListNr", (int?)null);
            }
            set
            {
                SetSetting("ActiveToolListNr", value);
            }
        }

        public int? ActiveToolListEntryNr
        {
            get
            {
                return GetSetting("ActiveToolListEntryNr", (int?)null);
            }
            set
            {
                SetSetting("ActiveToolListEntryNr", value);
            }
        }

        public int? ActiveToolListAddOn
        {
            get
            {
                return GetSetting("ActiveToolListAddOn", (int?)null);
            }
            set
            {
                SetSetting("ActiveToolListAddOn", value);
            }
        }
        /// <summary>
        /// Two independent keys; ActiveCutDataNrP and ActiveCutDataNrT are read and written
        /// separately.
        /// </summary>
        public int? ActiveCutDataNrP
        {
            get
            {
                return GetSetting("ActiveCutDataNrP", (int?)null);
            }
            set
            {
                SetSetting("ActiveCutDataNrP", value);
            }
        }
        public int? ActiveCutDataNrT
        {
            get
            {
                return GetSetting("ActiveCutDataNrT", (int?)null);
            }
            set
            {
                SetSetting("ActiveCutDataNrT", value);
            }
        }
        

        /// <summary>
        /// Kept apart from ActiveGroupID, so setting one does not change the other.
        /// </summary>
        public int? ActiveGroupTreeID
        {
            get
            {
                return GetSetting("ActiveGroupTreeID", (int?)null);
            }
            set
            {
                SetSetting("ActiveGroupTreeID", value);
            }
        }

        public int? ActiveActionNr
        {
            get
            {
                return GetSetting("ActiveActionNr", (int?)null);
            }
            set
            {
                SetSetting("ActiveActionNr", value);
            }
        }

        public int? ActiveActionTypeNr
        {
            get
            {
                return GetSetting("ActiveActionTypeNr", (int?)null);
            }
            set
            {
                SetSetting("ActiveActionTypeNr", value);
            }
        }
        /// <summary>
        /// Like the other Active values, it stays stored until it is overwritten or set to null.
        /// </summary>
        public int? ActiveRoleActionAccountNr
        {
            get
            {
                return GetSetting("ActiveRoleActionAccountNr", (int?)null);
            }
            set
            {
                SetSetting("ActiveRoleActionAccountNr", value);
            }
        }

        public int? ActiveCommissionNr
        {
            get
            {
                return GetSetting("ActiveCommissionNr", (int?)null);
            }
            set
            {
                SetSetting("ActiveCommissionNr", value);
            }
        }

        public int? ActiveJobMasterId
        {
            get
            {
                return GetSetting("ActiveJobMasterId", (int?)null);
            }
            set
            {
                SetSetting("ActiveJobMasterId", value);
            }
        }

        public int? ActiveNCObjectFileNr
        {
            get
            {
                return GetSetting("ActiveNCObjectFileNr", (int?)null);
            }
            set
            {
                SetSetting("ActiveNCObjectFileNr", value);
            }
        }

        public int? ActiveNCFolderNr
        {
            get
            {
                return GetSetting("ActiveNCFolderNr", (int?)null);
            }
            set
            {
                SetSetting("ActiveNCFolderNr", value);
            }
        }

        /// <summary>
        /// Defaults to null rather than an empty string, unlike the string settings in
        /// LocalSettings. Callers must therefore handle null.
        /// </summary>
        public string UserName
        {
            get
            {
                return GetSetting("UserName", (string)null);
            }
            set
            {
                SetSetting("UserName", value);
            }
        }

        public string LVal
        {
            get
            {
                return GetSetting("LVal", (string)null);
            }
            set
            {
                SetSetting("LVal", value);
            }
        }
        public string LValCNC
        {
            get
            {
                return GetSetting("LValCNC", (string)null);
            }
            set
            {
                SetSetting("LValCNC", value);
            }
        }

        public string SelFilter
        {
            get
            {
                return GetSetting("SelFilter", (string)null);
            }
            set
            {
                SetSetting("SelFilter", value);
            }
        }

        /// <summary>
        /// Stored and returned as plain text and never parsed as a Guid here.
        /// </summary>
        public string WTGUID
        {
            get
            {
                return GetSetting("WTGUID", (string)null);
            }
            set
            {
                SetSetting("WTGUID", value);
            }
        }

        /// <summary>
        /// A null string default, like the other string values in this class.
        /// </summary>
        public string SentinelSerial
        {
            get
            {
                return GetSetting("SentinelSerial", (string)null);
            }
            set
            {
                SetSetting("SentinelSerial", value);
            }
        }

        /// <summary>
        /// Reads false when nothing is stored.
        /// </summary>
        public bool CNCIsReady
        {
            get
            {
                return GetSetting<bool>("CNCIsReady", false);
            }
            set
            {
                SetSetting("CNCIsReady", value);
            }
        }

        
        public bool UserAddNoLogin
        {
            get
            {
                return GetSetting<bool>("UserAddNoLogin", false);
            }
            set
            {
                SetSetting("UserAddNoLogin", value);
            }
        }

        /// <summary>
        /// Another flag that reads false until set.
        /// </summary>
        public bool WTIsReady
        {
            get
            {
                return GetSetting<bool>("WTIsReady", false);
            }
            set
            {
                SetSetting("WTIsReady", value);
            }
        }
        #endregion R/W Setting-Properties

        /// <summary>
        /// Declared without override, so it hides the base Flush. A call made through a WTSettings
        /// reference goes straight to the base method.
        /// </summary>
        public void Flush()
        {
            base.Flush();
        }

        /// <summary>
        /// Static field of this class; ProcessTempSettings keeps its own separate field.
        /// </summary>
        static TempSettings Instance;

        /// <summary>
        /// Creates the object on the first call using ??, then returns the same object. Unlike
        /// LocalSettings.GetInstance, it takes no lock.
        /// </summary>
        public static TempSettings GetInstance()
        {
            return Instance ?? (Instance = new TempSettings());
        }
    }
}
