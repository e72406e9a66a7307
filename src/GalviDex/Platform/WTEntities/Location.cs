using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A storage location (tool crib, machine, ...), nested by UpLocationId.
    /// </summary>
    [DBTable("Locations", "LocationId")]
    public class Location : WTEntity
    {
        [DBFieldLong]
        public long LocationId { get { return Nr; } set { Nr = value; } }

        [DBFieldString]
        public string Name { get; set; }

        [DBFieldInt]
        public int LocationTypeId { get; set; }

        public Location() : base(null, 0) { }

        public Location(WTDataProvider wtdp, long activeNr) : base(wtdp, activeNr) { }

        /// <summary>
        /// The lowest id of the locations of that type, 0 if there is none.
        /// </summary>
        public static long GetMinLocationIdOfLocationType(WTDataProvider wtdp, LocationType locationType)
        {
            var res = (wtdp ?? WTDataProvider.GetDefaultInstance()).ExecuteScalar(
                "SELECT MIN(LocationId) FROM Locations WHERE LocationTypeId=@LocationTypeId",
                new[] { "@LocationTypeId" }, new object[] { (int)locationType });
            return res == null || res == System.DBNull.Value ? 0 : System.Convert.ToInt64(res);
        }
    }
}
