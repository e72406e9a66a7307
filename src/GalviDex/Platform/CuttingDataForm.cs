/*
 * Shows a tool's cutting-data records in a read-only grid and, once the form is shown, selects the
 * row of the session's active record. OK, which double-click and Enter also reach, writes the
 * current row's Nr to TS.ActiveCutDataNrT and closes with DialogResult.OK. OK is enabled only when
 * select is true, so otherwise the form only views.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.Platform.WTEntities;

namespace GalviDex.Platform
{
    /// <summary>
    /// The cutting data of a tool, one row per record, with the session's active record
    /// (TempSettings.ActiveCutDataNrT) selected. With select set, OK makes the chosen record the
    /// active one.
    /// </summary>
    public class CuttingDataForm : WTForm
    {
        /// <summary>
        /// The LEFT JOINs keep records that have no matching material class, material or cut type;
        /// those columns are then null.
        /// </summary>
        private const string CutDataQuery =
            "SELECT CutData.Nr, MatClasses.DMC AS MatClass, MatClasses.Description AS MatClassDescription, Materials.Description AS Material, " +
            "TypeOfCut.TypeOfCut, CutData.Vc, CutData.fz, CutData.ap, CutData.ae, CutData.S, CutData.F, CutData.Rem " +
            "FROM ((CutData LEFT JOIN MatClasses ON MatClasses.Nr = CutData.MatClassNr) LEFT JOIN Materials ON Materials.Nr = CutData.MaterialNr) " +
            "LEFT JOIN TypeOfCut ON TypeOfCut.Nr = CutData.TypeOfCut WHERE CutData.ToolNr = @Nr ORDER BY CutData.Nr";

        protected DataGridView dgv_CutData = new DataGridView();
        protected Button btn_OK = new Button();
        protected Button btn_Cancel = new Button();

        public CuttingDataForm(WTEntity tool, bool select)
        {
            Name = "CuttingDataForm";
            Text = "Cutting data of tool " + tool.Nr;
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(720, 300);

            dgv_CutData.Name = "dgv_CutData";
            dgv_CutData.Location = new Point(10, 10);
            dgv_CutData.Size = new Size(700, 245);
            dgv_CutData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgv_CutData.ReadOnly = true;
            dgv_CutData.AllowUserToAddRows = false;
            dgv_CutData.MultiSelect = false;
            dgv_CutData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // The grid is bound to this DataTable, so each row's DataBoundItem is a DataRowView,
            // and SelectedCutDataNr and SelectRow read its Nr column.
            dgv_CutData.DataSource = WTDP.OpenDataTable(CutDataQuery, new[] { "@Nr" }, new object[] { tool.NrAsInt });
            // PerformClick does nothing while btn_OK is disabled, so a double-click on a view-only
            // form has no effect.
            dgv_CutData.CellDoubleClick += delegate { btn_OK.PerformClick(); };

            btn_OK.Name = "btn_OK";
            btn_OK.Text = "OK";
            btn_OK.Location = new Point(554, 265);
            btn_OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_OK.Enabled = select;
            btn_OK.Click += btn_OK_Click;
            btn_Cancel.Name = "btn_Cancel";
            btn_Cancel.Text = "Cancel";
            btn_Cancel.Location = new Point(635, 265);
            btn_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Cancel closes the form through its DialogResult, while OK sets DialogResult in
            // btn_OK_Click only after a row is chosen.
            btn_Cancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btn_OK;
            CancelButton = btn_Cancel;
            Controls.AddRange(new Control[] { dgv_CutData, btn_OK, btn_Cancel });

            // Selection waits for Shown, when the bound grid has its rows; a null or unmatched Nr
            // keeps the default selection.
            Shown += delegate { SelectRow(TS.ActiveCutDataNrT); };
        }

        /// <summary>The record of the selected row; null when none is selected.</summary>
        public int? SelectedCutDataNr
        {
            get { return dgv_CutData.CurrentRow == null ? (int?)null : System.Convert.ToInt32(((DataRowView)dgv_CutData.CurrentRow.DataBoundItem)["Nr"]); }
        }

        public void SelectRow(int? cutDataNr)
        {
            foreach (DataGridViewRow row in dgv_CutData.Rows)
            {
                if (cutDataNr.HasValue && System.Convert.ToInt32(((DataRowView)row.DataBoundItem)["Nr"]) == cutDataNr.Value)
                {
                    // Setting CurrentCell moves the current row, which is the row
                    // SelectedCutDataNr reads.
                    dgv_CutData.CurrentCell = row.Cells[0];
                    row.Selected = true;
                }
            }
        }

        private void btn_OK_Click(object sender, System.EventArgs e)
        {
            // With no current row, for example when the grid is empty, the form stays open and the
            // setting is unchanged.
            if (SelectedCutDataNr == null)
                return;
            TS.ActiveCutDataNrT = SelectedCutDataNr;
            DialogResult = DialogResult.OK;
        }
    }
}
