using System.Data;
using System.Data.Common;
using System.Configuration;

namespace GalviDex.Base
{
    /// <summary>
    /// The MS Access / Jet database: one .mdb file, reached through the ADO.NET provider
    /// registered under the invariant name "System.Data.OleDb".
    /// </summary>
    public class WTOleDbDataProvider : WTDataProvider
    {
        public WTOleDbDataProvider(string dbPath)
            : base(GetFactory(), "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dbPath)
        {
        }

        /// <summary>
        /// The factory registered as "System.Data.OleDb" in the configuration's system.data
        /// section (Mono's GetFactory(name) looks at its own list first).
        /// </summary>
        private static DbProviderFactory GetFactory()
        {
            var section = (DataSet)ConfigurationManager.GetSection("system.data");
            return DbProviderFactories.GetFactory(section.Tables["DbProviderFactories"].Rows.Find("System.Data.OleDb"));
        }
    }
}
