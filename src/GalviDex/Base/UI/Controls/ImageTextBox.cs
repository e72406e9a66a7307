using System.Drawing;
using System.Windows.Forms;

namespace GalviDex.Base.UI.Controls
{
    /// <summary>
    /// A TextBox that can show a small error image at its right edge, with the message as tooltip.
    /// </summary>
    public class ImageTextBox : TextBox
    {
        private readonly PictureBox image = new PictureBox
        {
            Dock = DockStyle.Right, Width = 16, SizeMode = PictureBoxSizeMode.Zoom,
            Image = SystemIcons.Error.ToBitmap(), Cursor = Cursors.Default, Visible = false
        };
        private readonly ToolTip toolTip = new ToolTip();

        public ImageTextBox()
        {
            Controls.Add(image);
        }

        public void ShowImage(string message)
        {
            toolTip.SetToolTip(image, message);
            image.Visible = true;
        }

        public void HideImage()
        {
            toolTip.SetToolTip(image, "");
            image.Visible = false;
        }
    }
}
