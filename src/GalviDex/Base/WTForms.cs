using System.Windows.Forms;

namespace GalviDex.Base
{
    /// <summary>
    /// Form helpers. (Data core part: the message box the data classes show; the forms part adds
    /// the rest.)
    /// </summary>
    public static class WTForms
    {
        public static string DefaultMessageHeader = "LanriNor";

        public static DialogResult ShowErrorMessageBox(string message, IWin32Window owner = null)
        {
            return MessageBox.Show(owner, message, DefaultMessageHeader, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult ShowInfoMessageBox(string message, IWin32Window owner = null)
        {
            return MessageBox.Show(owner, message, DefaultMessageHeader, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// A question answered with OK or Cancel.
        /// </summary>
        public static DialogResult ShowResultMessageBox(string text, IWin32Window owner = null)
        {
            return MessageBox.Show(owner, text, DefaultMessageHeader, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }
    }
}
