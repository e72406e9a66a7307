using System;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// An owner of catalog data (table Owner).
    /// </summary>
    [DBTable("Owner", "ID", KeyName = "Nr")]
    public class OwnerBase : WTEntity
    {
        public WTLanguage wtl;

        [DBFieldString]
        public string Description { get; set; }

        [DBFieldString]
        public string OName { get; set; }

        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? ODate { get; set; }

        public OwnerBase() { }

        public OwnerBase(WTDataProvider wtdp, long activeNr) : base(wtdp, activeNr) { }

        /// <summary>
        /// The owner of the catalog data delivered with GalviDex.
        /// </summary>
        public static bool IsGalviDex(OwnerBase owner)
        {
            return string.Equals(owner.OName, "GalviDex", StringComparison.OrdinalIgnoreCase);
        }
    }
}
