using System.Collections.Generic;
using System.Linq;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    public class ToolDuploList : WTDataBoundList<ToolDuplo>
    {
        public ToolDuploList(WTDataProvider wtdp)
            : base(wtdp)
        {
        }
    }

    public class NettoCalcDuploList : WTDataBoundList<NettoCalcDuplo>
    {
        public NettoCalcDuploList(WTDataProvider wtdp)
            : base(wtdp)
        {
        }
        /// <summary>
        /// This tool number is stored but GetQuery never reads it, so the list still loads all
        /// duplos.
        /// </summary>
        public NettoCalcDuploList(WTDataProvider wtdp, int toolNr)
            : base(wtdp)
        {
            this.toolNr = toolNr;
        }

        public NettoCalcDuploList(WTDataProvider wtdp, List<int> tools)
            : base(wtdp)
        {
            this.toolFilter = tools;
        }

        private readonly int? toolNr;
        private readonly List<int> toolFilter;

        protected override string GetQuery()
        {
            // An empty or missing tool filter loads all duplos. The WHERE text has no trailing
            // space before the ORDER BY that follows.
            string sqlWhere = toolFilter != null && toolFilter.Any() ? "WHERE ToolDuplos.ToolNr IN (" + string.Join(",", toolFilter.Select(n => n.ToString()).ToArray()) + ")" : "";
            return $"SELECT {this.ItemKeyName}, {this.ItemDBMeta.GetFieldsAsString("", false, true)} FROM {this.ItemTableName} "
                    + sqlWhere
                    + $"ORDER BY {this.ItemKeyName};";
        }
    }
}
