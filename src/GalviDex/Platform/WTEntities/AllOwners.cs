/*
 * Loads owner records as a data-bound list whose items each receive the "WTT" language instance.
 * The catalog variant keeps only owners with at least one group, adds that group count, and sorts
 * them by description.
 */
using System.ComponentModel;
using System.Data.Common;

using GalviDex.Base;
using GalviDex.Platform;

namespace GalviDex.Platform.WTEntities
{
    public class AllOwners : WTDataBoundList<OwnerBase>
    {
        public AllOwners(WTDataProvider wtdp) : base(wtdp) { }

        public override OwnerBase GetItemInstance()
        {
            // The base list creates each item; the item then gets the "WTT" language instance
            // before the list uses it.
            OwnerBase result = base.GetItemInstance();
            result.wtl = WTLanguage.GetInstance("WTT", false);
            return result;
        }

        /// <summary>
        /// Drops every owner that OwnerBase.IsGalviDex matches.
        /// </summary>
        public void RemoveGalviDex()
        {
            RemoveAll(OwnerBase.IsGalviDex);
        }
    }

    public class OwnersForCatalogs : AllOwners
    {
        public OwnersForCatalogs(WTDataProvider wtdp) : base(wtdp) { }

        protected override string GetQuery()
        {
            return "SELECT Owner.Nr, Owner.Description, OName, ODate, COUNT(Groups.ID) AS GroupsCount FROM Owner INNER JOIN Groups ON Owner.Nr=Groups.OwnerNr GROUP BY Owner.Nr, Owner.Description, ODate, OName HAVING COUNT(Groups.ID) > 0 ORDER BY Owner.Description;";
        }
    }
}
