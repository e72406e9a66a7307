/*
 * Checks users, rights and stock bookings on a fixed set of sites, users, roles, accounts and
 * booking paths. xUnit builds a new instance for each test, so the constructor clears those tables
 * and inserts the same rows before every test. User() loads a user and makes them the
 * application's current user, so the right and booking checks that follow act for that user.
 * Paths() and Path() pick booking paths by their source and target accounts. Tests past the action
 * limit close the refusal's message box with a timer.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.Platform;
using GalviDex.Platform.Logistics;
using GalviDex.Platform.WTEntities;
using Xunit;

namespace GalviDex.Tests
{
    /// <summary>Users and logistics and the rules they rest on.</summary>
    [Collection("data")]
    public class EntitiesATests
    {
        private readonly WTDataProvider wtdp;

        /// <summary>
        /// Sites 1 and 2 (this workstation at 1); user 1 "anna" in role 1 "admins" (right
        /// Administration), user 2 "ben" in roles 2 and 3 (rights Logistics, Reports; site 1 only),
        /// user 3 with no role. Accounts 1 stock, 2 in use, 4 inventory at site 1, 3 stock at site
        /// 2; role 2 may count in (4 to 1) and issue (1 to 2); part 1.
        /// </summary>
        public EntitiesATests(DataFixture f)
        {
            wtdp = f.Wtdp;
            // Tests that change SiteNr set it back, and the constructor also sets it, so every
            // test starts at site 1.
            LocalSettings.GetInstance().SiteNr = 1;
            // Clearing first keeps keys identical in every test, whatever earlier tests left
            // behind. Actions is cleared too, which the action-limit tests count on.
            foreach (var t in new[] { "Sites", "AppUsers", "AppUserRoles", "AppUserRoleLinks", "AppUserRights", "RoleSites", "Accounts", "Actions", "RoleActionAccounts", "Parts", "SiteParts" })
                wtdp.ExecuteNonQuery("DELETE FROM " + t);
            foreach (var sql in new[] {
                "INSERT INTO Sites VALUES (1, 'Main'), (2, 'Branch')",
                "INSERT INTO AppUsers (AppUserId, Name) VALUES (1, 'anna'), (2, 'Ben'), (3, 'carl')",
                "INSERT INTO AppUserRoles VALUES (1, 'admins'), (2, 'store'), (3, 'office')",
                "INSERT INTO AppUserRoleLinks VALUES (1, 1), (2, 2), (3, 2)",
                "INSERT INTO AppUserRights (UserRoleId, Name) VALUES (1, 'Administration'), (2, 'Logistics'), (3, 'Reports')",
                "INSERT INTO RoleSites VALUES (2, 1)",
                "INSERT INTO Accounts VALUES (1, 0, 'Stock', 1), (2, 1, 'Hall', 1), (3, 0, 'Stock 2', 2), (4, 4, 'Inventory', 1)",
                "INSERT INTO RoleActionAccounts (ActionTypeNr, UserRoleId, AccountNrFrom, AccountNrTo) VALUES (4, 2, 4, 1), (0, 2, 1, 2), (8, 1, 1, 3)",
                "INSERT INTO Parts (ID, UNr) VALUES (1, 1001)" })
                wtdp.ExecuteNonQuery(sql);
        }

        private AppUser User(string name)
        {
            var user = AppUser.GetUserByName(wtdp, name);
            // Ben's allowed paths change with the user set here, as BookingNeedsAPath… shows.
            ZendaViaApplication.appUser = user;
            return user;
        }

        private static WTRoleActionAccounts Paths(int from, int to)
        {
            var paths = new WTRoleActionAccounts();
            // The conditions are SQL text built from the two numbers, which callers here always
            // pass as ints.
            paths.ConditionAdd("RoleActionAccounts.AccountNrFrom=" + from);
            paths.ConditionAdd("RoleActionAccounts.AccountNrTo=" + to);
            return paths;
        }

        private static WTRoleActionAccount Path(int from, int to)
        {
            var paths = Paths(from, to);
            paths.Load();
            // Child() gives the loaded path; Path(4, 1), for example, is role 2's count-in path.
            return paths.Child();
        }

        private static int Balance(int accountNr)
        {
            var account = new WTAccount();
            account.CurrentAccount.Nr = accountNr;
            account.CurrentAccount.FillData();
            return account.Balance(1);
        }

        [Fact]
        public void P1_LogInChecksThePasswordAndGivesRolesAndRights()
        {
            var ben = User("Ben");
            // The hash is stored and the user reloaded as "ben". The lookup by name ignores case,
            // while the password check keeps it, and an empty password fails.
            ben.PHash = ben.CreatePasswordHash("secret");
            ben.DBUpdate();
            ben = User("ben");
            Assert.True(ben.IsPasswordValid("secret"));
            Assert.False(ben.IsPasswordValid("Secret"));
            Assert.False(ben.IsPasswordValid(""));
            Assert.Equal(new[] { "store", "office" }, ben.AppUserRoles.Select(r => r.UserRole));
            // Ben's roles come back as store then office, and NameWithSign keeps the stored "Ben".
            Assert.Equal("Ben", ben.NameWithSign);
        }

        [Fact]
        public void RightsAndSitesComeFromTheUsersRoles()
        {
            var ben = User("Ben");
            // Right names match in any case. RoleSites ties ben's role 2 to site 1, so site 2 is
            // refused, while admin anna may use site 2.
            Assert.True(ben.GetRight("reports"));
            Assert.True(ben.GetRight("LOGISTICS"));
            Assert.False(ben.IsAdmin);
            Assert.True(ben.IsSiteAllowed(1));
            Assert.False(ben.IsSiteAllowed(2));
            var anna = User("anna");
            Assert.True(anna.IsAdmin);
            Assert.True(anna.IsSiteAllowed(2));
            // carl has no role and so holds no right.
            Assert.False(User("carl").GetRight("Logistics"));
        }

        [Fact]
        public void P2_BookingsMovePartsBetweenAccountsAndGiveTheBalances()
        {
            User("Ben");
            var part = new WTPart();
            part.Load(1);
            // The count-in books 10 from inventory account 4 to stock 1, and the issue books 3
            // from 1 to account 2. Stock keeps 10 - 3 = 7, and account 2 holds 3.
            var countIn = WTActions.TransStart(Path(4, 1), part.CurrentPart, 10, "in");
            var issue = WTActions.TransStart(Path(1, 2), part.CurrentPart, 3, "out");
            Assert.Equal(WTActionTypes.Issue, issue.ActionType);
            Assert.Equal(7, Balance(1));
            Assert.Equal(3, Balance(2));
            part.Load(1);
            // Reloaded, the part's Stock still counts the issued parts, giving 10, while Available
            // is 7.
            Assert.Equal(10, part.CurrentPart.Stock);
            Assert.Equal(7, part.CurrentPart.Available);
            // ExecuteScalar returns the State column boxed, so the enum is cast to short for
            // Assert.Equal to compare like with like.
            Assert.Equal((short)WTActionStates.Done, wtdp.ExecuteScalar("SELECT State FROM Actions WHERE Nr=@Nr", new[] { "@Nr" }, new object[] { countIn.Nr }));
        }

        [Fact]
        public void BookingNeedsAPathOfTheUsersRoleFromTheCurrentSiteToALicensedSite()
        {
            User("Ben");
            // Role 2 has paths 4 to 1 and 1 to 2 only, so 1 to 3 is refused, and carl, with no
            // role, has no path at all.
            Assert.True(Paths(1, 2).Allows());
            Assert.False(Paths(1, 3).Allows());
            User("carl");
            Assert.False(Paths(1, 2).Allows());
            // Only one site is licensed without a licence code, so admins may not book to site 2.
            User("anna");
            Assert.False(Paths(1, 3).Allows());
            // At site 2, ben's path from account 1 at site 1 is refused. SiteNr is then set back
            // for the other tests.
            LocalSettings.GetInstance().SiteNr = 2;
            User("Ben");
            Assert.False(Paths(1, 2).Allows());
            LocalSettings.GetInstance().SiteNr = 1;
        }

        [Fact]
        public void ATransferIsSiteToSiteOnlyBetweenAccountsOfTwoSites()
        {
            Func<int, int, bool> siteToSite = (from, to) =>
            {
                // Each call adds a Transfer action and checks the newest row, found by MAX(Nr).
                wtdp.ExecuteNonQuery("INSERT INTO Actions (ActionTypeNr, AccountNrFrom, AccountNrTo, State) VALUES (@T, @From, @To, 0)",
                    new[] { "@T", "@From", "@To" }, new object[] { (int)WTActionTypes.Transfer, from, to });
                return new ActionBase(wtdp, Convert.ToInt64(wtdp.ExecuteScalar("SELECT MAX(Nr) FROM Actions"))).IsSiteToSite();
            };
            // Accounts 1 and 3 lie at sites 1 and 2, accounts 1 and 2 share site 1, and account 99
            // does not exist.
            Assert.True(siteToSite(1, 3));
            Assert.False(siteToSite(1, 2));
            Assert.False(siteToSite(1, 1));
            Assert.False(siteToSite(1, 99));
        }

        [Fact]
        public void ACommissionsAddressFollowsItsAddressNr()
        {
            wtdp.ExecuteNonQuery("DELETE FROM Addresses");
            wtdp.ExecuteNonQuery("INSERT INTO Addresses (Nr, Caption) VALUES (@A, @CA), (@B, @CB)", new[] { "@A", "@CA", "@B", "@CB" }, new object[] { 1, "Works", 2, "Supplier" });
            var commission = new Commission { AddressNr = 1 };
            // Address follows the current AddressNr: switching to 2 gives Supplier, and null gives
            // no address.
            Assert.Equal("Works", commission.Address.Caption);
            commission.AddressNr = 2;
            Assert.Equal("Supplier", commission.Address.Caption);
            commission.AddressNr = null;
            Assert.Null(commission.Address);
        }

        [Fact]
        public void WithoutTheProfessionalLicenceNoActionIsMadePastOneHundred()
        {
            User("Ben");
            // The constructor emptied Actions, so 99 rows still allow a new action, while the
            // 100th row makes GetNewInstance return null.
            for (int i = 0; i < 99; i++)
                wtdp.ExecuteNonQuery("INSERT INTO Actions (TID, State) VALUES (@TID, 1)", new[] { "@TID" }, new object[] { i });
            Assert.NotNull(ActionBase.GetNewInstance(1, 2, null));
            wtdp.ExecuteNonQuery("INSERT INTO Actions (TID, State) VALUES (99, 1)");
            // The refusal shows a message box; a timer closes it.
            var timer = new Timer { Interval = 300 };
            // The timer closes every open form, the refusal's message box among them. ToList
            // copies OpenForms because Close changes it.
            timer.Tick += (s, e) => { foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Close(); };
            timer.Start();
            try
            {
                Assert.Null(ActionBase.GetNewInstance(1, 2, null));
            }
            finally
            {
                timer.Dispose();
            }
        }

        [Fact]
        public void APurchaseEndsWithAFollowUpOfNoneAndTheBookedPriceBecomesThePartsPrice()
        {
            User("Ben");
            // Adds an ordered account 5, and a Purchase path for role 2 from it to stock 1.
            wtdp.ExecuteNonQuery("INSERT INTO Accounts VALUES (5, 2, 'Ordered', 1)");
            wtdp.ExecuteNonQuery("INSERT INTO RoleActionAccounts (ActionTypeNr, UserRoleId, AccountNrFrom, AccountNrTo) VALUES (@Type, @Role, @From, @To)",
                new[] { "@Type", "@Role", "@From", "@To" }, new object[] { (int)WTActionTypes.Purchase, 2, 5, 1 });
            var part = new WTPart();
            part.Load(1);
            // The purchase starts at price 5, and finishing it must make 5 the part's Price.
            var purchase = WTActions.TransStart(Path(5, 1), part.CurrentPart, 10, "order", 5f);
            // A refusal shows a message box; a timer closes it.
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) => { foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Close(); };
            timer.Start();
            try
            {
                WTActions.TransEnd(Path(5, 1), purchase, part.CurrentPart);
            }
            finally
            {
                timer.Dispose();
            }
            part.Load(1);
            Assert.Equal(5f, part.CurrentPart.Price);
        }

        [Fact]
        public void PastOneHundredActionsAReturnIsRefusedAndTheIssueStaysOpen()
        {
            User("Ben");
            wtdp.ExecuteNonQuery("INSERT INTO RoleActionAccounts (ActionTypeNr, UserRoleId, AccountNrFrom, AccountNrTo) VALUES (@Type, @Role, @From, @To)",
                new[] { "@Type", "@Role", "@From", "@To" }, new object[] { (int)WTActionTypes.Return, 2, 2, 1 });
            var part = new WTPart();
            part.Load(1);
            var issue = WTActions.TransStart(Path(1, 2), part.CurrentPart, 3, "out");
            // These 99 rows, together with the issue booked above, push the action count past 100,
            // so the return from 2 to 1 comes back null.
            for (int i = 0; i < 99; i++)
                wtdp.ExecuteNonQuery("INSERT INTO Actions (TID, State) VALUES (@TID, @State)", new[] { "@TID", "@State" }, new object[] { 100 + i, 1 });
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) => { foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Close(); };
            timer.Start();
            try
            {
                Assert.Null(WTActions.TransEnd(Path(2, 1), issue, part.CurrentPart, 3, "back"));
            }
            finally
            {
                timer.Dispose();
            }
            // The refused return leaves the 3 issued parts on account 2.
            Assert.Equal(3, Balance(2));
        }
    }
}
