using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A part with its mask and submask, the context of part validation rules.
    /// </summary>
    [DBTable("Parts", "ID", KeyName = "ID")]
    public class Part_allData : Part
    {
        [DBFieldNullableShort]
        public short? MaskNr { get; set; }

        [DBFieldNullableShort]
        public short? MasksSubNr { get; set; }

        public Part_allData() { }

        public Part_allData(WTDataProvider wtdp, long id) : base(wtdp, id) { }
    }
}
