/*
 * Reads the version of the process's entry assembly on every call. The four properties return its
 * parts, and ToString returns the whole version as dotted text.
 */
using System.Reflection;
namespace GalviDex.Base.Info
{
    public static class AppVersion
    {
        public static int Major
        {
            get { return Assembly.GetEntryAssembly().GetName().Version.Major; }
        }
        public static int Minor
        {
            get { return Assembly.GetEntryAssembly().GetName().Version.Minor; }
        }
        public static int Build
        {
            get { return Assembly.GetEntryAssembly().GetName().Version.Build; }
        }
        public static int Revision
        {
            get { return Assembly.GetEntryAssembly().GetName().Version.Revision; }
        }
        public static new string ToString()
        {
            return Assembly.GetEntryAssembly().GetName().Version.ToString();
        }
    }
}
