/*
 * Two criteria sets build the NC folder search query and the NC file search query from provider
 * templates. Each fills the template's first slot with the current user's id and keeps {0} for
 * later. Query then inserts the base query for folders, or the filter text prefixed by AND for
 * files.
 */
using GalviDex.Base;
using GalviDex.Base.UI.Search;
using GalviDex.Platform.Controls.Search;

namespace GalviDex.Platform.Controls
{
    public class NCFolderSearchCriteriaSet : DGVQueryBaseCriteriaSet
    {
        /// <summary>
        /// Field initialisers run at construction, so the user id stays fixed for the lifetime of
        /// the set.
        /// </summary>
        private string preparedQuery = string.Format(WTDataProvider.GetDefaultInstance().GetQuery.S_NCFolderSearch(), ZendaViaApplication.appUser.AppUserId, "{0}");

        public NCFolderSearchCriteriaSet() : base(false) { }

        public override string Query => string.Format(preparedQuery, base.Query);
    }
    public class NCFolderFileSearchCriteriaSet : DGVQueryBaseCriteriaSet
    {
        private string preparedQuery = string.Format(WTDataProvider.GetDefaultInstance().GetQuery.S_NCObjectsFileSearch(), ZendaViaApplication.appUser.AppUserId, "{0}");

        public NCFolderFileSearchCriteriaSet() : base(false) { }

        public override string Query => string.Format(preparedQuery, FilterString.Length > 0 ? " AND " + FilterString : "");
    }
}
