using System.Collections.Generic;

namespace GalviDex.Base
{
    /// <summary>
    /// The texts of one application id ("WT", "DB", ...). (Data core part: the lookups the data
    /// classes use, answering from the entries held; the forms part reads them from the database.)
    /// </summary>
    public class WTLanguage
    {
        /// <summary>Message numbers of the data classes.</summary>
        public enum Messages
        {
            ID = 1
        }

        private static readonly Dictionary<string, WTLanguage> instances = new Dictionary<string, WTLanguage>();

        public string AppId { get; private set; }

        protected readonly Dictionary<int, string> MessageTexts = new Dictionary<int, string>();
        protected readonly Dictionary<string, WTLanguageEntry> Entries = new Dictionary<string, WTLanguageEntry>();

        protected WTLanguage(string appId)
        {
            AppId = appId;
        }

        public static WTLanguage GetInstance(string appId, bool reload = false)
        {
            WTLanguage wtl;
            if (reload || !instances.TryGetValue(appId, out wtl))
                instances[appId] = wtl = new WTLanguage(appId);
            return wtl;
        }

        public static WTLanguage GetDefaultInstance()
        {
            return GetInstance("WT");
        }

        /// <summary>
        /// The message text, or fallback when there is none.
        /// </summary>
        public string GetMsgSafe(int id, string fallback)
        {
            string msg;
            return MessageTexts.TryGetValue(id, out msg) ? msg : fallback;
        }

        public string GetMsg(int id)
        {
            return GetMsgSafe(id, string.Empty);
        }

        /// <summary>
        /// The entry of a form's control or a table's item; with safe, a missing one is an empty
        /// entry, otherwise WTRecordNotFoundException.
        /// </summary>
        public WTLanguageEntry GetEntry(string section, string key, bool safe)
        {
            WTLanguageEntry entry;
            if (Entries.TryGetValue(section + "." + key, out entry))
                return entry;
            if (!safe)
                throw new WTRecordNotFoundException(string.Format("{0}: no text for {1}.{2}", AppId, section, key));
            return new WTLanguageEntry();
        }

        public WTLanguageEntry GetEntry(string appId, string section, string key, bool safe)
        {
            return GetInstance(appId).GetEntry(section, key, safe);
        }
    }

    public class WTLanguageEntry
    {
        public string Caption { get; set; }
    }
}
