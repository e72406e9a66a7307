// Stand-in for System.Data.OleDb.OleDbFactory with the Jet engine (Microsoft.Jet.OLEDB.4.0) behind it:
// the provider factory that the application configuration maps to the invariant name "System.Data.OleDb".
// Its objects keep the database in the .mdb file named by the connection string, read as an SQLite file.
using System.Data.Common;

namespace JetStandIn
{
	public sealed class JetFactory : DbProviderFactory
	{
		public static readonly JetFactory Instance = new JetFactory();

		public override DbConnection CreateConnection() => new JetConnection();
		public override DbCommand CreateCommand() => new JetCommand();
		public override DbParameter CreateParameter() => new JetParameter();
		public override DbDataAdapter CreateDataAdapter() => new JetDataAdapter();
	}

	/// <summary>Stands in for OleDbDataAdapter; DbDataAdapter does the work through JetCommand.</summary>
	public sealed class JetDataAdapter : DbDataAdapter
	{
	}

	/// <summary>Stands in for OleDbException.</summary>
	public sealed class JetException : DbException
	{
		public JetException(string message) : base(message) { }
	}
}
