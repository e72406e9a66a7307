using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    public enum TrackModes
    {
        None = 0,
        ISO = 1,
        FDA = 2
    }

    /// <summary>
    /// Revision-tracking settings: kept in the registry beside the other settings and mirrored in
    /// table RCSettings (WriteToDB/ReRead), like TempSettings.
    /// </summary>
    public abstract class RevisionControlSettingsBase : WTSettings
    {
        protected override string TableName
        {
            get { return "RCSettings"; }
        }
        protected override bool UserDependent
        {
            get { return false; }
        }
        protected override eMode Mode
        {
            get { return eMode.Setting; }
        }
        protected override string SettingRoot
        {
            get { return WTDataExchange.GalviDexRegistryRootExists ? @"HKEY_CURRENT_USER\Software\LanriNor\LanriNor\Settings\RC" : @"HKEY_CURRENT_USER\Software\Datos\LanriNor\Settings\RC"; }
        }

        /// <summary>
        /// Declared by the concrete class, where WTSettings looks a setting's type up.
        /// </summary>
        public abstract TrackModes TrackMode { get; set; }

        // The mode is stored as its number; GetSetting&lt;T&gt; cannot convert a number to an enum.
        protected TrackModes GetTrackMode()
        {
            return SettingExists("TrackMode") ? (TrackModes)System.Convert.ToInt32(GetSetting("TrackMode", false)) : TrackModes.None;
        }
    }

    /// <summary>
    /// Tracking on or off for parts, tools and tool lists.
    /// </summary>
    public class RevisionControlSettings : RevisionControlSettingsBase
    {
        private static RevisionControlSettings instance;

        public static RevisionControlSettings GetInstance()
        {
            return instance ?? (instance = new RevisionControlSettings());
        }

        public override TrackModes TrackMode
        {
            get { return GetTrackMode(); }
            set { SetSetting("TrackMode", (int)value); }
        }

        public bool TrackParts
        {
            get { return GetSetting<bool>("TrackParts", false); }
            set { SetSetting("TrackParts", value); }
        }

        public bool TrackTools
        {
            get { return GetSetting<bool>("TrackTools", false); }
            set { SetSetting("TrackTools", value); }
        }

        public bool TrackToolLists
        {
            get { return GetSetting<bool>("TrackToolLists", false); }
            set { SetSetting("TrackToolLists", value); }
        }
    }
}
