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
    }
}
