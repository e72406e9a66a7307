/*
 * Builds the path and argument string for an external reporting executable kept in a WT-Reporting
 * folder beside the database file, starts it, and blocks until it exits. It also resolves the
 * folders that hold standard and user reports.
 */
using System;
using System.IO;
using GalviDex.Base;

namespace GalviDex.Base
{
    public static class WTReportingUtil
    {
        public const string StiReportExt = ".mrt";
        /// <summary>
        /// The result starts with a space, and only dbpath is quoted, so cfgBase is inserted as
        /// given. E.g. dbpath C:\D\a.db, culture de-DE and user 5 give /dbpath:"C:\D\a.db" followed
        /// by cfgBase, then /culture:de-DE /user:5.
        /// </summary>
        public static string GetWTReportingCmdLine(string dbpath, string cfgBase, string userId, string culture)
        {
            return " /dbpath:\"" + dbpath + "\"" +
                   " " + cfgBase +
                   " /culture:" + culture + 
                   " /user:" + userId;
        }

        public static string GetWTReportingAppPath(string dbpath)
        {

            // The literal backslash is replaced with the platform separator in
            // LaunchWTReportingApp.
            return Path.GetDirectoryName(dbpath) + Path.DirectorySeparatorChar + "WT-Reporting\\WT-Reporting.exe";
        }

        public static void LaunchWTReportingApp(string dbpath, string cfgBase, string userId, string culture)
        {

            try
            {
                string WtReportingPath = GetWTReportingAppPath(dbpath).Replace('\\', Path.DirectorySeparatorChar);

                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.WorkingDirectory = Path.GetDirectoryName(WtReportingPath);
                p.StartInfo.FileName = WtReportingPath;
                p.StartInfo.Arguments = GetWTReportingCmdLine(dbpath, cfgBase, userId, culture);
                // Mono splits the arguments as a Unix shell does, where a backslash escapes the next character.
                if (Type.GetType("Mono.Runtime") != null)
                    p.StartInfo.Arguments = p.StartInfo.Arguments.Replace("\\", "\\\\");
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = false;
                p.Start();
                // The calling thread waits here until the reporting program closes.
                p.WaitForExit();
                p.Dispose();
            }
            catch (Exception ex)
            {
                throw (ex);
            }

        }

        public static string StandardReportsPath(string PathToStartFrom)
        {
            return PathToStartFrom + "\\WT-Reporting\\reports";
        }

        /// <summary>
        /// Prefers the local user reports folder, then the default one, and returns string.Empty
        /// when neither exists.
        /// </summary>
        public static string ExistingUserReportsPath()
        {
            if (Directory.Exists(WTDataPaths.LocalUserReports))
                return WTDataPaths.LocalUserReports;

            if (Directory.Exists(WTDataPaths.DefUserReports))
                return WTDataPaths.DefUserReports;

            return string.Empty;
        }
    }
}
