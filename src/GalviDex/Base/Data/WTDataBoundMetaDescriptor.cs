using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;

namespace GalviDex.Base
{
    /// <summary>
    /// Marks the entities of the ORM.
    /// </summary>
    public interface IWTDataBound
    {
    }

    public interface IEvaluatableEntity
    {
        string GetPropertyValueForEvaluation(string propertyName);
    }

    /// <summary>
    /// An entity with a picture or other BLOB column whose size is checked (WTDataBound.IsBLOBSizeAcceptable).
    /// </summary>
    public interface IHasBLOBMember
    {
        string BLOBDescriptionName1 { get; }
        string BLOBDescriptionName2 { get; }
        bool DisplayingOfAllBLOBEntriesRequested();
        bool DisplayOneBLOBEntry(DataRow drow);
    }

    /// <summary>
    /// The database mapping of one WTDataBound type: table, key, mapped properties with their
    /// DBField attributes, child relations, and the four commands built from them. The commands
    /// take "@Field" parameters in the order the fields appear in their text (Jet binds by
    /// position). Subclasses change the SQL through the protected Get* hooks.
    /// </summary>
    public class WTDataBoundMetaDescriptor
    {
        public WTDataBoundMetaDescriptor(WTDataProvider wtdp = null)
        {
            _WTDP = wtdp;
        }

        private WTDataProvider _WTDP;

        /// <summary>
        /// Setting another provider drops the commands built for the old one.
        /// </summary>
        public WTDataProvider WTDP
        {
            get { return _WTDP; }
            set
            {
                _WTDP = value;
                _SelectCommand = _UpdateCommand = _DeleteCommand = _InsertCommand = null;
            }
        }

        public string TableName { get; set; }
        public string KeyName { get; set; }

        /// <summary>Mapped properties by property name.</summary>
        public Dictionary<string, PropertyInfo> ORMProperties { get; private set; }

        /// <summary>The DBField attribute of each mapped property, by property name.</summary>
        public Dictionary<string, DBField> DBFields { get; private set; }

        public List<ChildRelation> ChildRelations { get; private set; }

        /// <summary>
        /// Reads [DBTable], the [DBField...] properties (a field without a name gets the
        /// property's name) and the [ChildRelation]s of entityType.
        /// </summary>
        public virtual void Initialize(Type entityType)
        {
            ORMProperties = new Dictionary<string, PropertyInfo>();
            DBFields = new Dictionary<string, DBField>();
            var table = (DBTable)entityType.GetCustomAttributes(typeof(DBTable), true).FirstOrDefault();
            if (table != null)
            {
                TableName = table.TableName;
                KeyName = table.KeyName;
            }
            // Most derived first, so a property hidden by "new" maps the subclass's version.
            for (var t = entityType; t != null; t = t.BaseType)
            {
                foreach (var prop in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    var dbf = (DBField)Attribute.GetCustomAttribute(prop, typeof(DBField), true);
                    if (dbf == null || ORMProperties.ContainsKey(prop.Name))
                        continue;
                    if (string.IsNullOrEmpty(dbf.DBFieldName))
                        dbf.DBFieldName = prop.Name;
                    ORMProperties.Add(prop.Name, prop);
                    DBFields.Add(prop.Name, dbf);
                }
            }
            ChildRelations = entityType.GetCustomAttributes(typeof(ChildRelation), true).Cast<ChildRelation>().ToList();
        }

        public static string FieldNameToParamName(string fieldName)
        {
            return "@" + fieldName.Replace("-", "");
        }

        protected bool IsKey(string fieldName)
        {
            return GetKeyNames().Contains(DBMetaConfigReader.UnwrapFName(fieldName), StringComparer.OrdinalIgnoreCase);
        }

        protected virtual string[] GetKeyNames()
        {
            return new[] { KeyName };
        }

        /// <summary>
        /// The mapped fields joined by ", ": as "[Name]" with the prefix, or as "@Name"
        /// parameters. writableOnly keeps the fields an INSERT or UPDATE writes (not ReadOnly, not
        /// Autonumber); otherwise the Selectable ones are taken.
        /// </summary>
        public string GetFieldsAsString(string prefix = "", bool asParams = false, bool excludeKey = true, bool writableOnly = false)
        {
            return string.Join(", ", DBFields.Values
                .Where(f => writableOnly ? !f.ReadOnly && !f.Autonumber : f.Selectable)
                .Where(f => !excludeKey || !IsKey(f.DBFieldName))
                .Select(f => DBMetaConfigReader.UnwrapFName(f.DBFieldName))
                .Select(n => asParams ? FieldNameToParamName(n) : prefix + "[" + n + "]"));
        }

        /// <summary>
        /// "A, [B]" gives { "A", "[B]" }.
        /// </summary>
        protected string[] GetFieldsAsArray(string fields)
        {
            return fields.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(f => f.Trim()).ToArray();
        }

        protected string KeyCondition(string[] keyNames)
        {
            return string.Join(" AND ", keyNames.Select(k => "[" + DBMetaConfigReader.UnwrapFName(k) + "]=" + FieldNameToParamName(DBMetaConfigReader.UnwrapFName(k))));
        }

        protected virtual string GetSelectQuery()
        {
            return string.Format("SELECT [{0}], {1} FROM {2} WHERE {3}", KeyName, GetFieldsAsString(), TableName, KeyCondition(GetKeyNames()));
        }

        protected virtual string[] GetSelectParamNames()
        {
            return GetKeyNames();
        }

        protected virtual string[] GetDeleteParamNames()
        {
            return GetKeyNames();
        }

        protected virtual string GetUpdateFieldsList()
        {
            return GetFieldsAsString("", false, true, true);
        }

        protected virtual string GetInsertFieldsAsString()
        {
            return GetFieldsAsString("", false, true, true);
        }

        private DbCommand BuildCommand(string sql, IEnumerable<string> paramFieldNames)
        {
            var cmd = WTDP.GetCommand(sql);
            foreach (var f in paramFieldNames)
            {
                var p = FieldNameToParamName(DBMetaConfigReader.UnwrapFName(f));
                if (!cmd.Parameters.Contains(p))
                    cmd.Parameters.Add(WTDP.GetDbParameter(p, DBNull.Value));
            }
            return cmd;
        }

        private DbCommand _SelectCommand, _UpdateCommand, _DeleteCommand, _InsertCommand;

        public DbCommand SelectCommand
        {
            get { return _SelectCommand ?? (_SelectCommand = BuildCommand(GetSelectQuery(), GetSelectParamNames())); }
        }

        public DbCommand DeleteCommand
        {
            get
            {
                return _DeleteCommand ?? (_DeleteCommand = BuildCommand(
                    string.Format("DELETE FROM {0} WHERE {1}", TableName, KeyCondition(GetDeleteParamNames())), GetDeleteParamNames()));
            }
        }

        public DbCommand UpdateCommand
        {
            get
            {
                if (_UpdateCommand == null)
                {
                    var fields = GetFieldsAsArray(GetUpdateFieldsList());
                    _UpdateCommand = BuildCommand(string.Format("UPDATE {0} SET {1} WHERE {2}", TableName,
                        string.Join(", ", fields.Select(f => f + "=" + FieldNameToParamName(DBMetaConfigReader.UnwrapFName(f)))),
                        KeyCondition(GetKeyNames())), fields.Concat(GetKeyNames()));
                }
                return _UpdateCommand;
            }
        }

        public DbCommand InsertCommand
        {
            get
            {
                if (_InsertCommand == null)
                {
                    var fields = GetFieldsAsArray(GetInsertFieldsAsString());
                    _InsertCommand = BuildCommand(string.Format("INSERT INTO {0} ({1}) VALUES ({2})", TableName, string.Join(", ", fields),
                        string.Join(", ", fields.Select(f => FieldNameToParamName(DBMetaConfigReader.UnwrapFName(f))))), fields);
                }
                return _InsertCommand;
            }
        }
    }

    /// <summary>
    /// For tables whose key is not an autonumber: INSERT writes the key too.
    /// </summary>
    public class WTDataBoundWithNoAutoKeyMetaDescriptor : WTDataBoundMetaDescriptor
    {
        public WTDataBoundWithNoAutoKeyMetaDescriptor(WTDataProvider wtdp = null) : base(wtdp) { }

        protected override string GetInsertFieldsAsString()
        {
            var fields = base.GetInsertFieldsAsString();
            return "[" + KeyName + "]" + (fields.Length > 0 ? ", " + fields : "");
        }
    }

    /// <summary>
    /// For tables keyed by several columns, named in DBTable's KeyName as "A, B". The key columns
    /// are ordinary mapped fields; INSERT writes them, UPDATE and DELETE find the row by them.
    /// </summary>
    public class WTDataBoundWithCompoundKeyMetaDescriptor : WTDataBoundMetaDescriptor
    {
        public WTDataBoundWithCompoundKeyMetaDescriptor(WTDataProvider wtdp = null) : base(wtdp) { }

        public string[] KeyNames
        {
            get { return GetFieldsAsArray(KeyName); }
        }

        protected override string[] GetKeyNames()
        {
            return KeyNames;
        }

        protected override string GetSelectQuery()
        {
            return string.Format("SELECT {0} FROM {1} WHERE {2}", GetFieldsAsString("", false, false), TableName, KeyCondition(KeyNames));
        }

        protected override string GetInsertFieldsAsString()
        {
            return GetFieldsAsString("", false, false, true);
        }
    }

    /// <summary>
    /// One descriptor per entity type.
    /// </summary>
    public class WTDataBoundMetaCache : Dictionary<Type, WTDataBoundMetaDescriptor>
    {
        public void Register(Type type, WTDataBoundMetaDescriptor descriptor)
        {
            this[type] = descriptor;
        }
    }

    /// <summary>
    /// Reads the columns of a table.
    /// </summary>
    public abstract class DBMetaConfigReader
    {
        /// <summary>
        /// The bare column name: "[Value]" gives "Value", "Tools.[Size]" gives "Size", "Parts.ID"
        /// gives "ID".
        /// </summary>
        public static string UnwrapFName(string fieldName)
        {
            var name = fieldName.Trim();
            if (name.EndsWith("]"))
                return name.Substring(name.LastIndexOf('[') + 1, name.Length - name.LastIndexOf('[') - 2);
            return name.Substring(name.LastIndexOf('.') + 1);
        }

        public abstract List<string> GetFields(string table);
    }

    /// <summary>
    /// Reads the columns from the database schema.
    /// </summary>
    public class DBMetaSchemaConfigReader : DBMetaConfigReader
    {
        private readonly WTDataProvider wtdp;

        public DBMetaSchemaConfigReader(WTDataProvider wtdp)
        {
            this.wtdp = wtdp;
        }

        public override List<string> GetFields(string table)
        {
            return wtdp.GetColumnsByType(table, dc => true);
        }
    }
}
