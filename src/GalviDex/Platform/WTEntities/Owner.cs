/*
 * Binds table Owner by Nr with OwnerBase's attribute, adding no columns of its own.
 */
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    [DBTable("Owner", "ID", KeyName = "Nr")]
    public class Owner : OwnerBase
    {
        public Owner() { }

        public Owner(WTDataProvider wtdp, long activeNr) : base(wtdp, activeNr) { }
    }
}
