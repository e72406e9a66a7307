/*
 * Grid for NC folders whose header captions for columns 1 to 4 come from the application settings.
 */
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.Base.UI.Controls;
using GalviDex.Base.UI.Search;
using GalviDex.Platform.Controls.Search;

namespace GalviDex.Platform.Controls
{
    public class NCFoldersDataGridView : WTDGVMultiQueryDataGridView
    {
        #region InterfaceCollaboration

        public NCFoldersDataGridView() : base()
        {
        }

        /// <summary>
        /// Indexes up to column 4, so it must run after at least five columns exist; column 0 keeps
        /// its own caption.
        /// </summary>
        public void InitializeHeaderCaptions()
        {
            AppSettings set = AppSettings.GetInstance();
            Columns[1].HeaderText = set.NCFNameH;
            Columns[2].HeaderText = set.NCFDescript1H;
            Columns[3].HeaderText = set.NCFDescript2H;
            Columns[4].HeaderText = set.NCFDescript3H;
        }

        #endregion InterfaceCollaboration
    }
}
