namespace GalviDex.Base
{
    /// <summary>
    /// The SQL pieces in the dialect of MS SQL Server (ISNULL, +, NEWID, GETDATE).
    /// </summary>
    public class WTMSSQLDialectQueryProvider : WTGenericQueryProvider
    {
        public WTMSSQLDialectQueryProvider() { }

        protected override string S_BuildBLOBSizeSQLString_token_tpl
        {
            get { return "ISNULL(DATALENGTH([{0}]), 0)"; }
        }

        public override string S_PartListQuery(long toolNr)
        {
            return string.Format("SELECT ToolParts.Pos, ToolParts.PartID, ToolParts.Nbr, Parts.UNr, Parts.Descript, Parts.Design, Parts.Sort, {0} AS How"
                + " FROM ToolParts INNER JOIN Parts ON Parts.ID = ToolParts.PartID WHERE ToolParts.ToolNr = {1} ORDER BY ToolParts.Pos",
                ValueIfNull("ToolParts.How", ""), toolNr);
        }

        protected override string ValueIfNull(string field, object value)
        {
            return string.Format("ISNULL({0}, {1})", field, WTOleDbDialectQueryProvider.Literal(value));
        }

        protected override string toolSizeQPart()
        {
            return ValueIfNull("Tools.[Size]", 0);
        }

        public override string S_NCOFMultiUse(string fullFileName)
        {
            return S_NCOFMultiUse_Query(fullFileName, "RIGHT(NCMachinePath.TemplateName, CHARINDEX('.', REVERSE(NCMachinePath.TemplateName)))");
        }

        public override string S_LocationsTreeView()
        {
            return S_LocationsTreeView_Query(ValueIfNull("UpLocationId", 0));
        }

        protected override string S_NCObjectsFilesList(int AppUserId, int NCFolderNr, string excludeRC, string includeExcludeNCOTs, int? IntServerType = null, int? NotNCOFNr = null)
        {
            return WTOleDbDialectQueryProvider.NCObjectsFilesList(ValueIfNull("revfiles.ChangeToState", 1), AppUserId, NCFolderNr, excludeRC, includeExcludeNCOTs, IntServerType, NotNCOFNr);
        }

        public override string S_NCGetObjectType()
        {
            return S_NCGetObjectType_Query(ValueIfNull("NCMachinePath.TemplateName", "") + " <> '' ");
        }

        /// <summary>
        /// The job status as "S" and two digits, e.g. "S35".
        /// </summary>
        private const string StatusText = "'S' + RIGHT('0' + CAST(Jobs.Status AS varchar(10)), 2)";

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

        protected override string S_NCMachines_DBMSpecific
        {
            get { return "NCMachines.Name + ' (' + CAST(NCMachines.Nr AS varchar(10)) + ')'"; }
        }

        protected override string S_NCObjectTypes_DBMSpecific
        {
            get { return ValueIfNull("NCObjectTypes.Caption", ""); }
        }

        protected override string S_NetCalc_CheckStock_DBMSpecific
        {
            get { return ValueIfNull("TotAccountValue", 0); }
        }

        public override string S_LastGenericWSIndex(string NewGenericNamePrefix)
        {
            return string.Format("SELECT MAX(CAST(SUBSTRING(Name, {0}, 50) AS int)) AS LastIndex FROM WorkstationList WHERE Name LIKE {1} AND ISNUMERIC(SUBSTRING(Name, {0}, 50)) = 1",
                NewGenericNamePrefix.Length + 1, WTOleDbDialectQueryProvider.Literal(NewGenericNamePrefix + "%"));
        }

        /// <summary>
        /// NEWID() orders the rows at random; the key is not needed.
        /// </summary>
        protected override string S_Random_DBMSpecific(string keyName)
        {
            return "NEWID()";
        }

        public override string S_Job_Duplos
        {
            get
            {
                return string.Format("SELECT JobDuplos.Id, JobDuplos.JobId, JobDuplos.DuploId, ToolDuplos.ToolNr, ToolDuplos.DuploNr, ToolDuplos.T, {0} AS How"
                    + " FROM JobDuplos INNER JOIN ToolDuplos ON ToolDuplos.Id = JobDuplos.DuploId WHERE JobDuplos.JobId = @JobId ORDER BY ToolDuplos.T",
                    ValueIfNull("JobDuplos.How", ""));
            }
        }

        public override string U_ToolDuplosMeasured()
        {
            return "UPDATE ToolDuplos SET Measured = GETDATE() WHERE Id = @DuploId";
        }

        public override string U_ToolDuplosLastUsed()
        {
            return "UPDATE ToolDuplos SET LastUsed = GETDATE() WHERE Id = @DuploId";
        }
    }
}
