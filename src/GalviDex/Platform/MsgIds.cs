namespace GalviDex.Platform
{
    /// <summary>
    /// Messages of ZendaViaApplication.
    /// </summary>
    public enum MsgIds
    {
        UserNotFound
    }
}
