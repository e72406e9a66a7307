// Stand-in for System.Data.OleDb.OleDbDataReader on the Jet engine: the rows of the SQLite reader, with
// the column names Jet gives. SQLite names a column of a parenthesised join "Name:1" when the join
// holds two columns "Name" (e.g. Tools.Sort and Parts.Sort); Jet names the selected column "Name".
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;

namespace JetStandIn
{
	public sealed class JetDataReader : DbDataReader
	{
		static readonly Regex suffix = new Regex(@":\d+$");
		readonly DbDataReader inner;

		public JetDataReader(DbDataReader inner) { this.inner = inner; }

		public override string GetName(int ordinal) => suffix.Replace(inner.GetName(ordinal), "");

		public override int GetOrdinal(string name)
		{
			for (int i = 0; i < FieldCount; i++)
				if (string.Equals(GetName(i), name, StringComparison.OrdinalIgnoreCase))
					return i;
			return inner.GetOrdinal(name);
		}

		public override DataTable GetSchemaTable()
		{
			DataTable schema = inner.GetSchemaTable();
			if (schema != null)
				foreach (DataRow row in schema.Rows)
					row["ColumnName"] = suffix.Replace(row["ColumnName"].ToString(), "");
			return schema;
		}

		public override object this[int ordinal] => inner[ordinal];
		public override object this[string name] => inner[GetOrdinal(name)];
		public override int Depth => inner.Depth;
		public override int FieldCount => inner.FieldCount;
		public override bool HasRows => inner.HasRows;
		public override bool IsClosed => inner.IsClosed;
		public override int RecordsAffected => inner.RecordsAffected;
		public override void Close() => inner.Close();
		public override bool GetBoolean(int ordinal) => inner.GetBoolean(ordinal);
		public override byte GetByte(int ordinal) => inner.GetByte(ordinal);
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
		public override char GetChar(int ordinal) => inner.GetChar(ordinal);
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
		public override string GetDataTypeName(int ordinal) => inner.GetDataTypeName(ordinal);
		public override DateTime GetDateTime(int ordinal) => inner.GetDateTime(ordinal);
		public override decimal GetDecimal(int ordinal) => inner.GetDecimal(ordinal);
		public override double GetDouble(int ordinal) => inner.GetDouble(ordinal);
		public override IEnumerator GetEnumerator() => new DbEnumerator(this);
		public override Type GetFieldType(int ordinal) => inner.GetFieldType(ordinal);
		public override float GetFloat(int ordinal) => inner.GetFloat(ordinal);
		public override Guid GetGuid(int ordinal) => inner.GetGuid(ordinal);
		public override short GetInt16(int ordinal) => inner.GetInt16(ordinal);
		public override int GetInt32(int ordinal) => inner.GetInt32(ordinal);
		public override long GetInt64(int ordinal) => inner.GetInt64(ordinal);
		public override string GetString(int ordinal) => inner.GetString(ordinal);
		public override object GetValue(int ordinal) => inner.GetValue(ordinal);
		public override int GetValues(object[] values) => inner.GetValues(values);
		public override bool IsDBNull(int ordinal) => inner.IsDBNull(ordinal);
		public override bool NextResult() => inner.NextResult();
		public override bool Read() => inner.Read();

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				inner.Dispose();
			base.Dispose(disposing);
		}
	}
}
