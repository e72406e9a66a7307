namespace GalviDex.Base
{
    /// <summary>
    /// An entity whose active key is kept in TempSettings under SettingName().
    /// </summary>
    public interface ITempSettingBound
    {
        string SettingName();
    }
}
