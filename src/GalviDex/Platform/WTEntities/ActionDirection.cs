namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// The end of a booking whose account a query joins (and limits to the current site).
    /// </summary>
    public enum ActionDirection
    {
        FromAccount,
        ToAccount
    }
}
