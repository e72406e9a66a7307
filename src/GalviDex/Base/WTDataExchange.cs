using Microsoft.Win32;

namespace GalviDex.Base
{
    /// <summary>
    /// Registry access by full key path ("HKEY_CURRENT_USER\Software\..."). Under Mono the registry
    /// is emulated with files below ~/.mono/registry.
    /// </summary>
    public static class WTDataExchange
    {
        public const string GalviDexRegistryRoot = @"Software\LanriNor";

        public static bool GalviDexRegistryRootExists
        {
            get
            {
                using (var key = Registry.CurrentUser.OpenSubKey(GalviDexRegistryRoot))
                    return key != null;
            }
        }

        /// <summary>
        /// Null when the key or the value does not exist.
        /// </summary>
        public static object GetRegistry(string fullKeyPath, string valueName)
        {
            return Registry.GetValue(fullKeyPath, valueName, null);
        }

        /// <summary>
        /// Creates the key when needed. Booleans are stored as "True"/"False".
        /// </summary>
        public static void SetRegistry(string fullKeyPath, string valueName, object value)
        {
            Registry.SetValue(fullKeyPath, valueName, value is bool ? value.ToString() : value);
        }

        public static void RemoveRegistryValue(string fullKeyPath, string valueName)
        {
            int sep = fullKeyPath.IndexOf('\\');
            if (sep < 0 || fullKeyPath.Substring(0, sep) != "HKEY_CURRENT_USER")
                throw new WTWrongArgumentsException("Only HKEY_CURRENT_USER keys are used: " + fullKeyPath);
            using (var key = Registry.CurrentUser.OpenSubKey(fullKeyPath.Substring(sep + 1), true))
                if (key != null)
                    key.DeleteValue(valueName, false);
        }
    }
}
