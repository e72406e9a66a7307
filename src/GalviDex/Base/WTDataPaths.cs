using GalviDex.Platform.WTEntities;

namespace GalviDex.Base
{
    /// <summary>
    /// The configured folders of table DataPaths, cached in the registry by DPName (DataPaths
    /// writes the cache on each save).
    /// </summary>
    public static class WTDataPaths
    {
        private static string RegistryKey
        {
            get
            {
                return (WTDataExchange.GalviDexRegistryRootExists ? @"HKEY_CURRENT_USER\Software\LanriNor\LanriNor" : @"HKEY_CURRENT_USER\Software\Datos\LanriNor") + @"\DataPaths";
            }
        }

        public static string GetRegistry(string dpName)
        {
            return WTDataExchange.GetRegistry(RegistryKey, dpName) as string;
        }

        public static void SetRegistry(string dpName, string dataPath)
        {
            WTDataExchange.SetRegistry(RegistryKey, dpName, dataPath ?? string.Empty);
        }

        /// <summary>
        /// The cached path, else the one stored in the database, else an empty string.
        /// </summary>
        private static string GetPath(string dpName)
        {
            var path = GetRegistry(dpName);
            if (path == null)
            {
                var dp = DataPaths.GetDataPathByName(WTDataProvider.GetDefaultInstance(), dpName);
                path = dp == null ? string.Empty : dp.DataPath;
            }
            return path;
        }

        public static string FileServerPath
        {
            get { return DataPathHelper.DBFileServerPath; }
        }

        public static string DefUserReports
        {
            get { return GetPath("DefUserReports"); }
        }

        public static string LocalUserReports
        {
            get { return GetPath("LocalUserReports"); }
        }
    }
}
