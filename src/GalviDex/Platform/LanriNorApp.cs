/*
 * Holds application-wide static state: language instances looked up by fixed ids, module license
 * checks, the workstation, and the multi-site flags with the site suffix used in display text.
 */
using System;
using GalviDex.Base;
using GalviDex.Platform.WTEntities;


namespace GalviDex.Platform {
  public class LanriNorApp : ZendaViaApplication {
    #region static GalviDex.Base.WTLanguage WTLanguage(s)
    /// <summary>
    /// Each read builds a new Lazy and takes its Value at once, so WTLanguage.GetInstance is called
    /// on every access.
    /// </summary>
    public static WTLanguage WTLangUS {
      get { return new Lazy<WTLanguage>(delegate { return WTLanguage.GetInstance("WTUS"); }).Value; }
    }
    public static WTLanguage WTLangPCS {
      get { return new Lazy<WTLanguage>(delegate { return WTLanguage.GetInstance("PCS"); }).Value; }
    }
    public static WTLanguage NCLang {
      get { return new Lazy<WTLanguage>(delegate { return WTLanguage.GetInstance("NC"); }).Value; }
    }
    #endregion
    #region static ModuleLicense
    public static Workstation Workstation { get; set; }

    /// <summary>
    /// Queries ModuleLicense on every read; the result is not cached.
    /// </summary>
    public static bool ModuleLicenseWT {
      get { return ModuleLicense.IsRegistered(ModuleLicense.licType.LanriNor); }
    }
    public static bool ModuleLicenseNC {
      get { return ModuleLicense.IsRegistered(ModuleLicense.licType.CNC_Archive); }
    }
    #endregion

    #region Multi-Site Support
    static bool _isMultiSiteMode;

    public static bool IsMultiSiteMode {
      get { return _isMultiSiteMode; }
      // The & with IsMultiSiteModeEnabled keeps the mode false unless that flag was set first;
      // enabling it later does not switch on a mode that was already refused.
      set { _isMultiSiteMode = value & IsMultiSiteModeEnabled; }
    }

    public static string CurrentSiteDisplayString {
      get {
        if (!IsMultiSiteMode)
          return "";
        // With site name "North" this gives " [North]"; the leading space lets it be appended
        // directly to other text.
        return string.Format(" [{0}]", Site.CurrentSiteName);
      }
    }

    /// <summary>
    /// Has to be set to 'true' by User-Support, if there is a Licence for Multi-Site!
    /// </summary>
    public static bool IsMultiSiteModeEnabled;
    #endregion Multi-Site Support
  }
}
