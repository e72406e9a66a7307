using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// (entB's minimal stand-in until AppUser.cs of "Platform entities A" lands; drop this file
    /// then.) A user of table AppUsers.
    /// </summary>
    [DBTable("AppUsers", "ID", KeyName = "AppUserId")]
    public class AppUser : WTEntity
    {
        public int AppUserId
        {
            get { return NrAsInt; }
            set { NrAsInt = value; }
        }

        [DBFieldString]
        public string Name { get; set; }

        public AppUser() { }

        public AppUser(WTDataProvider wtdp, long activeNr) : base(wtdp, activeNr) { }
    }
}
