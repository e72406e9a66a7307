/*
 * Lists the SiteParts rows of one part; Part.GetSitePart calls Load with the part ID, then picks
 * the row of a site.
 */
using System.Collections.Generic;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// The site rows of one part.
    /// </summary>
    public class SitePartsList : ForeignEntitiesList<SitePart>
    {
        public int PartID
        {
            get { return ParentId; }
        }

        /// <summary>
        /// Starts with parent 0; the part to list is given later, through Load.
        /// </summary>
        public SitePartsList(WTDataProvider wtdp) : base(wtdp, 0) { }

        protected override string GetQuery()
        {
            return "SELECT * FROM SiteParts WHERE PartID=@PartID;";
        }

        protected override IDictionary<string, object> GetQueryParameters()
        {
            // @PartID takes PartID, which is the list's ParentId.
            return new Dictionary<string, object> { { "@PartID", PartID } };
        }
    }
}
