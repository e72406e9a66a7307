using System;
using System.Data;

namespace GalviDex.Base
{
    public static class DataRowExtensions
    {
        /// <summary>
        /// The field converted to T (e.g. a SUM or an Int32 column read as short); DBNull gives default(T).
        /// </summary>
        public static T FValue<T>(this DataRow row, string column)
        {
            return row[column] == DBNull.Value ? default(T) : Cvt.ConvertValue<T>(row[column]);
        }
    }
}
