namespace GalviDex.Base
{
    /// <summary>
    /// An entity whose active key is kept as a setting named SettingName().
    /// </summary>
    public interface ISettingBound
    {
        string SettingName();
    }
}
