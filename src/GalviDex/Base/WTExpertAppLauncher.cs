using System.Diagnostics;
using System.IO;

namespace GalviDex.Base
{
    /// <summary>
    /// Starts an expert program (WTE&lt;n&gt;.exe, or an Access application .mde/.mdb through the shell)
    /// with the arguments it is given.
    /// </summary>
    public class WTExpertAppLauncher
    {
        public string AppPath { get; private set; }
        public string AppName { get; private set; }

        public WTExpertAppLauncher(string appPath, string appName)
        {
            AppPath = appPath;
            AppName = appName;
        }

        /// <summary>
        /// Adds /user: and /culture: when given, as for the reporting program; does not wait.
        /// </summary>
        public void LaunchWTApp(string args, string user, string culture)
        {
            if (user != "")
                args += " /user:" + user;
            if (culture != "")
                args += " /culture:" + culture;
            Process.Start(new ProcessStartInfo(AppPath, args) { WorkingDirectory = Path.GetDirectoryName(AppPath) });
        }
    }
}
