/*
 * Holds static application state: the current user with a change event, access to the settings
 * singletons, an evaluator factory, and a message helper set up during initialization.
 */
using System;

using GalviDex.Base;
using GalviDex.Platform.WTEntities;


namespace GalviDex.Platform {
  #region ZendaViaApplication
  public class ZendaViaApplication : WTApplication {
    static AppUser _appUser;
    public static AppUser appUser {
      get { return _appUser; }
      set {
        // The event fires only when a different reference is assigned; setting the same user again
        // raises nothing.
        if (_appUser != value) {
          _appUser = value;
          OnAppUserChanged(new ValueEventArgs<AppUser>(value));
        }
      }
    }

     public static event EventHandler<ValueEventArgs<AppUser>> AppUserChanged;

    private static void OnAppUserChanged(ValueEventArgs<AppUser> e) {
      // Copying the handler first means a handler removed after the null check is not invoked on
      // null; the sender is null because the event is static.
      var appUserChangedHandler = AppUserChanged;
      if (appUserChangedHandler != null)
        appUserChangedHandler(null, e);
    }

    public static Base.AppUserSettings AppUserSettings {
      get { return Base.AppUserSettings.GetInstance(); }
    }

    public static Base.TempSettings TempSettings {
      get { return Base.TempSettings.GetInstance(); }
    }

    public static Base.AppUserSelections AppUserSelections {
      get { return Base.AppUserSelections.GetInstance(); }
    }

    public static IEvaluatorFabric WTEvaluatorFabric;
    static WTLanguageHelper<MsgIds> WTLHelper;

    protected new static void Initialize(string user, string appId, string langAppId) {
      // The base initialization runs first, and then the helper is built from WTLang.
      WTApplication.Initialize(user, appId, langAppId);
      WTLHelper = new WTLanguageHelper<MsgIds>(WTLang);
      // Registers the default text for UserNotFound, with {0} for the user name.
      WTLHelper.AddMsg(MsgIds.UserNotFound, "User {0} is not found.");
    }
  }

  #endregion ZendaViaApplication
}
