using GalviDex.Base;
using GalviDex.Platform.WTEntities;

namespace GalviDex.Platform.Logistics
{
    /// <summary>
    /// Holds the booking path (RoleActionAccount) a booking is made on.
    /// </summary>
    public class WTRoleActionAccount
    {
        public RoleActionAccount CurrentRoleActionAccount;

        public WTRoleActionAccount()
        {
            CurrentRoleActionAccount = new RoleActionAccount(WTApplication.WTDP);
        }

        /// <summary>
        /// Loads the booking path with the given Nr.
        /// </summary>
        public void Load(int? ID)
        {
            if (ID == null) throw new WTWrongArgumentsException(WTLanguage.GetDefaultInstance().GetMsg((int)WTLanguage.Messages.ID));
            CurrentRoleActionAccount.Nr = (int)ID;
            CurrentRoleActionAccount.FillData(false);
        }
    }
}
