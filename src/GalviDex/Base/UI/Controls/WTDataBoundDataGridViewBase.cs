using System.Windows.Forms;

namespace GalviDex.Base.UI.Controls
{
    /// <summary>
    /// Grid bound to the rows of a query; ValueMember names the column that holds each row's key.
    /// </summary>
    public class WTDataBoundDataGridViewBase : DataGridView
    {
        /// <summary>The number of rows loaded.</summary>
        public int Counter { get; set; }

        public string ValueMember { get; set; }
    }
}
