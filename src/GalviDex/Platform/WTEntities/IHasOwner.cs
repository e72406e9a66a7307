using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A row of an owner-partitioned table: ID = OwnerNr * 65536 + Nr.
    /// </summary>
    public interface IHasOwner
    {
        int ID { get; set; }
        int NrAsInt { get; set; }
        short OwnerNr { get; set; }
        string TableName { get; }
        WTDataProvider WTDP { get; }
    }
}
