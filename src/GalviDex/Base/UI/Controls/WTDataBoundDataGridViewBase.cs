using System.Windows.Forms;

namespace GalviDex.Base.UI.Controls
{
    /// <summary>
    /// Grid bound to the rows of a query; ValueMember names the column that holds each row's key.
    /// Every row is a data row: it has no row for adding one.
    /// </summary>
    public class WTDataBoundDataGridViewBase : DataGridView
    {
        public WTDataBoundDataGridViewBase()
        {
            AllowUserToAddRows = false;
        }

        /// <summary>The number of rows loaded.</summary>
        public int Counter { get; set; }

        public string ValueMember { get; set; }
    }
}
