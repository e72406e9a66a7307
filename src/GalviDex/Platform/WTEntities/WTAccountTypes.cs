namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// Kind of an account (Accounts.AccountTypeNr).
    /// </summary>
    public enum WTAccountTypes
    {
        InStock = 0,
        InUse = 1,
        Ordered = 2,
        SortedOut = 3,
        Unavailable = 4,
        NotDefined = 5
    }
}
