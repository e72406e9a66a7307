using System.Collections.Generic;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// The site rows of one part.
    /// </summary>
    public class SitePartsList : EntitiesList<SitePart>
    {
        public int PartID { get; private set; }

        public SitePartsList(WTDataProvider wtdp) : base(wtdp) { }

        public void Load(int partId)
        {
            PartID = partId;
            Load();
        }

        protected override string GetQuery()
        {
            return "SELECT * FROM SiteParts WHERE PartID=@PartID;";
        }

        protected override IDictionary<string, object> GetQueryParameters()
        {
            return new Dictionary<string, object> { { "@PartID", PartID } };
        }
    }
}
