using System;
using System.Windows.Forms;

namespace GalviDex.Base.UI.Search
{
    /// <summary>The value a search form hands out, usually a record's key.</summary>
    public class SearchValueEventArgs<T> : EventArgs
    {
        public T Value { get; private set; }

        public SearchValueEventArgs(T value)
        {
            Value = value;
        }

        public int ValueAsInt
        {
            get { return Convert.ToInt32(Value); }
        }
    }

    /// <summary>
    /// A search window. It hands the chosen record out by events: DataApplied when the user takes
    /// it, DataChanged when the user wants to see its details, NextOrPrevClicked (with DataChanged)
    /// when the user moves to the previous or next one. Closed by the user, it is hidden and kept (Hidden).
    /// </summary>
    public class WTSearchForm : WTForm
    {
        public event EventHandler<SearchValueEventArgs<object>> DataApplied;
        public event EventHandler<SearchValueEventArgs<object>> DataChanged;
        public event EventHandler<SearchValueEventArgs<object>> NextOrPrevClicked;
        public event EventHandler Hidden;

        protected WTSearchForm()
        {
        }

        protected void OnDataApplied(object value)
        {
            DataApplied?.Invoke(this, new SearchValueEventArgs<object>(value));
        }

        protected void OnDataChanged(object value)
        {
            DataChanged?.Invoke(this, new SearchValueEventArgs<object>(value));
        }

        protected void OnNextOrPrevClicked(object value)
        {
            NextOrPrevClicked?.Invoke(this, new SearchValueEventArgs<object>(value));
        }

        public virtual void goPrev()
        {
        }

        public virtual void goNext()
        {
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!Modal && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible) Hidden?.Invoke(this, EventArgs.Empty);
        }
    }
}
