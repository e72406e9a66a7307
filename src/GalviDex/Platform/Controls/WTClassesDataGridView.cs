/*
 * Simple grid listing classes by name from a fixed query. The class number is the grid's
 * CurrentNr, and the value member column is colNr.
 */
using GalviDex.Base.UI.Controls;

namespace GalviDex.Platform.Controls
{
    public class WTClassesDataGridView : WTDGVCriteriaSetDataGridViewSimple
    {
        private const string GenericClassesQuery = "SELECT Nr, Name, Comment, ClassGroup2Nr FROM Classes ORDER BY Name;";

        public int CurrentClassNr { get { return CurrentNr; } }
        public override string ValueMemberColumnName { get; set; } = "colNr";

        public WTClassesDataGridView()
        {
            SQL = GenericClassesQuery;
        }
    } 
}
