/*
 * Supplies the SQL Server forms of the dialect hooks, and of the queries whose syntax differs, as
 * fixed text or as text built with Literal.
 */
namespace GalviDex.Base
{
    /// <summary>
    /// The SQL pieces in the dialect of MS SQL Server (ISNULL, +, NEWID, GETDATE).
    /// </summary>
    public class WTMSSQLDialectQueryProvider : WTDialectQueryProvider
    {
        public WTMSSQLDialectQueryProvider() { }

        protected override string S_BuildBLOBSizeSQLString_token_tpl
        {
            get { return "ISNULL(DATALENGTH([{0}]), 0)"; }
        }

        protected override string ValueIfNull(string field, object value)
        {
            return string.Format("ISNULL({0}, {1})", field, Literal(value));
        }

        public override string S_NCOFMultiUse(string fullFileName)
        {
            // Reversing the name puts its last dot first, so CHARINDEX gives the extension's
            // length including the dot. For example, prog.nc reverses to cn.gorp, the dot sits at
            // 3, and RIGHT keeps .nc. A name without a dot gives an empty string.
            return S_NCOFMultiUse_Query(fullFileName, "RIGHT(NCMachinePath.TemplateName, CHARINDEX('.', REVERSE(NCMachinePath.TemplateName)))");
        }
        protected override string StatusText
        {
            // The status is padded to two digits: 5 gives S05, and for 35 the padded 035 is cut to
            // S35.
            get { return "'S' + RIGHT('0' + CAST(Jobs.Status AS varchar(10)), 2)"; }
        }

        protected override string S_NCMachines_DBMSpecific
        {
            get { return "NCMachines.Name + ' (' + CAST(NCMachines.Nr AS varchar(10)) + ')'"; }
        }

        public override string S_LastGenericWSIndex(string NewGenericNamePrefix)
        {
            // With the prefix WS the number is read from position 3, and ISNUMERIC keeps names
            // such as WSX out of the cast.
            return string.Format("SELECT MAX(CAST(SUBSTRING(Name, {0}, 50) AS int)) AS LastIndex FROM WorkstationList WHERE Name LIKE {1} AND ISNUMERIC(SUBSTRING(Name, {0}, 50)) = 1",
                NewGenericNamePrefix.Length + 1, Literal(NewGenericNamePrefix + "%"));
        }

        /// <summary>
        /// NEWID() orders the rows at random; the key is not needed.
        /// </summary>
        protected override string S_Random_DBMSpecific(string keyName)
        {
            return "NEWID()";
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
