/*
 * Fills the machines-for-tools template with the current filter prefixed by AND, or with an empty
 * string when there is no filter text. The filter therefore joins the template as an extra
 * condition instead of opening a clause.
 */
using GalviDex.Base.UI.Search;
using GalviDex.Platform.Controls.Search;

namespace GalviDex.Platform.Controls
{
    public class MachinesForToolsCriteriaSet : DGVQueryBaseCriteriaSet
    {
        public MachinesForToolsCriteriaSet() : base(false) { }

        public override string Query => string.Format(SQLQueries.MachinesForTools, 
                                                        FilterString.Length > 0 ? " AND " + FilterString : "");
    }
}
