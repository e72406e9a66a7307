namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// Kind of a storage location (Locations.LocationTypeId).
    /// </summary>
    public enum LocationType
    {
        ToolCrib = 1
    }
}
