/*
 * Static helpers that forms share: turning a control's redraw off and on, centring a form, storing
 * window bounds and the maximized state in the registry, message boxes with one caption, showing
 * and enabling controls by module license, and binding controls to an entity. Window values are
 * kept below a key for each appName, under the form's id plus ".Pos", ".Size" or ".Max", so saving
 * and reading must use the same appName. The registry root is chosen by whether the GalviDex root
 * key exists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GalviDex.Base
{
    /// <summary>
    /// Helpers shared by all forms: the main form, stored window places, message boxes, drawing,
    /// binding and the enabling of module-dependent controls.
    /// </summary>
    public static class WTForms
    {
        /// <summary>
        /// Win32 message that turns a window's painting off (wParam 0) or back on (wParam 1).
        /// </summary>
        private const int WM_SETREDRAW = 0x000B;

        /// <summary>
        /// CenterByOwner uses this for a form that has no owner and is not an MDI child; while it
        /// is null, such a form is centred on the screen's working area.
        /// </summary>
        public static Form MainAppForm;

        public static string DefaultMessageHeader = "LanriNor";

        public static bool IsDesignMode
        {
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        #region Drawing

        /// <summary>
        /// Must be paired with ResumeDrawing, or the control stays unpainted; reading Handle
        /// creates the window handle if it does not exist yet.
        /// </summary>
        public static void SuspendDrawing(Control ctrl)
        {
            NativeMethods.SendMessage(ctrl.Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
        }

        public static void ResumeDrawing(Control ctrl)
        {
            NativeMethods.SendMessage(ctrl.Handle, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
            // Repaints at once, because nothing changed while redraw was off has been drawn.
            ctrl.Refresh();
        }

        /// <summary>
        /// Depth first, each parent before its children; the parent passed in is not itself
        /// visited.
        /// </summary>
        public static void RecurseControls(Control parent, Action<Control> action)
        {
            foreach (Control ctrl in parent.Controls)
            {
                action(ctrl);
                RecurseControls(ctrl, action);
            }
        }

        public static void CenterByOwner(Form form)
        {
            // The owner comes first; an MDI child without an owner gets null and so is centred on
            // the working area.
            var owner = form.Owner ?? (form.MdiParent == null ? MainAppForm : null);
            // A hidden or disposed owner is not used. For example, an area of 1920×1040 at (0,0)
            // and a form of 640×400 give the location (640, 320); a form larger than the area gets
            // negative offsets.
            var area = owner != null && !owner.IsDisposed && owner.Visible ? owner.Bounds : Screen.GetWorkingArea(form);
            // Without Manual, showing the form would replace the location set here.
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(area.Left + (area.Width - form.Width) / 2, area.Top + (area.Height - form.Height) / 2);
        }

        #endregion

        #region Stored window position, size and state (registry, beside the settings)

        private static string WindowsRoot(string appName)
        {
            return (WTDataExchange.GalviDexRegistryRootExists ? @"HKEY_CURRENT_USER\Software\LanriNor\LanriNor\Settings\Windows\" : @"HKEY_CURRENT_USER\Software\Datos\LanriNor\Settings\Windows\") + appName;
        }

        private static string FormID(Form form)
        {
            // Two forms with the same id share their stored values.
            return form is WTForm ? ((WTForm)form).StorablePosAndSizeID : form.Name;
        }

        // A maximized or minimized form keeps its normal bounds.
        private static Rectangle NormalBounds(Form form)
        {
            return form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
        }

        public static void SaveWindowPos(string appName, Form form)
        {
            var b = NormalBounds(form);
            // Stored as text "X,Y", for example "100,50", which GetSavedPair splits again.
            WTDataExchange.SetRegistry(WindowsRoot(appName), FormID(form) + ".Pos", b.X + "," + b.Y);
        }

        public static void SaveWindowSize(string appName, Form form)
        {
            var b = NormalBounds(form);
            WTDataExchange.SetRegistry(WindowsRoot(appName), FormID(form) + ".Size", b.Width + "," + b.Height);
        }

        public static void SaveMaxWindowState(string appName, Form form)
        {
            // Stored as the number 1 or 0, not as text; GetSavedMaxWindowState reads it with
            // Convert.ToInt32.
            WTDataExchange.SetRegistry(WindowsRoot(appName), FormID(form) + ".Max", form.WindowState == FormWindowState.Maximized ? 1 : 0);
        }

        private static int[] GetSavedPair(string appName, Form form, string what)
        {
            var value = WTDataExchange.GetRegistry(WindowsRoot(appName), FormID(form) + what) as string;
            // GetSavedWindowSize catches this and falls back, while GetSavedWindowPos lets it
            // through to the caller.
            if (value == null)
                throw new WTItemNotFoundException(string.Format("No stored {0} for form {1}", what, FormID(form)));
            var parts = value.Split(',');
            // A value without a comma fails with IndexOutOfRangeException, and a non-numeric part
            // fails with FormatException; neither is caught here or by the callers.
            return new[] { int.Parse(parts[0]), int.Parse(parts[1]) };
        }

        /// <summary>Throws WTItemNotFoundException when no position is stored.</summary>
        public static Point GetSavedWindowPos(string appName, Form form)
        {
            var p = GetSavedPair(appName, form, ".Pos");
            return new Point(p[0], p[1]);
        }

        /// <summary>The form's current size when none is stored.</summary>
        public static Size GetSavedWindowSize(string appName, Form form)
        {
            try
            {
                var s = GetSavedPair(appName, form, ".Size");
                return new Size(s[0], s[1]);
            }
            catch (WTItemNotFoundException)
            {
                // Only the case of no stored value falls back to the current size; a malformed
                // value still throws.
                return form.Size;
            }
        }

        public static FormWindowState GetSavedMaxWindowState(string appName, Form form)
        {
            var value = WTDataExchange.GetRegistry(WindowsRoot(appName), FormID(form) + ".Max");
            // A missing value, or any value other than 1, gives Normal.
            return value != null && Convert.ToInt32(value) == 1 ? FormWindowState.Maximized : FormWindowState.Normal;
        }

        #endregion

        #region Message boxes

        private static DialogResult Show(string message, IWin32Window owner, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Every box carries DefaultMessageHeader as its caption; with a null owner the box is
            // shown without an owner window.
            return MessageBox.Show(owner, message, DefaultMessageHeader, buttons, icon);
        }

        public static DialogResult ShowMessageBox(string message, IWin32Window owner = null)
        {
            return Show(message, owner, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult ShowErrorMessageBox(string message, IWin32Window owner = null)
        {
            return Show(message, owner, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Asks to go on: OK or Cancel.</summary>
        public static DialogResult ShowResultMessageBox(string message, IWin32Window owner = null)
        {
            return Show(message, owner, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }

        public static DialogResult ShowInfoMessageBox(string message, IWin32Window owner = null)
        {
            return Show(message, owner, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult ShowInfoOKCancelMessageBox(string message, IWin32Window owner = null)
        {
            return Show(message, owner, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
        }

        public static DialogResult ShowWarningMessageBox(string message, IWin32Window owner = null)
        {
            return Show(message, owner, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static DialogResult ShowYesNoMessageBox(string message, IWin32Window owner = null)
        {
            return Show(message, owner, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        public static DialogResult ShowYesNoCancelMessageBox(string message, IWin32Window owner = null)
        {
            return Show(message, owner, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        #endregion

        #region Module-dependent controls

        /// <summary>
        /// Tool data revision control: the controls show only with the RCTool module licensed.
        /// Returns whether they are usable.
        /// </summary>
        public static bool EnableTDRCControls(Control[] tdrcControls)
        {
            return EnableTDRCControls(tdrcControls, true);
        }

        /// <summary>
        /// As above; the controls are enabled only while tracking is on. No rule for the owner is
        /// known, so ownerNr changes nothing.
        /// </summary>
        public static bool EnableTDRCControls(Control[] tdrcControls, bool trackingEnabled, int? ownerNr = null)
        {
            return ShowAndEnable(tdrcControls, ModuleLicense.IsRegistered(ModuleLicense.licType.RCTool), trackingEnabled);
        }

        /// <summary>
        /// Presetting controls show only with the Presetting module licensed, and are enabled with
        /// the user's right.
        /// </summary>
        public static bool AdjustPresettingControls(Control[] presettingControls, bool roleRight)
        {
            return ShowAndEnable(presettingControls, ModuleLicense.IsRegistered(ModuleLicense.licType.Presetting), roleRight);
        }

        /// <summary>
        /// Without a license the controls are hidden and disabled whatever enabled is. With a
        /// license and enabled false, they are visible but disabled and the method returns false.
        /// The result always equals the Enabled value given to each control.
        /// </summary>
        private static bool ShowAndEnable(Control[] controls, bool licensed, bool enabled)
        {
            foreach (var ctrl in controls)
            {
                ctrl.Visible = licensed;
                ctrl.Enabled = licensed && enabled;
            }
            return licensed && enabled;
        }

        #endregion

        #region Binding

        public static void BindControls(object entity, BindingFormat[] bindingFormats)
        {
            foreach (var bf in bindingFormats)
            {
                // Clearing first lets the same controls be bound again to another entity; Add
                // throws when a binding to that property already exists.
                bf.Ctrl.DataBindings.Clear();
                // With formatting on, input that cannot be converted does not throw. The value is
                // written to the entity when the control validates.
                bf.Ctrl.DataBindings.Add(bf.PropertyName, entity, bf.DataMember, true, DataSourceUpdateMode.OnValidation);
            }
        }

        /// <summary>
        /// Removes the bindings and clears the controls: each bound property gets its empty value
        /// ("" for text).
        /// </summary>
        public static void UnBindControls(BindingFormat[] bindingFormats)
        {
            foreach (var bf in bindingFormats)
            {
                bf.Ctrl.DataBindings.Clear();
                // Reflection finds the property by its exact name.
                var prop = bf.Ctrl.GetType().GetProperty(bf.PropertyName);
                // For example, Text becomes "", a bool Checked becomes false, a decimal Value
                // becomes 0, and a property of reference type becomes null.
                prop.SetValue(bf.Ctrl, prop.PropertyType == typeof(string) ? "" : prop.PropertyType.IsValueType ? Activator.CreateInstance(prop.PropertyType) : null);
            }
        }

        #endregion
    }
}
