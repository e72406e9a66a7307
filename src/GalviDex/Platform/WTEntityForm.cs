/*
 * Base window for editing one database record at a time, held in CurrentEntity. Assigning a
 * different record raises CurrentEntityChanged, and the form's own handler then refreshes the form
 * and the revision-status button. Header buttons create, copy, delete, save, print and close
 * records. Footer buttons and Ctrl+Left/Right move through the results of the current search form,
 * and every id the search form selects is saved over and then loaded through LoadData. Subclasses
 * must supply GetEntityInstance(int), because the base version throws, and they fill in the
 * binding hooks. When the user closes the window, it saves and hides instead of closing, and it
 * subscribes to a static license event that Dispose removes again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.Base.UI.Forms;
using GalviDex.Platform.WTEntities;
using GalviDex.Platform.Controls;
using GalviDex.Base.UI.Search;
using System.Reflection;

namespace GalviDex.Platform
{
     /// <summary>
     /// Derived forms supply the entity type and binding; this class runs the record lifecycle and
     /// the search-form wiring.
     /// </summary>
     public class WTEntityForm : WTMasterDataForm
    {
         private WTDataBound _CurrentEntity;

        /// <summary>
        /// Search forms this window has subscribed to. Each form is added once and removed again
        /// when it hides.
        /// </summary>
        protected List<WTSearchForm> searchForms = new List<WTSearchForm>();

        /// <summary>
        /// The change event fires only when a different instance is assigned; assigning the same
        /// object again raises nothing, even if its fields changed.
        /// </summary>
        public virtual WTDataBound CurrentEntity
        {
            get { return _CurrentEntity; }
            set
            {
                if (!ReferenceEquals(value, _CurrentEntity))
                {
                    _CurrentEntity = value;
                    OnCurrentEntityChanged(new WTDataBoundEventArgs(_CurrentEntity));
                }
            }
        }

        public event EventHandler<WTDataBoundEventArgs> CurrentEntityChanged;

        protected virtual void OnCurrentEntityChanged(WTDataBoundEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            EventHandler<WTDataBoundEventArgs> changed = CurrentEntityChanged;
            if (changed != null) changed(this, e);
        }

        /// <summary>
        /// Looks up the "WTT" language instance on every access; the delete, error and "Total:"
        /// messages come from it.
        /// </summary>
        protected static WTLanguage ZendaViaLang
        {
            get { return WTLanguage.GetInstance("WTT", false); }
        }

        protected WTEntityForm()
        {
            InitializeInstance();
        }

        private void InitializeInstance()
        {
            InitializeComponent();

            // _CurrentEntity is already null and the handler is not yet attached, so this
            // assignment raises no event.
            CurrentEntity = null;
            
            wtMasterDataHeader.SaveButtonClick += new EventHandler(wtMasterDataHeader_SaveButtonClick);
            wtMasterDataHeader.NewButtonClick += new EventHandler(wtMasterDataHeader_NewButtonClick);
            wtMasterDataHeader.CloseButtonClick += new EventHandler(wtMasterDataHeader_CloseButtonClick);
            wtMasterDataHeader.CopyButtonClick += new EventHandler(wtMasterDataHeader_CopyButtonClick);
            wtMasterDataHeader.DeleteButtonClick += new EventHandler(wtMasterDataHeader_DeleteButtonClick);
            wtMasterDataHeader.RCStatusButtonClick += new EventHandler(wtMasterDataHeader_RCStatusButtonClick);
            CurrentEntityChanged += new EventHandler<WTDataBoundEventArgs>(WTEntityForm_CurrentEntityChanged);
            // isNCForm is virtual and read from the base constructor, so an override must not
            // depend on fields that the subclass constructor sets.
            // The handler is kept so that Dispose takes it off the static event again.
            if (!isNCForm)
                WTLicense.WTLicenseChanged += wtLicenseChanged = new WTLicense.WTLicenseChangedEventHandler((Lic) => { this.SafeInvoke(d => d.LicenseChanged(Lic)); });
            else
                WTLicense.NCLicenseChanged += ncLicenseChanged = new WTLicense.NCLicenseChangedEventHandler((Lic) => { this.SafeInvoke(d => d.LicenseChanged(Lic)); });
            wtMasterDataFooter.PrevButtonClick += new EventHandler( wtMasterDataFooter_PrevButtonClick );
            wtMasterDataFooter.NextButtonClick += new EventHandler( wtMasterDataFooter_NextButtonClick );
            wtMasterDataFooter.SWinButtonClick += new EventHandler( wtMasterDataFooter_SWinButtonClick );

            // Placeholder caption; derived forms are expected to set their own.
            Text = "WTEntityForm";

            InEntityPreviewMode = false;
        }

        private WTLicense.WTLicenseChangedEventHandler wtLicenseChanged;
        private WTLicense.NCLicenseChangedEventHandler ncLicenseChanged;

        /// <summary>
        /// Only one of the two handler fields is ever set; removing a null handler from an event
        /// has no effect.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            WTLicense.WTLicenseChanged -= wtLicenseChanged;
            WTLicense.NCLicenseChanged -= ncLicenseChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs on the form's thread through SafeInvoke and enables the controls again under the
        /// new license, if the form still exists.
        /// </summary>
        private void LicenseChanged(WTKeyLicense newLicenseStatus)
        {
            if (!IsDisposed) EnableControls(CurrentEntity != null);
        }

        void WTEntityForm_CurrentEntityChanged(object sender, WTDataBoundEventArgs e)
        {
            CurrentEntityChangedProc(e.WTDB);
            UpdateLastRevisionOnButton();
        }

        /// <summary>
        /// The base version only refreshes when the record is cleared; overrides can react to a
        /// newly loaded record.
        /// </summary>
        protected virtual void CurrentEntityChangedProc(WTDataBound currentEntity)
        {
            if (currentEntity == null)
                Refresh();
        }

        /// <summary>
        /// MsgDelete set to 0 skips the confirmation. Any other value shows message 7 from the
        /// "WTT" language, whatever number MsgDelete holds.
        /// </summary>
        protected void wtMasterDataHeader_DeleteButtonClick(object sender, EventArgs e)
        {
            if (CurrentEntity != null)
            {
                if (MsgDelete == 0
                         ||
                     ShowResultMessageBox
                     (ZendaViaLang.GetMsgSafe(7, "Delete this record?")
                         ) == DialogResult.OK)
                {
                    DeleteData();
                    UpdateLastRevisionOnButton();
                }
            }
        }

        /// <summary>
        /// Deletes the row, then clears CurrentEntity, which raises the change event and, in the
        /// base handling, refreshes the form empty.
        /// </summary>
        protected virtual void DeleteData()
        {
            CurrentEntity.DBDelete();
            CurrentEntity = null;
        }
        /// <summary>
        /// Instance shortcut that passes this form's own language to the static check.
        /// </summary>
        protected virtual bool CheckBeforeDelete(string tableName,
                                                     string lookupValueFieldName, long lookupValue,
                                                     string displayedValueFieldName,
                                                     int WTLangNonDeleteRefMsgNr, int WTLangFieldMsgNr)
        {
            return CheckBeforeDelete
            (tableName, lookupValueFieldName, lookupValue, displayedValueFieldName, 
                WTLang, WTLangNonDeleteRefMsgNr, WTLangFieldMsgNr);

        }

        /// <summary>
        /// Returns true only when no rows in the database refer to the value. Otherwise the user is
        /// told the operation is cancelled and may view up to 20 of the referring values plus two
        /// summary rows. The method returns false whichever button is pressed.
        /// </summary>
        public static bool CheckBeforeDelete(string tableName,
                                                     string lookupValueFieldName, long lookupValue,
                                                     string displayedValueFieldName,
                                                     WTLanguage WTL,
                                                     int WTLangNonDeleteRefMsgNr, int WTLangFieldMsgNr)
        {
            const int maxListCountWithBoxToScroll = 20;
            const int maxListCount = maxListCountWithBoxToScroll+2; //two info rows includes
            List<string> list
                = WTDataProvider.GetDefaultInstance()
                    .ListOfReferences
                    (tableName,
                    lookupValueFieldName, lookupValue,
                    displayedValueFieldName);
            if (list.Count == 0)
                return true;
            else 
            {
                // "$" in the message is replaced by the localized field name, falling back to the
                // table name.
                if( WTForms.ShowInfoOKCancelMessageBox
                        (WTL.GetMsgSafe( WTLangNonDeleteRefMsgNr,
                           "Current entity refers to some related data records ($),\n"+
                            "so the operation is being cancelled.\n"+ 
                            "Continue with displaying these records info?")
                         .Replace("$",  WTL.GetMsgSafe(WTLangFieldMsgNr, tableName )), null
                        ) == System.Windows.Forms.DialogResult.OK
                  )
                {
                    // Example: with 35 references, "..." goes in at index 20 and "Total:" at index
                    // 21, with a count of 35 (the "..." row already inserted is not counted);
                    // GetRange then keeps 22 rows.
                    if (list.Count > maxListCountWithBoxToScroll)
                    {
                        list.Insert(maxListCountWithBoxToScroll, "...");
                        list.Insert(maxListCountWithBoxToScroll+1, 
                            ZendaViaLang.GetMsgSafe(33, "Total:") + (list.Count - 1));
                        list = list.GetRange(0, maxListCount);
                    }
                    // Shows the column name as a header line, then one referring value per line.
                    WTForms.ShowInfoMessageBox(displayedValueFieldName + ":\n" + string.Join("\n", list.ToArray()), null);
                }
                return false;
            }
            
        }

        /// <summary>
        /// Saves the current record first, then inserts a copy that becomes the new current record.
        /// The prompt uses message number MsgCopy from the form's language.
        /// </summary>
        protected void wtMasterDataHeader_CopyButtonClick(object sender, EventArgs e)
        {
            if (CurrentEntity != null)
            {
                if (MsgCopy == 0
                    ||
                    ShowResultMessageBox(WTLang.GetMsgSafe(MsgCopy, "Copy record?")) == DialogResult.OK)
                {
                    SaveCurrentEntity();
                    CopyData();
                    UpdateLastRevisionOnButton();
                }
            }
        }

        /// <summary>
        /// Builds a new instance through GetEntityInstance(), copies the current record into it and
        /// inserts it through AddNewEntity.
        /// </summary>
        protected virtual void CopyData()
        {
            WTDataBound wtdb = GetEntityInstance();
            wtdb.CopyFrom(CurrentEntity, false, false, false);
            AddNewEntity(wtdb);
        }

        /// <summary>
        /// Does nothing here; derived forms override it to handle revision-status clicks.
        /// </summary>
        protected virtual void wtMasterDataHeader_RCStatusButtonClick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A null or non-revisioned record falls into the else branch and clears both the button
        /// text and its tooltip.
        /// </summary>
        protected void UpdateLastRevisionOnButton()
        {
            if (CurrentEntity is RevisionedEntity)
            {
                RevisionedEntity re = CurrentEntity as RevisionedEntity;
                wtMasterDataHeader.btnRCStatus.Text = re.GetLastRevisionStateAbbreviation();
                toolTipWT.SetToolTip(wtMasterDataHeader.btnRCStatus, re.GetLastRevisionStateName());
            }
            else
            {
                wtMasterDataHeader.btnRCStatus.Text = string.Empty;
                toolTipWT.SetToolTip(wtMasterDataHeader.btnRCStatus, string.Empty);
            }
        }

        protected void wtMasterDataHeader_CloseButtonClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Id 0 asks for a new, unsaved instance; the base overload throws, so a derived form has
        /// to override it.
        /// </summary>
        protected virtual WTDataBound GetEntityInstance()
        {
            return GetEntityInstance(0);
        }
        protected virtual WTDataBound GetEntityInstance(int id)
        {
            throw new WTEntityException("Method is not implemented yet");
        }

        /// <summary>
        /// MsgCreate set to 0 skips the prompt. Otherwise the prompt always uses message 2. The
        /// current record is saved before the new one is inserted.
        /// </summary>
        protected void wtMasterDataHeader_NewButtonClick(object sender, EventArgs e)
        {
            if (MsgCreate == 0
                 ||
                ShowResultMessageBox(2, "Create new record?") == DialogResult.OK)
            {
                SaveCurrentEntity();
                AddNewEntity(GetEntityInstance());
                UpdateLastRevisionOnButton();
            }
        }

        /// <summary>
        /// Save Data routine without user prompting
        /// </summary>
        /// <returns>true if data has been saved successfully</returns>
        protected virtual bool SaveData(bool ignoreEntityChanged)
        {
            if (CurrentEntity == null)
                return false;

            bool ok = false;
            try
            {
                // When ignoreEntityChanged is true, the update runs even if the record reports no
                // changes; the Save button relies on this.
                if (ignoreEntityChanged || CurrentEntity.Changed)
                {
                    log.Info("Saving current entity {0}", CurrentEntity);
                    int rowsAffected = CurrentEntity.DBUpdate();
                    // Zero rows updated is treated as a missing record; this exception is logged
                    // below and passed on to the caller, unlike other failures.
                    if (rowsAffected == 0)
                        throw new WTRecordNotFoundException( "DBUpdate didn't affect any records, looks like the entity "+
                             "has not been found: " + ToString());
                    // A negative row count leaves ok false without raising an error.
                    ok = rowsAffected > 0;
                    log.Info("                  ... {0} records updated", rowsAffected);
                }
                else
                {
                    log.Info("Skipping saving of the UNCHANGED current entity");
                }
                
            }
            catch (WTRecordNotFoundException)
            {
                log.Warn("DBUpdate didn't affect any records, looks like the entity has not been found: " + ToString());
                throw;
            }
            catch (Exception exc)
            {
                // Any other failure is logged and shown to the user and then swallowed, so the
                // method returns false.
                log.Warn("An error has occured while saving the entity", exc);
                ShowErrorMessageBox(ZendaViaLang.GetMsgSafe(314, "An error while saveing a record has occured"));
            }
            return ok;
        }

        /// <summary>
        /// Writes only when the record reports changes; used for the implicit saves before
        /// navigating, copying, creating and closing.
        /// </summary>
        protected virtual bool SaveData()
        {
            return SaveData(false);
        }

        void  wtMasterDataHeader_SaveButtonClick(object sender, EventArgs e)
        {
            if (CurrentEntity != null)
            {
                SaveDataBySaveButton();
            }
        }

        /// <summary>
        /// Forces the update whether or not the record reports changes.
        /// </summary>
        protected virtual void SaveDataBySaveButton()
        {
            SaveData(true);
        }

        /// <summary>
        /// The insert runs before the record becomes current, so if it fails, the previous record
        /// stays loaded and only an error message appears.
        /// </summary>
        protected virtual void AddNewEntity(WTDataBound newEntity)
        {
            if (newEntity != null)
            {
                try
                {
                    newEntity.DBInsert();
                    CurrentEntity = newEntity;
                    Refresh();
                }
                catch (Exception exc)
                {
                    log.Error("An error while adding a new record has occured", exc);
                    ShowErrorMessageBox(ZendaViaLang.GetMsgSafe(3, "An error while adding a new record has occured"));
                }
            }
        }

        /// <summary>
        /// Unbinds the controls every time and binds them again only when a record is loaded; the
        /// enabled state follows whether a record exists.
        /// </summary>
        public override void Refresh()
        {
            EnableControls(CurrentEntity != null);

            UnBindData();
            if (CurrentEntity != null) BindData();

            base.Refresh();
        }

        /// <summary>
        /// Combos are bound before the record's controls and unbound after them, in mirrored order.
        /// </summary>
        protected virtual void BindData()
        {
            log.Debug(">>>>>>>>>>>>> Binding data controls");
            BindCombos();
            WTForms.BindControls(CurrentEntity, BindingFormats);
        }

        protected virtual void UnBindData()
        {
            log.Debug(">>>>>>>>>>>>> Unbinding data controls");
            WTForms.UnBindControls(BindingFormats);
            UnBindCombos();
        }


        protected virtual void BindCombos()
        {
        }

        protected virtual void UnBindCombos()
        {
        }
        #region ==================== Function Keys and Search Forms ==================== 
        /// <summary>
        /// Subscribes to a search form only the first time it is passed in; on every call the form
        /// is shown, brought to the front and activated.
        /// </summary>
        protected virtual WTSearchForm CallSearchForm(WTSearchForm f)
        {
            if (!searchForms.Contains(f))
            {
                searchForms.Add(f);
                f.DataApplied += new EventHandler<SearchValueEventArgs<object>>(SearchDataApplied);
                f.DataChanged += new EventHandler<SearchValueEventArgs<object>>(SearchDataChanged);
                f.Hidden += new EventHandler(SearchForm_Hidden);
            }
            f.Show();
            f.BringToFront();
            f.Activate();
            return f;
        }

        /// <summary>
        /// Set when a search form is registered in preview mode, and cleared when any search form
        /// hides. FormClosing leaves search forms open while it is set.
        /// </summary>
        protected bool InEntityPreviewMode;

        /// <summary>
        /// A preview form only drives next/previous navigation; unlike CallSearchForm, its
        /// DataApplied and DataChanged events are not handled.
        /// </summary>
        public virtual void EnterEntityPreviewMode(WTSearchForm f)
        {
            if (!searchForms.Contains(f))
            {
                searchForms.Add(f);
                 f.NextOrPrevClicked += SearchDataChanged;
                f.Hidden += new EventHandler(SearchForm_Hidden);
                InEntityPreviewMode = true;
            }
            CurrentSearchForm = f;
            BringToFront();
        }

        /// <summary>
        /// Saves the current record before loading the selected id; if that id no longer exists,
        /// the form is cleared.
        /// </summary>
        public virtual void SearchDataChanged(object sender, SearchValueEventArgs<object> e)
        {
            SaveCurrentEntity();

            LoadData(e.ValueAsInt);
            this.BringToFront();
        }

        /// <summary>
        /// Saving without user prompting. Called in SearchDataChanged routines
        /// </summary>
        protected virtual void SaveCurrentEntity()
        {
            if (CurrentEntity != null)
            {
                SaveData();
            }
        }

        /// <summary>
        /// The form that applied a value becomes the current search form, which shows the footer's
        /// previous/next controls, and its Hidden subscription is moved to it.
        /// </summary>
        protected virtual void SearchDataApplied(object sender, SearchValueEventArgs<object> e)
        {
            WTSearchForm f = sender as WTSearchForm;
            if (CurrentSearchForm != null)
            {
                CurrentSearchForm.Hidden -= new EventHandler(SearchForm_Hidden);  
            }
            CurrentSearchForm = f;
            CurrentSearchForm.Hidden += new EventHandler(SearchForm_Hidden);    
            SearchDataChanged(sender, e);
            this.BringToFront();
        }

        /// <summary>
        /// Detaches every handler either registration path may have added; removing a handler that
        /// was never attached has no effect.
        /// </summary>
        void SearchForm_Hidden(object sender, EventArgs e)
        {
            WTSearchForm f = sender as WTSearchForm;
            f.DataApplied -= SearchDataApplied;
            f.DataChanged -= SearchDataChanged;
            f.NextOrPrevClicked -= SearchDataChanged;
            f.Hidden -= SearchForm_Hidden;
            if (ReferenceEquals(CurrentSearchForm, f)) CurrentSearchForm = null;
            if (searchForms.Contains(f)) searchForms.Remove(f);
            InEntityPreviewMode = false;
        }


        /// <summary>
        /// The footer shows its previous/next controls only while a search form is current.
        /// </summary>
        protected WTSearchForm CurrentSearchForm
        {
            get { return currentSearchForm; }
            set
            {
                currentSearchForm = value;
                wtMasterDataFooter.ViewPrevNextControls( currentSearchForm != null);
            }
        }
        #endregion ==================== Function Keys and Search Forms ==================== 


        #region ================== PREV NEXT CONTROL =======
        /// <summary>
        /// Only Ctrl on its own, with no other modifier, triggers navigation; suppressing the key
        /// press keeps the arrow from also reaching the focused control.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == Keys.Control)
            {
                if (e.KeyCode == Keys.Left)
                {
                    e.SuppressKeyPress = true; 
                    GoPrev();
                }
                else if (e.KeyCode == Keys.Right)
                {
                    e.SuppressKeyPress = true;
                    GoNext();
                }
            }
        }

        private void wtMasterDataFooter_PrevButtonClick(object sender, EventArgs e)
        {
            GoPrev();
        }

        /// <summary>
        /// Does nothing when no search form is current; the search form then reports the new id
        /// through its events.
        /// </summary>
        protected void GoPrev()
        {
            if (CurrentSearchForm != null)
                CurrentSearchForm.goPrev();
        }

        private void wtMasterDataFooter_NextButtonClick(object sender, EventArgs e)
        {
            GoNext();
        }

        protected void GoNext()
        {
            if (CurrentSearchForm != null)
                CurrentSearchForm.goNext();
        }

        private void wtMasterDataFooter_SWinButtonClick(object sender, EventArgs e)
        {
            if (CurrentSearchForm != null)
            {
                CurrentSearchForm.Focus();
                CurrentSearchForm.BringToFront();
            }
        }

        #endregion ==============  PREV NEXT CONTROL =======


        /// <summary>
        /// One shared selections instance for all entity forms.
        /// </summary>
        protected static readonly AppUserSelections AppUserSel = AppUserSelections.GetInstance();

        public virtual void LoadData(int id)
        {
            LoadData(id,true);
        }

        /// <summary>
        /// If the record is not found, it arrives as an inner exception of WTDataBoundException.
        /// With unloadEntityIfNotFound true the form is cleared; otherwise the previous record
        /// stays. Any other data error is rethrown. The form is refreshed either way.
        /// </summary>
        protected virtual void LoadData(int id, bool unloadEntityIfNotFound) 
        {
            WTDataBound wdb = GetEntityInstance(id);

            try
            {
                wdb.FillData(false);
                CurrentEntity = wdb;
            }
            catch (WTDataBoundException e)
            {

                if (e.InnerException is WTRecordNotFoundException)
                {
                    if (unloadEntityIfNotFound)
                        CurrentEntity = null;
                }
                else
                    throw e;
            }
            Refresh();
        }

        /// <summary>
        /// Passed to WTPrint to choose the report; the base value is empty.
        /// </summary>
        protected virtual string ReportTreeLocation
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Chooses which static license event the constructor subscribes to.
        /// </summary>
        protected virtual bool isNCForm
        {
            get { return false; }
        }

        #region  ==================== ERROR OUT OF BOUNDS PROTECTION =============

        /// <summary>
        /// Message numbers for the create, copy and delete prompts; 0 turns the prompt off. Only
        /// MsgCopy also picks the text shown.
        /// </summary>
        public int MsgCreate = 2;
        public int MsgCopy = 4;
        public int MsgDelete = 7;
        #endregion ==================== ERROR OUT OF BOUNDS PROTECTION =============

        /// <summary>
        /// Colours the background panel by the record's last revision state. Edit becomes yellow or
        /// white depending on the flag. A failure while reading the state restores the previous
        /// colour and visibility. A loaded record without revisions leaves the panel as it was.
        /// </summary>
        protected void TDRCColorizeBorder(bool yellowByLicenseOrRight)
        {
            Color defaultColor = pnlRCStatusColor.BackColor;
            bool defaultVisible = pnlRCStatusColor.Visible;
            if (CurrentEntity is RevisionedEntity)
            {
                try
                {
                    RevisionedEntity re = CurrentEntity as RevisionedEntity;
                    pnlRCStatusColor.Visible = true;
                    switch (re.GetLastRevisionState())
                    {
                        case RevisionStates.Edit:
                            if (yellowByLicenseOrRight)
                                pnlRCStatusColor.BackColor = Color.Yellow;
                            else
                                pnlRCStatusColor.BackColor = Color.White;
                            break;
                        case RevisionStates.Release:
                            pnlRCStatusColor.BackColor = Color.Green;
                            break;
                        case RevisionStates.Lock:
                            pnlRCStatusColor.BackColor = Color.Red;
                            break;
                        case RevisionStates.Archive:
                            pnlRCStatusColor.BackColor = Color.Black;
                            break;
                    }
                }
                catch (Exception)
                {
                    pnlRCStatusColor.BackColor = defaultColor;
                    pnlRCStatusColor.Visible = defaultVisible;
                }
            }
            else if (CurrentEntity == null)
            {
                pnlRCStatusColor.Visible = false;
            }
        }



        private void wtMasterDataHeader_PrintButtonClick(object sender, EventArgs e)
        {
            if (CurrentEntity != null)
            {
                SaveCurrentEntity(); //In case when no changes by the user has been saved manually
                // The report is given the value of the record's key field.
                WTPrint.Print(WTDP, CurrentEntity.GetFieldOrPropertyValueByName(CurrentEntity.KeyName),
                                        ReportTreeLocation);
            }
        }
        private WTSearchForm currentSearchForm;

        /// <summary>
        /// The panel fills the client area. Each SetChildIndex(…, 0) moves a control to the front,
        /// so the footer ends up frontmost, then the header, with the panel behind both.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlRCStatusColor = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // wtMasterDataFooter
            // 
            this.wtMasterDataFooter.Location = new System.Drawing.Point(0, 407);
            this.wtMasterDataFooter.Size = new System.Drawing.Size(639, 31);
            this.wtMasterDataFooter.TabIndex = 2;
            // 
            // wtMasterDataHeader
            // 
            this.wtMasterDataHeader.PrintButtonClick += new System.EventHandler(this.wtMasterDataHeader_PrintButtonClick);
            // 
            // pnlRCStatusColor
            // 
            this.pnlRCStatusColor.BackColor = System.Drawing.SystemColors.Control;
            this.pnlRCStatusColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRCStatusColor.Location = new System.Drawing.Point(0, 0);
            this.pnlRCStatusColor.Name = "pnlRCStatusColor";
            this.pnlRCStatusColor.Size = new System.Drawing.Size(639, 438);
            this.pnlRCStatusColor.TabIndex = 1;
            // 
            // WTEntityForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(639, 438);
            this.Controls.Add(this.pnlRCStatusColor);
            this.Name = "WTEntityForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WTEntityForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.Controls.SetChildIndex(this.pnlRCStatusColor, 0);
            this.Controls.SetChildIndex(this.wtMasterDataHeader, 0);
            this.Controls.SetChildIndex(this.wtMasterDataFooter, 0);
            this.ResumeLayout(false);

        }

        protected Panel pnlRCStatusColor;

        /// <summary>
        /// Always saves first. When the user closes the window, the close is cancelled and the
        /// window is only hidden, so the same instance can be shown again. Search forms are closed
        /// unless in preview mode, and the list is emptied either way. Other close reasons proceed
        /// normally.
        /// </summary>
        protected virtual void WTEntityForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveCurrentEntity();

            if (CloseReason.UserClosing == e.CloseReason)
            {
                e.Cancel = true;
                if (!InEntityPreviewMode)
                    CloseAllSearchForms();
                searchForms.Clear();
                this.Hide();
            }
        }
        /// <summary>
        /// Simple form closing, when using mastedata header and footer and calling searchforms. Saves data calls closing all related searcforms.
        /// </summary>
        protected void SimpleClosingProc()
        {
            // Forces a save even of an unchanged record, then closes every tracked search form.
            SaveDataBySaveButton();
            CloseAllSearchForms();
        }

        /// <summary>
        /// With clearList false, the list is not cleared here, although Hidden handlers raised by
        /// the closes may still remove entries.
        /// </summary>
        protected void CloseAllSearchForms(bool clearList = true)
        {
            // A copy of the list is walked because closing a form can raise Hidden, which removes
            // that form from searchForms during the loop.
            foreach (Form f in searchForms.ToList())
            {
                // Forms already disposed or being disposed are skipped.
                if (f != null && !f.Disposing && !f.IsDisposed)
                {
                    f.Close();
                }
            }

            if (clearList)
                searchForms.Clear();
        }



        static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// Call your own code to make a display of presented notes
        /// Example:
        ///             noteControl.BackColor = presented
        ///                   ? Color.Yellow
        ///                   : Color.Transparent;
        /// </summary>
        protected virtual void DisplayNotePresence(bool presented, Control noteControl)
        {
            // The base marks a non-empty note with the shared not-empty colour and clears it
            // otherwise.
            noteControl.BackColor = presented
                  ? WTConst.NotEmptyContentColor
                  : Color.Transparent;
        }

        /// <param name="NoteEntity">prepared note, which has to be filled inside this sub</param>
        /// <param name="Parent">control, whose back color shows whether there is a NoteText.</param>
        protected void EditNote(NoteBase NoteEntity, Control Parent)
        {
            long Nr = NoteEntity.Nr;
            NoteEntity.FillData(true);
            // Nr is restored after FillData so the note keeps the number it was prepared with.
            NoteEntity.Nr = Nr;

            NoteEditorPopup NoteEditor = new NoteEditorPopup(NoteEntity.NoteText, Parent);
            NoteEditor.ReadOnly = NoteReadOnly;
            NoteEditor.Popup.DropDownClosed += (s, e) =>
              {
                  // A checkbox used to open the editor is unchecked when the popup closes.
                  if (Parent is System.Windows.Forms.CheckBox)
                      (Parent as System.Windows.Forms.CheckBox).Checked = false;
                  if (NoteEditor.NoteTextChanged)
                  {
                      NoteEntity.NoteText = NoteEditor.NoteText;
                      if (string.IsNullOrEmpty(NoteEntity.NoteText) && NoteEntity.Exists(false))
                      {
                          NoteEntity.DBDelete();
                      }
                      else
                      {
                          NoteEntity.DBUpdateOrInsert();
                      }
                  }
                  DisplayNotePresence(!string.IsNullOrEmpty(NoteEntity.NoteText), Parent);
              };
            NoteEditor.Popup.Show();
        }

        #region ---------------- DEBUG -------------------

        /// <summary>
        /// additional right for Edit of the Tool Parts Catalog
        /// </summary>
        private static AppUserRight TPCRight = null;
        /// <summary>
        /// Passed to every note editor this form opens.
        /// </summary>
        protected bool NoteReadOnly;

        /// <summary>
        /// Debug Conditions, for switching toolpartscatalog right on/off and for button coloring:
        /// </summary>
        protected override void DebugProc()
        {
            string TPCRightName = "ToolPartsCatalog";
            AppUserRight r = ZendaViaApplication.appUser.AppUserRoles[0].AppUserRights.FirstOrDefault(aur => aur.Name == TPCRightName);
            if (r != null)
            {
                TPCRight = r;
                ZendaViaApplication.appUser.AppUserRoles[0].AppUserRights.Remove(TPCRight);
                wtMasterDataHeader.btnClose.BackColor = Control.DefaultBackColor;
            }
            else
            {
                TPCRight = TPCRight ?? new AppUserRight { Name = TPCRightName };
                ZendaViaApplication.appUser.AppUserRoles[0].AppUserRights.Add(TPCRight);
                wtMasterDataHeader.btnClose.BackColor = System.Drawing.Color.Coral;
            }
        }

        #endregion

    }



    /// <summary>
    /// Base form that starts with the WTDP provider and the "WTT" language.
    /// </summary>
    public class ZendaViaForm : WTForm
    {
        protected readonly WTLanguageHelper<MsgId> WTLangHelper; 
        protected ZendaViaForm()
        {
            Initialize( WTDP, WTLanguage.GetInstance("WTT", false) );
            // The helper is built after Initialize, because it takes the language that Initialize
            // sets up.
            WTLangHelper = new WTLanguageHelper<MsgId>(WTLang); 
        }

    }

}
