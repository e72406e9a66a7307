// Stand-in for the licence mode that the hardware key (a Sentinel dongle) gives: no key can be had here.
namespace GalviDex.Base
{
    /// <summary>
    /// Stand-in for the licence mode read from the hardware key (a Sentinel dongle), which can't
    /// be had here: with no key the mode is None, so what needs the Professional licence stays
    /// refused.
    /// </summary>
    public static class WTLicense
    {
        public delegate void WTLicenseChangedEventHandler(WTKeyLicense newLicense);
        public delegate void NCLicenseChangedEventHandler(WTKeyLicense newLicense);

        public static event WTLicenseChangedEventHandler WTLicenseChanged;
        public static event NCLicenseChangedEventHandler NCLicenseChanged;

        public static WTKeyLicense WTLicenseMode
        {
            get { return WTKeyLicense.None; }
        }
    }
}
