/*
 * Edits revision tracking settings in a dialog. On load, Refresh copies the three per-entity
 * tracking flags and the track mode from the settings object into check boxes and radio buttons.
 * OK writes the controls back through UpdateDataSource and then closes. Cancel closes without
 * writing anything. GetInstance keeps one form alive at a time.
 */
#region

using System;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.Platform.WTEntities;

#endregion

namespace GalviDex.Platform
{
  [WTLanguageInfo("RCTool")]
  public partial class RCSettingsForm : WTForm
  {
    /// <summary>
    /// Edited in place, so values saved by OK go straight into the caller's object.
    /// </summary>
    private readonly RevisionControlSettingsBase RCSettings;

    #region Private fields

    private static RCSettingsForm instance;

    #endregion

    #region Private methods

    #region Init

    private RCSettingsForm()
    {
      InitializeComponent();
    }

    private RCSettingsForm(RevisionControlSettingsBase rcs) : this()
    {
      RCSettings = rcs;
    }

    #endregion

    #region Form events

    private void RCSettingsForm_Load(object sender, EventArgs e)
    {
      if (Site != null && Site.DesignMode)
        return;
      Refresh();
    }

    protected override void Translate()
    {
      Translator.Translate(this, true, false);
    }

    public override void Refresh()
    {
      // The settings object must be a RevisionControlSettings at run time, or this cast throws.
      chk_Parts.Checked = ((RevisionControlSettings)RCSettings).TrackParts;
      chk_Tools.Checked = ((RevisionControlSettings)RCSettings).TrackTools;
      chk_Toollists.Checked = ((RevisionControlSettings)RCSettings).TrackToolLists;

      // If TrackMode is not FDA, ISO or None, no radio button ends up checked.
      rbt_FDAMode.Checked = RCSettings.TrackMode == TrackModes.FDA;
      rbt_ISOMode.Checked = RCSettings.TrackMode == TrackModes.ISO;
      rbt_NoMode.Checked = RCSettings.TrackMode == TrackModes.None;

      // The controls are filled before the base Refresh call.
      base.Refresh();
    }

    #endregion

    protected void UpdateRCSettings()
    {
      ((RevisionControlSettings)RCSettings).TrackParts = chk_Parts.Checked;
      ((RevisionControlSettings)RCSettings).TrackTools = chk_Tools.Checked;
      ((RevisionControlSettings)RCSettings).TrackToolLists = chk_Toollists.Checked;

      // "none" maps to None and "ISO Mode" to ISO, and anything else maps to FDA. So if no button
      // is checked, FDA is saved.
      RCSettings.TrackMode = rbt_NoMode.Checked ? TrackModes.None : rbt_ISOMode.Checked ? TrackModes.ISO : TrackModes.FDA;
    }

    //virtual: needed for derived class to mod UpdateRCSettings not Apply click button
    protected virtual void UpdateDataSource()
    {
      // Derived forms can override this to change what gets saved, without touching the button
      // handlers.
      UpdateRCSettings();
    }

    #endregion

    #region Public methods

    /// <summary>
    ///   Return RCSettingsForm instance.
    /// </summary>
    /// <param name="rcs">revision control settings to edit</param>
    /// <returns>Instance of this object.</returns>
    public static RCSettingsForm GetInstance(RevisionControlSettingsBase rcs)
    {
      // An existing live form keeps the settings object it was created with, and rcs is ignored.
      if (instance == null || instance.IsDisposed)
        instance = new RCSettingsForm(rcs);
      return instance;
    }

    #endregion

    #region Button events

    private void btn_OK_Click(object sender, EventArgs e)
    {
      // The settings are written before Close, so OK saves them.
      btn_Apply_Click(sender, e);
      Close();
    }

    private void btn_Apply_Click(object sender, EventArgs e)
    {
      UpdateDataSource();
    }

    private void btn_Cancel_Click(object sender, EventArgs e)
    {
      // The settings object is only changed in UpdateRCSettings, so Cancel leaves it as it was.
      Close();
    }
    #endregion
  }
}
