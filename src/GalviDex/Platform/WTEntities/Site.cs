using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// (entB's minimal copy until the Site of "Platform entities A" lands.) The site this
    /// workstation works for, from LocalSettings.SiteNr.
    /// </summary>
    public class Site
    {
        public static int CurrentNr
        {
            get { return LocalSettings.GetInstance().SiteNr ?? 0; }
        }
    }
}
