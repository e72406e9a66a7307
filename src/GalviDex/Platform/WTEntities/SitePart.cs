using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// (entB's minimal copy until the SitePart of "Platform entities A" lands.) A part's data at
    /// one site (table SiteParts).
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

        public SitePart() { }
    }
}
