using System;
using System.Windows.Forms;

namespace GalviDex.Base.UI.Search
{
    /// <summary>
    /// A combo box whose selected value sets its criterion. Subclasses fill it in LoadData; no
    /// selection (Delete or Backspace clears it) leaves the criterion empty.
    /// </summary>
    public class CriterionComboBox : ComboBox
    {
        public Criterion Criterion { get; set; }

        /// <summary>
        /// Set by the combos whose choice is a user's selection. The user's selections keep only
        /// the named settings of AppUserSelections, so no choice of a combo is stored here.
        /// </summary>
        public bool AppUserSelectionOperationsEnabled { get; set; }

        /// <summary>Raised when the user's choice has changed the criterion.</summary>
        public event EventHandler CriterionChanged;

        public CriterionComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public virtual void LoadData(WTDataProvider wtdp)
        {
        }

        /// <summary>Loads the items with none selected.</summary>
        public void LoadAndClear(WTDataProvider wtdp)
        {
            LoadData(wtdp);
            ClearSelection();
            ApplyCriterion();
        }

        /// <summary>Selects nothing. Under Mono a data-bound combo box goes back to its first item after the
        /// first -1; the second holds.</summary>
        private void ClearSelection()
        {
            SelectedIndex = -1;
            SelectedIndex = -1;
        }

        private void ApplyCriterion()
        {
            if (Criterion != null) Criterion.Set(SelectedIndex < 0 ? null : SelectedValue);
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            base.OnSelectionChangeCommitted(e);
            Changed();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                ClearSelection();
                Changed();
            }
        }

        private void Changed()
        {
            ApplyCriterion();
            CriterionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The filter text box of a search form: its text is the value of its criterion.
    /// </summary>
    public class CriterionTextBox : TextBox
    {
        public Criterion Criterion { get; set; }

        /// <summary>Sets the text and the criterion from it.</summary>
        public void EnforceText(string text)
        {
            Text = text;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (Criterion != null) Criterion.Set(Text);
            base.OnTextChanged(e);
        }
    }
}
