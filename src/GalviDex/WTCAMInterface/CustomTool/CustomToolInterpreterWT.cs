/*
 * Resolves an OBRETIX() field name to a value from the tool database. WTToolField.IsValid splits
 * the name into table and field and chooses between the Tools or Parts tables and the ToolParts
 * table. Value then builds the matching SELECT from the tool number or the PartData id or
 * position, confirms through DBMetaSchemaConfigReader that the column exists, runs the query via
 * WTDataProvider and converts any numeric result to double. IsValid has to run first, because
 * table, field and getToolPartValue are only set there, and each Value call queries again.
 * PartData pairs a part's row id with the Pos used for it in ToolParts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalviDex.Base;

namespace GalviDex.WTCAMInterface.CustomTool
{
    public class PartData
    {
        public int Id;
        public int ToolPartPos;

        public PartData(int PartId, int ToolPartPos)
        {
            this.Id = PartId;
            this.ToolPartPos = ToolPartPos;
        }
    }

    // Implements a valid name and data retrieval for Wt() parameter data
    public class WTToolField
    {
        /// <summary>
        /// Table names accepted before the dot in the two-part form; the three-part ToolPart form
        /// allows only the part tables and only the four listed fields.
        /// </summary>
        static List<string> validTables = new List<string> { "Tools", "PartNG", "PartCut", "PartHolder" };
        static List<string> validTPTables = new List<string> { "PartNG", "PartCut", "PartHolder" };
        static List<string> validTPFields = new List<string> { "AdjDMVal", "AdjZVal", "AdjArcVal", "AdjXVal" };

        public string table;
        public string field;
        /// <summary>
        /// True for the three-part ToolPart form; GetDBValue then reads ToolParts instead of Tools
        /// or Parts.
        /// </summary>
        public bool getToolPartValue;

        private int toolNr;
        private PartData partNG;
        private PartData partCut;
        private PartData partHolder;
        private WTDataProvider wtdp;

        private WTToolField()
        {
        }

        // Internal check for type of data from OBRETIX(), uses a strict check for the base type and does NOT 
        // do a is object or reflection check
        static class TypeChecker
        {
            public static bool IsNumeric(Object obj)
            {
                // Boolean counts as numeric, so a bit column becomes 1.0 or 0.0; DBNull, Char,
                // DateTime, String and Object values are left unconverted by ConvertObject.
                switch (Type.GetTypeCode(obj.GetType()))
                {
                    case TypeCode.Empty:
                    case TypeCode.Object:
                    case TypeCode.DBNull:
                    case TypeCode.Char:
                        return false;
                    case TypeCode.Boolean:
                    case TypeCode.SByte:
                    case TypeCode.Byte:
                    case TypeCode.Int16:
                    case TypeCode.UInt16:
                    case TypeCode.Int32:
                    case TypeCode.UInt32:
                    case TypeCode.Int64:
                    case TypeCode.UInt64:
                    case TypeCode.Single:
                    case TypeCode.Double:
                    case TypeCode.Decimal:
                        return true;
                    case TypeCode.DateTime:
                    case TypeCode.String:
                        return false;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            public static bool IsSingle(object obj)
            {
                return Type.GetTypeCode(obj.GetType()) == TypeCode.Single;
            }
        }

        public WTToolField(WTDataProvider wtdp, int toolNr, PartData partNG, PartData partCut, PartData partHolder)
        {
            this.toolNr = toolNr;
            this.partNG = partNG;
            this.partCut = partCut;
            this.partHolder = partHolder;
            this.wtdp = wtdp;            
        }

        // Manual parsing, can't be stated in a GOLD Grammar definition?
        public bool IsValid(string value)
        {
            // The whole name is lowercased first, so table and field are stored in lowercase and
            // GetDBValue matches on lowercase names; e.g. PartCut.ToolPart.AdjZVal splits into
            // partcut, toolpart and adjzval.
            List<string> toolField = new List<string>(value.ToLowerInvariant().Split('.'));

            // New Icons expression (Table.Field)
            if (toolField.Count == 2)
            {
                // its a valid table
                if (String.IsNullOrEmpty(validTables.Find(tp => tp.EqualsIgnoringDiacriticsAndCase(toolField[0]))))
                {
                    // An unknown table throws instead of returning false, so the generic message
                    // in CreateWTToolField appears only for a wrong number of parts.
                    throw new InvalidSyntaxException(String.Format("Invalid table name '{0}' in OBRETIX() function. Valid are: {1}", toolField[0], String.Join(", ", validTables.ToArray())));
                }

                this.table = toolField[0];
                this.field = toolField[1];
                this.getToolPartValue = false;
            }
            // old expression (Table.ToolPart.Field)
            else if (toolField.Count == 3)
            {
                // its a TP tables
                if ((String.IsNullOrEmpty(validTPTables.Find(tp => tp.EqualsIgnoringDiacriticsAndCase(toolField[0]))))
                    || !toolField[1].Equals("ToolPart", StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new InvalidSyntaxException(String.Format("ToolPart value: Invalid name '{0}' in OBRETIX() function.", value));
                }
                if (String.IsNullOrEmpty(validTPFields.Find(tp => tp.EqualsIgnoringDiacriticsAndCase(toolField[2]))))
                {
                    throw new InvalidSyntaxException(String.Format("Invalid ToolPart field name '{0}' in OBRETIX() function. Valid are: {1}", toolField[2], String.Join(", ", validTPFields.ToArray())));
                }

                // For the example above this stores table partcut and field adjzval, with
                // getToolPartValue set.
                this.table = toolField[0];
                this.field = toolField[2];
                this.getToolPartValue = true;
            }
            // invalid call
            else
            {
                return false;
            }

            // all OK
            return true;
        }

        // Reads the field value with the given query if the field exists in the table
        private Boolean TryGetTableValue( string table, string query, ref object fieldData )
        {
            // The field list is read from the schema configuration on every lookup, so only
            // columns listed there reach the query.
            DBMetaSchemaConfigReader reader = new DBMetaSchemaConfigReader(wtdp);
            List<string> fields = reader.GetFields(table);

            // Check if field exists
            bool isValid = fields.Contains( field, StringComparison.InvariantCultureIgnoreCase);
                        
            if (isValid)
            {
                // The query runs only after the column check passes, and the value is taken from
                // the returned data set by the field name.
                WTDataSet ds = this.wtdp.OpenDataset(query, null, null);
                fieldData = ds.GetFieldValue(field);
                return true;
            }

            fieldData = null; 
            return false;
        }

        public bool TryGetPartField(string field, int id, ref object fieldData)
        {
            // Part rows are keyed by ID, and the column name is bracketed in the SELECT.
            return TryGetTableValue("parts", string.Format("SELECT [{0}] FROM Parts WHERE ID = {1}", field, id), ref fieldData);
        }

        public bool TryGetToolsField(string field, int nr, ref object fieldData)
        {
            return TryGetTableValue("tools", string.Format("SELECT [{0}] FROM Tools WHERE Nr = {1}", field, nr), ref fieldData);
        }

        public bool TryGetToolPartField(string field, int toolNr, int pos, ref object fieldData)
        {
            // ToolParts rows need both the tool number and the part's position.
            return TryGetTableValue("ToolParts", string.Format("SELECT [{0}] FROM ToolParts WHERE ToolNr = {1} AND Pos = {2}", field, toolNr, pos), ref fieldData);
        }

        // Called from Data properties. These functions might throw an exception if parameters are not set
        private object GetDBValue()
        {
            object fieldData = null;

            // ToolPart value from ToolParts table
            if (this.getToolPartValue)
            {
                // The part table decides which PartData supplies the position; the tool number is
                // the same for all three.
                switch (this.table.ToLowerInvariant())
                {
                        // ToolPart from PartNG
                    case ("partng"):                                                
                            if (TryGetToolPartField(this.field, this.toolNr, this.partNG.ToolPartPos, ref fieldData))
                            {
                                return ConvertObject(fieldData);                                                                
                            }
                            break;

                        // ToolPart from PartCut
                    case ("partcut"):
                            if (TryGetToolPartField(this.field, this.toolNr, this.partCut.ToolPartPos, ref fieldData))
                            {
                                return ConvertObject(fieldData);
                                
                            }
                            break;

                        // ToolPart from PartHolder
                    case ("partholder"):
                            if (TryGetToolPartField(this.field, this.toolNr, this.partHolder.ToolPartPos, ref fieldData))
                            {
                                return ConvertObject(fieldData);
                            }
                            break;
                }
            }
            // Field from Tools or parts table
            else
            {
                // Tools rows are keyed by the tool number, and the part tables by the matching
                // PartData Id.
                switch (this.table.ToLowerInvariant())
                {
                        // Field from Tools table
                    case ("tools"):                 
                        if (TryGetToolsField(this.field, this.toolNr, ref fieldData))
                        {
                                return ConvertObject(fieldData);                            
                        }
                        break;
                    // Field from PartNG
                    case ("partng"):
                        if (TryGetPartField(this.field, this.partNG.Id, ref fieldData))
                        {
                            return ConvertObject(fieldData);
                        }
                        break;
                    // Field from PartCut
                    case ("partcut"):
                        if (TryGetPartField(this.field, this.partCut.Id, ref fieldData))
                        {
                            return ConvertObject(fieldData);
                        }
                        break;
                    // Field from PartHolder
                    case ("partholder"):
                        if (TryGetPartField(this.field, this.partHolder.Id, ref fieldData))
                        {
                            return ConvertObject(fieldData);
                        }
                        break;
                }
            }

            // Reached when the column is missing or no case matched. Because table is lowercase,
            // every part table, including the ToolPart form, is reported under parts, e.g.
            // parts.adjzval, and a Tools field as tools plus the field name.
            throw new WTDataFieldNotFoundException((this.table.StartsWith("part") ? "parts" : "tools") + "." + this.field);
        }

        private object ConvertObject(object o)
        {
            // Data can be any primitive data type:
            // cast always to a double if its a number
            if (!(TypeChecker.IsNumeric(o))) 
                return o;
            // Example: an Int32 42 becomes 42.0; strings, dates and DBNull pass through unchanged,
            // so IsNull and string comparisons still see them.
            return ToDouble(o);
        }

        private double ToDouble(object number)
        {
            // A float is routed through decimal, which keeps at most seven significant digits, so
            // 0.1f gives 0.1 rather than 0.100000001490116.
            return Convert.ToDouble(TypeChecker.IsSingle(number) ? Convert.ToDecimal((float)number) : number);
        }

        // Gets the value from the database
        public object Value()
        {
            // Each call runs a new query; no value is kept between calls.
            return this.GetDBValue();
        }
    }
}
