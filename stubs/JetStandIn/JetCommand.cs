// Stand-in for System.Data.OleDb.OleDbCommand / OleDbParameter / OleDbParameterCollection on the Jet engine:
// runs the Jet SQL text (rewritten by JetSql where SQLite lacks it) on the SQLite file of the connection.
// Rows, and the scalar of ExecuteScalar, are read through JetDataReader. Parameters bind by name (@Name) or, for '?' placeholders, by position as Jet does; a Boolean is
// stored as Jet stores True/False (-1/0), and reads back as a Boolean from a BOOLEAN column.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace JetStandIn
{
	public sealed class JetCommand : DbCommand
	{
		readonly JetParameterCollection parameters = new JetParameterCollection();
		JetConnection connection;
		JetTransaction transaction;

		public override string CommandText { get; set; } = "";
		public override int CommandTimeout { get; set; } = 30;
		public override CommandType CommandType { get; set; } = CommandType.Text;
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }

		protected override DbConnection DbConnection
		{
			get => connection;
			set => connection = (JetConnection)value;
		}

		protected override DbTransaction DbTransaction
		{
			get => transaction;
			set => transaction = (JetTransaction)value;
		}

		protected override DbParameterCollection DbParameterCollection => parameters;

		protected override DbParameter CreateDbParameter() => new JetParameter();

		/// <summary>
		/// Cancel does nothing here, unlike OleDbCommand, which asks the provider to stop a running
		/// command.
		/// </summary>
		public override void Cancel() { }

		/// <summary>
		/// Prepare does nothing here, unlike OleDbCommand, which has the provider compile the
		/// command.
		/// </summary>
		public override void Prepare() { }

		public override int ExecuteNonQuery()
		{
			using (SqliteCommand command = ToSqlite())
				return command.ExecuteNonQuery();
		}

		public override object ExecuteScalar()
		{
			using (DbDataReader reader = ExecuteDbDataReader(CommandBehavior.Default))
				return reader.Read() ? reader.GetValue(0) : null;
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			SqliteCommand command = ToSqlite();
			return new JetDataReader(command.ExecuteReader(behavior), i => ColumnType(JetSql.AggregatedColumn(command.CommandText, i)));
		}

		/// <summary>The type of the one column that sql selects (null for no sql), read from its declaration.</summary>
		Type ColumnType(string sql)
		{
			if (sql == null)
				return null;
			using (SqliteCommand command = ToSqlite())
			{
				command.CommandText = sql;
				using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
					return reader.GetFieldType(0);
			}
		}

		/// <summary>
		/// CommandType is never read, so StoredProcedure or TableDirect text runs as plain SQL,
		/// unlike OleDbCommand.
		/// </summary>
		SqliteCommand ToSqlite()
		{
			if (connection == null || connection.State != ConnectionState.Open)
				throw new InvalidOperationException("The command needs an open connection.");
			SqliteCommand command = connection.Inner.CreateCommand();
			command.CommandText = JetSql.Rewrite(CommandText);
			command.CommandTimeout = CommandTimeout;
			command.Transaction = transaction?.Inner;
			// Direction, DbType and Size are ignored, so each value goes in untyped as input, and
			// an Output or ReturnValue parameter is never filled, unlike OleDbParameter.
			foreach (JetParameter p in parameters)
			{
				string name = p.ParameterName;
				if (!string.IsNullOrEmpty(name) && "@:$".IndexOf(name[0]) < 0)
					name = "@" + name;
				object value = p.Value is bool b ? (b ? -1 : 0) : p.Value ?? DBNull.Value;
				command.Parameters.Add(new SqliteParameter(name, value));
			}
			return command;
		}
	}

	public sealed class JetParameter : DbParameter
	{
		public override DbType DbType { get; set; } = DbType.Object;
		public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; } = "";
		public override int Size { get; set; }
		public override string SourceColumn { get; set; } = "";
		public override bool SourceColumnNullMapping { get; set; }
		public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
		public override object Value { get; set; }

		public override void ResetDbType() => DbType = DbType.Object;
	}

	public sealed class JetParameterCollection : DbParameterCollection
	{
		readonly List<JetParameter> items = new List<JetParameter>();

		public override int Count => items.Count;
		public override object SyncRoot => ((ICollection)items).SyncRoot;

		public override int Add(object value)
		{
			items.Add((JetParameter)value);
			return items.Count - 1;
		}

		public override void AddRange(Array values)
		{
			foreach (object value in values)
				Add(value);
		}

		public override void Clear() => items.Clear();
		public override bool Contains(object value) => items.Contains(value as JetParameter);
		public override bool Contains(string value) => IndexOf(value) >= 0;
		public override void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
		public override IEnumerator GetEnumerator() => items.GetEnumerator();
		public override int IndexOf(object value) => items.IndexOf(value as JetParameter);
		public override int IndexOf(string parameterName) => items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
		public override void Insert(int index, object value) => items.Insert(index, (JetParameter)value);
		public override void Remove(object value) => items.Remove(value as JetParameter);
		public override void RemoveAt(int index) => items.RemoveAt(index);
		public override void RemoveAt(string parameterName) => items.RemoveAt(IndexOf(parameterName));
		protected override DbParameter GetParameter(int index) => items[index];
		/// <summary>
		/// A name that is not in the list gives ArgumentOutOfRangeException from the list here,
		/// where OleDbParameterCollection throws IndexOutOfRangeException.
		/// </summary>
		protected override DbParameter GetParameter(string parameterName) => items[IndexOf(parameterName)];
		protected override void SetParameter(int index, DbParameter value) => items[index] = (JetParameter)value;
		protected override void SetParameter(string parameterName, DbParameter value) => items[IndexOf(parameterName)] = (JetParameter)value;
	}
}
