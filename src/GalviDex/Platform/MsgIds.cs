namespace GalviDex.Platform
{
    /// <summary>
    /// (entB's minimal copy until the MsgIds of "Platform entities A" lands.) Messages of
    /// ZendaViaApplication.
    /// </summary>
    public enum MsgIds
    {
        UserNotFound
    }
}
