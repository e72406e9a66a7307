using System.Windows.Forms;

namespace GalviDex.Base
{
    /// <summary>
    /// Sets the texts (and tooltips) of a form and its controls from the language table: section
    /// is the form's name, entry the control's name. Controls without an entry keep their text.
    /// </summary>
    public class FormTranslator
    {
        private readonly WTLanguage lang;
        private readonly Form form;
        public ToolTip _tooltip;

        public FormTranslator(WTLanguage lang, Form form)
        {
            this.lang = lang;
            this.form = form;
        }

        public void Translate(Control ctrl)
        {
            Translate(ctrl, true, true);
        }

        public void Translate(Control ctrl, bool recursive, bool toolTips)
        {
            var entry = lang.GetEntry(form.Name, ctrl.Name, true);
            if (!string.IsNullOrEmpty(entry.Caption)) ctrl.Text = entry.Caption;
            if (toolTips && _tooltip != null && !string.IsNullOrEmpty(entry.ToolTip)) _tooltip.SetToolTip(ctrl, entry.ToolTip);
            if (!recursive) return;
            foreach (Control child in ctrl.Controls)
                Translate(child, true, toolTips);
        }
    }
}
