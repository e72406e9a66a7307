// Stand-in for System.Data.OleDb.OleDbConnection / OleDbTransaction on the Jet engine: takes a Jet connection
// string (Provider=Microsoft.Jet.OLEDB.4.0;Data Source=FILE.mdb;...) and opens FILE, which must exist,
// as an SQLite database through Mono.Data.Sqlite. The other keys (Provider, passwords, Mode, ...) are ignored.
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace JetStandIn
{
	public sealed class JetConnection : DbConnection
	{
		internal readonly SqliteConnection Inner = new SqliteConnection();
		string connectionString = "";

		public JetConnection() { }

		public JetConnection(string connectionString) { ConnectionString = connectionString; }

		public override string ConnectionString
		{
			get => connectionString;
			set => connectionString = value ?? "";
		}

		public override string DataSource
		{
			get
			{
				var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
				return builder.TryGetValue("Data Source", out object file) ? (string)file : "";
			}
		}

		public override string Database => "";
		public override string ServerVersion => Inner.ServerVersion;
		public override ConnectionState State => Inner.State;

		public override void Open()
		{
			string file = DataSource;
			if (!File.Exists(file))
				throw new JetException("Could not find file '" + file + "'.");
			Inner.ConnectionString = new DbConnectionStringBuilder { { "Data Source", file } }.ConnectionString;
			Inner.Open();
		}

		public override void Close() => Inner.Close();

		public override void ChangeDatabase(string databaseName) => throw new System.NotSupportedException();

		/// <summary>
		/// The isolation level is ignored here, unlike OleDbConnection, which hands it to the
		/// provider; the transaction gets SQLite's default level.
		/// </summary>
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => new JetTransaction(this, Inner.BeginTransaction());

		protected override DbCommand CreateDbCommand() => new JetCommand { Connection = this };

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Inner.Dispose();
			base.Dispose(disposing);
		}
	}

	public sealed class JetTransaction : DbTransaction
	{
		internal readonly SqliteTransaction Inner;
		readonly JetConnection connection;

		internal JetTransaction(JetConnection connection, SqliteTransaction inner)
		{
			this.connection = connection;
			Inner = inner;
		}

		protected override DbConnection DbConnection => connection;
		public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
		public override void Commit() => Inner.Commit();
		public override void Rollback() => Inner.Rollback();

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Inner.Dispose();
			base.Dispose(disposing);
		}
	}
}
