using System;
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

        [DBFieldString]
        public string Design { get; set; }

        /// <summary>
        /// The default T number of the tool.
        /// </summary>
        [DBFieldInt(DBFieldName = "[T-Number]")]
        public int TNumber { get; set; }

        [DBFieldTimeSpan(DefaultValue = null)]
        public TimeSpan ToolLife { get; set; }

        public string ToolLifeString
        {
            get { return ToolLife.ToDisplayString("s"); }
        }

        public Tool() { }

        public Tool(WTDataProvider wtdp, long activeNr = 0) : base(wtdp, activeNr) { }
    }
}
