namespace GalviDex.Base
{
    /// <summary>
    /// An entity whose selected key is kept in the user's selections under SelectionName().
    /// </summary>
    public interface IAppUserSelectionBound
    {
        string SelectionName();
    }
}
