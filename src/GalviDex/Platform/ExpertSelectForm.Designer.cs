using GalviDex.Base.UI.Controls;

namespace GalviDex.Platform
{
  partial class ExpertSelectForm
  {
    /// <summary>
    ///   Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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
      this.picBox1 = new OLEBitmapPictureBox();
      this.picBox2 = new OLEBitmapPictureBox();
      this.picBox3 = new OLEBitmapPictureBox();
      this.picBox6 = new OLEBitmapPictureBox();
      this.picBox5 = new OLEBitmapPictureBox();
      this.picBox4 = new OLEBitmapPictureBox();
      this.picBox9 = new OLEBitmapPictureBox();
      this.picBox8 = new OLEBitmapPictureBox();
      this.picBox7 = new OLEBitmapPictureBox();
      this.btnEsc = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.picBox1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox6)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox5)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox4)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox9)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox8)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox7)).BeginInit();
      this.SuspendLayout();
      // 
      // picBox1
      // 
      this.picBox1.BackColor = System.Drawing.SystemColors.ControlDark;
      this.picBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.picBox1.Location = new System.Drawing.Point(13, 13);
      this.picBox1.Margin = new System.Windows.Forms.Padding(1);
      this.picBox1.Name = "picBox1";
      this.picBox1.Size = new System.Drawing.Size(100, 100);
      this.picBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.picBox1.TabIndex = 0;
      this.picBox1.TabStop = false;
      this.picBox1.Visible = false;
      this.picBox1.Click += new System.EventHandler(this.picBox1_Click);
      // 
      // picBox2
      // 
      this.picBox2.BackColor = System.Drawing.SystemColors.ControlDark;
      this.picBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.picBox2.Location = new System.Drawing.Point(115, 13);
      this.picBox2.Margin = new System.Windows.Forms.Padding(1);
      this.picBox2.Name = "picBox2";
      this.picBox2.Size = new System.Drawing.Size(100, 100);
      this.picBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.picBox2.TabIndex = 1;
      this.picBox2.TabStop = false;
      this.picBox2.Visible = false;
      this.picBox2.Click += new System.EventHandler(this.picBox2_Click);
      // 
      // picBox3
      // 
      this.picBox3.BackColor = System.Drawing.SystemColors.ControlDark;
      this.picBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.picBox3.Location = new System.Drawing.Point(217, 13);
      this.picBox3.Margin = new System.Windows.Forms.Padding(1);
      this.picBox3.Name = "picBox3";
      this.picBox3.Size = new System.Drawing.Size(100, 100);
      this.picBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.picBox3.TabIndex = 2;
      this.picBox3.TabStop = false;
      this.picBox3.Visible = false;
      this.picBox3.Click += new System.EventHandler(this.picBox3_Click);
      // 
      // picBox6
      // 
      this.picBox6.BackColor = System.Drawing.SystemColors.ControlDark;
      this.picBox6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.picBox6.Location = new System.Drawing.Point(217, 115);
      this.picBox6.Margin = new System.Windows.Forms.Padding(1);
      this.picBox6.Name = "picBox6";
      this.picBox6.Size = new System.Drawing.Size(100, 100);
      this.picBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.picBox6.TabIndex = 5;
      this.picBox6.TabStop = false;
      this.picBox6.Visible = false;
      this.picBox6.Click += new System.EventHandler(this.picBox6_Click);
      // 
      // picBox5
      // 
      this.picBox5.BackColor = System.Drawing.SystemColors.ControlDark;
      this.picBox5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.picBox5.Location = new System.Drawing.Point(115, 115);
      this.picBox5.Margin = new System.Windows.Forms.Padding(1);
      this.picBox5.Name = "picBox5";
      this.picBox5.Size = new System.Drawing.Size(100, 100);
      this.picBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.picBox5.TabIndex = 4;
      this.picBox5.TabStop = false;
      this.picBox5.Visible = false;
      this.picBox5.Click += new System.EventHandler(this.picBox5_Click);
      // 
      // picBox4
      // 
      this.picBox4.BackColor = System.Drawing.SystemColors.ControlDark;
      this.picBox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.picBox4.Location = new System.Drawing.Point(13, 115);
      this.picBox4.Margin = new System.Windows.Forms.Padding(1);
      this.picBox4.Name = "picBox4";
      this.picBox4.Size = new System.Drawing.Size(100, 100);
      this.picBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.picBox4.TabIndex = 3;
      this.picBox4.TabStop = false;
      this.picBox4.Visible = false;
      this.picBox4.Click += new System.EventHandler(this.picBox4_Click);
      // 
      // picBox9
      // 
      this.picBox9.BackColor = System.Drawing.SystemColors.ControlDark;
      this.picBox9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.picBox9.Location = new System.Drawing.Point(217, 217);
      this.picBox9.Margin = new System.Windows.Forms.Padding(1);
      this.picBox9.Name = "picBox9";
      this.picBox9.Size = new System.Drawing.Size(100, 100);
      this.picBox9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.picBox9.TabIndex = 8;
      this.picBox9.TabStop = false;
      this.picBox9.Visible = false;
      this.picBox9.Click += new System.EventHandler(this.picBox9_Click);
      // 
      // picBox8
      // 
      this.picBox8.BackColor = System.Drawing.SystemColors.ControlDark;
      this.picBox8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.picBox8.Location = new System.Drawing.Point(115, 217);
      this.picBox8.Margin = new System.Windows.Forms.Padding(1);
      this.picBox8.Name = "picBox8";
      this.picBox8.Size = new System.Drawing.Size(100, 100);
      this.picBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.picBox8.TabIndex = 7;
      this.picBox8.TabStop = false;
      this.picBox8.Visible = false;
      this.picBox8.Click += new System.EventHandler(this.picBox8_Click);
      // 
      // picBox7
      // 
      this.picBox7.BackColor = System.Drawing.SystemColors.ControlDark;
      this.picBox7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.picBox7.Location = new System.Drawing.Point(13, 217);
      this.picBox7.Margin = new System.Windows.Forms.Padding(1);
      this.picBox7.Name = "picBox7";
      this.picBox7.Size = new System.Drawing.Size(100, 100);
      this.picBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.picBox7.TabIndex = 6;
      this.picBox7.TabStop = false;
      this.picBox7.Visible = false;
      this.picBox7.Click += new System.EventHandler(this.picBox7_Click);
      // 
      // btnEsc
      // 
      this.btnEsc.Location = new System.Drawing.Point(217, 339);
      this.btnEsc.Name = "btnEsc";
      this.btnEsc.Size = new System.Drawing.Size(100, 23);
      this.btnEsc.TabIndex = 1;
      this.btnEsc.Tag = "/T";
      this.btnEsc.Text = "Close";
      this.btnEsc.UseVisualStyleBackColor = true;
      this.btnEsc.Click += new System.EventHandler(this.btnEsc_Click);
      // 
      // ExpertSelectForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(330, 374);
      this.Controls.Add(this.btnEsc);
      this.Controls.Add(this.picBox9);
      this.Controls.Add(this.picBox8);
      this.Controls.Add(this.picBox7);
      this.Controls.Add(this.picBox6);
      this.Controls.Add(this.picBox5);
      this.Controls.Add(this.picBox4);
      this.Controls.Add(this.picBox3);
      this.Controls.Add(this.picBox2);
      this.Controls.Add(this.picBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "ExpertSelectForm";
      this.Tag = "/T";
      this.Text = "Expert selection";
      this.Load += new System.EventHandler(this.ExpertSelectForm_Load);
      ((System.ComponentModel.ISupportInitialize)(this.picBox1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox3)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox6)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox5)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox4)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox9)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox8)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picBox7)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private OLEBitmapPictureBox picBox1;
    private OLEBitmapPictureBox picBox2;
    private OLEBitmapPictureBox picBox3;
    private OLEBitmapPictureBox picBox6;
    private OLEBitmapPictureBox picBox5;
    private OLEBitmapPictureBox picBox4;
    private OLEBitmapPictureBox picBox9;
    private OLEBitmapPictureBox picBox8;
    private OLEBitmapPictureBox picBox7;
    private System.Windows.Forms.Button btnEsc;
  }
}
