/*
 * Grid of groups joined with their owners and sorted by Name1. The selected group id comes from
 * the colID cell and is 0 when nothing is selected.
 */
using System;
using GalviDex.Base.UI.Controls;

namespace GalviDex.Platform.Controls
{
    public class WTGroupsDataGridView : WTDGVCriteriaSetDataGridViewSimple
    {
        /// <summary>
        /// The INNER JOIN leaves out any group whose OwnerNr has no matching Owner row.
        /// </summary>
        private const string GenericGroupsQuery = "SELECT Groups.ID, Groups.Name1, Groups.Name2, Groups.Rem1, Groups.Rem2, Groups.OwnerNr, Active, UpperGroup, Owner.Description AS OwnerDescription, Owner.OName AS OName FROM Owner INNER JOIN Groups ON Owner.Nr = Groups.OwnerNr ORDER BY Name1;";

        public int CurrentGroupID
        {
            get
            {
                if (!IsItemSelected) return 0;
                return Convert.ToInt32(CurrentRow.Cells["colID"].Value);
            }
        }        

        public WTGroupsDataGridView()
        {
            SQL = GenericGroupsQuery;
        }
    } 
}
