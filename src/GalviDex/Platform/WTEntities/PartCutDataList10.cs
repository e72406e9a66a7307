using System.Collections.Generic;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// The cut data of one part with their type of cut (ParentId is the part ID).
    /// </summary>
    public class PartCutDataList10 : ForeignEntitiesList<PartCutData10>
    {
        public PartCutDataList10(WTDataProvider wtdp, int partId = 0) : base(wtdp, partId) { }

        public override PartCutData10 GetItemInstance()
        {
            return new PartCutData10(WTDP);
        }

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
