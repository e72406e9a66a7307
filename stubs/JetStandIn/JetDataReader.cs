// Stand-in for System.Data.OleDb.OleDbDataReader on the Jet engine: reads the SQLite rows as Jet gives them.
// Jet names a selected column after the column itself, where SQLite may add ":n" (a column of a nested join);
// Jet's whole numbers are at most 32 bits (Long), so a whole number that SQLite gives as 64 bits (an INTEGER key,
// Count, a literal) is an Int32; Max or Min of a column has the column's type (an Integer column's Max is an Int16).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;

namespace JetStandIn
{
	public sealed class JetDataReader : DbDataReader
	{
		readonly DbDataReader inner;
		readonly Func<int, Type> aggregatedType;
		readonly Dictionary<int, Type> wholeNumberTypes = new Dictionary<int, Type>();

		/// <param name="aggregatedType">The type of the column that column i aggregates by Max or Min, else null.</param>
		public JetDataReader(DbDataReader inner, Func<int, Type> aggregatedType)
		{
			this.inner = inner;
			this.aggregatedType = aggregatedType;
		}

		/// <summary>Jet's type of a 64-bit whole number in column i; null where SQLite's type stands.</summary>
		Type WholeNumberType(int i)
		{
			if (inner.GetFieldType(i) != typeof(long))
				return null;
			if (!wholeNumberTypes.TryGetValue(i, out Type type))
				wholeNumberTypes[i] = type = aggregatedType(i) ?? typeof(int);
			return type;
		}

		public override string GetName(int i) => Regex.Replace(inner.GetName(i), @":\d+$", "");
		public override Type GetFieldType(int i) => WholeNumberType(i) ?? inner.GetFieldType(i);
		public override object GetValue(int i) => WholeNumberType(i) != null && inner.GetValue(i) is long l ? Convert.ChangeType(l, WholeNumberType(i)) : inner.GetValue(i);
		public override int GetValues(object[] values)
		{
			int n = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < n; i++)
				values[i] = GetValue(i);
			return n;
		}
		public override int GetOrdinal(string name)
		{
			for (int i = 0; i < FieldCount; i++)
				if (string.Equals(GetName(i), name, StringComparison.OrdinalIgnoreCase))
					return i;
			return inner.GetOrdinal(name);
		}
		public override object this[int i] => GetValue(i);
		public override object this[string name] => GetValue(GetOrdinal(name));
		public override int GetInt32(int i) => Convert.ToInt32(GetValue(i));

		public override int Depth => inner.Depth;
		public override int FieldCount => inner.FieldCount;
		public override bool HasRows => inner.HasRows;
		public override bool IsClosed => inner.IsClosed;
		public override int RecordsAffected => inner.RecordsAffected;
		public override bool GetBoolean(int i) => inner.GetBoolean(i);
		public override byte GetByte(int i) => inner.GetByte(i);
		public override long GetBytes(int i, long o, byte[] b, int bo, int l) => inner.GetBytes(i, o, b, bo, l);
		public override char GetChar(int i) => inner.GetChar(i);
		public override long GetChars(int i, long o, char[] b, int bo, int l) => inner.GetChars(i, o, b, bo, l);
		public override string GetDataTypeName(int i) => inner.GetDataTypeName(i);
		public override DateTime GetDateTime(int i) => inner.GetDateTime(i);
		public override decimal GetDecimal(int i) => inner.GetDecimal(i);
		public override double GetDouble(int i) => inner.GetDouble(i);
		public override float GetFloat(int i) => inner.GetFloat(i);
		public override Guid GetGuid(int i) => inner.GetGuid(i);
		public override short GetInt16(int i) => inner.GetInt16(i);
		public override long GetInt64(int i) => inner.GetInt64(i);
		public override string GetString(int i) => inner.GetString(i);
		public override bool IsDBNull(int i) => inner.IsDBNull(i);
		public override bool NextResult() => inner.NextResult();
		public override bool Read() => inner.Read();
		public override IEnumerator GetEnumerator() => new DbEnumerator(this);
		public override void Close() => inner.Close();
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				inner.Dispose();
			base.Dispose(disposing);
		}
	}
}
