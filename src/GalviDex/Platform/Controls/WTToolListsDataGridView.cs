/*
 * Grid of tool lists and three criteria sets that fill tool-list query templates. The default set
 * and the selection set insert the base query; the selection set switches to the RC-state template
 * when an RCState criterion holds a value. The active-tool set inserts the bare filter text after
 * a space.
 */
using System;
using System.Reflection;
using GalviDex.Base;
using GalviDex.Base.UI.Controls;
using GalviDex.Base.UI.Search;
using GalviDex.Platform.Controls.Search;
using GalviDex.Platform.WTEntities;

namespace GalviDex.Platform.Controls
{
    public class WTToolListsDataGridView : WTDGVMultiQueryDataGridView
    {
        public int CurrentToolListNr
        {
            get
            {
                if (!IsItemSelected) return 0;
                // Selected tool-list number read from colID; 0 when nothing is selected.
                return Convert.ToInt32(CurrentRow.Cells["colID"].Value);
            }
        }
    }

    public class ToolListsCriteriaSet : DGVQueryBaseCriteriaSet
    {
        public ToolListsCriteriaSet() : base(false) { }

        public override string Query => string.Format(SQLQueries.ToolLists, base.Query);
    }

    public class ToolListsForActiveToolCriteriaSet : DGVQueryBaseCriteriaSet
    {
        public ToolListsForActiveToolCriteriaSet() : base(false) { }

        /// <summary>
        /// With no filter text an empty string is inserted, so the template runs unfiltered.
        /// </summary>
        public override string Query => string.Format(SQLQueries.ToolListsForActiveTool, FilterString.Length > 0 ? " " + FilterString : "");
    }

    public class ToolListSelectionCriteriaSet : DGVQueryBaseCriteriaSet
    {
        static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ToolListSelectionCriteriaSet() : base(false) { }

        public override string Query
        {
            get
            {
                string queryTemplate;
                // An RCState criterion that exists but holds no value counts as absent, which
                // gives the plain template.
                if (Contains("RCState") && this["RCState"].HasValue)
                {
                    log.Debug("Searching TL by RC");
                    queryTemplate = SQLQueries.ToolListsByRCState;
                }
                else
                {
                    log.Debug("Searching TL without RC");
                    queryTemplate = SQLQueries.ToolLists;
                }
                return string.Format(queryTemplate, base.Query);

            }
        }
    }
}
