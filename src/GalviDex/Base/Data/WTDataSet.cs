using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GalviDex.Base
{
    /// <summary>
    /// The result of a query: a DataSet whose first table is the default one.
    /// </summary>
    public class WTDataSet : IDisposable
    {
        public DataSet DataSet { get; private set; }

        public WTDataSet(DataSet ds)
        {
            DataSet = ds;
        }

        public DataTableCollection Tables
        {
            get { return DataSet.Tables; }
        }

        public DataTable DefaultTable
        {
            get { return DataSet.Tables.Count > 0 ? DataSet.Tables[0] : null; }
        }

        public DataTable GetDefaultTable()
        {
            return DefaultTable;
        }

        public int Count
        {
            get { return DefaultTable == null ? 0 : DefaultTable.Rows.Count; }
        }

        public bool IsEmpty()
        {
            return Count == 0;
        }

        public IEnumerable<DataRow> GetRows()
        {
            return DefaultTable == null ? Enumerable.Empty<DataRow>() : DefaultTable.Rows.Cast<DataRow>();
        }

        /// <summary>
        /// The value in the first row; default(T) when there is no row.
        /// </summary>
        public T GetFieldValue<T>(string column)
        {
            return WTDataProvider.GetFieldValue<T>(DataSet, column);
        }

        /// <summary>
        /// The stored value in the first row (DBNull for an empty field); null when there is no row.
        /// </summary>
        public object GetFieldValue(string column)
        {
            return Count == 0 ? null : DefaultTable.Rows[0][column];
        }

        /// <summary>
        /// The rows of tableName whose BLOB column holds more than maxBytes, with their two
        /// description columns; filter (a condition) narrows them further.
        /// </summary>
        public static WTDataSet BLOBLenDataSet(WTDataProvider wtdp, string tableName, string blobColumn, string desc1Column, string desc2Column, int maxBytes, string filter)
        {
            var len = string.Format(wtdp.GetQuery.GetQueryByPropertyName("S_BuildBLOBSizeSQLString_token_tpl"), blobColumn);
            return wtdp.OpenDataset(string.Format("SELECT {0}, {1}, {2} AS BLOBLen FROM {3} WHERE {2} > @MaxBytes{4}",
                desc1Column, desc2Column, len, tableName, string.IsNullOrEmpty(filter) ? "" : " AND (" + filter + ")"),
                new[] { "@MaxBytes" }, new object[] { maxBytes });
        }

        public void Dispose()
        {
            DataSet.Dispose();
        }
    }
}
