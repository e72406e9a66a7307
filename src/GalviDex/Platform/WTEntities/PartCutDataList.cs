using System.Collections.Generic;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// The cut data of one part (ParentId is the part ID).
    /// </summary>
    public class PartCutDataList : ForeignEntitiesList<PartCutData>
    {
        public PartCutDataList(WTDataProvider wtdp, int partId = 0) : base(wtdp, partId) { }

        protected override string GetQuery()
        {
            return "SELECT * FROM CutData WHERE PartId=@PartId ORDER BY Nr;";
        }

        protected override IDictionary<string, object> GetQueryParameters()
        {
            return new Dictionary<string, object> { { "@PartId", ParentId } };
        }
    }
}
