/*
 * Maps one row of table SiteParts, keyed by ID: a part's stock, available count, price, place and
 * used flag at one site, linked by PartID and SiteNr.
 */
using System;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A part's data at one site (table SiteParts): stock, available count, price and place.
    /// </summary>
    [DBTable("SiteParts", "ID", KeyName = "ID")]
    public class SitePart : WTEntity
    {
        public int ID
        {
            get { return NrAsInt; }
            set { NrAsInt = value; }
        }

        [DBFieldInt]
        public int SiteNr { get; set; }

        [DBFieldInt]
        public int PartID { get; set; }

        [DBFieldBool]
        public bool PSUsed { get; set; }

        [DBFieldFloat]
        public float Price { get; set; }

        [DBFieldString]
        public string Place { get; set; }

        /// <summary>
        /// Stock and Available are 16-bit, so counts lie between -32768 and 32767.
        /// </summary>
        [DBFieldShort]
        public Int16 Stock { get; set; }

        [DBFieldShort]
        public Int16 Available { get; set; }

        public SitePart() { }

        /// <summary>
        /// Leaves the key at 0; Part.CreateNewSitePart fills PartID, SiteNr and Price, then inserts
        /// the row.
        /// </summary>
        public SitePart(WTDataProvider wtdp) : base(wtdp) { }
    }
}
