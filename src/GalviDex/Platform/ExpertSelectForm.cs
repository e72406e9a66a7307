/*
 * Shows a dialog of up to nine picture boxes, one for each expert row the query returns.
 * GetInstance keeps a single form and creates a new one only after the old one is disposed. On
 * load, each row's Nr becomes an Expert with its picture loaded. The Expert is stored in a box's
 * Tag and that box is made visible. A click casts the Tag back to an Expert. RunExpert then
 * launches it if its file exists, or shows a message that it is not installed.
 */
#region

using System;
using System.Data;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.Base.UI.Controls;

#endregion

namespace GalviDex.Platform
{
  public partial class ExpertSelectForm : ZendaViaForm
  {
    #region Private fields

    /// <summary>
    /// Shared form that GetInstance hands out again.
    /// </summary>
    private static ExpertSelectForm instance;

    #endregion

    private ExpertSelectForm()
    {
      Initialize();
    }

    #region Properties

    private string ToolOrPartEntityName = "";

    #endregion

    #region Constructor

    private ExpertSelectForm(string entity) : this()
    {
      ToolOrPartEntityName = entity;
    }

    #endregion

    #region Public methods

    /// <summary>
    ///   Return ExpertSelectForm instance.
    /// </summary>
    /// <param name="entity">entity of the calling view - to get related experts</param>
    /// <returns>Instance of this object.</returns>
    public static ExpertSelectForm GetInstance(string entity)
    {
      // When a live form already exists, the entity argument is ignored and the form keeps the
      // entity it was created with.
      if (instance == null || instance.IsDisposed)
        instance = new ExpertSelectForm(entity);
      return instance;
    }

    #endregion

    #region Private methods

    #region Init

    private void Initialize()
    {
      InitializeComponent();
      // Registers the default text for the message that RunExpert shows when no expert file is
      // found.
      WTLangHelper.AddMsg(MsgId.ExpertIsNotInstalled, "Expert not installed. Please ask your tool supplier for the most recent version.");
      // The caption is looked up by the form's name.
      Text = WTLang.GetEntry(Name, Name).Caption;
    }

    #endregion

    #region Form events

    private void ExpertSelectForm_Load(object sender, EventArgs e)
    {
      // Skips the database query while the form is open in the designer.
      if (Site != null && Site.DesignMode)
        return;

      using (var ds = WTDP.OpenDataset(WTDP.GetQuery.S_ExpertSelectForm()))
      {
        byte ind = 0;
        // In this array order the boxes fill the 3x3 grid left to right and then top to bottom.
        OLEBitmapPictureBox[] pics = {picBox1, picBox2, picBox3, picBox4, picBox5, picBox6, picBox7, picBox8, picBox9};
        foreach (DataRow row in ds.GetRows())
        {
          // Each expert takes its number from the row's Nr field and the entity of the calling
          // view.
          var expert = new Expert(WTDataProvider.GetFieldValue<int>(row, "Nr"), ToolOrPartEntityName);
          expert.FindPicture();
          pics[ind].Tag = expert;
          pics[ind].SetImage(expert.Bitmap);
          pics[ind++].Visible = true;
          // Rows after the ninth are ignored, and boxes without a row stay hidden, so they cannot
          // be clicked.
          if (ind == pics.Length)
            return;
        }
      }
    }

    private void RunExpert(Expert e)
    {
      if (e.FindFile())
      {
        // The form is hidden rather than closed, so the same instance stays available through
        // GetInstance.
        Hide();
        e.Run();
      }
      else
        WTForms.ShowInfoMessageBox(WTLangHelper.GetMsg(MsgId.ExpertIsNotInstalled), null);
    }

    #endregion

    #region PictureBox Clicks

    private void picBox1_Click(object sender, EventArgs e)
    {
      RunExpert((Expert)picBox1.Tag);
    }

    private void picBox2_Click(object sender, EventArgs e)
    {
      RunExpert((Expert)picBox2.Tag);
    }

    private void picBox3_Click(object sender, EventArgs e)
    {
      RunExpert((Expert)picBox3.Tag);
    }

    private void picBox4_Click(object sender, EventArgs e)
    {
      RunExpert((Expert)picBox4.Tag);
    }

    private void picBox5_Click(object sender, EventArgs e)
    {
      RunExpert((Expert)picBox5.Tag);
    }

    private void picBox6_Click(object sender, EventArgs e)
    {
      RunExpert((Expert)picBox6.Tag);
    }

    private void picBox7_Click(object sender, EventArgs e)
    {
      RunExpert((Expert)picBox7.Tag);
    }

    private void picBox8_Click(object sender, EventArgs e)
    {
      RunExpert((Expert)picBox8.Tag);
    }

    private void picBox9_Click(object sender, EventArgs e)
    {
      RunExpert((Expert)picBox9.Tag);
    }

    private void btnEsc_Click(object sender, EventArgs e)
    {
      // Once the form is disposed, the next GetInstance call builds a new form.
      Close();
    }

    #endregion

    #endregion
  }
}
