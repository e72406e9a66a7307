using System;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// One key in table IDList, the list of ids a report is run for (/id:IDList).
    /// </summary>
    [DBTable("IDList", "ID")]
    public class WTDIDListEntry : WTDataBoundWithNoAutoKey
    {
        [DBFieldLong]
        public long ID { get; set; }

        public WTDIDListEntry(WTDataProvider wtdp, long id) : base(wtdp)
        {
            ID = id;
        }

        /// <summary>
        /// An entry on the default provider for a key of any integer type.
        /// </summary>
        public static WTDIDListEntry GetFrom(object val)
        {
            return new WTDIDListEntry(null, Convert.ToInt64(val));
        }
    }
}
