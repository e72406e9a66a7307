namespace GalviDex.Base
{
    /// <summary>
    /// A source of SQL texts that can be looked up by name.
    /// </summary>
    public interface IQueryProvider
    {
        string GetQueryByPropertyName(string propName);
    }
}
