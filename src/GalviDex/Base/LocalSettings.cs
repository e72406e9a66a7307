/*
 * Exposes per-machine application settings as typed properties that read and write through the
 * inherited GetSetting and SetSetting, and mirrors them into an XML file in the application data
 * directory. ReReadFromXml pushes the file's values into the settings, or seeds a few defaults
 * when the file is absent. WriteToXml writes the current values back, adding elements the file
 * lacks. A single shared instance comes from GetInstance, which also relays a SiteNr property
 * change as CurrentSiteChanged. The SQL builders address each setting as a column and filter on no
 * row, so the table is used as if it held a single row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using GalviDex.Base;

namespace GalviDex.Base
{
    /// <summary>
    /// Machine-wide settings held in the "LanriNor" table, with a local XML copy that ReReadFromXml
    /// and WriteToXml keep in step.
    /// </summary>
    public class LocalSettings : WTSettings
    {

        /// <summary>
        /// Also inserted into the SELECT and UPDATE statements built at the end of the class.
        /// </summary>
        protected override string TableName
        {
            get { return "LanriNor"; }
        }
        protected string XMLName
        {
            get { return "WTLSet.xml"; }
        }
        /// <summary>
        /// The one path shared by ReReadFromXml and WriteToXml, so both work on the same file.
        /// </summary>
        protected string WTLSXMLPath
        {
            get { return Path.Combine(WTIO.WTApplicationDataDirectory, XMLName); }
        }
        /// <summary>
        /// Returns false, the same value TempSettings returns.
        /// </summary>
        protected override bool UserDependent
        {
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
                // The registry root is chosen from whether the GalviDex registry root exists, so
                // the same build serves both layouts.
                return WTDataExchange.GalviDexRegistryRootExists ? @"HKEY_CURRENT_USER\Software\LanriNor\LanriNor\Settings" : @"HKEY_CURRENT_USER\Software\Datos\LanriNor\Settings";
            }
        }

        #region R/W Setting-Properties
        /// <summary>
        /// Defaults to false when nothing is stored, and ReReadFromXml resets it to false when the
        /// XML file is missing.
        /// </summary>
        public bool WTInitialized
        {
            get
            {
                return GetSetting<bool>("WTInitialized", false);
            }
            set
            {
                SetSetting("WTInitialized", value);
            }
        }

        /// <summary>
        /// Menu1Collapsed through Menu5Collapsed each use their own key, and each reads false until
        /// set.
        /// </summary>
        public bool Menu1Collapsed
        {
            get
            {
                return GetSetting<bool>("Menu1Collapsed", false);
            }
            set
            {
                SetSetting("Menu1Collapsed", value);
            }
        }

        public bool Menu2Collapsed
        {
            get
            {
                return GetSetting<bool>("Menu2Collapsed", false);
            }
            set
            {
                SetSetting("Menu2Collapsed", value);
            }
        }

        public bool Menu3Collapsed
        {
            get
            {
                return GetSetting<bool>("Menu3Collapsed", false);
            }
            set
            {
                SetSetting("Menu3Collapsed", value);
            }
        }

        public bool Menu4Collapsed
        {
            get
            {
                return GetSetting<bool>("Menu4Collapsed", false);
            }
            set
            {
                SetSetting("Menu4Collapsed", value);
            }
        }
        
        public bool Menu5Collapsed
        {
            get
            {
                return GetSetting<bool>("Menu5Collapsed", false);
            }
            set
            {
                SetSetting("Menu5Collapsed", value);
            }
        }

        /// <summary>
        /// Reads an empty string when unset, but ReReadFromXml seeds "Admin" when no XML file
        /// exists.
        /// </summary>
        public string PreviousUser
        {
            get
            {
                return GetSetting("PreviousUser", string.Empty);
            }
            set
            {
                SetSetting("PreviousUser", value);
            }
        }
        public bool UseWinLogon
        {
            get
            {
                return GetSetting<bool>("UseWinLogon", false);
            }
            set
            {
                SetSetting("UseWinLogon", value);
            }
        }

        public bool UseAutoLogon
        {
            get
            {
                return GetSetting<bool>("UseAutoLogon", false);
            }
            set
            {
                SetSetting("UseAutoLogon", value);
            }
        }

        public bool NoDispSSlow
        {
            get
            {
                return GetSetting<bool>("NoDispSSlow", false);
            }
            set
            {
                SetSetting("NoDispSSlow", value);
            }
        }

        public bool NoDispSOld
        {
            get
            {
                return GetSetting<bool>("NoDispSOld", false);
            }
            set
            {
                SetSetting("NoDispSOld", value);
            }
        }

        public bool NoDispCOld
        {
            get
            {
                return GetSetting<bool>("NoDispCOld", false);
            }
            set
            {
                SetSetting("NoDispCOld", value);
            }
        }

        public bool NoDispDBSize
        {
            get
            {
                return GetSetting<bool>("NoDispDBSize", false);
            }
            set
            {
                SetSetting("NoDispDBSize", value);
            }
        }

        public bool SkipStockCheck
        {
            get
            {
                return GetSetting<bool>("SkipStockCheck", false);
            }
            set
            {
                SetSetting("SkipStockCheck", value);
            }
        }

        /// <summary>
        /// Reads null when unset, while a missing XML file seeds 0. A PropertyChanged event named
        /// SiteNr on the GetInstance object is relayed as CurrentSiteChanged.
        /// </summary>
        public int? SiteNr
        {
            get
            {
                return GetSetting("SiteNr", (int?)null);
            }
            set
            {
                SetSetting("SiteNr", value);
            }
        }

        /// <summary>
        /// Static, so GetInstance serializes the singleton's creation and handler hookup across all
        /// threads.
        /// </summary>
        private static readonly object LSMTLock = new object();

        public bool BatchRebuild
        {
            get
            {
                return GetSetting<bool>("BatchRebuild", false);
            }
            set
            {
                SetSetting("BatchRebuild", value);
            }
        }

        public event EventHandler CurrentSiteChanged;
        /// <summary>
        /// The handler is copied to a local first, so a subscriber leaving between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        protected void OnCurrentSiteChanged(EventArgs e)
        {
            var handler = CurrentSiteChanged;
            if (handler != null) handler(this, e);
        }
        #endregion R/W Setting-Properties

        #region R/O Setting-Properties
        /// <summary>
        /// These getter-only settings are left out of GetSettingNames(true). WriteToXml therefore
        /// only adds them when their element is missing and never overwrites them, while
        /// ReReadFromXml can still load them from the file.
        /// </summary>
        public string LogisticsHistory
        {
            get
            {
                return GetSetting("LogisticsHistory", string.Empty);
            }
        }

        public string ToolExec
        {
            get
            {
                return GetSetting("ToolExec", string.Empty);
            }
        }

        public string ToolExecHint
        {
            get
            {
                return GetSetting("ToolExecHint", string.Empty);
            }
        }

        public string JobExec
        {
            get
            {
                return GetSetting("JobExec", string.Empty);
            }
        }

        public string JobExecHint
        {
            get
            {
                return GetSetting("JobExecHint", string.Empty);
            }
        }

        public string CutDataExec
        {
            get
            {
                return GetSetting("CutDataExec", string.Empty);
            }
        }

        public string CutDataExecHint
        {
            get
            {
                return GetSetting("CutDataExecHint", string.Empty);
            }
        }

        public string WorkstationName
        {
            get
            {
                return GetSetting("WorkstationName", string.Empty);
            }
        }

        /// <summary>
        /// Returned as raw text, empty when unset; callers do any number parsing.
        /// </summary>
        public string SQLConnectionTimeout
        {
            get
            {
                return GetSetting("SQLConnectionTimeout", string.Empty);
            }
        }

        public bool SkipCatalogUpdate
        {
            get
            {
                return GetSetting<bool>("SkipCatalogUpdate", false);
            }
        }
        #endregion R/O Setting-Properties

        static LocalSettings Instance;
        /// <summary>
        /// Creation and the PropertyChanged subscription both happen inside the lock, so the
        /// handler is attached exactly once. Every call returns the same object.
        /// </summary>
        public static LocalSettings GetInstance()
        {
            lock (LSMTLock)
            {
				if (Instance == null)
				{
					Instance = new LocalSettings();
					Instance.PropertyChanged += Instance_PropertyChanged;
				}
            }
            return Instance;
        }

        /// <summary>
        /// Acts on the static Instance rather than on sender. It reacts only to the exact name
        /// "SiteNr"; other property names are ignored.
        /// </summary>
        private static void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName=="SiteNr")
            {
                Instance.OnCurrentSiteChanged(new EventArgs());
            }
        }

        public void ReReadFromXml()
        {
            // The inherited Flush runs before the file is read.
            Flush();
            try
            {
                if (File.Exists(WTLSXMLPath))
                {
                    var SettingsXml = XDocument.Load(WTLSXMLPath);
                    // Uses the full name list, read-only settings included, so file values also
                    // reach getter-only settings.
                    var SettingsList = GetSettingNames(false);
                    // Walks every element nested under a LocalSettings element. Only names
                    // matching a known setting are applied, and each is passed as its text value.
                    foreach (var xmlElem in SettingsXml.Descendants("LocalSettings").Descendants())
                    {
                        if (SettingsList.Contains(xmlElem.Name.LocalName))
                        {
                            SetSetting(xmlElem.Name.LocalName, xmlElem.Value);
                        }
                    }
                }
                else
                {
                    // With no file, only these four defaults are stored. The file itself is
                    // created later, by WriteToXml.
                    PreviousUser = "Admin";
                    UseAutoLogon = true;
                    WTInitialized = false;
                    SiteNr = 0;
                }
            }
            catch (System.Xml.XmlException ex)
            {
                // Only XML parse errors are wrapped, with the file path prepended. File access
                // errors propagate unchanged.
                throw new WTException(string.Format("{0}:\n\n{1}", WTLSXMLPath, ex.Message));
            }
        }

        public void WriteToXml()
        {
            var SettingsXml = new XDocument();
            Type LSType = GetType();

            // For an existing file, elements already present keep their text at this stage, and
            // only missing settings are appended with their current property value.
            if (File.Exists(WTLSXMLPath))
            {
                SettingsXml = XDocument.Load(WTLSXMLPath);
                foreach (var setting in GetSettingNames(false))
                {
                    if (SettingsXml.Root.Element(setting) == null)
                    {
                        // Each setting name must match a public property of this type; otherwise
                        // GetProperty returns null and the GetValue call throws.
                        SettingsXml.Root.Add(new XElement(setting, LSType.GetProperty(setting).GetValue(this, null)));
                    }
                }
            }
            else
            {
                SettingsXml = new XDocument(new XElement("LocalSettings"));
                // In a new file, a null property value is written as an empty element rather than
                // being dropped.
                GetSettingNames(false).ForEach(setting => SettingsXml.Root.Add(new XElement(setting, LSType.GetProperty(setting).GetValue(this, null) ?? string.Empty)));
            }
            // Names of the settings that have a public setter; only these are refreshed from the
            // current properties.
            var RWSettingList = GetSettingNames(true);

            // R/W values are overwritten from the current properties; a null value removes the
            // element instead of writing an empty one. The elements are listed first, so a removal
            // does not end the walk.
            foreach (var xmlElem in SettingsXml.Descendants("LocalSettings").Descendants().Where(xmlElem => xmlElem != null).ToList())
            {
                if (RWSettingList.Contains(xmlElem.Name.LocalName))
                {
                    var val = LSType.GetProperty(xmlElem.Name.LocalName).GetValue(this, null);
                    if (val != null)
                    {
                        xmlElem.SetValue(val);
                    } else
                    {
                        xmlElem.Remove();
                    }
                }                
            }

            // Replaces the whole file with the merged document.
            SettingsXml.Save(WTLSXMLPath);
        }

        /// <summary>
        /// Get all setting names
        /// </summary>
        /// <param name="readWriteOnly">if <code>True</code>, only R/W-Settings are returned</param>
        private List<string> GetSettingNames(bool readWriteOnly)
        {
            // A new list is built on each call, so callers may modify it freely.
            var SettingsList = new List<string>();

            //fill settingslist with all settings identified by type
            SettingsList.AddRange(SettingListB);
            // The names come from three inherited lists and are concatenated in order, without
            // removing duplicates.
            SettingsList.AddRange(SettingListC);
            SettingsList.AddRange(SettingListL);

            // Removes every name whose property lacks a public setter; a private setter also
            // counts as read-only. For example, ToolExec is dropped while SiteNr is kept. A Remove
            // call for a property that is not in the list changes nothing.
            if (readWriteOnly)
            {
                //read-only properties not included
                foreach (var prop in GetType().GetProperties())
                {
                    if (prop.GetSetMethod() == null)
                    {
                        SettingsList.Remove(prop.Name);
                    }
                }
            }
            return SettingsList;
        }
        /// <summary>
        /// The column name is wrapped in brackets and WHERE 1=1 matches every row, so the first
        /// value read comes from whichever row the table holds.
        /// </summary>
        protected override string GetSelectQuery(string FieldName, STypeChar SettingType)
        {
            return string.Format("SELECT [{0}] FROM [{1}] WHERE 1=1", FieldName, TableName);
        }

        protected override string GetUpdateQuery(string FieldName, STypeChar settingType)
        {
            // The value is bound through the @SettingVal parameter. Only the column and table
            // names are formatted into the text.
            return string.Format("UPDATE [{0}] SET [{1}] = @SettingVal WHERE 1=1", TableName, FieldName);
        }

        protected override string GetDeleteQuery(string FieldName)
        {
            // A missing setting is a NULL in its column of the single row.
            return string.Format("UPDATE [{0}] SET [{1}] = NULL WHERE 1=1", TableName, FieldName);
        }
    }
}
