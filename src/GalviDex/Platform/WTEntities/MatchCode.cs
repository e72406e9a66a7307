using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A match code of table MatchCodes (ID = OwnerNr * 65536 + Nr): the ISO code that matches
    /// parts to each other, e.g. the code of an insert's shape.
    /// </summary>
    [DBTable("MatchCodes", "ID", KeyName = "ID")]
    public class MatchCode : WTDataBoundWithNumNoAutoKey
    {
        [DBFieldInt]
        public int ID { get; set; }

        [DBFieldString]
        public string Code { get; set; }

        public MatchCode(WTDataProvider wtdp, int id) : base(wtdp)
        {
            ID = id;
        }
    }
}
