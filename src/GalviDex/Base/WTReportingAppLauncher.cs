namespace GalviDex.Base
{
    /// <summary>
    /// Starts the reporting program that belongs to the default provider's database
    /// (WTReportingUtil.LaunchWTReportingApp) and waits until it exits.
    /// </summary>
    public class WTReportingAppLauncher
    {
        public void LaunchWTApp(string cfgBase, string userId, string culture)
        {
            WTReportingUtil.LaunchWTReportingApp(System.IO.Path.GetFullPath(WTDataProvider.GetDefaultInstance().WTConnection.DataSource), cfgBase, userId, culture);
        }
    }
}
