using System.Windows.Forms;

namespace GalviDex.Platform
{
  partial class RCSettingsForm
  {
    /// <summary>
    ///   Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    protected GroupBox gbx_RTMode;
    protected RadioButton rbt_NoMode;
    protected RadioButton rbt_FDAMode;
    protected RadioButton rbt_ISOMode;
    
    protected Button btn_Cancel;
    protected Button btn_OK;
    
    /// <summary>
    ///   Clean up any resources being used.
    /// </summary>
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
    ///   Required method for Designer support - do not modify
    ///   the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.gbx_RTMode = new System.Windows.Forms.GroupBox();
      this.rbt_NoMode = new System.Windows.Forms.RadioButton();
      this.rbt_FDAMode = new System.Windows.Forms.RadioButton();
      this.rbt_ISOMode = new System.Windows.Forms.RadioButton();
      this.btn_Cancel = new System.Windows.Forms.Button();
      this.btn_OK = new System.Windows.Forms.Button();
      this.gbx_RTOnFor = new System.Windows.Forms.GroupBox();
      this.chk_Toollists = new System.Windows.Forms.CheckBox();
      this.chk_Tools = new System.Windows.Forms.CheckBox();
      this.chk_Parts = new System.Windows.Forms.CheckBox();
      this.gbx_RTMode.SuspendLayout();
      this.gbx_RTOnFor.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbx_RTMode
      // 
      this.gbx_RTMode.Controls.Add(this.rbt_NoMode);
      this.gbx_RTMode.Controls.Add(this.rbt_FDAMode);
      this.gbx_RTMode.Controls.Add(this.rbt_ISOMode);
      this.gbx_RTMode.Location = new System.Drawing.Point(230, 12);
      this.gbx_RTMode.Name = "gbx_RTMode";
      this.gbx_RTMode.Size = new System.Drawing.Size(180, 97);
      this.gbx_RTMode.TabIndex = 0;
      this.gbx_RTMode.TabStop = false;
      this.gbx_RTMode.Text = "Revision Tracking Mode";
      // 
      // rbt_NoMode
      // 
      this.rbt_NoMode.AutoSize = true;
      this.rbt_NoMode.Location = new System.Drawing.Point(12, 68);
      this.rbt_NoMode.Name = "rbt_NoMode";
      this.rbt_NoMode.Size = new System.Drawing.Size(49, 17);
      this.rbt_NoMode.TabIndex = 2;
      this.rbt_NoMode.TabStop = true;
      this.rbt_NoMode.Text = "none";
      this.rbt_NoMode.UseVisualStyleBackColor = true;
      // 
      // rbt_FDAMode
      // 
      this.rbt_FDAMode.AutoSize = true;
      this.rbt_FDAMode.Location = new System.Drawing.Point(12, 44);
      this.rbt_FDAMode.Name = "rbt_FDAMode";
      this.rbt_FDAMode.Size = new System.Drawing.Size(76, 17);
      this.rbt_FDAMode.TabIndex = 1;
      this.rbt_FDAMode.TabStop = true;
      this.rbt_FDAMode.Text = "FDA Mode";
      this.rbt_FDAMode.UseVisualStyleBackColor = true;
      // 
      // rbt_ISOMode
      // 
      this.rbt_ISOMode.AutoSize = true;
      this.rbt_ISOMode.Location = new System.Drawing.Point(12, 20);
      this.rbt_ISOMode.Name = "rbt_ISOMode";
      this.rbt_ISOMode.Size = new System.Drawing.Size(73, 17);
      this.rbt_ISOMode.TabIndex = 0;
      this.rbt_ISOMode.TabStop = true;
      this.rbt_ISOMode.Text = "ISO Mode";
      this.rbt_ISOMode.UseVisualStyleBackColor = true;
      // 
      // btn_Cancel
      // 
      this.btn_Cancel.Location = new System.Drawing.Point(221, 119);
      this.btn_Cancel.Name = "btn_Cancel";
      this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
      this.btn_Cancel.TabIndex = 3;
      this.btn_Cancel.Text = "Cancel";
      this.btn_Cancel.UseVisualStyleBackColor = true;
      this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
      // 
      // btn_OK
      // 
      this.btn_OK.Location = new System.Drawing.Point(140, 119);
      this.btn_OK.Name = "btn_OK";
      this.btn_OK.Size = new System.Drawing.Size(75, 23);
      this.btn_OK.TabIndex = 2;
      this.btn_OK.Text = "OK";
      this.btn_OK.UseVisualStyleBackColor = true;
      this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
      // 
      // gbx_RTOnFor
      // 
      this.gbx_RTOnFor.Controls.Add(this.chk_Toollists);
      this.gbx_RTOnFor.Controls.Add(this.chk_Tools);
      this.gbx_RTOnFor.Controls.Add(this.chk_Parts);
      this.gbx_RTOnFor.Location = new System.Drawing.Point(11, 12);
      this.gbx_RTOnFor.Name = "gbx_RTOnFor";
      this.gbx_RTOnFor.Size = new System.Drawing.Size(213, 97);
      this.gbx_RTOnFor.TabIndex = 4;
      this.gbx_RTOnFor.TabStop = false;
      this.gbx_RTOnFor.Text = "Tracking switched on for:";
      // 
      // chk_Toollists
      // 
      this.chk_Toollists.AutoSize = true;
      this.chk_Toollists.Location = new System.Drawing.Point(17, 69);
      this.chk_Toollists.Name = "chk_Toollists";
      this.chk_Toollists.Size = new System.Drawing.Size(71, 17);
      this.chk_Toollists.TabIndex = 2;
      this.chk_Toollists.Text = "Tool Lists";
      this.chk_Toollists.UseVisualStyleBackColor = true;
      // 
      // chk_Tools
      // 
      this.chk_Tools.AutoSize = true;
      this.chk_Tools.Location = new System.Drawing.Point(17, 45);
      this.chk_Tools.Name = "chk_Tools";
      this.chk_Tools.Size = new System.Drawing.Size(102, 17);
      this.chk_Tools.TabIndex = 1;
      this.chk_Tools.Text = "Tool Assemblies";
      this.chk_Tools.UseVisualStyleBackColor = true;
      // 
      // chk_Parts
      // 
      this.chk_Parts.AutoSize = true;
      this.chk_Parts.Location = new System.Drawing.Point(17, 21);
      this.chk_Parts.Name = "chk_Parts";
      this.chk_Parts.Size = new System.Drawing.Size(109, 17);
      this.chk_Parts.TabIndex = 0;
      this.chk_Parts.Text = "Tool Components";
      this.chk_Parts.UseVisualStyleBackColor = true;
      // 
      // RCSettingsForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(419, 152);
      this.Controls.Add(this.gbx_RTOnFor);
      this.Controls.Add(this.btn_OK);
      this.Controls.Add(this.btn_Cancel);
      this.Controls.Add(this.gbx_RTMode);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximumSize = new System.Drawing.Size(437, 196);
      this.MinimumSize = new System.Drawing.Size(437, 196);
      this.Name = "RCSettingsForm";
      this.Text = "Revision Tracking - Settings";
      this.Load += new System.EventHandler(this.RCSettingsForm_Load);
      this.gbx_RTMode.ResumeLayout(false);
      this.gbx_RTMode.PerformLayout();
      this.gbx_RTOnFor.ResumeLayout(false);
      this.gbx_RTOnFor.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion

    private GroupBox gbx_RTOnFor;
    private CheckBox chk_Toollists;
    private CheckBox chk_Tools;
    private CheckBox chk_Parts;

  }
}
