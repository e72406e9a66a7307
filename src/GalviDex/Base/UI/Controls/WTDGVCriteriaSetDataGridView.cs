using System;
using System.Windows.Forms;
using GalviDex.Base.UI.Search;

namespace GalviDex.Base.UI.Controls
{
    /// <summary>
    /// A grid filtered by a criteria set. This one filters the rows it has loaded through its data
    /// view; subclasses may query again instead (FilterRows).
    /// </summary>
    public class WTDGVCriteriaSetDataGridView : WTDataBoundDataGridViewBase
    {
        public DGVQueryBaseCriteriaSet CriteriaSet { get; set; }

        /// <summary>The criteria set by the name the data-view filtering grids use; the same set.</summary>
        public DGVQueryBaseCriteriaSet DVCriteriaSet
        {
            get { return CriteriaSet; }
            set { CriteriaSet = value; }
        }

        /// <summary>While set, filtering leaves the rows as they are.</summary>
        public bool DataFilterSuspended { get; set; }

        private object savedValue;

        /// <summary>Filters the rows by the criteria set and keeps the current row if it stays; returns the number of rows shown.</summary>
        public int Filter()
        {
            return FilterRows(null);
        }

        /// <summary>
        /// Filters the loaded rows by the criteria set's filter.
        /// </summary>
        protected virtual int FilterRows(Predicate<DataGridViewRow> rowVisible)
        {
            if (DS == null) return Counter = 0;
            if (!DataFilterSuspended)
            {
                SaveDataListPosition();
                OnFiltering();
                DS.RowFilter = CriteriaSet == null ? "" : CriteriaSet.FilterString;
                Counter = DS.Count;
                RestoreDataListPosition();
            }
            return Counter;
        }

        protected void SaveDataListPosition()
        {
            savedValue = SelectedValue;
        }

        protected void RestoreDataListPosition()
        {
            SelectedValue = savedValue;
        }

        protected virtual void OnFiltering()
        {
        }
    }

    /// <summary>
    /// A grid that loads the rows of its SQL once and then filters them by its criteria set.
    /// </summary>
    public class WTDGVCriteriaSetDataGridViewSimple : WTDGVCriteriaSetDataGridView
    {
    }
}
