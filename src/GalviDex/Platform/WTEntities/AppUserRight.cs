using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A right (by its name, e.g. "Administration") granted to a user role (table AppUserRights).
    /// </summary>
    [DBTable("AppUserRights", "Nr")]
    public class AppUserRight : WTEntity
    {
        [DBFieldInt]
        public int UserRoleId { get; set; }

        [DBFieldString]
        public string Name { get; set; }

        public AppUserRight() { }
    }
}
