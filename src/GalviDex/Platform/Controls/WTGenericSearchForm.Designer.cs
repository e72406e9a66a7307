namespace GalviDex.Platform.Controls
{
    partial class WTGenericSearchForm
    {
        #region Windows Form Designer generated code

        protected System.Windows.Forms.Button btnExport;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnExport = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtFilter
            // 
            this.txtFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(169, 32);
            // 
            // btnEsc
            // 
            this.btnEsc.Location = new System.Drawing.Point(473, 369);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(387, 369);
            // 
            // lbl_Counter
            // 
            this.lbl_Counter.Location = new System.Drawing.Point(201, 379);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnExport.Image = global::GalviDex.Base.img16x16.btnExport;
            this.btnExport.Location = new System.Drawing.Point(48, 365);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(30, 30);
            this.btnExport.TabIndex = 29;
            this.btnExport.Tag = "/T";
            this.btnExport.UseVisualStyleBackColor = true;
            // 
            // WTGenericSearchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(648, 404);
            this.Controls.Add(this.btnExport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "WTGenericSearchForm";
            this.Controls.SetChildIndex(this.btnEsc, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnPrint, 0);
            this.Controls.SetChildIndex(this.lbl_Counter, 0);
            this.Controls.SetChildIndex(this.btnExport, 0);
            this.Controls.SetChildIndex(this.btnDetails, 0);
            this.Controls.SetChildIndex(this.cmtFilter, 0);
            this.Controls.SetChildIndex(this.txtFilter, 0);
            this.Controls.SetChildIndex(this.btnSearch, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
