/*
 * Criteria set whose query template switches between the plain NC tool-lists query and the
 * machine-type variant.
 */
using GalviDex.Base.UI.Search;
using GalviDex.Platform.Controls.Search;

namespace GalviDex.Platform.Controls
{
    public class NCToolListsCriteriaSet : DGVQueryCriteriaSet
    {
        public NCToolListsCriteriaSet(bool CombineWithOr = false) : base(CombineWithOr) {
            QueryTemplate = SQLQueries.NCToolLists;
        }

        /// <summary>
        /// The getter compares templates, so it is true only while the machine-type template is
        /// set; any other template, including one assigned directly, reads as false.
        /// </summary>
        public bool UseMachineType
        {
            get { return QueryTemplate == SQLQueries.NCToolListsForMachineType; }
            set { QueryTemplate = value ? SQLQueries.NCToolListsForMachineType : SQLQueries.NCToolLists; }
        }
    }

}
