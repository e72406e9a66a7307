using System.Collections.Generic;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// The roles of one user (ParentId is the AppUserId), given by table AppUserRoleLinks.
    /// </summary>
    public class AppUserRoles : ForeignEntitiesList<AppUserRole>
    {
        public AppUserRoles(WTDataProvider wtdp, int appUserId) : base(wtdp, appUserId) { }

        protected override string GetQuery()
        {
            return "SELECT AppUserRoles.* FROM AppUserRoles INNER JOIN AppUserRoleLinks ON AppUserRoleLinks.UserRoleId = AppUserRoles.UserRoleId WHERE AppUserRoleLinks.AppUserId=@AppUserId;";
        }

        protected override IDictionary<string, object> GetQueryParameters()
        {
            return new Dictionary<string, object> { { "@AppUserId", ParentId } };
        }

        /// <summary>
        /// Takes the user out of all its roles; the roles stay for their other users.
        /// </summary>
        public override void DBRemoveAll()
        {
            WTDP.ExecuteNonQuery("DELETE FROM AppUserRoleLinks WHERE AppUserId=@AppUserId", new[] { "@AppUserId" }, new object[] { ParentId });
            Clear();
        }
    }
}
