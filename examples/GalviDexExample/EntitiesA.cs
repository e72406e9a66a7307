/*
 * Checks users and stock bookings from the command line: each command opens DB through Data.Open,
 * rereads the local settings and looks a user up by name. User returns 0 when the password is
 * accepted, 2 when it is refused and 1 for an unknown name. Book makes the found user the
 * application user and checks the booking path between the two accounts. It then books through
 * WTActions and prints the balances and the part's stock, returning 0, 1, 2 or 3.
 */
using System;
using GalviDex.Base;
using GalviDex.Platform;
using GalviDex.Platform.Logistics;
using GalviDex.Platform.WTEntities;

namespace GalviDexExample
{
    /// <summary>Users and logistics on the database file DB, at the site of its local settings.</summary>
    static class EntitiesA
    {
        /// <summary>
        /// Both commands call this first, so local settings record 0 is reread from this database
        /// before any user or account is looked up.
        /// </summary>
        private static WTDataProvider Open(string[] args)
        {
            var wtdp = Data.Open(args[1]);
            LocalSettings.GetInstance().ReRead(wtdp, 0);
            return wtdp;
        }

        /// <summary>user DB NAME [PASSWORD]: the log-in check, the user's roles and rights, the current site.</summary>
        public static int User(string[] args)
        {
            var wtdp = Open(args);
            var user = AppUser.GetUserByNameAndWTVersion(wtdp, args[2]);
            if (user == null)
            {
                Console.WriteLine("{0}: no such user", args[2]);
                return 1;
            }
            // Databases before 6.2 hold no password hash; there the password is not checked.
            bool valid = !(user is AppUser) || ((AppUser)user).IsPasswordValid(args.Length > 3 ? args[3] : "");
            Console.WriteLine("{0}: password {1}", user is AppUser ? ((AppUser)user).NameWithSign : user.Name, valid ? "valid" : "refused");
            Console.WriteLine("Roles and rights: {0}", user.RoleRightsString);
            Console.WriteLine("Administrator: {0}; may work at site {1} ({2}): {3}", user.IsAdmin, Site.CurrentNr, Site.CurrentSiteName, user.IsSiteAllowed(Site.CurrentNr));
            // Exit code 2 keeps a refused password apart from an unknown user, which returns 1
            // above.
            return valid ? 0 : 2;
        }

        /// <summary>book DB USER FROM TO PART QUANTITY: books parts from one account to another if one of
        /// the user's roles has that booking path, and shows the balances.</summary>
        public static int Book(string[] args)
        {
            var wtdp = Open(args);
            // The user is stored as the application's user, not in a local, before the path check
            // and the booking, and it stays set afterwards.
            ZendaViaApplication.appUser = AppUser.GetUserByName(wtdp, args[2]);
            if (ZendaViaApplication.appUser == null)
            {
                Console.WriteLine("{0}: no such user", args[2]);
                return 1;
            }
            int from = int.Parse(args[3]), to = int.Parse(args[4]), partId = int.Parse(args[5]), quantity = int.Parse(args[6]);
            var paths = new WTRoleActionAccounts();
            // The two conditions narrow the role booking paths to this exact pair; with from 10
            // and to 20 they read AccountNrFrom=10 and AccountNrTo=20.
            paths.ConditionAdd("RoleActionAccounts.AccountNrFrom=" + from);
            paths.ConditionAdd("RoleActionAccounts.AccountNrTo=" + to);
            int result = 0;
            if (!paths.Allows())
            {
                Console.WriteLine("Refused: {0} may not book from account {1} to account {2} at site {3}", args[2], from, to, Site.CurrentNr);
                // A refused booking still reaches the balances below, so the accounts are shown
                // either way.
                result = 2;
            }
            else
            {
                var part = new WTPart();
                part.Load(partId);
                var action = WTActions.TransStart(paths.Child(), part.CurrentPart, quantity, "example");
                // A null action ends the command with 3 before any balance is printed.
                if (action == null)
                    return 3;
                Console.WriteLine("Booked: {0} x part {1}, {2} (action {3}, transaction {4}, {5})",
                    action.Value, action.PartID, action.ActionType, action.Nr, action.TID, action.ActionState);
            }
            foreach (int nr in new[] { from, to })
            {
                var account = new WTAccount();
                account.CurrentAccount.Nr = nr;
                account.CurrentAccount.FillData();
                // Only stock and in-use accounts get a balance of the part; any other type prints
                // a dash.
                var type = account.CurrentAccount.AccountType;
                Console.WriteLine("Account {0} '{1}' ({2}): {3}", nr, account.CurrentAccount.Caption, type,
                    type == WTAccountTypes.InStock || type == WTAccountTypes.InUse ? account.Balance(partId).ToString() : "-");
            }
            // The part is loaded again, because the one above exists only when the booking was
            // allowed.
            var sitePart = new WTPart();
            sitePart.Load(partId);
            Console.WriteLine("Part {0} at site {1}: stock {2}, available {3}", partId, Site.CurrentNr, sitePart.CurrentPart.Stock, sitePart.CurrentPart.Available);
            return result;
        }
    }
}
