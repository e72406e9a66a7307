using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace GalviDex.Base
{
    /// <summary>
    /// One translated text of the language table: a caption with its tooltip and help id.
    /// </summary>
    public class WTLanguageEntry
    {
        public string Caption { get; set; }
        public string ToolTip { get; set; }
        public int HelpContextId { get; set; }
    }

    /// <summary>
    /// The texts of one application id (e.g. "WTT", "RCTool") in the user's language, read once
    /// from the table LangEntries: section and entry name (form and control name, or "Msg" and a
    /// message number) give caption, tooltip and help id. Rows in the user interface language
    /// win over the English ones.
    /// </summary>
    public class WTLanguage
    {
        /// <summary>Message numbers of the data classes.</summary>
        public enum Messages
        {
            ID = 1
        }

        public const string DefaultAppId = "WT";
        public const string FallbackLang = "en";

        private static readonly Dictionary<string, WTLanguage> instances = new Dictionary<string, WTLanguage>();

        private readonly Dictionary<string, WTLanguageEntry> entries = new Dictionary<string, WTLanguageEntry>(StringComparer.OrdinalIgnoreCase);

        public string AppName { get; private set; }
        public string culture { get; private set; }

        private WTLanguage(string appName)
        {
            AppName = appName;
            culture = CultureInfo.CurrentUICulture.Name;
            var lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            var table = WTDataProvider.GetDefaultInstance().OpenDataTable(
                "SELECT Lang, Section, Entry, Caption, ToolTip, HelpContextId FROM LangEntries WHERE AppName = @AppName AND (Lang = @Lang OR Lang = @FallbackLang)",
                new[] { "@AppName", "@Lang", "@FallbackLang" }, new object[] { appName, lang, FallbackLang });
            foreach (DataRow row in table.Rows)
            {
                var key = Key((string)row["Section"], (string)row["Entry"]);
                if (entries.ContainsKey(key) && (string)row["Lang"] != lang) continue;
                entries[key] = new WTLanguageEntry
                {
                    Caption = row["Caption"] as string ?? "",
                    ToolTip = row["ToolTip"] as string ?? "",
                    HelpContextId = row["HelpContextId"] is DBNull ? 0 : Convert.ToInt32(row["HelpContextId"])
                };
            }
        }

        private static string Key(string section, string entry)
        {
            return section + "\u0001" + entry;
        }

        /// <summary>The texts of appId, read once; reload reads them again.</summary>
        public static WTLanguage GetInstance(string appId, bool reload = false)
        {
            lock (instances)
            {
                WTLanguage lang;
                if (reload || !instances.TryGetValue(appId, out lang))
                    instances[appId] = lang = new WTLanguage(appId);
                return lang;
            }
        }

        /// <summary>The application's language (see WTApplication.Initialize), else DefaultAppId.</summary>
        public static WTLanguage GetDefaultInstance()
        {
            return WTApplication.WTLang ?? GetInstance(DefaultAppId);
        }

        /// <summary>Throws WTRecordNotFoundException when there is no such entry.</summary>
        public WTLanguageEntry GetEntry(string section, string entry)
        {
            return GetEntry(section, entry, false);
        }

        /// <summary>quiet gives an empty entry instead of throwing when there is none.</summary>
        public WTLanguageEntry GetEntry(string section, string entry, bool quiet)
        {
            WTLanguageEntry result;
            if (entries.TryGetValue(Key(section, entry), out result)) return result;
            if (quiet) return new WTLanguageEntry { Caption = "", ToolTip = "" };
            throw new WTRecordNotFoundException(string.Format("Language entry not found: {0}/{1}/{2}", AppName, section, entry));
        }

        /// <summary>An entry of another application id.</summary>
        public WTLanguageEntry GetEntry(string appId, string section, string entry, bool quiet)
        {
            return GetInstance(appId).GetEntry(section, entry, quiet);
        }

        public string GetMsgEntry(int msgNum, string msgPrefix = "Msg")
        {
            return GetEntry(msgPrefix, msgNum.ToString(CultureInfo.InvariantCulture)).Caption;
        }

        public string GetMsgEntrySafe(int msgNum, string fallback, string msgPrefix = "Msg")
        {
            var caption = GetEntry(msgPrefix, msgNum.ToString(CultureInfo.InvariantCulture), true).Caption;
            return string.IsNullOrEmpty(caption) ? fallback : caption;
        }

        public string GetMsg(int msgNum)
        {
            return GetMsgEntry(msgNum);
        }

        public string GetMsgSafe(int msgNum, string fallback)
        {
            return GetMsgEntrySafe(msgNum, fallback);
        }
    }

    /// <summary>
    /// Names the application id whose texts translate a form.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class WTLanguageInfo : Attribute
    {
        public readonly string Prefix;

        public WTLanguageInfo(string prefix)
        {
            Prefix = prefix;
        }
    }

    /// <summary>
    /// Messages by an enum: each id is a message number with a text to use when the language
    /// table has none.
    /// </summary>
    public class WTLanguageHelper<T> where T : struct
    {
        private readonly WTLanguage lang;
        private readonly Dictionary<T, string> fallbacks = new Dictionary<T, string>();

        public WTLanguageHelper(WTLanguage lang)
        {
            this.lang = lang;
        }

        public void AddMsg(T msgId, string fallback)
        {
            fallbacks[msgId] = fallback;
        }

        public string GetMsg(T msgId)
        {
            string fallback;
            fallbacks.TryGetValue(msgId, out fallback);
            return lang.GetMsgSafe(Convert.ToInt32(msgId), fallback);
        }
    }
}
