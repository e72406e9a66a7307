/*
 * Builds a tool-duplo search query by filling the inherited query template with a WHERE clause.
 * The clause is assembled from optional filters: excluded ids, the typed filter text, a tool
 * number, and flags that drop locked or repurposed rows. Empty filters are dropped and the rest
 * are joined with AND. When none remain, the template gets an empty string.
 */
using System.Collections.Generic;
using System.Linq;
using GalviDex.Base.UI.Search;

namespace GalviDex.Platform.Controls
{
    public class FindToolDuploCriteriaSet : DGVQueryCriteriaSet
    {
        private List<int> _excludeToolDuploIds;

        public int? ToolNr { get; set; }

        private readonly bool excludeLocked;

        private readonly bool excludeRepurposed;

        /// <summary>
        /// CombineWithOr goes to the base set; every other argument defaults to applying no filter.
        /// </summary>
        public FindToolDuploCriteriaSet(bool CombineWithOr = true, List<int> excludeToolDuploIds = null, int? toolNr = null, bool excludeLocked = false, bool excludeRepurposed = false) : base(CombineWithOr)
        {
            _excludeToolDuploIds = excludeToolDuploIds;
            ToolNr = toolNr;
            this.excludeLocked = excludeLocked;
            this.excludeRepurposed = excludeRepurposed;
        }

        public void SetExcludedToolDuploIds(List<int> excludeToolDuploIds)
        {
            _excludeToolDuploIds = excludeToolDuploIds;
        }
        
        string Where()
        {
            // Example: excluded ids 3 and 5 with ToolNr 7 and no other filters give " WHERE NOT
            // ToolDuplos.Id IN (3,5) AND ToolDuplos.ToolNr = 7".
            var list = new List<string>() { ExcludeToolDuploIdFilter, FilterString, FilterToolNr, FilterLocked, FilterRepurposed }.Where(f => f.Length > 0).ToList();
            return list.Count == 0 ? "" : " WHERE " + string.Join(" AND ", list);
        }

        string ExcludeToolDuploIdFilter => (_excludeToolDuploIds != null && _excludeToolDuploIds.Count > 0) ? ("NOT ToolDuplos.Id IN (" + string.Join(",", _excludeToolDuploIds) + ")") : "";

        public string FilterToolNr => ToolNr.HasValue ? string.Format("ToolDuplos.ToolNr = {0}", ToolNr) : "";

        string FilterLocked => excludeLocked ? "ToolDuplos.Locked = 0" : "";

        /// <summary>
        /// A null OriginState passes, so only rows with an OriginState of zero or below are
        /// excluded.
        /// </summary>
        string FilterRepurposed => excludeRepurposed ? "(ToolDuplos.OriginState IS NULL OR ToolDuplos.OriginState > 0)" : "";

        public override string Query => string.Format(QueryTemplate, Where());
    }
}
