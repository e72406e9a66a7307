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
        /// Loads only the duplos of this tool.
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
            // An empty or missing tool filter, with no tool number, loads all duplos. The filter's
            // WHERE text has no trailing space before the ORDER BY that follows.
            string sqlWhere = toolFilter != null && toolFilter.Any() ? "WHERE ToolDuplos.ToolNr IN (" + string.Join(",", toolFilter.Select(n => n.ToString()).ToArray()) + ")"
                : toolNr.HasValue ? "WHERE ToolDuplos.ToolNr=@ToolNr " : "";
            return $"SELECT {this.ItemKeyName}, {this.ItemDBMeta.GetFieldsAsString("", false, true)} FROM {this.ItemTableName} "
                    + sqlWhere
                    + $"ORDER BY {this.ItemKeyName};";
        }

        protected override IDictionary<string, object> GetQueryParameters()
        {
            return toolNr.HasValue ? new Dictionary<string, object> { { "@ToolNr", toolNr.Value } } : null;
        }
    }
}
