using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace GalviDex.Base.UI.Controls
{
    /// <summary>
    /// Grid bound to the rows of a query; ValueMember names the column that holds each row's key.
    /// Columns generated from the data are named "col" + column name (e.g. colNr), as the
    /// declared columns are.
    /// </summary>
    public class WTDataBoundDataGridViewBase : DataGridView
    {
        /// <summary>The number of rows shown.</summary>
        public int Counter { get; set; }

        /// <summary>The data column that holds each row's key (e.g. "ID").</summary>
        public string ValueMember { get; set; }

        /// <summary>The grid column that holds the key, used when ValueMember is not set.</summary>
        public virtual string ValueMemberColumnName { get; set; }

        /// <summary>The query LoadData reads.</summary>
        public string SQL { get; set; }

        /// <summary>The sort of the data view, e.g. "Name" or "Nr DESC".</summary>
        public string SortBy { get; set; } = "";

        /// <summary>Whether a change of a criterion filters at once, without a search button.</summary>
        public bool AutoFilter { get; set; } = true;

        public DataTable DT { get; set; }

        public DataView DS { get; set; }

        public WTDataBoundDataGridViewBase()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            ReadOnly = true;
            RowHeadersVisible = false;
            MultiSelect = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }

        public bool IsItemSelected
        {
            get { return CurrentRow != null && CurrentRow.Index >= 0 && CurrentRow.DataBoundItem != null; }
        }

        private object ValueOf(DataGridViewRow row)
        {
            if (!string.IsNullOrEmpty(ValueMember)) return ((DataRowView)row.DataBoundItem)[ValueMember];
            if (!string.IsNullOrEmpty(ValueMemberColumnName)) return row.Cells[ValueMemberColumnName].Value;
            return null;
        }

        /// <summary>The key of the current row; setting it makes the row with that key current.</summary>
        public object SelectedValue
        {
            get { return IsItemSelected ? ValueOf(CurrentRow) : null; }
            set
            {
                if (value == null) return;
                foreach (DataGridViewRow row in Rows)
                    if (Convert.ToString(ValueOf(row)) == Convert.ToString(value))
                    {
                        CurrentCell = row.Cells[FirstVisibleColIndex];
                        return;
                    }
            }
        }

        /// <summary>The key of the current row as a number; 0 when no row is current.</summary>
        public int CurrentNr
        {
            get { return IsItemSelected ? Convert.ToInt32(SelectedValue) : 0; }
        }

        public int FirstVisibleColIndex
        {
            get
            {
                var col = Columns.GetFirstColumn(DataGridViewElementStates.Visible);
                return col == null ? 0 : col.Index;
            }
        }

        /// <summary>Loads the rows of SQL.</summary>
        public virtual void LoadData(WTDataProvider wtdp = null)
        {
            LoadData((wtdp ?? WTDataProvider.GetDefaultInstance()).OpenDataTable(SQL));
        }

        public void LoadData(DataTable dt)
        {
            DT = dt;
            DS = new DataView(dt);
            if (!string.IsNullOrEmpty(SortBy)) DS.Sort = SortBy;
            // Mono draws no text in a cell lower than its font needs (rows sized for another font).
            RowTemplate.Height = Math.Max(RowTemplate.Height, (RowsDefaultCellStyle.Font ?? DefaultCellStyle.Font).Height + 4);
            DataSource = DS;
            Counter = DS.Count;
        }

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            if (e.Column.IsDataBound && e.Column.Name == e.Column.DataPropertyName)
            {
                e.Column.HeaderText = e.Column.DataPropertyName;
                e.Column.Name = "col" + e.Column.DataPropertyName;
            }
            base.OnColumnAdded(e);
        }
    }

    /// <summary>The cell style of the grids.</summary>
    public class WTDataGridViewCellStyle : DataGridViewCellStyle
    {
    }

    /// <summary>The cell style of every other row of the grids.</summary>
    public class WTDataGridViewEvenRowsCellStyle : WTDataGridViewCellStyle
    {
    }
}
