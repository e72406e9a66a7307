/*
 * Loads the sites open to one user role: the inner join keeps only Sites rows that have a
 * RoleSites row whose UserRoleId equals the role ID given to the constructor.
 */
using System.Collections.Generic;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// The sites a user role may work at (table RoleSites).
    /// </summary>
    public class RoleSites : ForeignEntitiesList<Site>
    {
        public int RoleID
        {
            get { return ParentId; }
        }

        public RoleSites(WTDataProvider wtdp, int roleId) : base(wtdp, roleId) { }

        protected override string GetQuery()
        {
            return "SELECT Sites.* FROM Sites INNER JOIN RoleSites ON RoleSites.SiteNr = Sites.Nr WHERE RoleSites.UserRoleId=@RoleID;";
        }

        protected override IDictionary<string, object> GetQueryParameters()
        {
            // RoleID is the ParentId set at construction, passed as the parameter @RoleID rather
            // than joined into the query text.
            return new Dictionary<string, object> { { "@RoleID", RoleID } };
        }
    }
}
