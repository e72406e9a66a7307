using System.Drawing;
using System.Windows.Forms;

namespace GalviDex.Base.UI.Controls
{
    /// <summary>
    /// A TextBox that can flash its background in the error color.
    /// </summary>
    public class WTTextBox : TextBox
    {
        public static Color ErrorColor = Color.LightCoral;

        private Timer blinkTimer;

        /// <summary>
        /// Shows ErrorColor as background; with restoreColor the previous color comes back after
        /// the given milliseconds.
        /// </summary>
        public void Blink(int milliseconds, bool restoreColor)
        {
            if (blinkTimer != null) return;
            var initialColor = BackColor;
            BackColor = ErrorColor;
            if (!restoreColor) return;
            blinkTimer = new Timer { Interval = milliseconds };
            blinkTimer.Tick += (s, e) =>
            {
                blinkTimer.Dispose();
                blinkTimer = null;
                BackColor = initialColor;
            };
            blinkTimer.Start();
        }
    }
}
