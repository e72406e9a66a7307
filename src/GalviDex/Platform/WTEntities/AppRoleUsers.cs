using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// The users of one role (table AppUserRoleLinks).
    /// </summary>
    public class AppRoleUsers
    {
        private readonly WTDataProvider wtdp;
        private readonly long userRoleId;

        public AppRoleUsers(WTDataProvider wtdp, long userRoleId)
        {
            this.wtdp = wtdp;
            this.userRoleId = userRoleId;
        }

        /// <summary>Takes all users out of the role.</summary>
        public void DBRemoveAll()
        {
            wtdp.ExecuteNonQuery("DELETE FROM AppUserRoleLinks WHERE UserRoleId=@UserRoleId", new[] { "@UserRoleId" }, new object[] { userRoleId });
        }
    }
}
