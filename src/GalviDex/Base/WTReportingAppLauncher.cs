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
            var psi = new ProcessStartInfo(appPath, WTReportingUtil.GetWTReportingCmdLine(dbpath, cfgBase, userId, culture))
            {
                WorkingDirectory = Path.GetDirectoryName(appPath),
                UseShellExecute = false
            };
            using (var p = Process.Start(psi))
                p.WaitForExit();
        }
    }
}
