using System.Data.Common;

namespace GalviDex.Base
{
    /// <summary>
    /// The MS Access / Jet database: one .mdb file, reached through the ADO.NET provider
    /// registered under the invariant name "System.Data.OleDb".
    /// </summary>
    public class WTOleDbDataProvider : WTDataProvider
    {
        public string DBPath { get; private set; }

        public WTOleDbDataProvider(string dbPath)
            : base(DbProviderFactories.GetFactory("System.Data.OleDb"), "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dbPath)
        {
            DBPath = dbPath;
        }
    }
}
