namespace GalviDex.Base
{
    /// <summary>
    /// How a changed entity is to be found again by the forms showing it.
    /// </summary>
    public enum UpdateMode
    {
        ById
    }
}
