using System.Drawing;
using System.Windows.Forms;

namespace GalviDex.Base
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Text boxes become read-only, so their text can still be selected; other controls are
        /// disabled.
        /// </summary>
        public static void Lock(this Control ctrl, bool locked)
        {
            if (ctrl is TextBoxBase) ((TextBoxBase)ctrl).ReadOnly = locked;
            else ctrl.Enabled = !locked;
        }

        /// <summary>
        /// Blends the color with another one; factor 0 keeps the color, 1 gives the other.
        /// </summary>
        public static Color OverlayWith(this Color color, Color other, double factor)
        {
            return Color.FromArgb(color.A,
                (int)(color.R + (other.R - color.R) * factor),
                (int)(color.G + (other.G - color.G) * factor),
                (int)(color.B + (other.B - color.B) * factor));
        }
    }
}
