namespace GalviDex.Base
{
    /// <summary>
    /// The SQL pieces in the dialect of MS Access / Jet (IIf, IsNull, &amp;, Rnd, Now).
    /// </summary>
    public class WTOleDbDialectQueryProvider : WTDialectQueryProvider
    {
        public WTOleDbDialectQueryProvider() { }

        protected override string S_BuildBLOBSizeSQLString_token_tpl
        {
            get { return "IIf(IsNull([{0}]), 0, Len([{0}]))"; }
        }

        protected override string ValueIfNull(string field, object value)
        {
            return string.Format("IIf(IsNull({0}), {1}, {0})", field, Literal(value));
        }

        /// <summary>
        /// The extension of the machine path's template name, e.g. ".nc" of "prog.nc".
        /// </summary>
        public override string S_NCOFMultiUse(string fullFileName)
        {
            return S_NCOFMultiUse_Query(fullFileName, "Mid(NCMachinePath.TemplateName, InStrRev(NCMachinePath.TemplateName, '.'))");
        }
        protected override string StatusText
        {
            get { return "'S' & Right('0' & Jobs.Status, 2)"; }
        }

        protected override string S_NCMachines_DBMSpecific
        {
            get { return "NCMachines.Name & ' (' & NCMachines.Nr & ')'"; }
        }

        /// <summary>
        /// The highest number following the prefix among the workstation names, e.g. 3 for "WS3".
        /// </summary>
        public override string S_LastGenericWSIndex(string NewGenericNamePrefix)
        {
            return string.Format("SELECT Max(Val(Mid(Name, {0}))) AS LastIndex FROM WorkstationList WHERE Name LIKE {1}",
                NewGenericNamePrefix.Length + 1, Literal(NewGenericNamePrefix + "%"));
        }

        protected override string S_Random_DBMSpecific(string keyName)
        {
            return string.Format("Rnd({0})", keyName);
        }

        public override string U_ToolDuplosMeasured()
        {
            return "UPDATE ToolDuplos SET Measured = Now() WHERE Id = @DuploId";
        }

        public override string U_ToolDuplosLastUsed()
        {
            return "UPDATE ToolDuplos SET LastUsed = Now() WHERE Id = @DuploId";
        }
    }
}
