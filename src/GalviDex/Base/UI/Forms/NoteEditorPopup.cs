/*
 * NoteEditorPopup puts a multiline text box into a Popup that opens under its owner control. After
 * DropDownClosed, a caller can read NoteText and compare it with the starting text through
 * NoteTextChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GalviDex.Base.UI.Forms
{
    /// <summary>
    /// Edits a note in a drop-down below its control. NoteTextChanged tells, once the drop-down
    /// has closed, whether the user changed the text.
    /// </summary>
    public class NoteEditorPopup
    {
        private readonly TextBox textBox;
        private readonly string originalText;

        public Popup Popup { get; private set; }

        public NoteEditorPopup(string text, Control parent)
        {
            // Null becomes empty, so a null note left blank counts as unchanged.
            originalText = text ?? "";
            textBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Size = new Size(300, 150), Text = originalText };
            Popup = new Popup(textBox, parent);
        }

        public bool ReadOnly
        {
            get { return textBox.ReadOnly; }
            set { textBox.ReadOnly = value; }
        }

        public string NoteText
        {
            get { return textBox.Text; }
        }

        public bool NoteTextChanged
        {
            get { return textBox.Text != originalText; }
        }
    }

    /// <summary>A drop-down that holds one control and shows below another.</summary>
    public class Popup : ToolStripDropDown
    {
        private readonly Control owner;

        public event EventHandler DropDownClosed;

        public Popup(Control content, Control owner)
        {
            this.owner = owner;
            Padding = Padding.Empty;
            // AutoSize is off and the host takes the content's size, so the drop-down is as large
            // as the text box (300 by 150 for the note editor).
            Items.Add(new ToolStripControlHost(content) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false, Size = content.Size });
        }

        public new void Show()
        {
            // The point is in owner coordinates: its left edge at the owner's bottom, just below
            // it.
            Show(owner, new Point(0, owner.Height));
        }

        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            base.OnClosed(e);
            // Raised after the base handling, so Closed handlers run first.
            DropDownClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
