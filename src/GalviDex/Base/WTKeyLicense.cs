namespace GalviDex.Base
{
    /// <summary>
    /// Licence mode given by the hardware key.
    /// </summary>
    public enum WTKeyLicense
    {
        None,
        Standard,
        Professional
    }
}
