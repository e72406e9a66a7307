using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A tool (assembly) of table Tools.
    /// </summary>
    [DBTable("Tools", "ID", KeyName = "Nr")]
    public class Tool : WTEntity
    {
        [DBFieldString]
        public string Descript { get; set; }

        public Tool() { }

        public Tool(WTDataProvider wtdp, long activeNr = 0) : base(wtdp, activeNr) { }
    }
}
