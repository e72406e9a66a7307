/*
 * Extends Tool's row of table Tools with the drawing blob, the sort text and the size.
 */
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A tool with its drawing and sort data.
    /// </summary>
    [DBTable("Tools", "ID", KeyName = "Nr")]
    public class Tool_allData : Tool
    {
        [DBFieldBLOB]
        public byte[] Drawing { get; set; }

        [DBFieldString]
        public string Sort { get; set; }

        /// <summary>
        /// The column name is bracketed, as [T-Number] is in Tool.
        /// </summary>
        [DBFieldFloat(DBFieldName = "[Size]")]
        public float Size { get; set; }

        public Tool_allData() { }

        public Tool_allData(WTDataProvider wtdp, long activeNr = 0) : base(wtdp, activeNr) { }
    }
}
