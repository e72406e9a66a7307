using System;
using System.Windows.Forms;

namespace GalviDex.Base
{
    /// <summary>
    /// The application's main window, usually the MDI container of the WTForms.
    /// </summary>
    public interface IWTMainForm
    {
        void CloseAllSubforms(Form except);
        bool MenuLocked { get; set; }
    }

    /// <summary>
    /// A sub form that is the only one open in the main form while it is shown.
    /// </summary>
    public interface IWTSingleMDIClient
    {
    }

    /// <summary>
    /// Revision states of tool data; states below Release are editable.
    /// </summary>
    public enum RevisionStates
    {
        Unrevisioned = 0,
        Edit = 1,
        Release = 2,
        Lock = 3,
        Archive = 4
    }

    public class WMEventArgs : EventArgs
    {
        public int Msg { get; private set; }
        public int WParam { get; private set; }
        public int LParam { get; private set; }

        public WMEventArgs(int msg, int wParam, int lParam)
        {
            Msg = msg;
            WParam = wParam;
            LParam = lParam;
        }
    }

    /// <summary>
    /// Binds a control property to a property of the bound entity, with formatting on so that
    /// invalid input does not throw.
    /// </summary>
    public class BindingFormat
    {
        public Control Ctrl;
        public string PropertyName;
        public string DataMember;

        public BindingFormat(Control ctrl, string dataMember, string propertyName = "Text")
        {
            Ctrl = ctrl;
            DataMember = dataMember;
            PropertyName = propertyName;
        }
    }
}
