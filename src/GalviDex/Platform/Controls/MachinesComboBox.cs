/*
 * Combo boxes list machines by name and use their Nr as the selected value. The subclass narrows
 * the list to machines with DisableTools 0 by overriding only the query.
 */
using GalviDex.Base;
using GalviDex.Base.UI.Search;


namespace GalviDex.Platform.Controls
{
    public class MachinesComboBox : CriterionComboBox
    {
        protected virtual string MachinesQuery => "SELECT Nr, Name FROM Machines ORDER BY Name;";

        public MachinesComboBox()
        {
        }

        /// <summary>
        /// Runs the query on the provider passed in, not on the default instance, and then turns on
        /// user-selection operations.
        /// </summary>
        public override void LoadData(WTDataProvider wtdp)
        {
            DisplayMember = "Name";
            ValueMember = "Nr";
            DataSource = wtdp.OpenDataTable(MachinesQuery);
            AppUserSelectionOperationsEnabled = true;
        }
    }

    public class ToolsMachinesComboBox : MachinesComboBox
    {
        protected override string MachinesQuery => "SELECT Nr, Name FROM Machines WHERE (DisableTools = 0) ORDER BY Name;";

        public ToolsMachinesComboBox() : base()
        {
        }
    }
}
