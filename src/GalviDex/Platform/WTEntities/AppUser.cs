using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// Maps the same AppUsers table and key as AppUserBase and adds the PHash column.
    /// GetUserByNameAndWTVersion loads this type only for data providers of version 6.2 or later.
    /// </summary>
    [DBTable("AppUsers", "ID", KeyName = "AppUserId")]
    public class AppUser : AppUserBase, IEquatable<AppUser>
    {
        /// <summary>
        /// Set to true when the user logs in by entering the value returned by Hashing's GetLanriNorSecurityCode().
        /// </summary>
        public bool Maintenance { get; private set; }

        public AppUser() { }

        public AppUser(WTDataProvider wtdp = null, int nr = 0) : base(wtdp, nr) { }

        /// <summary>
        /// Access the user's password hash. Access is public, so any data access method can access it.
        /// </summary>
        [DBFieldString]
        public string PHash { get; set; }

        /// <summary>
        /// Same query as AppUserBase.GetUserByName, but it builds an AppUser so that FillData also
        /// reads PHash. Returns null when no row matches the name.
        /// </summary>
        public static new AppUser GetUserByName(WTDataProvider wtdp, string userName)
        {
            using (WTDataSet ds = wtdp.OpenDataset("SELECT AppUserId FROM AppUsers WHERE Name = @userName", new string[] { "@userName" }, new object[] { userName }))
            {
                if (ds.IsEmpty()) return null;
                AppUser user = new AppUser(wtdp, ds.GetFieldValue<int>("AppUserId"));
                user.FillData(true);
                return user;
            }
        }

        public static AppUserBase GetUserByNameAndWTVersion(WTDataProvider wtdp, string userName)
        {
            // Below version 6.2 a plain AppUserBase comes back, which has no PHash. Callers must
            // not cast the result to AppUser without checking.
            return !(wtdp.Version >= new Version(6, 2)) ? AppUserBase.GetUserByName(wtdp, userName) : GetUserByName(wtdp, userName);
        }

        /// <returns>True if the password hash indicates the user logged in with a valid password. False
        /// otherwise. If the user enters the value returned by Hashing's GetLanriNorSecurityCode(), 
        /// Maintenance is set to true. 
        /// True is returned when the user enters the value returned by Hashing's GetLanriNorSecurityCode()
        /// and their password hash is empty, indicating that this is the first time the user logs in and
        /// can start working with the application with no password.
        /// In the case where the user doesn't have a password, i.e. the value returned by CreatePasswordHash(""),
        /// *any* entered value except the one returned by Hashing's GetLanriNorSecurityCode() will fail,
        /// even the empty string value "".</returns>
        public bool IsPasswordValid(string Password)
        {
            try
            {
                // The hash is salted with Nr and the lowercased Name, so a stored hash stops
                // matching if either of them changes.
                if (this.PHash == CreatePasswordHash(Password))
                    return true;
                else if (Password == Hashing.GetLanriNorSecurityCode())
                {
                    // A null PHash makes Trim throw, and the catch below returns false. An empty
                    // hash is replaced by the hash of the empty password.
                    if (this.PHash.Trim() == "")
                        PHash = CreatePasswordHash("");
                    // DBUpdate runs even when PHash was left unchanged. If it throws, the catch
                    // returns false and Maintenance is not set.
                    DBUpdate();
                    Maintenance = true;
                    return true;
                }
                else
                    return false;
            }
            catch { return false; }
        }

        public string CreatePasswordHash(string Password)
        {
            return Hashing.ComputeMD5ForString("#" + Nr + "//PWD://" + Password + "//" + Name.ToLower());
        }

        /// <summary>
        /// The NOLOGIN marker makes this input string differ from every CreatePasswordHash input
        /// for the same user.
        /// </summary>
        public string CreateNoLoginHash()
        {
            return Hashing.ComputeMD5ForString("#" + Nr + "//NOLOGIN://LoginDisallowed//" + Name.ToLower());
        }

        public string NameWithSign
        {
            get
            {
                // "! " marks a user whose PHash is the no-login hash, and "* " marks a user whose
                // password is empty.
                if (PHash == CreateNoLoginHash())
                    return "! " + Name;
                if (PHash == CreatePasswordHash(""))
                    return "* " + Name;
                return Name;
            }

        }

        public bool Equals(AppUser other) 
        {
            if (other == null) return false;
            // Equal only when id, name and PHash all match. base.Equals here resolves to the
            // AppUserBase overload.
            return base.Equals(other) && PHash == other.PHash;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // Anything that is not an AppUser is unequal here, including a plain AppUserBase with
            // the same id and name.
            return Equals(obj as AppUser);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    [DBTable("AppUsers", "ID", KeyName = "AppUserId")]
    public class AppUserBase : WTEntity, IEquatable<AppUserBase>
    {
        private string _Name;


        [DBFieldInt(Autonumber = true)]
        public int AppUserId
        {
            get { return NrAsInt; }
            set { NrAsInt = value; }
        }

        [DBFieldString]
        public string Name
        {
            get { return _Name; }
            // Names are stored trimmed, and null stays null.
            set { _Name = value == null ? null : value.Trim(); }
        }


        public event EventHandler UserRolesReset;
        private void NotifyUserRolesReset(object sender) { if (UserRolesReset != null) UserRolesReset(sender, EventArgs.Empty); }

        private AppUserRoles _AppUserRoles;
        /// <summary>
        /// Convenient access to roles and respective rights granted to a user
        /// </summary>
        /// <value>Make sure to init wtdp before calling, if specified in the constructor</value>
        public AppUserRoles AppUserRoles
        {
            get
            {
                // The collection is created once with -1 and reloaded whenever the loaded parent
                // differs from AppUserId. Changing the id therefore fetches the new user's roles
                // on the next read.
                if (_AppUserRoles == null)
                    _AppUserRoles = new AppUserRoles(WTDP, -1);
                if (_AppUserRoles.ParentId != AppUserId) 
                    _AppUserRoles.Load(AppUserId);
                return _AppUserRoles;
            }
            set
            {
                _AppUserRoles = value;
                // Only clearing the collection raises UserRolesReset. Assigning a new collection
                // does not.
                if (value == null)
                    NotifyUserRolesReset(this);
            }
        }

        protected AppUserBase() : base(null, 0) { }

        protected AppUserBase(WTDataProvider wtdp = null, int nr = 0) : base(wtdp, nr) { }

        /// <summary>
        /// Checks wether the user has a specific right by checking all the user's roles for the right.
        /// </summary>
        public bool GetRight(string rightName)
        {
            // Right names match case-insensitively. Every read of a role's AppUserRights loads
            // from the database again, so this costs one load per role.
            foreach (AppUserRole role in AppUserRoles)
                if (role.AppUserRights.Any(roleRight => roleRight.Name.Equals(rightName, StringComparison.InvariantCultureIgnoreCase)))
                    return true;
            return false;
        }

        /// <summary>
        /// Deletes the registered information about the user's roles and rights; 
        /// the user's roles and rights will be reloaded the next time they're accessed, thus reflecting any recent changes.
        /// </summary>
        public void FlushRolesAndRights() { AppUserRoles = null; }

        /// <returns>The first AppUser with the given name, or null if none is found.</returns>
        public static AppUserBase GetUserByName(WTDataProvider wtdp, string userName)
        {

            using (WTDataSet ds = wtdp.OpenDataset("SELECT AppUserId FROM AppUsers WHERE Name = @userName", new string[] { "@userName" }, new object[] { userName }))
            {
                if (ds.IsEmpty()) return null;
                AppUserBase user = new AppUserBase(wtdp, ds.GetFieldValue<int>("AppUserId"));
                user.FillData(true);
                return user;
            }
        }

        /// <summary>
        /// Roles, selections and settings are removed before the user row, so nothing is left
        /// referring to the deleted id.
        /// </summary>
        public override int DBDelete()
        {
            AppUserRoles.DBRemoveAll();
            AppUserSelections.GetInstance().DBRemoveAll(WTDP, AppUserId);
            AppUserSettings.GetInstance().DBRemoveAll(WTDP, AppUserId);
            return base.DBDelete();
        }

        /// <summary>
        /// Looks for the "Administration" right in any role. This is not the same test as
        /// AppUserRole.IsAdmins, which checks the role name.
        /// </summary>
        public bool IsAdmin { get { return GetRight("Administration"); } }

        public bool IsSiteAllowed(int siteNr)
        {
            // A role named admins allows every site, whatever its own site list holds.
            return AppUserRoles.Exists(role => role.IsSiteAllowed(siteNr)) || AppUserRoles.Exists(role => role.IsAdmins);
        }

        public bool Equals(AppUserBase other) 
        { 
            if (other == null) return false;
            // Compares id and name only.
            return AppUserId == other.AppUserId && Name == other.Name;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            return Equals(obj as AppUserBase);
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString()
        {
            return string.Format("{0}: Name='{1}', AppUserId={2}", GetType().Name, Name, AppUserId);
        }

        public string RoleRightsString { get { return string.Join(", ", AppUserRoles.Select(role => "'" + role.UserRole + "': " + role.AvailableRightsString).ToArray()); } }

        private static Logger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }

    [DBTable("AppUserRoles", "ID", KeyName = "UserRoleId")]
    public class AppUserRole : WTEntity
    {
        [DBFieldInt(Autonumber=true)]
        public int UserRoleId
        {
            get { return NrAsInt; }
            set { NrAsInt = value; }
        }
        
        [DBFieldString(Copyable=false)]
        public string UserRole { get; set; }

        private AppUserRights appUserRights;
        /// <summary>
        /// Builds and loads a new collection on every read. Keep the result in a local variable
        /// when you need it more than once.
        /// </summary>
        public AppUserRights AppUserRights { get {
            appUserRights = new AppUserRights(WTDP, 0);
            appUserRights.Load(UserRoleId);
            return appUserRights;
        } }



        public AppUserRole() : base(null, 0) { }

        public AppUserRole(WTDataProvider wtdp = null, int nr = 0) : base(wtdp, nr) { }

        protected override void AssignValuesToCommandParameters(DbCommand cmd)
        {
            // Only UserRole is written here, because UserRoleId is autonumbered.
            cmd.Parameters[WTDataBoundMetaDescriptor.FieldNameToParamName("UserRole")].Value = UserRole;
        }

        public override void FillDataFromSource(DataRow dr)
        {
            UserRoleId = WTDataProvider.GetFieldValue<int>(dr, "UserRoleId");
            UserRole = WTDataProvider.GetFieldValue<string>(dr, "UserRole");
        }

        public static AppUserRole GetRoleByName(WTDataProvider wtdp, string roleName)
        {
            using (DataTable dt = wtdp.OpenDataTable("SELECT * FROM AppUserRoles WHERE UserRole = @roleName", new string[] { "@roleName" }, new object[] { roleName }))
            {
                if (dt.Rows.Count == 0) return null;
                // The role is created with nr 0, and FillDataFromSource then sets its id from the
                // row.
                AppUserRole role = new AppUserRole(wtdp, 0);
                role.FillDataFromSource(dt.Rows[0]);
                return role;
            }
        }

        private const string AdminsRoleName = "admins";
        
        /// <summary>
        /// Exact, case-sensitive match on "admins".
        /// </summary>
        public bool IsAdmins { get { return UserRole == AdminsRoleName; } }

        public static AppUserRole GetAdmins(WTDataProvider wtdp){ return GetRoleByName(wtdp, AdminsRoleName); }

        public override int DBDelete()
        {
            AppUserRights.Load(UserRoleId);
            AppUserRights.DBRemoveAll();
            // The role's rights and its user links are removed before the role row itself.
            new AppRoleUsers(WTDP, Nr).DBRemoveAll();
            return base.DBDelete();
        }

        public override string ToString()
        {
            return string.Format("{0}, '{1}'", base.ToString(), UserRole);
        }

        public string AvailableRightsString { get { return string.Join(",", AppUserRights.Select(right => "'"+right.Name+"'").ToArray()); } }

        private RoleSites allowedSites;
        protected RoleSites AllowedSites
        {
            get
            {
                // The site list is reloaded when the role id has changed since the last load.
                if (allowedSites == null || allowedSites.RoleID != UserRoleId)
                {
                    allowedSites = new RoleSites(WTDP, UserRoleId);
                    allowedSites.Load();
                }
                return allowedSites;
            }
        }

        public bool IsSiteAllowed(int siteNr)
        {
            return AllowedSites.Exists(site => site.Nr == siteNr);
        }
    }

}
