using System.Linq;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A part of table Parts, keyed by ID.
    /// </summary>
    [DBTable("Parts", "ID", KeyName = "ID")]
    public class Part : WTEntity
    {
        public int ID
        {
            get { return NrAsInt; }
            set { NrAsInt = value; }
        }

        [DBFieldInt(DefaultValue = null)]
        public int? UNr { get; set; }

        [DBFieldString]
        public string Descript { get; set; }

        [DBFieldString]
        public string Design { get; set; }

        [DBFieldInt(DefaultValue = null)]
        public int? PartPicID { get; set; }

        public Part() { }

        public Part(WTDataProvider wtdp, long id) : base(wtdp, id) { }

        /// <summary>
        /// The part's row at a site, or null; usedOnly takes only a row marked used (PSUsed), and
        /// create makes a row when there is none.
        /// </summary>
        public SitePart GetSitePart(int siteNr, bool create, bool usedOnly)
        {
            var siteParts = new SitePartsList(WTDP);
            siteParts.Load(ID);
            var sitePart = siteParts.FirstOrDefault(sp => sp.SiteNr == siteNr && (sp.PSUsed || !usedOnly));
            return sitePart ?? (create ? CreateNewSitePart(null, siteNr) : null);
        }

        /// <summary>
        /// Makes and saves the part's row at a site, with no stock, at the source's price.
        /// </summary>
        public SitePart CreateNewSitePart(ActionPart source, int siteNr)
        {
            var sitePart = new SitePart(WTDP) { PartID = ID, SiteNr = siteNr, Price = source?.Price ?? 0 };
            sitePart.DBInsert();
            return sitePart;
        }
    }
}
