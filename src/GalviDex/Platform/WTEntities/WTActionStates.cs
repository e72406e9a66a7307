namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// State of a booking (Actions.State).
    /// </summary>
    public enum WTActionStates
    {
        Active = 0,
        Done = 1,
        Closed = 2
    }
}
