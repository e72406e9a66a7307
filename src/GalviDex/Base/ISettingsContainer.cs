/*
 * Declares named settings: an existence check, a typed read with a default, and a write.
 */
namespace GalviDex.Base
{
    public interface ISettingsContainer
    {
        bool SettingExists(string settingName);
        T GetSetting<T>(string settingName, T defaultValue);
        void SetSetting(string settingName, object value);
    }
}
