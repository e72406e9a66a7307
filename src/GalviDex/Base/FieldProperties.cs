using System;
using System.Data;

namespace GalviDex.Base
{
    /// <summary>
    /// What the database tells of one column of a table.
    /// </summary>
    public class FieldProperties
    {
        /// <summary>The column's size (for text, its length); -1 when the engine gives none.</summary>
        public int ColumnSize { get; private set; }

        public FieldProperties(WTDataProvider wtdp, string tableName, string columnName)
        {
            using (var cmd = wtdp.GetCommand(string.Format("SELECT [{0}] FROM [{1}]", columnName, tableName)))
            {
                using (var reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
                {
                    var size = reader.GetSchemaTable().Rows[0]["ColumnSize"];
                    ColumnSize = size == DBNull.Value ? -1 : Convert.ToInt32(size);
                }
            }
        }
    }
}
