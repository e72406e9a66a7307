/*
 * Search form that adds an export button and a preset filter to its base form. A filter given to
 * InitializeFilter is written into the filter box, applied at once, and written back whenever user
 * controls are restored. Printing and export both collect the listed entities' ids through
 * WTPrint; export passes loadIntoDB as true.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.Base.UI.Search;

namespace GalviDex.Platform.Controls
{
    public partial class WTGenericSearchForm : WTGenericSearchFormBase
    {
        private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Alias that lets derived code use the name btnRequeryLbo for the base's search button.
        /// </summary>
        protected Button btnRequeryLbo {
            get => btnSearch;
            set => btnSearch = value;
        }

        protected WTGenericSearchForm()
        {
            // InitializeComponent must run first because it creates btnExport, which the click
            // hookup below uses.
            InitializeComponent();
            FixTranslations();
            btnExport.Click += btnExport_Click;
        }

        private void FixTranslations()
        {
            // Renames the search button control to match the alias property.
            btnSearch.Name = "btnRequeryLbo";
        }

        private string initialFilter = "";

        /// <summary>
        /// Set FilterBox and Criterion defaults
        /// </summary>
        public void InitializeFilter(string filter)
        {
            // A null or empty filter leaves the form untouched, so any earlier initial filter
            // stays in effect.
            if (!string.IsNullOrEmpty(filter))
            {
                initialFilter = filter;
                SetFilter(initialFilter, true);
            }
        }

        /// <summary>
        /// Set initial Filter
        /// </summary>
        /// <param name="filter">Filter</param>
        public void SetFilter(string filter, bool forceFilter = true)
        {
            // Text is enforced only when the box has a criterion, but filtering still runs
            // whenever forceFilter is true.
            if (!string.IsNullOrEmpty(filter) && txtFilter.Criterion != null)
            {
                txtFilter.EnforceText(filter);
            }

            if (forceFilter)
            {
                Filter(txtFilter);
            }
        }

        protected override void RestoreUserSelectableControls()
        {
            // Puts the initial filter back before the base restores the remaining controls.
            if (initialFilter.Length > 0)
            {
                txtFilter.EnforceText(initialFilter);
            }
            base.RestoreUserSelectableControls();
        }

        protected List<object> FillIdList(bool loadIntoDB = true)
        {
            return WTPrint.FillIdList(WTDP, dgv_Entities, null, loadIntoDB);
        }

        public override void Print()
        {
            // Printing collects ids with loadIntoDB false.
            WTPrint.Print(WTDP, FillIdList(false), ReportTreeLocation);
        }

        protected virtual void btnExport_Click(object sender, System.EventArgs e)
        {
            // The returned list is not used; the click relies only on FillIdList running with
            // loadIntoDB true.
            FillIdList(loadIntoDB: true);
        }

        protected override void EnableActions(bool enabled)
        {
            base.EnableActions(enabled);
            btnExport.Enabled = enabled;
        }
    }
}
