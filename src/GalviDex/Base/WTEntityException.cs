namespace GalviDex.Base
{
    /// <summary>An entity is used in a way it does not support.</summary>
    public class WTEntityException : WTException
    {
        public WTEntityException(string message) : base(message) { }
    }
}
