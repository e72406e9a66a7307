/*
 * Loads the rights of one user role: the base list runs GetQuery with the parameter values given
 * by GetQueryParameters.
 */
using System.Collections.Generic;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// The rights of one user role (ParentId is the UserRoleId).
    /// </summary>
    public class AppUserRights : ForeignEntitiesList<AppUserRight>
    {
        public AppUserRights(WTDataProvider wtdp, int userRoleId) : base(wtdp, userRoleId) { }

        protected override string GetQuery()
        {
            return "SELECT * FROM AppUserRights WHERE UserRoleId=@UserRoleId;";
        }

        protected override IDictionary<string, object> GetQueryParameters()
        {
            // The key matches the @UserRoleId placeholder in GetQuery, and its value is the role
            // the list belongs to.
            return new Dictionary<string, object> { { "@UserRoleId", ParentId } };
        }
    }
}
