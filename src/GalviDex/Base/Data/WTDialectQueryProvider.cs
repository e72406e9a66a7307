/*
 * Builds the dialect-neutral SQL texts of the query provider from two hooks each subclass
 * supplies: ValueIfNull wraps a field so that a null reads as a literal default, and StatusText
 * formats the job status. Most members only choose the field and its default, then pass the
 * fragment to the matching _Query method or splice it into their own text. Literal turns each
 * default into SQL text. The two subclasses differ only in these hooks and in their own overrides.
 */
using System;
using System.Globalization;

namespace GalviDex.Base
{
    /// <summary>
    /// The SQL pieces both dialects write alike, through their own ValueIfNull and StatusText.
    /// </summary>
    public abstract class WTDialectQueryProvider : WTGenericQueryProvider
    {
        /// <summary>
        /// A literal for value: strings quoted, numbers invariant.
        /// </summary>
        protected static string Literal(object value)
        {
            // Strings become quoted literals with each single quote doubled, so O'Neil gives
            // 'O''Neil'. Anything else is written with the invariant culture, so 1.5 stays 1.5 and
            // never becomes 1,5 on a comma-decimal system.
            var s = value as string;
            if (s != null)
                return "'" + s.Replace("'", "''") + "'";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The job status as "S" and two digits, e.g. "S35".
        /// </summary>
        protected abstract string StatusText { get; }

        public override string S_PartListQuery(long toolNr)
        {
            // toolNr is written into the text as a number, and a null How comes back as an empty
            // string.
            return string.Format("SELECT ToolParts.Pos, ToolParts.PartID, ToolParts.Nbr, Parts.UNr, Parts.Descript, Parts.Design, Parts.Sort, {0} AS How"
                + " FROM ToolParts INNER JOIN Parts ON Parts.ID = ToolParts.PartID WHERE ToolParts.ToolNr = {1} ORDER BY ToolParts.Pos",
                ValueIfNull("ToolParts.How", ""), toolNr);
        }

        protected override string toolSizeQPart()
        {
            return ValueIfNull("Tools.[Size]", 0);
        }

        public override string S_LocationsTreeView()
        {
            return S_LocationsTreeView_Query(ValueIfNull("UpLocationId", 0));
        }

        protected override string S_NCObjectsFilesList(int AppUserId, int NCFolderNr, string excludeRC, string includeExcludeNCOTs, int? IntServerType = null, int? NotNCOFNr = null)
        {
            // A file with no revision row finds no match in the left join, so its state falls back
            // to 1.
            return NCObjectsFilesList(ValueIfNull("revfiles.ChangeToState", 1), AppUserId, NCFolderNr, excludeRC, includeExcludeNCOTs, IntServerType, NotNCOFNr);
        }

        /// <summary>
        /// The files of a folder whose object type one of the user's roles may see, with their
        /// latest revision state (rcState: 1 when unrevisioned).
        /// </summary>
        private static string NCObjectsFilesList(string rcState, int AppUserId, int NCFolderNr, string excludeRC, string includeExcludeNCOTs, int? IntServerType, int? NotNCOFNr)
        {
            // The maxrevf subquery finds each file's highest Revision, and the join back to
            // RCNCObjectsFiles keeps only that row, so a file with revisions 1, 2 and 3 takes the
            // ChangeToState of revision 3. includeExcludeNCOTs is itself a format string whose {0}
            // receives the type column. excludeRC is added after WHERE 1 = 1 of the outer query.
            // Both must therefore start with their own AND, and excludeRC can test the RCState
            // column of the NCOFiles alias.
            return string.Format("SELECT * FROM (SELECT NCObjectsFiles.Nr, NCObjectsFiles.NCObjectTypeNr, NCObjectTypes.Caption AS NCObjectType, NCObjectsFiles.FileName"
                + ", NCObjectsFiles.DateInserted, NCObjectsFiles.DateModified, NCObjectsFiles.Comment, NCObjectsFiles.ToolListNr, NCObjectTypes.InternalServerType, {0} AS RCState"
                + " FROM (NCObjectsFiles INNER JOIN NCObjectTypes ON NCObjectTypes.Nr = NCObjectsFiles.NCObjectTypeNr)"
                + " LEFT JOIN (SELECT RCNCObjectsFiles.NCObjectsFilesNr, RCNCObjectsFiles.ChangeToState FROM RCNCObjectsFiles INNER JOIN"
                + " (SELECT NCObjectsFilesNr AS fnr, MAX(Revision) AS maxrevision FROM RCNCObjectsFiles GROUP BY NCObjectsFilesNr) AS maxrevf"
                + " ON RCNCObjectsFiles.NCObjectsFilesNr = maxrevf.fnr AND RCNCObjectsFiles.Revision = maxrevf.maxrevision) AS revfiles ON revfiles.NCObjectsFilesNr = NCObjectsFiles.Nr"
                + " WHERE NCObjectsFiles.NCFolderNr = {1} AND NCObjectsFiles.NCObjectTypeNr IN (SELECT NCRoleObjectTypes.NCObjectTypeNr FROM NCRoleObjectTypes"
                + " INNER JOIN AppUserRoleLinks ON AppUserRoleLinks.UserRoleId = NCRoleObjectTypes.UserRoleId WHERE AppUserRoleLinks.AppUserId = {2})"
                + "{3}{4}{5}) AS NCOFiles WHERE 1 = 1{6} ORDER BY FileName",
                rcState, NCFolderNr, AppUserId,
                string.Format(includeExcludeNCOTs, "NCObjectsFiles.NCObjectTypeNr"),
                IntServerType.HasValue ? " AND NCObjectTypes.InternalServerType = " + IntServerType.Value : "",
                NotNCOFNr.HasValue ? " AND NCObjectsFiles.Nr <> " + NotNCOFNr.Value : "",
                excludeRC);
        }

        public override string S_NCGetObjectType()
        {
            // A null template name counts as empty, so the condition holds only for a name that
            // has text.
            return S_NCGetObjectType_Query(ValueIfNull("NCMachinePath.TemplateName", "") + " <> '' ");
        }

        public override string S_FindJob()
        {
            return S_FindJob_Query(StatusText + " AS Status");
        }

        public override string S_FindJobMaster()
        {
            return S_FindJobMaster_Query(ValueIfNull("JobType", 1) + " AS JobType");
        }

        public override string S_ToolDuplosUsage()
        {
            return S_ToolDuplosUsage_Query(StatusText);
        }

        public override string S_ToolDuplosUsageForNCFolder()
        {
            return S_ToolDuplosUsageForNCFolder_Query(StatusText);
        }

        protected override string S_NCObjectTypes_DBMSpecific
        {
            get { return ValueIfNull("NCObjectTypes.Caption", ""); }
        }

        protected override string S_NetCalc_CheckStock_DBMSpecific
        {
            get { return ValueIfNull("TotAccountValue", 0); }
        }

        public override string S_Job_Duplos
        {
            get
            {
                // The command needs the parameter @JobId, and a null How is read as an empty
                // string.
                return string.Format("SELECT JobDuplos.Id, JobDuplos.JobId, JobDuplos.DuploId, ToolDuplos.ToolNr, ToolDuplos.DuploNr, ToolDuplos.T, {0} AS How"
                    + " FROM JobDuplos INNER JOIN ToolDuplos ON ToolDuplos.Id = JobDuplos.DuploId WHERE JobDuplos.JobId = @JobId ORDER BY ToolDuplos.T",
                    ValueIfNull("JobDuplos.How", ""));
            }
        }
    }
}
