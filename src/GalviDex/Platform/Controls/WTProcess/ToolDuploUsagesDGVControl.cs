/*
 * Hosts a read-only grid that fills a panel and shows one row per usage, with columns bound by
 * data property name rather than generated. Rows cannot be added, deleted or resized by the user,
 * and only one full row can be selected. Id, JobDuplosId, JobType and How stay hidden. Callers can
 * show the Id column through SetColumnIdVisibility.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using GalviDex.Base.UI.Controls;	//WTDataGridView


namespace GalviDex.Platform.Controls.WTProcess
{
    public class ToolDuploUsagesDGVControl : UserControl
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel pnlContainer;
        public ToolDuploUsagesDataGridView wtDgvUsage;

        private System.Windows.Forms.DataGridViewTextBoxColumn colId;
        private System.Windows.Forms.DataGridViewTextBoxColumn JobDuplosId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOrderNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIdent;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEndDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn JobType;
        private System.Windows.Forms.DataGridViewButtonColumn How;



        public ToolDuploUsagesDGVControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Toggles only the Id column; the other hidden columns keep their designer setting.
        /// </summary>
        public void SetColumnIdVisibility(bool visible)
        {
            this.colId.Visible = visible;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The five visible columns share the grid width in proportion to their fill weights (0.18,
        /// 0.22, 0.25, 0.17, 0.1, total 0.92), so Ident gets about 0.25/0.92 ≈ 27%.
        /// </summary>
        private void InitializeComponent()
        {
            GalviDex.Base.UI.Controls.WTDataGridViewEvenRowsCellStyle wtDataGridViewEvenRowsCellStyle1 = new GalviDex.Base.UI.Controls.WTDataGridViewEvenRowsCellStyle();
            GalviDex.Base.UI.Controls.WTDataGridViewCellStyle wtDataGridViewCellStyle1 = new GalviDex.Base.UI.Controls.WTDataGridViewCellStyle();
            GalviDex.Base.UI.Controls.WTDataGridViewCellStyle wtDataGridViewCellStyle2 = new GalviDex.Base.UI.Controls.WTDataGridViewCellStyle();
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.wtDgvUsage = new GalviDex.Platform.Controls.ToolDuploUsagesDataGridView();
            this.colId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.JobDuplosId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOrderNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIdent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEndDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.JobType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.How = new System.Windows.Forms.DataGridViewButtonColumn();
            this.pnlContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wtDgvUsage)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlContainer
            // 
            this.pnlContainer.Controls.Add(this.wtDgvUsage);
            this.pnlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContainer.Location = new System.Drawing.Point(0, 0);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Size = new System.Drawing.Size(443, 166);
            this.pnlContainer.TabIndex = 0;
            // 
            // wtDgvUsage
            // 
            this.wtDgvUsage.AllowUserToAddRows = false;
            this.wtDgvUsage.AllowUserToDeleteRows = false;
            this.wtDgvUsage.AllowUserToResizeColumns = false;
            this.wtDgvUsage.AllowUserToResizeRows = false;
            wtDataGridViewEvenRowsCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            wtDataGridViewEvenRowsCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            wtDataGridViewEvenRowsCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            wtDataGridViewEvenRowsCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            wtDataGridViewEvenRowsCellStyle1.Format = "G";
            wtDataGridViewEvenRowsCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            wtDataGridViewEvenRowsCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            wtDataGridViewEvenRowsCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.wtDgvUsage.AlternatingRowsDefaultCellStyle = wtDataGridViewEvenRowsCellStyle1;
            this.wtDgvUsage.AutoFilter = false;
            this.wtDgvUsage.AutoGenerateColumns = false;
            this.wtDgvUsage.BackgroundColor = System.Drawing.SystemColors.Window;
            this.wtDgvUsage.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
            this.wtDgvUsage.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.wtDgvUsage.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colOrderNo,
            this.colStatus,
            this.colIdent,
            this.colEndDate,
            this.colQty,
            this.JobType,
            this.JobDuplosId,
            this.colId,
            this.How});
            this.wtDgvUsage.Counter = 0;
            this.wtDgvUsage.CurrentHow = "";
            this.wtDgvUsage.Cursor = System.Windows.Forms.Cursors.Default;
            wtDataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            wtDataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            wtDataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            wtDataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            wtDataGridViewCellStyle1.Format = "G";
            wtDataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            wtDataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            wtDataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.wtDgvUsage.DefaultCellStyle = wtDataGridViewCellStyle1;
            this.wtDgvUsage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wtDgvUsage.DT = null;
            this.wtDgvUsage.Location = new System.Drawing.Point(0, 0);
            this.wtDgvUsage.MultiSelect = false;
            this.wtDgvUsage.Name = "wtDgvUsage";
            this.wtDgvUsage.ReadOnly = true;
            this.wtDgvUsage.RowHeadersVisible = false;
            wtDataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            wtDataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            wtDataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            wtDataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            wtDataGridViewCellStyle2.Format = "G";
            wtDataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            wtDataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            wtDataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.wtDgvUsage.RowsDefaultCellStyle = wtDataGridViewCellStyle2;
            this.wtDgvUsage.RowTemplate.Height = 16;
            this.wtDgvUsage.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.wtDgvUsage.SelectedValue = null;
            this.wtDgvUsage.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.wtDgvUsage.ShowCellToolTips = false;
            this.wtDgvUsage.Size = new System.Drawing.Size(443, 166);
            this.wtDgvUsage.SortBy = "";
            this.wtDgvUsage.SQL = "";
            this.wtDgvUsage.TabIndex = 1;
            this.wtDgvUsage.Tag = "/T";
            this.wtDgvUsage.ValueMember = null;
            this.wtDgvUsage.ValueMemberColumnName = "colID";
            // 
            // colId
            // 
            this.colId.DataPropertyName = "Id";
            this.colId.HeaderText = "Id";
            this.colId.Name = "colId";
            this.colId.ReadOnly = true;
            this.colId.Visible = false;
            // 
            // JobDuplosId
            // 
            this.JobDuplosId.DataPropertyName = "JobDuplosId";
            this.JobDuplosId.HeaderText = "JobDuplosId";
            this.JobDuplosId.Name = "JobDuplosId";
            this.JobDuplosId.ReadOnly = true;
            this.JobDuplosId.Visible = false;
            // 
            // colOrderNo
            // 
            this.colOrderNo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colOrderNo.DataPropertyName = "OrderNo";
            this.colOrderNo.FillWeight = 0.18f;
            this.colOrderNo.HeaderText = "OrderNo";
            this.colOrderNo.Name = "colOrderNo";
            this.colOrderNo.ReadOnly = true;
            // 
            // colStatus
            // 
            this.colStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colStatus.DataPropertyName = "Status";
            this.colStatus.FillWeight = 0.22f;
            this.colStatus.HeaderText = "Status";
            this.colStatus.Name = "colStatus";
            this.colStatus.ReadOnly = true;
            // 
            // colIdent
            // 
            this.colIdent.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colIdent.DataPropertyName = "Ident";
            this.colIdent.FillWeight = 0.25f;
            this.colIdent.HeaderText = "Ident";
            this.colIdent.Name = "colIdent";
            this.colIdent.ReadOnly = true;
            // 
            // colEndDate
            // 
            this.colEndDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colEndDate.DataPropertyName = "EndDate";
            this.colEndDate.FillWeight = 0.17f;
            this.colEndDate.HeaderText = "EndDate";
            this.colEndDate.Name = "colEndDate";
            this.colEndDate.ReadOnly = true;
            // 
            // colQty
            // 
            this.colQty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colQty.DataPropertyName = "Qty";
            this.colQty.FillWeight = 0.1f;
            this.colQty.HeaderText = "Qty";
            this.colQty.Name = "colQty";
            this.colQty.ReadOnly = true;
            // 
            // JobType
            // 
            this.JobType.DataPropertyName = "JobType";
            this.JobType.HeaderText = "JobType";
            this.JobType.Name = "JobType";
            this.JobType.ReadOnly = true;
            this.JobType.Visible = false;
            // 
            // How
            // 
            this.How.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.How.DataPropertyName = "How";
            this.How.FillWeight = 0.11f;
            this.How.HeaderText = "How";
            this.How.Name = "How";
            this.How.ReadOnly = true;
            this.How.Visible = false;
            // 
            // ToolDuploUsagesDGVControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlContainer);
            this.Name = "ToolDuploUsagesDGVControl";
            this.Size = new System.Drawing.Size(443, 166);
            this.pnlContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wtDgvUsage)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
