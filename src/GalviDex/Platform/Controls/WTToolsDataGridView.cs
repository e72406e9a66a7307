/*
 * Grid of tools and two criteria sets. The selection set picks one of four query templates from
 * whether an RC state and a material class are set. Both together, or RC alone, use provider
 * templates; material class alone, or neither, use SQLQueries. The chosen template receives the
 * base query, while the active-part set just fixes its template.
 */
using System;
using System.Reflection;
using GalviDex.Base;
using GalviDex.Base.UI.Controls;
using GalviDex.Base.UI.Search;
using GalviDex.Platform.Controls.Search;

namespace GalviDex.Platform.Controls
{
    public class WTToolsDataGridView : WTDGVMultiQueryDataGridView
    {
        public int CurrentToolNr
        {
            get
            {
                if (!IsItemSelected) return 0;
                // Tool number read from colNr; 0 when nothing is selected.
                return Convert.ToInt32(CurrentRow.Cells["colNr"].Value);
            }
        }
    }

    public class ToolSelectionCriteriaSet : DGVQueryBaseCriteriaSet
    {
        static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ToolSelectionCriteriaSet() : base(false) { }

        public override string Query
        {
            get
            {
                var searchByRC = Contains("RCState") && this["RCState"].HasValue;
                var searchByMatClass = Contains("MatClassNr") && this["MatClassNr"].HasValue;

                string queryTemplate;
                // The combined case is tested first, so it wins over either single criterion.
                if (searchByRC && searchByMatClass)
                {
                    log.Debug("Searching by RC & MatClass");
                    queryTemplate = WTDataProvider.GetDefaultInstance().GetQuery.S_ToolsByMatClassAndRCState();
                }
                else if (searchByRC)
                {
                    log.Debug("Searching by RC");
                    queryTemplate = WTDataProvider.GetDefaultInstance().GetQuery.S_ToolsByRCState();
                }
                else if (searchByMatClass)
                {
                    log.Debug("Searching by MatClass");
                    queryTemplate = SQLQueries.ToolsByMatClass;
                }
                else 
                {
                    log.Debug("Searching without RC and MatClass");
                    queryTemplate = SQLQueries.Tools;
                }

                // Every template receives base.Query in its {0} slot.
                return string.Format(queryTemplate, base.Query);
            }
        }
    }

    public class ToolForActivePartCriteriaSet : DGVQueryCriteriaSet
    {
        public ToolForActivePartCriteriaSet() : base(false)
        {
            // The template is fixed here and does not depend on which criteria hold values.
            QueryTemplate = SQLQueries.ToolsForActivePart;
        }
    }
}
