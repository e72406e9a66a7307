using System.Data.SqlClient;

namespace GalviDex.Base
{
    /// <summary>
    /// The MS SQL Server database, through SqlClient.
    /// </summary>
    public class WTMSSQLDataProvider : WTDataProvider
    {
        public WTMSSQLDataProvider(string connectionString)
            : base(SqlClientFactory.Instance, connectionString)
        {
        }
    }
}
