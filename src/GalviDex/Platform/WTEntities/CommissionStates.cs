namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// State of a job order (Commissions.State).
    /// </summary>
    public enum CommissionStates
    {
        Active = 0,
        Done = 1
    }
}
