/*
 * Builds the frame of a record-editing form: a 36-pixel header bar anchored to the top and a
 * 31-pixel footer bar anchored to the bottom. Both are user controls whose buttons come from
 * MasterDataButtons.Add. Each button's click is passed on as an event of its bar, so a subclass
 * listens to the bars rather than to the buttons. The footer's three buttons start hidden until
 * ViewPrevNextControls(true).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GalviDex.Base.UI.Forms
{
    /// <summary>
    /// A form that edits master data: a header with the record's actions on top and a footer with
    /// the moves to the previous and next record at the bottom. Ctrl+Shift+F12 runs DebugProc.
    /// </summary>
    public class WTMasterDataForm : WTForm
    {
        protected WTMasterDataHeader wtMasterDataHeader;
        protected WTMasterDataFooter wtMasterDataFooter;

        public WTMasterDataForm()
        {
            wtMasterDataHeader = new WTMasterDataHeader();
            wtMasterDataFooter = new WTMasterDataFooter();
            // Layout is suspended while both bars are placed, and ResumeLayout(false) skips an
            // immediate layout pass.
            SuspendLayout();
            wtMasterDataHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            wtMasterDataHeader.Location = new Point(0, 0);
            wtMasterDataHeader.Name = "wtMasterDataHeader";
            // Sized from the client size at construction; the anchors then stretch the bars with
            // the form.
            wtMasterDataHeader.Size = new Size(ClientSize.Width, 36);
            wtMasterDataFooter.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // The footer sits its own height above the client bottom, e.g. at y = 269 for a client
            // height of 300, and its bottom anchor keeps it there.
            wtMasterDataFooter.Location = new Point(0, ClientSize.Height - 31);
            wtMasterDataFooter.Name = "wtMasterDataFooter";
            wtMasterDataFooter.Size = new Size(ClientSize.Width, 31);
            Controls.Add(wtMasterDataHeader);
            Controls.Add(wtMasterDataFooter);
            ResumeLayout(false);
            // The modifiers must be exactly Ctrl and Shift, so Ctrl+Shift+Alt+F12 does nothing;
            // keys pressed in child controls reach the form's KeyDown only when KeyPreview is on.
            KeyDown += (s, e) => { if (e.KeyCode == Keys.F12 && e.Modifiers == (Keys.Control | Keys.Shift)) DebugProc(); };
        }

        /// <summary>The subclass sizes the form after the header is made; the header takes the form's width.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            wtMasterDataHeader.Width = ClientSize.Width;
        }

        protected virtual void DebugProc()
        {
        }
    }

    /// <summary>The actions on the current record: new, save, copy, delete, print, its revision state, close.</summary>
    public class WTMasterDataHeader : UserControl
    {
        public Button btnNew, btnSave, btnCopy, btnDelete, btnPrint, btnRCStatus, btnClose;

        /// <summary>
        /// Each click raises the bar's own event with the bar as sender, so handlers get the
        /// header, not the button.
        /// </summary>
        public event EventHandler NewButtonClick;
        public event EventHandler SaveButtonClick;
        public event EventHandler CopyButtonClick;
        public event EventHandler DeleteButtonClick;
        public event EventHandler PrintButtonClick;
        public event EventHandler RCStatusButtonClick;
        public event EventHandler CloseButtonClick;

        public WTMasterDataHeader()
        {
            // Buttons are 58 wide and placed every 60 pixels from x = 4 (4, 64, 124, ...), leaving
            // 2 pixels between them.
            btnNew = MasterDataButtons.Add(this, "btnNew", "New", img24x24.btnNew, 4, (s, e) => NewButtonClick?.Invoke(this, e));
            btnSave = MasterDataButtons.Add(this, "btnSave", "Save", img24x24.btnSave, 64, (s, e) => SaveButtonClick?.Invoke(this, e));
            btnCopy = MasterDataButtons.Add(this, "btnCopy", "Copy", img24x24.btnCopy, 124, (s, e) => CopyButtonClick?.Invoke(this, e));
            btnDelete = MasterDataButtons.Add(this, "btnDelete", "Delete", img24x24.btnDelete, 184, (s, e) => DeleteButtonClick?.Invoke(this, e));
            btnPrint = MasterDataButtons.Add(this, "btnPrint", "Print", img24x24.btnPrint, 244, (s, e) => PrintButtonClick?.Invoke(this, e));
            // This button has no caption, only its image.
            btnRCStatus = MasterDataButtons.Add(this, "btnRCStatus", "", img24x24.btnRC, 304, (s, e) => RCStatusButtonClick?.Invoke(this, e));
            // Close is made at x = 0 and moved to the right edge below.
            btnClose = MasterDataButtons.Add(this, "btnClose", "Close", img24x24.btnClose, 0, (s, e) => CloseButtonClick?.Invoke(this, e));
            btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // Width is the header's width at this point; the right anchor then keeps the 4-pixel
            // margin when the header is widened, e.g. in OnLoad.
            btnClose.Left = Width - btnClose.Width - 4;
        }
    }

    /// <summary>The moves to the previous and next record of the search window, and back to it (SWin).</summary>
    public class WTMasterDataFooter : UserControl
    {
        public Button btnPrev, btnNext, btnSWin;

        public event EventHandler PrevButtonClick;
        public event EventHandler NextButtonClick;
        public event EventHandler SWinButtonClick;

        public WTMasterDataFooter()
        {
            Height = 31;
            // The footer's buttons use the header's 60-pixel spacing, with 16-pixel images.
            btnPrev = MasterDataButtons.Add(this, "btnPrev", "<", img16x16.btnPrev, 4, (s, e) => PrevButtonClick?.Invoke(this, e));
            btnNext = MasterDataButtons.Add(this, "btnNext", ">", img16x16.btnNext, 64, (s, e) => NextButtonClick?.Invoke(this, e));
            btnSWin = MasterDataButtons.Add(this, "btnSWin", "Search", img16x16.btnSWin, 124, (s, e) => SWinButtonClick?.Invoke(this, e));
            // All three start hidden, even where a search window exists.
            ViewPrevNextControls(false);
        }

        /// <summary>Shows the previous/next buttons, while a search window can move through records.</summary>
        public void ViewPrevNextControls(bool visible)
        {
            // One flag for all three, so the search button shows and hides together with the
            // arrows.
            btnPrev.Visible = btnNext.Visible = btnSWin.Visible = visible;
        }
    }

    internal static class MasterDataButtons
    {
        public static Button Add(UserControl parent, string name, string text, Image image, int left, EventHandler click)
        {
            // Each button is 58 by 26 at y = 3, in the middle of the 31- and 36-pixel bars'
            // height, with the image on the left and the text on the right.
            var b = new Button
            {
                Name = name,
                Text = text,
                Image = image,
                ImageAlign = ContentAlignment.MiddleLeft,
                TextAlign = ContentAlignment.MiddleRight,
                Location = new Point(left, 3),
                Size = new Size(58, 26),
                Tag = "/T"
            };
            // The caller's handler is attached before the button joins the parent; the button is
            // returned so the caller can keep it in a field.
            b.Click += click;
            parent.Controls.Add(b);
            return b;
        }
    }
}
