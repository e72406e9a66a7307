using System;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// The key of the active entity of type T, kept in TempSettings under T's SettingName().
    /// </summary>
    public static class ActiveEntity<T> where T : ITempSettingBound
    {
        private static string SettingName
        {
            get { return ((ITempSettingBound)Activator.CreateInstance(typeof(T), true)).SettingName(); }
        }

        public static int? KeyValue
        {
            set { TempSettings.GetInstance().SetSetting(SettingName, value); }
        }
    }
}
