namespace GalviDex.Platform
{
    /// <summary>Messages of the platform's forms (language "WTT").</summary>
    public enum MsgId
    {
        ExpertIsNotInstalled = 1
    }
}
