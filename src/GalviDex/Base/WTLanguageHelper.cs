using System;
using System.Collections.Generic;

namespace GalviDex.Base
{
    /// <summary>
    /// Messages named by an enum, with the default text used when the language has none.
    /// </summary>
    public class WTLanguageHelper<TEnum> where TEnum : struct
    {
        private readonly WTLanguage wtl;
        private readonly Dictionary<TEnum, string> defaults = new Dictionary<TEnum, string>();

        public WTLanguageHelper(WTLanguage wtl)
        {
            this.wtl = wtl;
        }

        public void AddMsg(TEnum id, string defaultText)
        {
            defaults[id] = defaultText;
        }
    }
}
