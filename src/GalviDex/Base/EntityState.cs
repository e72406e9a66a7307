namespace GalviDex.Base
{
    /// <summary>
    /// What happened to a changed entity.
    /// </summary>
    public enum EntityState
    {
        Modified
    }
}
