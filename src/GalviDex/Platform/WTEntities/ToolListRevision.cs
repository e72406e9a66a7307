using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A revision of a tool list (table RCToolLists).
    /// </summary>
    [DBTable("RCToolLists", "ID", KeyName = "ID")]
    public class ToolListRevision : RevisionBase
    {
        public ToolListRevision() { }

        public ToolListRevision(WTDataProvider wtdp, int activeNr) : base(wtdp, activeNr) { }
    }
}
