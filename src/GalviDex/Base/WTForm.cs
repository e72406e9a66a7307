 /*
  * Base window for the application's forms. Construction sets up MDI parenting, tooltips, a group
  * of child forms, and the data provider and language. Load restores the saved position and size
  * and translates the controls; closing first closes the child forms, then saves the window state.
  * WndProc cancels the form on custom close messages and passes a reload message on through
  * WMReceived. While a non-main form's handle is created, drawing of the main form is suspended,
  * and it resumes once that form is activated. Helpers cover message boxes by message number,
  * locking controls by revision state, and dimming controls by saving and lightening their
  * foreground colour.
  */
 using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GalviDex.Base
{
    /// <summary>
    /// Subclasses adjust behaviour by overriding UniqueID, SetLocationAndSize, SetWindowPosDefault,
    /// SetMDIOptions, Translate, EnableControls, CancelForm and DimmingControls.
    /// </summary>
    public class WTForm : Form
    {
        public const int GroupTreeForm_UID = 1;                          // the unique id of this form

        private const int WM_SETREDRAW = 0x000B;
        /// <summary>
        /// The WParam of WM_SYSCOMMAND is masked with 0xFFF0 before it is compared with
        /// SC_MINIMIZE, because Windows uses its low four bits internally.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_MINIMIZE = 0xF020;

        /// <summary>
        /// Mirrors the last WM_SETREDRAW state sent; it starts true because a new window draws
        /// normally.
        /// </summary>
        private bool _Painting = true;

        protected TempSettings TS = TempSettings.GetInstance();

        /// <summary>
        /// Rebuilt on every Initialize call, so a later Initialize with another language replaces
        /// it.
        /// </summary>
        protected FormTranslator Translator;                             // database language support provided by OBRETIX
        public readonly ToolTip toolTipWT;                               // database language support by control "tooltips" provided by OBRETIX
        /// <summary>
        /// FormClosing closes these forms and CancelForm cancels them; FormsGroup ignores a form
        /// that is added twice.
        /// </summary>
        protected FormsGroup ChildForms;                                 // subforms will be collected here to enable closing them with many forms simultaneously
        /// <summary>
        /// Set only by CancelForm, before Close runs, so it is already true while the FormClosing
        /// handlers run.
        /// </summary>
        protected bool IsCancelled;                                      // identifies whether the form has been cancelled
        /// <summary>
        /// Owns toolTipWT and is disposed with the form in Dispose(true).
        /// </summary>
        private readonly IContainer _components = new Container();
        /// <summary>
        /// Starts empty; EnableDataBoundControls walks every entry, while IsDataBound looks only at
        /// the first.
        /// </summary>
        protected BindingFormat[] BindingFormats;                        // Binding Format for TextBoxes in DB Binding - prevents exceptions while user writes invalid data to TextBox

        protected static readonly WTEntityChangeObserver WTEntityChangeObserver = WTEntityChangeObserver.GetInstance();

        // ReSharper disable InconsistentNaming
        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        // ReSharper restore InconsistentNaming

        // Dimming

        private readonly Dictionary<Control, ControlState> savedControlStates = new Dictionary<Control, ControlState>();


        #region Constructors, destructors, standard methods


        /// <summary>
        /// Order matters: InitializeComponent wires the event handlers and sets Name, SetMDIOptions
        /// may assign MdiParent, and Initialize runs last to pick the default provider and
        /// language.
        /// </summary>
        protected WTForm()
        {
            InitializeComponent();
            // SetMDIOptions is virtual, so a derived override runs here, before the derived
            // constructor body.
            SetMDIOptions();
            // Only a fallback: SetLocationAndSize replaces Location on Load when a saved position
            // exists.
            StartPosition = FormStartPosition.CenterParent;
            BindingFormats = new BindingFormat[] { };
            // "Attach"-Konstruktor für die toolTipWT-Variable
            toolTipWT = new ToolTip(_components);

            ChildForms = new FormsGroup();

            IsCancelled = false;

            // Lets the form's KeyDown see F1 even while a child control has focus.
            KeyPreview = true;

            // Called with no arguments, so the default data provider is used, and the language
            // comes from an attribute or the default; subclasses may call Initialize again with
            // other instances.
            Initialize();
        }

        /// <summary>
        /// WndProc compares this with the WParam of WM_CLOSEALLWTFORMS. A form returning 0 reacts
        /// only to the broadcast value 0; one returning 5 also reacts to WParam 5.
        /// </summary>
        protected virtual int UniqueID
        {
            get { return 0; }
        }

        protected WTDataProvider WTDP
        {
            get; set;
        }

        protected WTLanguage WTLang
        {
            get; set;
        }

        // Switches the drawing of the form on and off
        protected bool Painting
        {
            get { return _Painting; }
            // Returns early when the value is unchanged, so a repeated false does not send
            // WM_SETREDRAW again; reading Handle creates the window handle if it does not exist
            // yet.
            set
            {
                if (value == _Painting) return;
                _Painting = value;
                NativeMethods.SendMessage(Handle, WM_SETREDRAW, new IntPtr(_Painting ? 1 : 0), IntPtr.Zero);
                // Nothing was drawn while redraw was off, so the form and all its child controls
                // are invalidated to repaint.
                if (_Painting) Invalidate(true);
            }
        }

        // ID under which location, size and window state of the form are stored
        public virtual string StorablePosAndSizeID
        {
            get { return Name; }
        }

        /// <summary>This method handles all init actions which need to run not only at construction of the form, but also later.</summary>
        protected void Initialize(WTDataProvider wtDP = null, WTLanguage wtLang = null)
        {

            // A null argument falls back to the default provider instance.
            WTDP = wtDP ?? WTDataProvider.GetDefaultInstance();

            // An explicit language wins. Otherwise exactly one WTLanguageInfo attribute, searched
            // with inherit set to true so base classes count, supplies the prefix; zero or several
            // attributes fall back to the default language.
            if (wtLang != null) WTLang = wtLang;
            else
            {
                var attr = GetType().GetCustomAttributes(typeof (WTLanguageInfo), true);
                if (attr.Length == 1 && attr[0] is WTLanguageInfo)
                    WTLang = WTLanguage.GetInstance((attr[0] as WTLanguageInfo).Prefix, false);
                else WTLang = WTLanguage.GetDefaultInstance();
            }

            // Created after WTLang is settled, so it always uses the language chosen just above.
            Translator = new FormTranslator(WTLang, this);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes toolTipWT; on the finalizer path (disposing
            // false) managed components are left alone.
            if (disposing) _components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// SuspendLayout and ResumeLayout(false) batch the property changes without forcing a
        /// layout pass; every lifecycle handler of this class is attached here.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof (WTForm));
            SuspendLayout();
            AutoValidate = AutoValidate.EnableAllowFocusChange;
            ClientSize = new Size(284, 262);
            Font = new Font("Microsoft Sans Serif", 8.25F);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "WTForm";
            Activated += WTForm_Activated;
            FormClosing += WTForm_FormClosing;
            FormClosed += WTForm_FormClosed;
            Load += WTForm_Load;
            VisibleChanged += WTForm_VisibleChanged;
            HandleCreated += WTForm_HandleCreated;
            KeyDown += WTForm_KeyDown;
            ResumeLayout(false);
        }

        /// <summary>
        /// Counterpart of WTForm_HandleCreated: drawing of the main form is resumed when this form
        /// is activated. The main form is excluded so it never resumes or suspends itself.
        /// </summary>
        private void WTForm_Activated(object sender, EventArgs e)
        {
            if (WTForms.MainAppForm != null && !WTForms.MainAppForm.IsDisposed && WTForms.MainAppForm is IWTMainForm && !(this is IWTMainForm))
            {
                WTForms.ResumeDrawing(WTForms.MainAppForm);
            }
        }

        /// <summary>
        /// Drawing of the main form is suspended only if it exists, is not disposed and implements
        /// IWTMainForm, and this form is not itself the main form.
        /// </summary>
        private void WTForm_HandleCreated(object sender, EventArgs e)
        {
            if (WTForms.MainAppForm != null && !WTForms.MainAppForm.IsDisposed && WTForms.MainAppForm is IWTMainForm && !(this is IWTMainForm))
            {
                WTForms.SuspendDrawing(WTForms.MainAppForm);
            }
        }

        private void WTForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1) ShowHelp();
        }

        protected bool IsDesignMode { get { return WTForms.IsDesignMode; } }


        /// <summary>
        /// A single MDI client passes itself to CloseAllSubforms on the main form and locks the
        /// menu; WTForm_FormClosed unlocks the menu again.
        /// </summary>
        private void WTForm_Load(object sender, EventArgs e)
        {
            if (this is IWTSingleMDIClient && WTForms.MainAppForm != null && !WTForms.MainAppForm.IsDisposed && WTForms.MainAppForm is IWTMainForm)
            {
                var f = (IWTMainForm)WTForms.MainAppForm;
                f.CloseAllSubforms(this);
                f.MenuLocked = true;
            }

            // The MDI step above still runs in design mode; only restoring the position and
            // translating are skipped.
            if (IsDesignMode) return;

            // With true, a form that has no saved position is placed by SetWindowPosDefault.
            SetLocationAndSize(true);
            Translate();
        }

        private void Activate(object sender, FormClosedEventArgs e)
        {
            // Repaint screen, may be cut off:
            Activate();
        }

        // Repaint screen, may be cut off:
        protected void Activate(object sender, EventArgs e)
        {
            // Has the EventHandler signature, so a subclass can subscribe it to any such event to
            // bring this form to the front again.
            Activate();
        }

        private void WTForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Releases the menu lock taken in WTForm_Load for single MDI clients.
            if (this is IWTSingleMDIClient && WTForms.MainAppForm != null && WTForms.MainAppForm is IWTMainForm)
                ((IWTMainForm)WTForms.MainAppForm).MenuLocked = false;
        }

        private void WTForm_VisibleChanged(object sender, EventArgs e)
        {
            // A minimized form is skipped because WndProc has already saved its state before
            // minimizing, so the minimized bounds never overwrite the stored ones.
            if (!Visible && WindowState != FormWindowState.Minimized) SaveWindowState();
        }

        /// <summary>
        /// Child forms are closed before this form saves its own window state.
        /// </summary>
        private void WTForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Close subforms too:
            ChildForms.CloseAll();
            // SAVE WINDOW STATE:
            SaveWindowState();
        }

        private void SaveWindowState()
        {
            WTForms.SaveWindowPos(Application.ProductName, this);
            // Size and maximized state are stored only for sizable borders, the same condition
            // SetLocationAndSize uses to restore them.
            if (FormBorderStyle == FormBorderStyle.Sizable || FormBorderStyle == FormBorderStyle.SizableToolWindow)
            {
                WTForms.SaveWindowSize(Application.ProductName, this);
                WTForms.SaveMaxWindowState(Application.ProductName, this);
            }
        }

        protected virtual void SetLocationAndSize(bool centerOnScreen)
        {
            // Fixed-size forms keep their designer size and window state; only sizable borders
            // restore the saved values.
            if (FormBorderStyle == FormBorderStyle.Sizable || FormBorderStyle == FormBorderStyle.SizableToolWindow)
            {
                //Load the Windows state from Database
                Size sNew = WTForms.GetSavedWindowSize(Application.ProductName, this);
                if (!Size.Equals(sNew)) Size = sNew;

                FormWindowState wsMaxStateNew = WTForms.GetSavedMaxWindowState(Application.ProductName, this);
                if (WindowState != wsMaxStateNew) WindowState = wsMaxStateNew;
            }
            try
            {
                // Only WTItemNotFoundException means no position was saved; any other exception
                // leaves the Load handler.
                Location = WTForms.GetSavedWindowPos(Application.ProductName, this);
            }
            catch (WTItemNotFoundException)
            {
                if (centerOnScreen) SetWindowPosDefault();
            }
            // MDI children keep their position inside the parent and are not clamped to the
            // screen.
            if (MdiParent != null) return;
            // The working area of the display that holds most of this form, without taskbars.
            Rectangle curScreenBounds = Screen.GetWorkingArea(this);
            // With a working area from Top 0 to Bottom 1040, a Top of 1020 is more than 1010 and
            // is reset to 0, so the title bar stays reachable.
            if ((Top > curScreenBounds.Bottom - 30) || (Top < curScreenBounds.Top)) Top = curScreenBounds.Top;
            // With a working area starting at Left 0, a 400 px wide form at Left -500 has Right
            // -100, which is less than 30, so it moves back to Left 0.
            if ((Left > curScreenBounds.Right - 30) || (Right < curScreenBounds.Left + 30)) Left = curScreenBounds.Left;
        }

        protected virtual void SetWindowPosDefault()
        {
            // Default placement when no saved position exists; subclasses may override it.
            WTForms.CenterByOwner(this);
        }


        #endregion


        #region Windows HOOK - Windows-Messages



        [Category("Behavior")]
        [Description("Occurs when desired Windows Message(s) caught.")]
        public event EventHandler<WMEventArgs> WMReceived;

        protected virtual void OnWMReceived(object sender, WMEventArgs e)
        {
            // Copying the delegate to a local keeps a handler that unsubscribes between the null
            // check and the call from causing a null reference; the sender argument is ignored and
            // this is passed instead.
            var h = WMReceived;
            if (h != null) h(this, e);
        }


        protected override void WndProc(ref Message m)
        {
            // WM_CLOSEWTFORM always cancels. WM_CLOSEALLWTFORMS with WParam 0 cancels every form
            // that receives it; WParam 3 cancels only forms whose UniqueID is 3.
            if (m.Msg == NativeMethods.WM_CLOSEWTFORM || (m.Msg == NativeMethods.WM_CLOSEALLWTFORMS && (m.WParam.ToInt32() == 0 || m.WParam.ToInt32() == UniqueID)))
            {
                CancelForm();
            }
            else if (m.Msg == NativeMethods.WM_RELOADCUTDATA)
            {
                // WParam and LParam are passed to WMReceived subscribers as plain ints.
                OnWMReceived(this, new WMEventArgs(m.Msg, m.WParam.ToInt32(), m.LParam.ToInt32()));
            }
            else if (m.Msg == WM_SYSCOMMAND)
            {
                // Save the window state before the form gets minimized
                if ((m.WParam.ToInt32() & 0xFFF0) == SC_MINIMIZE) SaveWindowState();
            }

            // Always runs, so default processing continues after every case above, including the
            // minimize itself.
            base.WndProc(ref m);
        }


        #endregion


        #region Basic Control


        /// <summary>
        /// CancelAll calls CancelForm only on WTForm children; other child forms are then closed by
        /// ChildForms.CloseAll in FormClosing when Close runs.
        /// </summary>
        public virtual void CancelForm()
        {
            ChildForms.CancelAll();
            IsCancelled = true;
            Close();
        }

        protected virtual void Translate()
        {
            // Creates the translator on demand if Initialize has not produced one; with no
            // language, nothing is translated.
            if (Translator == null && WTLang != null) Translator = new FormTranslator(WTLang, this);
            if (Translator == null) return;
            log.Debug("Translating {0}", Name);
            var swT = WTStopWatch.Get(GetType(), "Translation").StartWatch(false);
            // Assigned before Translate so translated tooltip texts go to this form's toolTipWT.
            Translator._tooltip = toolTipWT;
            Translator.Translate(this);
            log.Debug("{0} has been translated for {1}ms", Name, swT.StopWatch(""));

        }

        // ReSharper disable once MemberCanBePrivate.Global
        public void RecurseControls(Action<Control> action)
        {
            WTForms.RecurseControls(this, action);
        }

        /// <summary>
        /// The base version toggles only the data-bound controls listed in BindingFormats.
        /// </summary>
        protected virtual void EnableControls(bool enabled)
        {
            EnableDataBoundControls(enabled);
        }

        protected void EnableDataBoundControls(bool enabled)
        {
            // for dataBound TextBoxes we use ReadOnly, because not all actions will fire an Exception in DataBinding
            foreach (var bio in BindingFormats)
            {
                // TextBoxes become read-only; every other bound control is disabled instead.
                if (bio.Ctrl is TextBox)
                    ((TextBox)bio.Ctrl).ReadOnly = !enabled;
                else
                    bio.Ctrl.Enabled = enabled;
            }
        }

        protected virtual bool IsDataBound()
        {
            // Checks only the first BindingFormats entry; an empty array yields false.
            return BindingFormats.Length != 0 && BindingFormats[0].Ctrl.DataBindings.Count > 0;
        }

        public DialogResult ShowMessageBox(string message)
        {
            return WTForms.ShowMessageBox(message);
        }

        public DialogResult ShowErrorMessageBox(string message)
        {
            return WTForms.ShowErrorMessageBox(message);
        }

        public DialogResult ShowResultMessageBox(string message)
        {
            return WTForms.ShowResultMessageBox(message);
        }

        public DialogResult ShowInfoMessageBox(string message)
        {
            return WTForms.ShowInfoMessageBox(message);
        }

        public DialogResult ShowInfoOKCancelMessageBox(string message)
        {
            return WTForms.ShowInfoOKCancelMessageBox(message);
        }

        public DialogResult ShowWarningMessageBox(string message)
        {
            return WTForms.ShowWarningMessageBox(message);
        }

        protected bool WTYNBox(string message, int? msgNum = null)
        {
            // With a message number the text is looked up in the default language instance rather
            // than WTLang, and message serves as the fallback; the result is true only for Yes.
            return WTForms.ShowYesNoMessageBox(!msgNum.HasValue ? message : WTLanguage.GetDefaultInstance().GetMsgSafe((int)msgNum, message)) == DialogResult.Yes;
        }

        public DialogResult ShowYesNoMessageBox(string message)
        {
            return WTForms.ShowYesNoMessageBox(message);
        }

        public DialogResult ShowYesNoCancelMessageBox(string message)
        {
            return WTForms.ShowYesNoCancelMessageBox(message);
        }

        public DialogResult ShowMessageBox(int msgNum, string saveText = null)
        {
            // Without saveText the plain lookup is used; with saveText the Safe variant is called,
            // with saveText as fallback text. The other numbered overloads follow the same rule.
            return ShowMessageBox(saveText == null ? WTLang.GetMsg(msgNum) : WTLang.GetMsgSafe(msgNum, saveText));
        }

        public DialogResult ShowErrorMessageBox(int msgNum, string saveText = null, string msgPrefix = "Msg")
        {
            // The error, info and warning overloads use entry lookups with a prefix that defaults
            // to "Msg".
            return ShowErrorMessageBox(saveText == null ? WTLang.GetMsgEntry(msgNum, msgPrefix) : WTLang.GetMsgEntrySafe(msgNum, saveText, msgPrefix));
        }

        public DialogResult ShowResultMessageBox(int msgNum, string saveText = null)
        {
            return ShowResultMessageBox(saveText == null ? WTLang.GetMsg(msgNum) : WTLang.GetMsgSafe(msgNum, saveText));
        }

        public DialogResult ShowInfoMessageBox(int msgNum, string saveText = null, string msgPrefix = "Msg")
        {
            return ShowInfoMessageBox(saveText == null ? WTLang.GetMsgEntry(msgNum, msgPrefix) : WTLang.GetMsgEntrySafe(msgNum, saveText, msgPrefix));
        }

        public DialogResult ShowInfoOKCancelMessageBox(int msgNum, string saveText = null)
        {
            return ShowInfoOKCancelMessageBox(saveText == null ? WTLang.GetMsg(msgNum) : WTLang.GetMsgSafe(msgNum, saveText));
        }
        public DialogResult ShowWarningMessageBox(int msgNum, string saveText = null, string msgPrefix = "Msg")
        {
            return ShowWarningMessageBox(saveText == null ? WTLang.GetMsgEntry(msgNum, msgPrefix) : WTLang.GetMsgEntrySafe(msgNum, saveText, msgPrefix));
        }

        public DialogResult ShowYesNoMessageBox(int msgNum, string saveText = null)
        {
            return ShowYesNoMessageBox(saveText == null ? WTLang.GetMsg(msgNum) : WTLang.GetMsgSafe(msgNum, saveText));
        }

        public DialogResult ShowYesNoCancelMessageBox(int msgNum, string saveText = null)
        {
            return ShowYesNoCancelMessageBox(saveText == null ? WTLang.GetMsg(msgNum) : WTLang.GetMsgSafe(msgNum, saveText));
        }

        /// <summary>
        /// The help context id comes from the language entry keyed by Name. A missing record leaves
        /// 0, and any value below 10000 becomes 10000, so id 0 opens html\10000.htm and 12345 opens
        /// html\12345.htm.
        /// </summary>
        public virtual void ShowHelp()
        {
            var hcid = 0;
            try
            {
                hcid = WTLang.GetEntry(Name, Name).HelpContextId;
            }
            catch (WTRecordNotFoundException) { }
            log.Debug(string.Format("Requested help for {0}/{1}/{1} with hcid: {2}", WTLang.AppName, Name, (hcid == 0) ? "not found" : hcid.ToString()));

            if (hcid < 10000)
                hcid = 10000;

            // get help file depending on hcid
            Help.ShowHelp(this, WTApplication.HelpFile, string.Format("html\\{0}.htm", hcid));
        }

        #endregion


        #region Enhanced Control


        public bool EnableTDRCControls(Control[] tdrcControls)
        {
            // Both overloads only delegate to WTForms.
            return WTForms.EnableTDRCControls(tdrcControls);
        }
        public bool EnableTDRCControls(Control[] tdrcControls, bool trackingEnabled, int? ownerNr = null)
        {
            return WTForms.EnableTDRCControls(tdrcControls, trackingEnabled, ownerNr);
        }
   

        #endregion


        #region Presetting Solution



        protected virtual bool AdjustPresettingControls(Control[] presettingControls, bool roleRight)
        {
            // Virtual so subclasses can change how presetting controls follow the role right.
            return WTForms.AdjustPresettingControls(presettingControls, roleRight);
        }


        #endregion


        #region HACKS

        // HACK: Sets MDI Options for Dialog Boxes to correctly Show in taskbar
        public new DialogResult ShowDialog()
        {
            // MdiParent is cleared because an MDI child cannot be shown modally; SetMDIOptions
            // puts it back once the dialog closes.
            MdiParent = null;
            DialogResult res = base.ShowDialog();
            SetMDIOptions();
            return res;
        }
        // HACK: Sets MDI Options for Dialog Boxes to correctly Show in taskbar
        public new DialogResult ShowDialog(IWin32Window owner)
        {
            MdiParent = null;
            DialogResult res = base.ShowDialog(owner);
            SetMDIOptions();
            return res;
        }

        protected virtual void SetMDIOptions()
        {
            // The form becomes an MDI child only when the main form is an MDI container, and it
            // appears in the taskbar only as a top-level window.
            if (WTForms.MainAppForm != null && WTForms.MainAppForm.IsMdiContainer)
                MdiParent = WTForms.MainAppForm;
            ShowInTaskbar = MdiParent == null;
        }

        #endregion
        #region Presetting - Revision Management

        public static void enableControlByStateAndRight(Control ctrl, RevisionStates state = RevisionStates.Unrevisioned, bool enabled = true)
        {
            // Only states below Release stay editable, and only when enabled is true.
            bool enable = enabled && state < RevisionStates.Release;
            // Relies on the order of the RevisionStates enum: Release and every state after it
            // lock the control, for example state Release with enabled true.
            ctrl.Lock(!enable);
        }

        public static void lockControlsByState(IEnumerable<Control> BoundControls = null,
            Control[] AdditionalControls = null, Control[] ExcludeControls = null,
            RevisionStates State = RevisionStates.Unrevisioned,
            bool explicitLock = false)
        {
            // Null lists count as empty, duplicates merge in the set, and excluded controls are
            // removed after the additional ones are added.
            var ControlSet = new HashSet<Control>(BoundControls ?? new Control[] { });
            if (AdditionalControls != null)
                ControlSet.UnionWith(AdditionalControls);
            if (ExcludeControls != null)
                ControlSet.ExceptWith(ExcludeControls);
            foreach (var ctrl in ControlSet)
            {
                // explicitLock true locks every control in the set, whatever the state.
                enableControlByStateAndRight(ctrl, State, !explicitLock);
            }
        }


        #endregion


        #region Dimming

        // Override this e.g. by subform classes if they want to dim the mainform
        protected virtual Control[] DimmingControls
        {
            // Empty by default, so DimControls() with no argument only restores the controls
            // dimmed before.
            get { return new Control[0]; }
        }

        protected void DimControls(IEnumerable<Control> controls = null)
        {
            // All previously dimmed controls are restored before Clear; clearing first would lose
            // their saved colours.
            foreach (var ctrl in savedControlStates.Keys)
            {
                ChangeDimming(ctrl, false);
            }
            savedControlStates.Clear();

            foreach (var ctrl in controls ?? DimmingControls)
            {
                ChangeDimming(ctrl, true);
            }
        }

        private void ChangeDimming(Control ctrl, bool dim)
        {
            if (dim)
            {
                KeepControlState(ctrl);
                ControlState.Lighten(ref ctrl);
            }
            else
            {
                RestoreControlState(ctrl);
            }
            // Dimmed controls leave the tab order; undimming always sets TabStop to true, whatever
            // it was before.
            ctrl.TabStop = !dim;
        }

        private void KeepControlState(Control ctrl)
        {
            // Only the first state is kept, so dimming twice never stores an already lightened
            // colour.
            if (!savedControlStates.ContainsKey(ctrl))
                savedControlStates[ctrl] = new ControlState(ctrl);
        }

        private void RestoreControlState(Control ctrl)
        {
            if (savedControlStates.ContainsKey(ctrl))
                savedControlStates[ctrl].ApplyTo(ref ctrl);
        }

        /// <summary>
        /// Keeps both colours, but ApplyTo restores only ForeColor, and Lighten changes only the
        /// foreground, which it blends with white through OverlayWith using the factor 0.6.
        /// </summary>
        private class ControlState
        {
            private readonly Color ForeColor;

            private readonly Color BackColor;

            internal ControlState(Color foreColor, Color backColor)
            {
                ForeColor = foreColor;
                BackColor = backColor;
            }

            internal ControlState(Control ctrl)
                : this(ctrl.ForeColor, ctrl.BackColor)
            {
            }

            internal void ApplyTo(ref Control ctrl)
            {
                ctrl.ForeColor = ForeColor;
            }

            internal static void Lighten(ref Control ctrl)
            {
                ctrl.ForeColor = ctrl.ForeColor.OverlayWith(Color.White, 0.6);
            }

            internal static readonly ControlState Dimmed = new ControlState(Color.DarkGray, Color.Lavender);
        }

        #endregion
    }
}
