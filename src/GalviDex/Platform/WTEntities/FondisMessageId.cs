namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// Message numbers of the entity texts.
    /// </summary>
    public enum FondisMessageId
    {
        NewItem
    }
}
