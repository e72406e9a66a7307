/*
 * Grid of machines with their tool flags, sorted by name. It reports the selected machine number
 * and can move the current cell to a given machine.
 */
using System;
using GalviDex.Base.UI.Controls;

namespace GalviDex.Platform.Controls
{
    public class WTMachinesDataGridView : WTDGVCriteriaSetDataGridViewSimple
    {
        public int CurrentMachineNr { 
            get 
            {
                if (!IsItemSelected) return 0;
                // Converts the grid's SelectedValue; returns 0 when nothing is selected.
                return Convert.ToInt32(SelectedValue); 
            }
        }

        private const string GenericMachinesQuery = "SELECT Nr, Name, Rem, DisableTools, DisableToolLists FROM Machines ORDER BY Name;";

        public WTMachinesDataGridView()
        {
            SQL = GenericMachinesQuery;
        }

        public void SelectMachineInList(int machineNr)
        {
            // Scans every row without stopping, so when several rows share the Nr the last one
            // becomes current. When no row matches, the current cell is left unchanged.
            foreach (System.Windows.Forms.DataGridViewRow row in Rows)
            {
                if ((int)(row.DataBoundItem as System.Data.DataRowView)["Nr"] == machineNr)
                    CurrentCell=row.Cells[FirstVisibleColIndex];
            }
        }
    }
}
