/*
 * Fixed-size dialog with a progress bar and a Cancel button; pressing Cancel sets
 * DialogResult.Cancel, which closes the form when it is shown modally.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GalviDex.WTCAMInterface
{
    /// <summary>
    /// Progress of the shape program drawing one tool after the other; Cancel ends the export.
    /// </summary>
    public class ShapeProgress : Form
    {
        public ProgressBar pbar = new ProgressBar();

        public ShapeProgress()
        {
            Text = "Creating tool assembly shapes";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // With no close box, Cancel or Escape (through CancelButton) is the only way the user
            // can end it.
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 80);
            pbar.Location = new Point(10, 12);
            pbar.Size = new Size(300, 22);
            var btn_Cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 45), Size = new Size(75, 25) };
            CancelButton = btn_Cancel;
            Controls.AddRange(new Control[] { pbar, btn_Cancel });
        }
    }
}
