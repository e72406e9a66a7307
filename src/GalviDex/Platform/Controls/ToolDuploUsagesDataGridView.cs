/*
 * Grid of tool-duplo usages, loaded through a criteria set that holds the provider's usage query.
 * Once per bound table it rewrites each row's Status code into display text. It also exposes the
 * selected job id and each row's How value.
 */
using System.Data;
using GalviDex.Base;
using GalviDex.Base.UI.Controls;
using GalviDex.Base.UI.Search;
using GalviDex.Platform.WTEntities;

namespace GalviDex.Platform.Controls
{
    public class ToolDuploUsagesDataGridView : WTDGVMultiQueryDataGridView
    {
        #region Data-Object related

        /// <summary>
        /// The job id is the grid's CurrentNr.
        /// </summary>
        public int CurrentJobId => CurrentNr;

        /// <summary>
        /// Reads as empty text when nothing is selected. The setter writes into the selected row's
        /// How cell and does nothing without a selection.
        /// </summary>
        public string CurrentHow
        {
            get
            {
                if (!IsItemSelected) return "";
                return CurrentRow.Cells["How"].Value.ToString();
            }
            set
            {
                if (IsItemSelected) CurrentRow.Cells["How"].Value = value;
            }
        }

        /// <summary>
        /// An index outside 0 to RowCount-1, or a null cell, gives an empty string instead of an
        /// exception.
        /// </summary>
        public string How(int index)
        {
            if (RowCount > 0 && index >= 0 && index < RowCount)
            {
                if (Rows[index].Cells["How"].Value == null) return "";
                return Rows[index].Cells["How"].Value.ToString();
            }
            return "";
        }

        #endregion Data-Object related

        #region InterfaceCollaboration

        public DGVQueryCriteriaSet DGVCriteriaSet => this.DVCriteriaSet as DGVQueryCriteriaSet;

        public ToolDuploUsagesDataGridView() : base()
        {
            DVCriteriaSet = new DGVQueryCriteriaSet(false);
            // When there is no provider instance, the ?. leaves the template null.
            DGVCriteriaSet.QueryTemplate = WTDataProvider.WTDP?.GetQuery.S_ToolDuplosUsage();
            DataSourceChanged += this.OnDataSourceChanged;
        }


        /// <summary>
        /// Holds the last table that was converted; OnDataSourceChanged compares against it by
        /// reference.
        /// </summary>
        private DataTable statusTextTable;

        void OnDataSourceChanged(object sender, System.EventArgs eventArgs)
        {
            // Each row's Status is overwritten with text, so each table is rewritten only once (the
            // event comes again for the same table).
            if (DT?.Rows == null || ReferenceEquals(DT, statusTextTable)) return;
            statusTextTable = DT;
            foreach (DataRow row in DT.Rows)
            {
                // Job types not defined in JTNr fall back to JTNr.easy.
                int jobType = WTDataProvider.GetFieldValue<int>(row, "JobType");
                // The status number is the two characters after the first in the stored text, so
                // Status must hold at least three characters. Example: "x12" gives 12. The
                // completion argument is always Done.
                row["Status"] = GalviDex.Platform.WTProcess.Base.GetStatusText((JTNr)(System.Enum.IsDefined(typeof(JTNr), jobType) ? jobType : (int)JTNr.easy), 
                                                                        System.Convert.ToInt32(row["Status"].ToString().Substring(1, 2)), 
                                                                        GalviDex.Platform.WTProcess.COMPLETION.Done);
            }
        }
        #endregion InterfaceCollaboration
    }
}
