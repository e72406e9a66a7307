using System.IO;

namespace GalviDex.Base
{
    /// <summary>
    /// The running application: its data provider, language and help file.
    /// </summary>
    public class WTApplication
    {
        /// <summary>The default data provider (WTDataProvider.GetDefaultInstance()).</summary>
        public static WTDataProvider WTDP
        {
            get { return WTDataProvider.GetDefaultInstance(); }
        }

        public static WTLanguage WTLang { get; protected set; }

        public static string HelpFile { get; set; }

        /// <summary>
        /// Sets the user of the session, the language of langAppId and the help file named after
        /// appId in the application directory.
        /// </summary>
        public static void Initialize(string user, string appId, string langAppId)
        {
            TempSettings.GetInstance().UserName = user;
            WTLang = WTLanguage.GetInstance(langAppId);
            HelpFile = Path.Combine(WTIO.WTApplicationRootDirectory, appId + ".chm");
        }
    }
}
