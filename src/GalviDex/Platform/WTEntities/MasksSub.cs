using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A submask of table MasksSub; it belongs to the mask MaskNr.
    /// </summary>
    [DBTable("MasksSub", "ID", KeyName = "Nr")]
    public class MasksSub : WTEntity
    {
        [DBFieldNullableShort]
        public short? MaskNr { get; set; }

        public MasksSub() { }

        public MasksSub(WTDataProvider wtdp, short nr) : base(wtdp, nr) { }
    }
}
