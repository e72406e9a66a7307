/*
 * Grid of match codes with their owners, ordered by code, whose selected id is the grid's
 * CurrentNr.
 */
using GalviDex.Base.UI.Controls;

namespace GalviDex.Platform.Controls
{
    public class WTMatchCodesDataGridView : WTDGVCriteriaSetDataGridViewSimple
    {
        public int CurrentMatchCodeID { get { return CurrentNr; } }

        /// <summary>
        /// The INNER JOIN drops match codes that have no Owner row, and Nr is given an explicit
        /// alias.
        /// </summary>
        private const string GenericMatchCodesQuery = "SELECT MatchCodes.ID, MatchCodes.Nr As Nr, MatchCodes.Code, MatchCodes.Text, MatchCodes.OwnerNr, Owner.Description AS OwnerDescription, Owner.OName AS OName FROM Owner INNER JOIN MatchCodes ON Owner.Nr = MatchCodes.OwnerNr ORDER BY MatchCodes.Code;";

        public WTMatchCodesDataGridView()
        {
            SQL = GenericMatchCodesQuery;
        }
    }
}
