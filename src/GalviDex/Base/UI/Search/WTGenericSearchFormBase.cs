using System;
using System.Drawing;
using System.Windows.Forms;
using GalviDex.Base.UI.Controls;

namespace GalviDex.Base.UI.Search
{
    /// <summary>
    /// A search window over one grid: a filter text box, criteria controls of the subclass, a
    /// search button and a row counter. OK takes the current row (double click too),
    /// Details shows it, Esc leaves. Shown as a dialog, OK closes it with DialogResult.OK and
    /// SelectedValue holds the chosen key.
    /// </summary>
    public class WTGenericSearchFormBase : WTSearchForm
    {
        protected Button btnSearch;
        protected Button btnEsc;
        protected Button btnOK;
        protected Button btnPrint;
        protected Button btnDetails;
        protected Label lbl_Counter;
        protected Label cmtFilter;
        protected CriterionTextBox txtFilter;
        protected WTDataBoundDataGridViewBase dgv_Entities;

        protected WTGenericSearchFormBase()
        {
            InitializeComponent();
            btnSearch.Click += (s, e) => Filter(btnSearch);
            btnOK.Click += (s, e) => Apply();
            btnEsc.Click += (s, e) => Escape();
            btnDetails.Click += (s, e) => { if (dgv_Entities.IsItemSelected) OnDataChanged(dgv_Entities.SelectedValue); };
            btnPrint.Click += (s, e) => Print();
            dgv_Entities.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Apply(); };
            txtFilter.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; Filter(txtFilter); } };
            txtFilter.TextChanged += (s, e) => { if (dgv_Entities.AutoFilter) Filter(txtFilter); };
        }

        /// <summary>The grid of this form; subclasses return their own grid type.</summary>
        protected virtual WTDataBoundDataGridViewBase CreateDataGridView()
        {
            return new WTDGVCriteriaSetDataGridViewSimple();
        }

        /// <summary>The key of the current row.</summary>
        public object SelectedValue
        {
            get { return dgv_Entities.SelectedValue; }
        }

        /// <summary>The criteria set of the grid (a new one for a grid that has none).</summary>
        protected DGVQueryBaseCriteriaSet CriteriaSet
        {
            get
            {
                var grid = (WTDGVCriteriaSetDataGridView)dgv_Entities;
                return grid.CriteriaSet ?? (grid.CriteriaSet = new DGVQueryBaseCriteriaSet(false));
            }
        }

        /// <summary>
        /// Adds the criterion to the grid's criteria set and lets the control set it: the filter
        /// text box or a criterion combo box (loaded here with nothing chosen).
        /// </summary>
        protected void AddCriterion(Criterion criterion, Control control = null)
        {
            CriteriaSet.Add(criterion);
            if (control is CriterionTextBox) ((CriterionTextBox)control).Criterion = criterion;
            var combo = control as CriterionComboBox;
            if (combo != null)
            {
                combo.Criterion = criterion;
                combo.LoadAndClear(WTDP);
                combo.CriterionChanged += (s, e) => { if (dgv_Entities.AutoFilter) Filter(combo); };
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (IsDesignMode) return;
            dgv_Entities.LoadData(WTDP);
            RestoreUserSelectableControls();
        }

        /// <summary>Sets the controls the user chooses with to their state and filters again.</summary>
        protected virtual void RestoreUserSelectableControls()
        {
            Filter(txtFilter);
        }

        /// <summary>Filters the grid by the criteria as they are now; sender is the control that asked for it.</summary>
        protected void Filter(object sender)
        {
            var grid = dgv_Entities as WTDGVCriteriaSetDataGridView;
            if (grid != null) grid.Filter();
            lbl_Counter.Text = dgv_Entities.Counter.ToString();
            EnableActions(dgv_Entities.Counter > 0);
        }

        protected virtual void EnableActions(bool enabled)
        {
            btnOK.Enabled = enabled;
            btnDetails.Enabled = enabled;
            btnPrint.Enabled = enabled;
        }

        protected virtual string ReportTreeLocation
        {
            get { return ""; }
        }

        public virtual void Print()
        {
        }

        private void Apply()
        {
            if (!dgv_Entities.IsItemSelected) return;
            OnDataApplied(dgv_Entities.SelectedValue);
            if (Modal) DialogResult = DialogResult.OK;
        }

        private void Escape()
        {
            if (Modal) DialogResult = DialogResult.Cancel;
            else Hide();
        }

        /// <summary>Makes the row step rows away current and hands it out to be shown (DataChanged) and as a move (NextOrPrevClicked).</summary>
        private void MoveCurrentRow(int step)
        {
            if (!dgv_Entities.IsItemSelected) return;
            int index = dgv_Entities.CurrentRow.Index + step;
            if (index < 0 || index >= dgv_Entities.Rows.Count) return;
            dgv_Entities.CurrentCell = dgv_Entities.Rows[index].Cells[dgv_Entities.FirstVisibleColIndex];
            OnDataChanged(dgv_Entities.SelectedValue);
            OnNextOrPrevClicked(dgv_Entities.SelectedValue);
        }

        public override void goPrev()
        {
            MoveCurrentRow(-1);
        }

        public override void goNext()
        {
            MoveCurrentRow(1);
        }

        private void InitializeComponent()
        {
            cmtFilter = new Label();
            txtFilter = new CriterionTextBox();
            btnSearch = new Button();
            dgv_Entities = CreateDataGridView();
            btnPrint = new Button();
            lbl_Counter = new Label();
            btnDetails = new Button();
            btnOK = new Button();
            btnEsc = new Button();
            ((System.ComponentModel.ISupportInitialize)dgv_Entities).BeginInit();
            SuspendLayout();
            cmtFilter.AutoSize = true;
            cmtFilter.Location = new Point(12, 15);
            cmtFilter.Name = "cmtFilter";
            cmtFilter.Text = "Filter";
            txtFilter.Location = new Point(12, 34);
            txtFilter.Name = "txtFilter";
            txtFilter.Size = new Size(150, 20);
            txtFilter.TabIndex = 0;
            btnSearch.Location = new Point(169, 32);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new Size(75, 23);
            btnSearch.TabIndex = 1;
            btnSearch.Text = "Search";
            dgv_Entities.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgv_Entities.Location = new Point(12, 62);
            dgv_Entities.Name = "dgv_Entities";
            dgv_Entities.Size = new Size(624, 295);
            dgv_Entities.TabIndex = 2;
            btnPrint.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnPrint.Image = img16x16.btnPrint;
            btnPrint.Location = new Point(12, 365);
            btnPrint.Name = "btnPrint";
            btnPrint.Size = new Size(30, 30);
            btnPrint.Tag = "/T";
            lbl_Counter.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lbl_Counter.AutoSize = true;
            lbl_Counter.Location = new Point(201, 379);
            lbl_Counter.Name = "lbl_Counter";
            lbl_Counter.Text = "0";
            btnDetails.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnDetails.Location = new Point(301, 369);
            btnDetails.Name = "btnDetails";
            btnDetails.Size = new Size(80, 25);
            btnDetails.Text = "Details";
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Location = new Point(387, 369);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(80, 25);
            btnOK.Text = "OK";
            btnEsc.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnEsc.Location = new Point(473, 369);
            btnEsc.Name = "btnEsc";
            btnEsc.Size = new Size(80, 25);
            btnEsc.Text = "Esc";
            CancelButton = btnEsc;
            ClientSize = new Size(648, 404);
            Controls.Add(btnEsc);
            Controls.Add(btnOK);
            Controls.Add(btnDetails);
            Controls.Add(lbl_Counter);
            Controls.Add(btnPrint);
            Controls.Add(dgv_Entities);
            Controls.Add(btnSearch);
            Controls.Add(txtFilter);
            Controls.Add(cmtFilter);
            Name = "WTGenericSearchFormBase";
            ((System.ComponentModel.ISupportInitialize)dgv_Entities).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
