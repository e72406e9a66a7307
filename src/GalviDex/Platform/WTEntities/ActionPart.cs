using System;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A part as the bookings see it: its row of SiteParts at one site (keyed by site and part),
    /// with the part's numbers from Parts. ID is the part's ID.
    /// </summary>
    [DBTable("SiteParts", "", KeyName = "SiteNr, PartID")]
    [DBMetaDescriptor(typeof(ActionPartMetaDescriptor))]
    public class ActionPart : WTDataBoundWithCompoundKey
    {
        private class ActionPartMetaDescriptor : WTDataBoundWithCompoundKeyMetaDescriptor
        {
            public ActionPartMetaDescriptor(WTDataProvider wtdp = null) : base(wtdp) { }

            protected override string GetSelectQuery()
            {
                return "SELECT SiteParts.SiteNr, SiteParts.PartID, SiteParts.Stock, SiteParts.Available, SiteParts.PSUsed, SiteParts.Price, Parts.UNr, Parts.UID"
                    + " FROM SiteParts INNER JOIN Parts ON Parts.ID = SiteParts.PartID WHERE SiteParts.SiteNr=@SiteNr AND SiteParts.PartID=@PartID";
            }
        }

        public bool Loaded;

        public ActionPart(WTDataProvider wtdp, int siteNr, int partId) : base(wtdp)
        {
            SiteNr = siteNr;
            PartID = partId;
        }

        public int ID
        {
            get { return PartID; }
        }

        [DBFieldInt]
        public int SiteNr { get; set; }

        [DBFieldInt]
        public int PartID { get; set; }

        [DBFieldShort]
        public Int16 Stock { get; set; }

        [DBFieldShort]
        public Int16 Available { get; set; }

        [DBFieldBool]
        public bool PSUsed { get; set; }

        [DBFieldFloat]
        public float Price { get; set; }

        [DBFieldInt(DefaultValue = null, ReadOnly = true)]
        public int? UNr { get; set; }

        [DBFieldString(DefaultValue = null, ReadOnly = true)]
        public string UID { get; set; }

        /// <summary>Finds the part by UNr and loads its data at the site, if it has a row there.</summary>
        public bool LoadByUNr()
        {
            return LoadByPart(WTDP.ExecuteScalar("SELECT ID FROM Parts WHERE UNr=@UNr", new[] { "@UNr" }, new object[] { UNr }));
        }

        /// <summary>Finds the part by UID and loads its data at the site, if it has a row there.</summary>
        public bool LoadByUID()
        {
            return LoadByPart(WTDP.ExecuteScalar("SELECT ID FROM Parts WHERE UID=@UID", new[] { "@UID" }, new object[] { UID }));
        }

        private bool LoadByPart(object partId)
        {
            if (partId == null)
                return false;
            PartID = Convert.ToInt32(partId);
            Exists(true);
            return true;
        }

        public Part GetPart(bool beQuiet)
        {
            var part = new Part(WTDP, PartID);
            part.FillData(beQuiet);
            return part;
        }
    }
}
