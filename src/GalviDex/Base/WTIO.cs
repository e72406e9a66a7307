using System;
using System.IO;

namespace GalviDex.Base
{
    /// <summary>
    /// The program's folders.
    /// </summary>
    public static class WTIO
    {
        /// <summary>The folder the program was started from.</summary>
        public static string WTApplicationRootDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>The per-user data folder (…/LanriNor), created on first use.</summary>
        public static string ApplicationDataRootDirectory
        {
            get
            {
                var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LanriNor");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>Where the program keeps its own files, such as the local settings copy.</summary>
        public static string WTApplicationDataDirectory
        {
            get { return ApplicationDataRootDirectory; }
        }

        /// <summary>The shared configuration folder "Conf" under the file server path.</summary>
        public static string GlobalConfigDirectory
        {
            get { return Path.Combine(WTDataPaths.FileServerPath, "Conf"); }
        }
    }
}
