namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// Order of the bookings and booking paths listed.
    /// </summary>
    public enum LogisticsSortOrder
    {
        DateStart,
        ID,
        Caption,
        ID_Desc
    }
}
