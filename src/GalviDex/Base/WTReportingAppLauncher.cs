using System;
using System.Diagnostics;
using System.IO;

namespace GalviDex.Base
{
    /// <summary>
    /// Starts the reporting program that belongs to the default provider's database
    /// (WTReportingUtil.GetWTReportingAppPath) and waits until it exits.
    /// </summary>
    public class WTReportingAppLauncher
    {
        public void LaunchWTApp(string cfgBase, string userId, string culture)
        {
            string dbpath = WTDataProvider.GetDefaultInstance().WTConnection.DataSource;
            // The path is written with Windows separators.
            string appPath = WTReportingUtil.GetWTReportingAppPath(dbpath).Replace('\\', Path.DirectorySeparatorChar);
            string args = WTReportingUtil.GetWTReportingCmdLine(dbpath, cfgBase, userId, culture);
            // Mono splits the arguments as a Unix shell does, where a backslash escapes the next
            // character; the program is to get them as written.
            if (Type.GetType("Mono.Runtime") != null)
                args = args.Replace("\\", "\\\\");
            var psi = new ProcessStartInfo(appPath, args)
            {
                WorkingDirectory = Path.GetDirectoryName(appPath),
                UseShellExecute = false
            };
            using (var p = Process.Start(psi))
                p.WaitForExit();
        }
    }
}
