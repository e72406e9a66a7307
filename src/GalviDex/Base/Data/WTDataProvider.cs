using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace GalviDex.Base
{
    /// <summary>
    /// Access to the tool database over ADO.NET. Subclasses choose the engine through their
    /// DbProviderFactory. Commands without an explicit connection run on the shared WTConnection,
    /// which is opened on demand; GetConnection(open, false) gives a separate connection for a
    /// transaction of its own.
    /// </summary>
    public abstract class WTDataProvider : IDisposable
    {
        #region default instance
        /// <summary>
        /// The provider of the running application. Set once at start-up.
        /// </summary>
        public static WTDataProvider WTDP { get; set; }

        public static WTDataProvider GetDefaultInstance()
        {
            return WTDP;
        }
        #endregion

        protected readonly DbProviderFactory Factory;
        protected readonly string ConnectionString;

        protected WTDataProvider(DbProviderFactory factory, string connectionString)
        {
            Factory = factory;
            ConnectionString = connectionString;
        }

        #region connection
        private DbConnection _WTConnection;

        /// <summary>
        /// The shared connection; it is created, not opened, on first use.
        /// </summary>
        public DbConnection WTConnection
        {
            get
            {
                if (_WTConnection == null)
                    _WTConnection = NewConnection();
                return _WTConnection;
            }
        }

        public bool IsConnectionActive
        {
            get { return _WTConnection != null && _WTConnection.State == ConnectionState.Open; }
        }

        public void OpenConnection()
        {
            if (!IsConnectionActive)
                WTConnection.Open();
        }

        protected DbConnection NewConnection()
        {
            var conn = Factory.CreateConnection();
            conn.ConnectionString = ConnectionString;
            return conn;
        }

        /// <summary>
        /// useWTConnection gives the shared connection; otherwise a new one, to be given back by
        /// ReleaseConnection.
        /// </summary>
        public DbConnection GetConnection(bool open, bool useWTConnection)
        {
            var conn = useWTConnection ? WTConnection : NewConnection();
            if (open && conn.State != ConnectionState.Open)
                conn.Open();
            return conn;
        }

        /// <summary>
        /// Closes a connection got from GetConnection; the shared one stays open.
        /// </summary>
        public void ReleaseConnection(DbConnection conn)
        {
            if (conn != null && conn != _WTConnection)
                conn.Dispose();
        }

        public void Dispose()
        {
            if (_WTConnection != null)
                _WTConnection.Dispose();
            _WTConnection = null;
            if (WTDP == this)
                WTDP = null;
        }

        private Version _Version;

        /// <summary>
        /// The version of the database schema, stored in column DBVersion of the one-row table
        /// LanriNor (e.g. "8.0").
        /// </summary>
        public Version Version
        {
            get
            {
                if (_Version == null)
                    _Version = new Version(Convert.ToString(ExecuteScalar("SELECT DBVersion FROM LanriNor")));
                return _Version;
            }
        }

        public WTGenericQueryProvider GetQuery
        {
            get { return WTGenericQueryProvider.GetInstance(this); }
        }
        #endregion

        #region commands and parameters
        /// <summary>
        /// A command on the shared connection, which is opened here.
        /// </summary>
        public DbCommand GetCommand(string sql)
        {
            OpenConnection();
            var cmd = Factory.CreateCommand();
            cmd.CommandText = sql;
            cmd.Connection = WTConnection;
            return cmd;
        }

        protected DbCommand GetCommand(string sql, string[] names, object[] values)
        {
            var cmd = GetCommand(sql);
            for (int i = 0; names != null && i < names.Length; i++)
                cmd.Parameters.Add(GetDbParameter(names[i], values[i]));
            return cmd;
        }

        protected DbCommand GetCommand(string sql, QueryParametersDefinition[] parameters)
        {
            var cmd = GetCommand(sql);
            foreach (var qp in parameters ?? new QueryParametersDefinition[0])
            {
                var p = GetDbParameter(qp.Name, qp.Type, qp.Length, qp.ColumnName);
                p.Value = qp.Value ?? DBNull.Value;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        /// <summary>
        /// Insert commands run as they are; the new key of an autonumber table is read afterwards
        /// (WTEntity.DBInsert), since Jet runs one statement per command.
        /// </summary>
        public virtual DbCommand WrapInsertCommand(DbCommand cmd)
        {
            return cmd;
        }

        public DbParameter GetDbParameter(string name, DbType type, int size, string sourceColumn)
        {
            var p = Factory.CreateParameter();
            p.ParameterName = name;
            p.DbType = type;
            if (size > 0)
                p.Size = size;
            p.SourceColumn = sourceColumn;
            return p;
        }

        public DbParameter GetDbParameter(string name, object value)
        {
            var p = Factory.CreateParameter();
            p.ParameterName = name;
            p.Value = value ?? DBNull.Value;
            return p;
        }

        public DbParameter GetDbParameterOfDateTime(string name, DateTime value)
        {
            var p = GetDbParameter(name, DbType.DateTime, 0, null);
            p.Value = value;
            return p;
        }
        #endregion

        #region execution
        /// <summary>
        /// Runs action with the command bound to conn (or the transaction's connection, or the
        /// shared one) and trans; commits trans afterwards when asked.
        /// </summary>
        private T Run<T>(DbCommand cmd, DbConnection conn, DbTransaction trans, bool commit, Func<DbCommand, T> action)
        {
            cmd.Connection = conn ?? (trans != null ? trans.Connection : null) ?? WTConnection;
            if (cmd.Connection.State != ConnectionState.Open)
                cmd.Connection.Open();
            cmd.Transaction = trans;
            var result = action(cmd);
            if (commit && trans != null)
                trans.Commit();
            return result;
        }

        public WTDataSet OpenDataset(DbCommand cmd, DbConnection conn = null, DbTransaction trans = null)
        {
            return Run(cmd, conn, trans, false, c =>
            {
                var ds = new DataSet();
                using (var da = Factory.CreateDataAdapter())
                {
                    da.SelectCommand = c;
                    da.Fill(ds);
                }
                return new WTDataSet(ds);
            });
        }

        public WTDataSet OpenDataset(string sql)
        {
            return OpenDataset(GetCommand(sql));
        }

        public WTDataSet OpenDataset(string sql, string[] names, object[] values)
        {
            return OpenDataset(GetCommand(sql, names, values));
        }

        public WTDataSet OpenDataset(string sql, QueryParametersDefinition[] parameters)
        {
            return OpenDataset(GetCommand(sql, parameters));
        }

        public DataTable OpenDataTable(string sql)
        {
            return OpenDataset(sql).DefaultTable;
        }

        /// <summary>
        /// sql is a format string filled with args.
        /// </summary>
        public DataTable OpenDataTable(string sql, params object[] args)
        {
            return OpenDataTable(string.Format(sql, args));
        }

        public DataTable OpenDataTable(string sql, string[] names, object[] values)
        {
            return OpenDataset(sql, names, values).DefaultTable;
        }

        public int ExecuteNonQuery(DbCommand cmd, DbConnection conn = null, DbTransaction trans = null, bool commit = false)
        {
            return Run(cmd, conn, trans, commit, c => c.ExecuteNonQuery());
        }

        public int ExecuteNonQuery(string sql, string[] names = null, object[] values = null, DbConnection conn = null, DbTransaction trans = null, bool commit = false)
        {
            return ExecuteNonQuery(GetCommand(sql, names, values), conn, trans, commit);
        }

        public int ExecuteNonQuery(string sql, string[] names, object[] values, bool commit)
        {
            return ExecuteNonQuery(sql, names, values, null, null, commit);
        }

        /// <summary>
        /// Null when no row is found.
        /// </summary>
        public object ExecuteScalar(DbCommand cmd, DbConnection conn = null, DbTransaction trans = null, bool commit = false)
        {
            return Run(cmd, conn, trans, commit, c => c.ExecuteScalar());
        }

        public object ExecuteScalar(string sql, string[] names = null, object[] values = null, DbConnection conn = null, DbTransaction trans = null, bool commit = false)
        {
            return ExecuteScalar(GetCommand(sql, names, values), conn, trans, commit);
        }

        /// <summary>
        /// defaultValue when there is no row or the value is null.
        /// </summary>
        public int GetScalarAsInt(string sql, int defaultValue)
        {
            var o = ExecuteScalar(sql);
            return o == null || o == DBNull.Value ? defaultValue : Convert.ToInt32(o);
        }
        #endregion

        #region metadata
        public List<string> GetColumnsByType(string tableName, Func<DataColumn, bool> dataColumnCriteria)
        {
            return OpenDataTable("SELECT * FROM " + tableName + " WHERE 0=1").Columns.Cast<DataColumn>()
                .Where(dataColumnCriteria).Select(dc => dc.ColumnName).ToList();
        }

        public object GetAllRecordsCount(string tableName)
        {
            return ExecuteScalar("SELECT COUNT(*) FROM " + tableName);
        }

        /// <summary>
        /// The records of tableName that refer to a record by keyField = keyValue, each shown by its
        /// displayField (empty when the table has none).
        /// </summary>
        public List<string> ListOfReferences(string tableName, string keyField, long keyValue, string displayField)
        {
            return OpenDataTable("SELECT " + displayField + " FROM " + tableName + " WHERE " + keyField + " = @KeyValue",
                                 new[] { "@KeyValue" }, new object[] { keyValue })
                .AsEnumerable().Select(r => Convert.ToString(r[0])).ToList();
        }
        #endregion

        #region field values
        /// <summary>
        /// DBNull gives default(T) (null for reference and nullable types); other values are
        /// converted to T.
        /// </summary>
        public static T GetFieldValue<T>(DataRow row, string column)
        {
            return row.FValue<T>(column);
        }

        public static object GetFieldValue(DataRow row, string column)
        {
            var o = row[column];
            return o == DBNull.Value ? null : o;
        }

        /// <summary>
        /// From the first row of the first table; default(T) when there is none.
        /// </summary>
        public static T GetFieldValue<T>(DataSet ds, string column)
        {
            var row = FirstRow(ds);
            return row == null ? default(T) : GetFieldValue<T>(row, column);
        }

        public static object GetFieldValue(DataSet ds, string column)
        {
            var row = FirstRow(ds);
            return row == null ? null : GetFieldValue(row, column);
        }

        public static DataTable GetTable(WTDataSet wtds)
        {
            return wtds.DefaultTable;
        }

        private static DataRow FirstRow(DataSet ds)
        {
            return ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0 ? null : ds.Tables[0].Rows[0];
        }
        #endregion
    }
}
