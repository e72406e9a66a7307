using System.Collections.Generic;
using System.Data;
using System.Linq;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A site (store) of table Sites. The site this workstation works for comes from
    /// LocalSettings.SiteNr; the module licences give how many sites may be used.
    /// </summary>
    [DBTable("Sites", "Nr")]
    public class Site : WTEntity
    {
        [DBFieldString]
        public string Name { get; set; }

        public Site() { }

        public Site(WTDataProvider wtdp, long nr) : base(wtdp, nr) { }

        public static int CurrentNr
        {
            get { return LocalSettings.GetInstance().SiteNr ?? 0; }
        }

        public static string CurrentSiteName
        {
            get
            {
                var site = new Site(WTDataProvider.GetDefaultInstance(), CurrentNr);
                site.FillData(true);
                return site.Name;
            }
        }

        /// <summary>"SiteNr=n" for the current site, after " WHERE " if withWhere.</summary>
        public static string CurrentSiteSQLWhere(bool withWhere)
        {
            return (withWhere ? " WHERE " : "") + "SiteNr=" + CurrentNr;
        }

        /// <summary>"SiteNr IN (...)" of the licensed sites, after " WHERE " if withWhere.</summary>
        public static string LicensedSitesSqlWhere(bool withWhere)
        {
            return (withWhere ? " WHERE " : "") + "SiteNr IN (" + string.Join(",", LicensedSiteNrs(WTDataProvider.GetDefaultInstance())) + ")";
        }

        /// <summary>
        /// The licensed sites (Nr, Name), the current one first; isOwner tells whether the current
        /// site is one of table Sites. With withEmptyEntry, a row (0, "") comes first.
        /// </summary>
        public static DataTable GetAllLicensedSites(WTDataProvider wtdp, out bool isOwner, bool withEmptyEntry)
        {
            var sites = wtdp.OpenDataTable("SELECT Nr, Name FROM Sites");
            var nrs = LicensedSiteNrs(wtdp).ToList();
            var result = sites.Clone();
            if (withEmptyEntry) result.Rows.Add(0, "");
            foreach (var nr in nrs)
                foreach (var row in sites.AsEnumerable().Where(r => r.Field<int>("Nr") == nr))
                    result.ImportRow(row);
            isOwner = sites.AsEnumerable().Any(r => r.Field<int>("Nr") == CurrentNr);
            return result;
        }

        /// <summary>
        /// The current site and, as far as the licensed number of sites reaches, the other sites
        /// in the order of their numbers.
        /// </summary>
        private static IEnumerable<int> LicensedSiteNrs(WTDataProvider wtdp)
        {
            var others = wtdp.OpenDataTable("SELECT Nr FROM Sites WHERE Nr<>@Nr ORDER BY Nr", new[] { "@Nr" }, new object[] { CurrentNr })
                .AsEnumerable().Select(r => r.Field<int>("Nr"));
            return new[] { CurrentNr }.Concat(others.Take(ModuleLicense.NumberOfLicensedSites() - 1));
        }
    }
}
