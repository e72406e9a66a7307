/*
 * Grid of part pictures joined with owner names and sorted by Name1; the selected id is the grid's
 * CurrentNr.
 */
using GalviDex.Base.UI.Controls;

namespace GalviDex.Platform.Controls
{
    public class WTPartPicsDataGridView : WTDGVCriteriaSetDataGridViewSimple
    {
        private const string GenericPartPicsQuery = "select PartPics.ID, PartPics.OwnerNr, PartPics.Name1, PartPics.Name2, Owner.OName from PartPics INNER JOIN Owner ON Owner.Nr=PartPics.OwnerNr ORDER BY Name1;";
        public int CurrentPartPicID { get { return CurrentNr; } }

        public WTPartPicsDataGridView()
        {
            SQL = GenericPartPicsQuery;
        }
    }
}
