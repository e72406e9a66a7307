using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Reflection;
using System.Runtime.CompilerServices;
using GalviDex.Base;
using System.Windows.Forms;
using System.Linq;


namespace GalviDex.Base
{
	/// <summary>
	/// ORM class for easy to use master - dependent datagridview frames. The releation is parent (master) - child (dependent) between objects. The class represent the behavoir and deatils of the master.
	/// </summary>
	#region WTDataBound

	[DBMetaDescriptor(typeof(WTDataBoundMetaDescriptor))]
	public class WTDataBound : IWTDataBound, INotifyPropertyChanged, IEvaluatableEntity
	{

        /// <summary>
        /// To be used as a performance metric Unit test. 
        /// The function <see cref="FillDataFromSource"/> to increment count based on successful properties count.
        /// </summary>
        public static int propSetValueCounter = 0;

        /// <summary>
        /// To be used as a performance metric Unit test. 
        /// The function <see cref="FillDataFromSource"/> to increment count of failed property on 'cast'.
        /// </summary>
        public static int propSetArgExceptionCounter = 0;

		private static readonly Logger log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

		private WTDataProvider _WTDP = null;
		/// <summary>
		/// Returns the data provider of the active WTApplication.
		/// </summary>
		public static WTDataProvider GetWTDataProvider()
		{
			return WTApplication.WTDP;
		}

		/// <summary>
		/// Stores reference to the active WTProvider. 
		/// WTDataProvider if specified explicitly else WTApplication instance is used if it is not null
		/// </summary>
		public WTDataProvider WTDP
		{
			get
			{
				return _WTDP;
			}
			set
			{
				_WTDP = value;
				_DBMeta = null;
			}
		}

		/// <summary>
		/// Overridable by children that do not set DBTable/KeyName attribute
		/// </summary>
		public virtual string TableName
		{
			get
			{
				return DBMeta.TableName;
			}
			protected set
			{
				DBMeta.TableName = value;
			}
		}

		/// <summary>
		/// Overridable by children that do not set DBTable/KeyName attribute
		/// </summary>
		public virtual string KeyName
		{
			get
			{
				return DBMeta.KeyName;
			}
			protected set
			{
				DBMeta.KeyName = value;
			}
		}

		/// <summary>
		/// SelectCommand object to be filled in FillData()
		/// AssignValuesToSelectParameters();
		/// </summary>
		protected virtual DbCommand SelectCommand
		{
			get
			{
				return DBMeta.SelectCommand;
			}
		}

		/// <summary>
		/// UpdateCommand object to be updated in DBUpdate()
		/// AssignValuesToUpdateParameters();
		/// </summary>
		protected virtual DbCommand UpdateCommand
		{
			get
			{
				return DBMeta.UpdateCommand;
			}
		}

		/// <summary>
		/// DeleteCommand object to be used in DBDelete()
		/// AssignValuesToDeleteParameters();
		/// </summary>
		protected virtual DbCommand DeleteCommand
		{
			get
			{
				return DBMeta.DeleteCommand;
			}
		}

		/// <summary>
		/// InsertCommand object to be used in DBInsert()
		/// AssignValuesToInsertParameters();
		/// </summary>
		protected virtual DbCommand InsertCommand
		{
			get
			{
				return DBMeta.InsertCommand;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(field, value)) return false;
			field = value;
			OnPropertyChanged(propertyName);
			return true;
		}

		private DataRowState _State;
		private DataRowState State
		{
			get
			{
				return _State;
			}
			set
			{
				_State = value;
				// Returning to Unchanged drops the list of changed property names, so it only ever
				// holds names changed since the last load or save.
				if (_State == DataRowState.Unchanged) ChangedProperties.Clear();
			}
		}

		/// <summary>
		/// State DataRowState.Modified || DataRowState.Added is Changed field 
		/// </summary>
		/// <returns>True if changed</returns>
		public bool Changed
		{
			get
			{
				return (State == DataRowState.Modified) | (State == DataRowState.Added);
			}
			set
			{
				State = value ? DataRowState.Modified : DataRowState.Unchanged;
			}
		}

		private List<string> ChangedProperties { get; set; }


		private void WTDataBound_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Changed = true;
			// The same name is added again on every change; the list may hold duplicates.
			ChangedProperties.Add(e.PropertyName);
		}

		public string EntityName { get; protected set; }

		public Int64 RecordCount()
		{
			return Convert.ToInt64(WTDP.GetAllRecordsCount(TableName));
		}

		/// <summary>
		/// Protected constructor to support inheritance
		/// </summary>
		/// <param name="wtdp">if null, the default initializer will be used</param>
		protected WTDataBound(WTDataProvider wtdp = null)
		{
			// The provider is taken here, before ClearContent, because DBMeta is built lazily from
			// WTDP; ClearContent needs the field metadata.
			_WTDP = wtdp ?? WTDataProvider.GetDefaultInstance();
			ChangedProperties = new List<string>();
			ClearContent();
			// A fresh object counts as changed so that it is saved; ClearContent's property writes
			// would otherwise leave State undefined from the caller's view.
			Changed = true;
			// Subscribed after ClearContent, so the defaults written above are not recorded in
			// ChangedProperties.
			PropertyChanged += WTDataBound_PropertyChanged;
		}

		private WTDataBoundMetaDescriptor _DBMeta;

		public WTDataBoundMetaDescriptor DBMeta
		{
			get
			{
				// The descriptor is rebuilt when it was created without a provider and one is now
				// set; setting WTDP also clears it.
				if (_DBMeta == null || (_DBMeta.WTDP == null && WTDP != null))
				{
					_DBMeta = GetDBMeta(GetType(), WTDP);
				}

				return _DBMeta;
			}
			set
			{
				_DBMeta = value;
			}
		}

		/// <summary>
		/// static MetaData getter
		/// </summary>
		private static WTDataBoundMetaDescriptor GetDBMetaInstance(Type wtdbType, WTDataProvider wtdp = null)
		{
			object[] attributes = wtdbType.GetCustomAttributes(typeof(DBMetaDescriptor), true);
			// Exactly one DBMetaDescriptor is accepted; inherited attributes count, so a subclass
			// sees its base class attribute unless it declares its own.
			if (attributes.Length==1 && attributes[0] is DBMetaDescriptor)
			{
				return (WTDataBoundMetaDescriptor)Activator.CreateInstance((attributes[0] as DBMetaDescriptor).DBMetaType, wtdp);
			}
			throw new WTDataBoundException($"Error! Missing DBMetaDescriptor for {wtdbType.Name}");
		}

		private static readonly WTDataBoundMetaCache DBMetaCache = new WTDataBoundMetaCache();

		public static WTDataBoundMetaDescriptor GetDBMeta(Type wtdbType, WTDataProvider wtdp = null)
		{
			WTDataBoundMetaDescriptor wtdbmeta;
			// One descriptor is cached per type and shared by every instance of that type; the
			// first provider passed in for a type is kept for all later instances.
			if (DBMetaCache.ContainsKey(wtdbType))
			{
				wtdbmeta = DBMetaCache[wtdbType];
				if (wtdbmeta.WTDP == null)
				{
					// A cached descriptor without a provider is patched in place, which affects
					// every instance sharing it.
					wtdbmeta.WTDP = wtdp ?? WTDataProvider.GetDefaultInstance();
				}
			}
			else
			{
				wtdbmeta = GetDBMetaInstance(wtdbType, wtdp ?? WTDataProvider.GetDefaultInstance());
				wtdbmeta.Initialize(wtdbType);
				DBMetaCache.Register(wtdbType, wtdbmeta);
			}
			return wtdbmeta;
		}

		// ---------------------------------------------

		/// <summary>
		/// Clears the content of the object setting field-by-field the value to its defaul
		/// </summary>
		public void ClearContent(bool clearNotCopyableFieldsOnly = false)
		{
			bool ClearAll = !clearNotCopyableFieldsOnly;
			foreach (var prop in DBMeta.ORMProperties.Values)
			{
				try
				{
					DBField dbf = DBMeta.DBFields[prop.Name];
					// With clearNotCopyableFieldsOnly set, only fields marked non-Copyable are
					// reset; this is what PrepareThisForCopy uses before a copy.
					if (ClearAll || (!dbf.Copyable && clearNotCopyableFieldsOnly))
					{
						// DBFieldDateTime's default DateTime.Now is taken when its attribute is
						// built, so a DateTime default is replaced by the time of clearing.
						prop.SetValue(this, dbf.DefaultValue is DateTime ? DateTime.Now : dbf.DefaultValue, null);
					}
				}
				catch (Exception e)
				{
					throw new WTDataBoundException(
						string.Format("An error has occured when clearing entity {0}, relevant property=\"{1}\"",
							this.GetType().Name,
							prop.Name
						),
						e
					);
				}
			}
		}

		/// <summary>
		/// Copis the class-bound fields/properties from sie to this.
		/// </summary>
		/// <param name="src">The source WTDataBound</param>
		/// <param name="duckCopy">If true, no type assignability is required</param>
		/// <param name="keepChangedState">If true, the Changed property is stored and re-applied after the reset</param>
		/// <param name="copyNotCopyableFields">If false, fields marked as non-Copyable (i.e. autoincrementsl, or update dates) are not copied</param>
		public void CopyFrom(WTDataBound src, bool duckCopy = false, bool keepChangedState = false, bool copyNotCopyableFields = true)
		{
			// Either type may derive from the other; duckCopy skips the check and copies matching
			// property names only.
			if (duckCopy || GetType().IsInstanceOfType(src) || src.GetType().IsInstanceOfType(this))
			{
				bool changedState = Changed;
				foreach (var prop in DBMeta.ORMProperties.Values)
				{
					try
					{
						DBField dbf = DBMeta.DBFields[prop.Name];
						if (copyNotCopyableFields || dbf.Copyable)
						{
							// Properties the source type does not map are skipped rather than
							// reset.
							if (src.DBMeta.DBFields.ContainsKey(prop.Name))
							{
								prop.SetValue(this, src.GetFieldOrPropertyValueByName(prop.Name), null);
							}
						}
					}
					catch (Exception e)
					{
						throw new WTDataBoundException(
							string.Format("An error has occured when copying entity {0} from {1}, by assigning property='{2}'",
								this, src, prop.Name
							), e);
					}
				}
				// Without keepChangedState the property writes leave the object marked Changed
				// through the PropertyChanged handler.
				if (keepChangedState)
					Changed = changedState;
			}
			else
			{
				throw new ArgumentException(
					string.Format("{0} of {1} is not assignable from {2} of {3}",
					this, this.GetType().Name, src, src.GetType().Name
					)
				);
			}
		}

		public virtual void FillDataFromSource(DataRow dr)
		{
			foreach (var property in DBMeta.ORMProperties.Values)
			{
				DBField dbf = DBMeta.DBFields[property.Name];
				string errMsg = string.Format("An error has occured when filling entity {0} from a DataRow, relevant property=\"{1}\""
							, GetType().Name, property.Name);
				try
				{
					if (dbf.Selectable)
					{
						propSetValueCounter++;
						// An empty DBFieldName means the column is named like the property.
						object val = dr[dbf.DBFieldName == "" ? property.Name : DBMetaConfigReader.UnwrapFName(dbf.DBFieldName)];
						// DBNull becomes null before conversion, so FromDBValue never sees DBNull.
						property.SetValue(this, val == DBNull.Value ? null : dbf.FromDBValue(val), null);
					}
				}
				catch (ArgumentException e)
				{
					propSetArgExceptionCounter++;
					log.Debug(errMsg + ", see details below:");
					WTDebug.Exception2Console(e, false);
					// ArgumentException, usually a type mismatch on SetValue, is rethrown
					// unwrapped after being counted and logged.
					throw;
				}
				catch (Exception e)
				{
					throw new WTDataBoundException(errMsg, e);
				}
			}
		}

		/// <summary>
		/// Default overloading ensures that fill operation is not quite
		/// </summary>
		/// <param name="beQuiet"></param>
		public virtual void FillData(bool beQuiet = false)
		{
			FillData(beQuiet, false);
		}

		private void FillData(bool beQuiet, bool checkExistenceOnly)
		{
			try
			{
				AssignValuesToSelectParameters();
				using (WTDataSet wtds = WTDP.OpenDataset(SelectCommand, WTDP.IsConnectionActive ? WTDP.WTConnection : null, null))
				{
					if (wtds.IsEmpty())
					{
						// beQuiet turns a missing record into a cleared object; the existence
						// check always throws so that Exists can return false.
						if (beQuiet && !checkExistenceOnly)
						{
							ClearContent();
						}
						else
						{
							throw new WTRecordNotFoundException(GetType().Name + ": No active entity is found for the given arguments");
						}
					}
					else
					{
						if (!checkExistenceOnly)
							FillDataFromSource(wtds.DefaultTable.Rows[0]);
					}

					// Only a real load resets the state; a pure existence check leaves Changed as
					// it was.
					if (!checkExistenceOnly)
						Changed = false;
				}
			}
			catch (WTDataBoundException)
			{
				log.Debug("FillData() failed for {0}", Diag.DbCommand2String(SelectCommand));
				throw;
			}
			catch (Exception e)
			{
				log.Debug("FillData() failed for {0}\n\tInner exception:\n\t{1}\n\tcaused by: {2}",
					Diag.DbCommand2String(SelectCommand), e.Message, this.ToString());
				throw new WTDataBoundException(GetType().Name + ": An error while getting an active entity has occured", e);
			}
		}

		// default Look up criterium is KeyName filter
		/// <summary>
		/// "Lazy loading" for foreign keyed items
		/// </summary>
		/// <example>
		/// WTTelldata myUser= new WTTelldata();
		/// myUser.SetKeyValues(WTDataTable1.CurrentID);
		/// if (!myUser.Exists())
		/// {
		///		// the wanted item has not been found, and something must be done
		/// }
		/// // from now one, the myUser object may be used
		/// </example>
		public virtual bool Exists(bool fillDataIfExists = true)
		{
			try
			{
				if (fillDataIfExists)
				{
					FillData(false, false);
					return true;
				}
				else
				{
					return CheckIfExists();
				}
			}
			catch (WTDataBoundException e)
			{
				// Only a wrapped WTRecordNotFoundException means not found; FillData wraps it in
				// WTDataBoundException, so the inner exception is tested.
				if (e.InnerException is WTRecordNotFoundException)
				{
					return false;
				}
				else
				{
					throw e;
				}
			}
		}

		/// <summary>
		/// "Scalar check if key exist in table" 
		/// </summary>
		/// <example>
		///		SELECT 1 FROM table WHERE ID = 123
		/// </example>
		protected virtual Boolean CheckIfExists()
		{
			// The key value is passed as a parameter, so text keys compare as they stand. No row
			// gives null, mapped to DBNull, giving false.
			return (WTDP.ExecuteScalar(string.Format("SELECT 1 FROM {1} WHERE {0}=@KeyValue", KeyName, TableName), new[] { "@KeyValue" }, new object[] { GetKeyValue() }) ?? DBNull.Value) != DBNull.Value;
		}

		/// <summary>
		/// Supposes one and only order in each relation
		/// </summary>
		protected virtual string GetSelectAllQuery()
		{
			return string.Format("SELECT {0} FROM {1};", DBMeta.GetFieldsAsString("", false, false, false), TableName);
		}

		protected virtual void AssignValuesToSelectParameters()
		{
			AssignValueToCommandParameter(SelectCommand, KeyName);
		}

		protected virtual void AssignValuesToCommandParameters(DbCommand cmd)
		{
			// takes into account that CommandText may not have all properties assigned, i.e. 
			//		"SELECT WTODataWTTelldata.TellycallID AS CallID, WTDataWTTelldata.ID, WTDataWTTelldata.Descr, TellycallID FROM WTDataWTTelldata WHERE WTDataWTTelldata.ID=@ID"
			//-> Parameters Count = "0" (c_short -type parameter TellycallID is not assigned; is used in dependent datafroms with Parameters[TellycallID] equal to CallID)

			foreach (var prop in DBMeta.ORMProperties.Values)
			{
				try
				{
					DBField dbf = DBMeta.DBFields[prop.Name];
					// avoid assignments to fields that are not participated in current query; DBField.Name == PropertyInfo.Name;
					string parName = WTDataBoundMetaDescriptor.FieldNameToParamName(DBMetaConfigReader.UnwrapFName(dbf.DBFieldName));
					// Properties without a matching parameter are skipped, so a command may bind
					// only a subset of fields.
					if (cmd.Parameters.Contains(parName))
					{
						object val = prop.GetValue(this, null);
						// Null, an empty byte array, and an empty string on a field whose default
						// is null are all written as DBNull; an empty string with a "" default is
						// kept as "".
						cmd.Parameters[parName].Value =
							val == null ||
							((val is byte[]) && (val as byte[]).Length == 0) ||
							((val is string) && (dbf.DefaultValue == null) && string.IsNullOrEmpty(val as string)) ? DBNull.Value : dbf.ToDBValue(val);
					}
				}
				catch (Exception e)
				{
					throw new WTDataBoundException(
						string.Format("An error has occured when assigning values to command parameters for entity {0}, relevant property name=\"{1}\", command=\"{2}\""
						, GetType().Name, prop.Name, cmd.CommandText), e);
				}
			}
		}

		/// <summary>No Index property in C#</summary>
		protected void AssignValueToCommandParameter(DbCommand cmd, string fieldName, object value = null)
		{
			string fn = DBMetaConfigReader.UnwrapFName(fieldName);
			string parName = WTDataBoundMetaDescriptor.FieldNameToParamName(fn);
			if (cmd.Parameters.Contains(parName))
			{
				// A null value argument means the current property value is used, so null itself
				// cannot be forced through this parameter.
				cmd.Parameters[parName].Value = value ?? GetFieldOrPropertyValueByName(fn);
			}
		}

		/// <summary>
		/// Overridable customizing the behavior; do NOT call the base.
		/// </summary>
		/// <param name="propertyName"></param>
		/// <returns></returns>
		public virtual string GetPropertyValueForEvaluation(string propertyName)
		{
			object value = Reflection.GetPropertyValue(this, propertyName);
			if (value != null)
			{
				if (value is bool)
					return (bool)value ? "-1" : "0";
				else
					return value.ToString();
			}
			return null; // helps in the exception handling
		}

		/// <summary>
		/// Uses the dynamic object code to retrieve a field or a property (if exists)
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public object GetFieldOrPropertyValueByName(string name)
		{
			return GalviDex.Base.Reflection.GetFieldOrPropertyValueByName(this, name);
		}

		/// <summary>
		/// Uses dynamic object code to assign a field or a property (if exists)
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public void SetFieldOrPropertyValueByName(string name, object value)
		{
			GalviDex.Base.Reflection.SetFieldOrPropertyValueByName(this, name, value);
		}

		// can not make this method static (no 'this' there)
		protected virtual void AssignValuesToUpdateParameters()
		{
			AssignValuesToCommandParameters(UpdateCommand);
			AssignValueToCommandParameter(UpdateCommand, KeyName);
		}

		/// <summary> 
		/// Updates only one item in table specified; other approach is to update all related items (usually) using table joins (MS Access/MySQL) or subqueries (MS SQL)
		/// </summary>
		/// <returns>The number of updated records; should be 1</returns>
		public virtual int DBUpdate()
		{
			int res = 0;
			try
			{
				AssignValuesToUpdateParameters();
				res = WTDP.ExecuteNonQuery(UpdateCommand);
			}
			catch (Exception e)
			{
				throw new WTDataBoundException(
					string.Format("DBUpdate() failed for {0}\n\tInner exception:\n\t{1}",
						Diag.DbCommand2String(UpdateCommand), e.Message
					), e);
			}
			// A successful update clears Changed; when no row matched, the object stays changed,
			// and DBUpdateOrInsert then inserts.
			Changed &= (res==0);
			return res;
		}

		/// <summary>
		/// Tries to update the entry first; if no record has been updated, the entry is inserted
		/// </summary>
		/// <returns>The number of updated or inserted records</returns>
		public virtual int DBUpdateOrInsert()
		{
			int res = DBUpdate();
			// Zero updated rows means the record is absent, so an insert follows.
			if (res > 0) 
				return res;
			return DBInsert();
		}

		protected virtual void AssignValuesToDeleteParameters()
		{
			AssignValueToCommandParameter(DeleteCommand, KeyName);
		}

		public virtual int DBDelete()
		{
			AssignValuesToDeleteParameters();

			// Dependent rows marked DeleteChild are removed first, so foreign keys do not block
			// the parent delete. Their key is passed as a parameter.
			DBMeta.ChildRelations.Where(cr => cr.DeleteChild)
				.ToList().ForEach(cr =>
				{
					WTDP.ExecuteNonQuery($"DELETE FROM {cr.TableName} WHERE {cr.ForeignKeyName} = @KeyValue", new[] { "@KeyValue" }, new object[] { GetKeyValue() });
				});

			// Parameters were assigned before child deletion, and GetKeyValue does not change in
			// between.
			return WTDP.ExecuteNonQuery(DeleteCommand);
		}

		/// <summary>
		/// Clears a non-empty table 
		/// </summary>
		public virtual void DBDeleteAll()
		{
			DbCommand deleteAllCommand = WTDP.GetCommand("DELETE FROM " + TableName + ";");
			deleteAllCommand.ExecuteNonQuery();
		}

		// no abstracts in static methods
		protected virtual void AssignValuesToInsertParameters()
		{
			AssignValuesToCommandParameters(InsertCommand);
			AssignValueToCommandParameter(InsertCommand, KeyName);	// assign a key value if available
		}

		/// <summary>
		/// This method is overridable to avoid usage of cumbersome reflection when key field is not an integer type. 
		/// Example, where one has string-type identity columns.
		/// </summary>
		/// <param name="value">new currentID</param>
		/// <remarks>
		/// Default usage of this method decreases performance by using the Reflection library, and is usually useful for bulk data insertions.
		/// </remarks>
		public virtual void SetKeyValues(object value)
		{
			SetFieldOrPropertyValueByName(KeyName, value);
		}

		/// <summary>
		/// This method is overridable to avoid usage of cumbersome reflection when key field is not an integer type. 
		/// Example, where one has string-type identity columns
		/// </summary>
		/// <returns>Pointer in the Table in use while retrieving original data</returns>
		public virtual object GetKeyValue()
		{
			return GetFieldOrPropertyValueByName(KeyName);
		}

		/// <summary>
		/// An overridable method to insert a new record dependently on the values from the dependent entity. The key field
		/// is ignored and not assigned the value. The child is responsible for resetting changed. State.
		/// </summary>
		/// <returns>The number of records have been inserted - it should be 1</returns>
		public virtual int DBInsert()
		{
			AssignValuesToInsertParameters();
			int res;
			try
			{
				// reset state
				res = WTDP.ExecuteNonQuery(WTDP.WrapInsertCommand(InsertCommand));
				// Changed stays true only when a row was inserted, which is the opposite of
				// DBUpdate; subclasses are expected to reset it.
				Changed = res > 0; 
			}
			catch (Exception e)
			{
				throw new WTDataBoundException(string.Format("DBInsert() failed for {0}\n\tInner exception:\n\t{1}"
					, Diag.DbCommand2String(InsertCommand), e.Message), e);
			}
			return res;
		}

		public virtual void PrepareThisForCopy()
		{
			ClearContent(true);
		}

		/// <summary>
		/// Global key, not dependent on relations; suitable only for tables that may have a single entry or have an explicit subclassed implementation
		/// </summary>
		protected virtual string GetLastKeyCommandText()
		{
			// Max over the whole table, so on a table shared between callers the result may
			// already be another caller's key.
			return "SELECT Max(" + KeyName + ") AS LastKey FROM " + TableName + ";";
		}

		/// <summary>
		/// returns the query text that selects a random key value of the table
		/// </summary>
		public static string GetRandomKeyCommandText(WTDataProvider wtdp, string tableName, string keyName)
		{
			return wtdp.GetQuery.S_RandomKeyValue(tableName, keyName);
		}

		/// <summary>
		/// returns a random key value if at least one entry is available in the table
		/// </summary>
		public int GetRandomKey(bool raiseExceptionIfNotFound = true)
		{
			return GetKey(
				GetRandomKeyCommandText(WTDP, TableName, KeyName),
				raiseExceptionIfNotFound
			);
		}

		/// <summary>
		/// general workhorse; raiseExceptionIfNotFound makes sense in searching for [unique] value not null subjects only
		/// </summary>
		/// <param name="wtdp"></param>
		/// <param name="cmdText"></param>
		/// <param name="raiseExceptionIfNotFound"></param>
		/// <param name="conn"></param>
		/// <param name="trans"></param>
		/// <param name="commitTransaction"></param>
		/// <returns></returns>
		public static int GetKey(WTDataProvider wtdp,
			string cmdText = null,
			bool raiseExceptionIfNotFound = true,
			DbConnection conn = null,
			DbTransaction trans = null,
			bool commitTransaction = false
		){
			object key = wtdp.ExecuteScalar(wtdp.GetCommand(cmdText), conn, trans, commitTransaction);

			// Both null (no row) and DBNull (Max on an empty table) count as not found.
			if (key != null && key != DBNull.Value)
			{
				return Convert.ToInt32(key);
			}

			if (raiseExceptionIfNotFound)
			{
				throw new WTRecordNotFoundException(string.Format("No records found when trying to find value for identity column using query '{0}'", cmdText)); // hook put here, no other possibility to raise an Exception
			}

			// Zero is returned as not found, so a real key of zero cannot be told apart.
			return 0; // nothing found, and exception is not raised

		}
		/// <summary>
		/// if cmdText is null, the last Identity value of the table object will be retrieved. 
		/// General workhorse for bulk insert operations may be used as an override in the body of other general GetKey overloads with more parameters.
		/// </summary>
		/// <returns>The integer result of the query</returns>
		public int GetKey(string cmdText = null,
			bool raiseExceptionIfNotFound = true,
			DbConnection conn = null,
			DbTransaction trans = null,
			bool commitTransaction = false
		)
		{
			return GetKey(WTDP, cmdText ?? GetLastKeyCommandText(), raiseExceptionIfNotFound, conn, trans, commitTransaction);
		}

		/// <summary>
		/// useful for db-identity type columns; it actually looksup Max(IDColumnName) in the referenced table; does not resets the IDfield  property!
		/// </summary>
		public int GetLastKey(bool raiseExceptionIfNotFound = true,
			DbConnection conn = null,
			DbTransaction trans = null,
			bool commitTransaction = false
		)
		{
			return GetKey(null, raiseExceptionIfNotFound, conn, trans, commitTransaction);
		}


		/// <summary>
		/// Checks whether the table has records with a BLOB longer than the size limit
		/// </summary>
		/// <param name="BLOBName"></param>
		/// <param name="filter"></param>
		/// <returns>True if no record exceeds the limit</returns>
		public virtual bool IsBLOBSizeAcceptable(string BLOBName,
														string filter
														)
		{
			IHasBLOBMember blobMember = (IHasBLOBMember)this;

			// 256000 is the byte limit passed on; rows whose BLOB exceeds it are returned.
			using (WTDataSet wtds = WTDataSet.BLOBLenDataSet(WTDP
					, TableName
					, BLOBName
					, blobMember.BLOBDescriptionName1
					, blobMember.BLOBDescriptionName2
					, 256000
					, filter
			))
			{
				if (!wtds.IsEmpty())
				{
					if (blobMember.DisplayingOfAllBLOBEntriesRequested())
					{
						foreach (DataRow drow in wtds.GetRows())
						{
							// Listing stops as soon as the user declines to see more records.
							if (!blobMember.DisplayOneBLOBEntry(drow))
								break;
						}
					}
					// False whenever an oversized row exists, whether or not the user looked at
					// the list.
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		public virtual bool DisplayingOfAllBLOBEntriesRequested()
		{
			WTLanguage wtl = WTLanguage.GetInstance("WTT", false);
			return (WTForms.ShowResultMessageBox(
					TableName + "\n\n" + wtl.GetMsgSafe(90, "There may be problems with the size of pictures in the database.\r\n\r\nList those pictures?"),
					null														// don't need calling from defaulf button
				) == DialogResult.OK);
		}

		/// <summary>
		/// Displays names of the entries for which BLOB operations could not complete; referred to public property BLOBDescriptionName1, ..2
		/// </summary>
		/// <param name="drow"></param>
		/// <returns></returns>
		public virtual bool DisplayOneBLOBEntry(DataRow drow)
		{
			IHasBLOBMember blobMember = (IHasBLOBMember)this;
			WTLanguage wtl = WTLanguage.GetInstance("WTT", false);

			return (WTForms.ShowResultMessageBox(string.Format("{0}: {1}/{2}\n\n{3}"
				, TableName
				, WTDataProvider.GetFieldValue<string>(drow, blobMember.BLOBDescriptionName1)
				, WTDataProvider.GetFieldValue<string>(drow, blobMember.BLOBDescriptionName2)
				, wtl.GetMsgSafe(92, "Display more records?")

			),
				null // is not in form context
			) == DialogResult.OK);
		}

		public virtual string BLOBDescriptionName1
		{
			get
			{
				return "Name1";
			}
		}
		public virtual string BLOBDescriptionName2
		{
			get
			{
				return "Name2";
			}
		}

		/// <summary>
		/// Used in exceptions processing show impprtant properties of entitty class to the debug output.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format("{0}('{1}'/'{2}')",
				GetType().Name,
				TableName,
				KeyName
			);
		}
	}
	#endregion

	/// <summary>
	/// A variant of WTDataBound for table that has no autoincrement (identity) column. Use DBInsert to insert records.
	/// </summary>
	#region WTDataBoundWithNoAutoKey
	[DBMetaDescriptor(typeof(WTDataBoundWithNoAutoKeyMetaDescriptor))]
	public class WTDataBoundWithNoAutoKey : WTDataBound
	{
		protected WTDataBoundWithNoAutoKey(WTDataProvider wtdp = null)
			: base(wtdp) { }
	}

	#endregion

	/// <summary>
	/// A variant of WTDataBound for table that has a compound key.
	/// </summary>
	#region WTDataBoundWithCompoundKey
	[DBMetaDescriptor(typeof(WTDataBoundWithCompoundKeyMetaDescriptor))]
	public class WTDataBoundWithCompoundKey : WTDataBound
	{
		private WTDataBoundWithCompoundKeyMetaDescriptor dbMeta
		{
			get
			{
				return DBMeta as WTDataBoundWithCompoundKeyMetaDescriptor;
			}
		}

		protected WTDataBoundWithCompoundKey(WTDataProvider wtdp = null)
			: base(wtdp) { }

		public override object GetKeyValue()
		{
			// A compound key has no single value; child deletion, which compares GetKeyValue to a
			// single foreign key, gets null and so matches no row.
			return null;
		}

		protected override bool CheckIfExists()
		{
			// Every part of the compound key is bound to the select, as when loading.
			AssignValuesToSelectParameters();
			using (WTDataSet wtds = WTDP.OpenDataset(SelectCommand))
				return !wtds.IsEmpty();
		}

		protected override void AssignValuesToSelectParameters()
		{
			// Every part of the compound key is bound; the single KeyName is not used.
			foreach (string kn in dbMeta.KeyNames)
			AssignValueToCommandParameter(SelectCommand, kn);
		}

		protected override void AssignValuesToDeleteParameters()
		{
			foreach (string kn in dbMeta.KeyNames)
				AssignValueToCommandParameter(DeleteCommand, kn);
		}

		protected override void AssignValuesToInsertParameters()
		{
			// No separate key assignment: the key columns are bound like ordinary fields.
			AssignValuesToCommandParameters(InsertCommand);
		}

		protected override void AssignValuesToUpdateParameters()
		{
			AssignValuesToCommandParameters(UpdateCommand);
		}
	}

	#endregion

	#region WTDataBoundWithNumNoAutoKey

	public class WTDataBoundWithNumNoAutoKey : WTDataBoundWithNoAutoKey
	{
		protected WTDataBoundWithNumNoAutoKey() :	base() { }

		protected WTDataBoundWithNumNoAutoKey(WTDataProvider wtdp) : base(wtdp ?? WTDataProvider.GetDefaultInstance()) { }

		/// <summary>
		/// Inserts the record with the next numeric key within a transaction
		/// </summary>
		/// <returns>The number of inserted records</returns>
		public override int DBInsert()
		{
			var conn = WTDP.GetConnection(true, false);
			// Reading the max key and inserting share one transaction so the new key is computed
			// and used together.
			var trans = conn.BeginTransaction();
			try
			{
				// The next key is the current max plus one; an empty table gives 0, so the first
				// key is 1.
				SetKeyValues(GetLastKey(false, conn, trans) + 1);	// to avoid ambiguous SELECT MAX if two threads are running for the same name
				AssignValuesToInsertParameters();
				// The last argument commits the transaction once the insert succeeds.
				return WTDP.ExecuteNonQuery(InsertCommand, conn, trans, true);
			}
			catch (Exception)
			{
				try
				{
					trans.Rollback();
				}
				catch (System.InvalidOperationException)
				{
					// the transaction may not be rolled back any more
				}
				throw;
			}
			finally
			{
				// The connection is released on success and failure alike.
				WTDP.ReleaseConnection(conn);
			}
		}
	}

	#endregion

	/// <summary>
	/// A customized exception for usage with WTDataBound ORMs
	/// </summary>
	#region WTDataBoundException

	public class WTDataBoundException : Exception
	{
		public WTDataBoundException() : base("WTDataBound processing error.") { }
		public WTDataBoundException(string msg) : base(msg) { }
		public WTDataBoundException(string msg, Exception innerException) : base(msg, innerException) { }
	}
	#endregion

	#region Diag - Tracing and Debugging Tools
	/// <summary>
	/// A support class containing functions that assist in debugging and tracing.
	/// </summary>
	public static class Diag
	{
		public static string QueryParametersValuesAsString(DbCommand cmd)
		{
			string res = "";
			foreach (DbParameter p in cmd.Parameters)
			{
				res += DbParameterAsString(p) + ", ";
			}
			// With no parameters the result is empty; otherwise the trailing ", " is cut off.
			if (res.Length == 0)
			{
				return res;
			}
			else
			{
				return res.Substring(0, res.Length - 2);
			}
		}

		private static string DbParameterAsString(DbParameter p)
		{
			if (p.Value == null || p.Value == DBNull.Value)
			{
				return "null";
			}
			else if (p.Value is string)
			{
				return string.Format("'{0}'", p.Value);
			}
			else
			{
				return p.Value.ToString();
			}
		}

		public static string DbCommand2String(DbCommand cmd)
		{
			return string.Format("Query \"{0}\"\n\tparametrized with\n\t\"{1}\"",
				 cmd.CommandText, QueryParametersValuesAsString(cmd));
		}
	}// class Diag

	#endregion

	public class WTDataBoundEventArgs : EventArgs
	{
		public WTDataBound WTDB { get; set; }

		public WTDataBoundEventArgs(WTDataBound wtdb)
		{
			WTDB = wtdb;
		}
	}

	// ===================================================================================================================================

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class DBTable : Attribute
	{
		public string TableName;
		public string KeyName;
		public DBTable(string tableName = "", string keyName = "ID")
		{
			TableName = tableName;
			KeyName = keyName;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class ChildRelation : Attribute
	{
		public string TableName;
		public string ForeignKeyName;
		public bool DeleteChild;

		public ChildRelation(string tableName, string foreignKeyName, bool deleteChild = false)
		{
			TableName = tableName;
			ForeignKeyName = foreignKeyName;
			DeleteChild = deleteChild;
		}
	}

	/// <summary>
	/// A unified approach that defines single object properties of a database ORM object. May set the default values, Autoincrement (identity)-columns, 
	/// 
	/// and whether the field is copied by CopyFrom() based on the Copyable field value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public abstract class DBField : Attribute
	{
		public string DBFieldName;
		public bool Selectable;
		public object DefaultValue;
		public bool Autonumber;
		public bool Copyable;
		public bool ReadOnly;

		/// <summary>
		///   Defines the default behavior
		/// </summary>
		protected DBField(string fieldName = "", object defaultValue = null)
		{
			DBFieldName = fieldName;
			DefaultValue= defaultValue;
			Selectable = true;
			Autonumber = false;
			Copyable = true;
			ReadOnly = false;
		}

		/// <returns>An object that is a CLR-type for a property of an ORM class</returns>
		public virtual object FromDBValue(object value)
		{
			return value;
		}

		/// <returns>An object that is a SQL-executable (by WTDP.ExecuteXXO methods) command</returns>
		public virtual object ToDBValue(object value)
		{
			return value;
		}

	}

	/// <summary>
	/// ORM-objects of a string type for the database field. Sets default = ""
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DBFieldString : DBField
	{
		public DBFieldString() : base() { DefaultValue = ""; }
		public DBFieldString(string fieldName) : base(fieldName) {	DefaultValue = ""; }
	}

	/// <summary>
	/// ORM-objects of a short integer type
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DBFieldShort : DBField
	{
		public DBFieldShort() : base() { DefaultValue = (short)0; }
		public DBFieldShort(string fieldName) : base(fieldName) { DefaultValue = (short)0; }
	}

	/// <summary>
	/// ORM-objects of an int4 type (MS Access: Integer, MS SQL Server: INT), which could be maped into an int or long
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DBFieldInt : DBField
	{
		public DBFieldInt() : base() { DefaultValue = 0; }
		public DBFieldInt(string fieldName) : base(fieldName) { DefaultValue = 0; }
	}

	/// <summary>
	/// ORM-objects of an int8 type
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DBFieldLong : DBField
	{
		public DBFieldLong() : base() { DefaultValue = 0; }
		public DBFieldLong(string fieldName) : base(fieldName) { DefaultValue = 0; }
	}

	/// <summary>
	/// ORM-objects of a long integer type that may have null value assigned.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DBFieldNullableLong : DBField
	{
		public DBFieldNullableLong() : base() { DefaultValue = null; }
		public DBFieldNullableLong(string fieldName) : base(fieldName) { DefaultValue = null; }
	}

	/// <summary>
	/// ORM-objects of a short integer type that may have null value assigned.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DBFieldNullableShort : DBField
	{
		public DBFieldNullableShort() : base() { DefaultValue = null; }
		public DBFieldNullableShort(string fieldName) : base(fieldName) { DefaultValue = null; }
	}

	/// <summary>
	/// ORM-objects of a single precision floating point type
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DBFieldFloat : DBField
	{
		public DBFieldFloat() : base() { DefaultValue = 0.0f; }
		public DBFieldFloat(string fieldName) : base(fieldName) { DefaultValue = 0.0f; }
	}

	/// <summary>
	/// ORM-objects of a double precision floating point type
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DBFieldDouble : DBField
	{
		public DBFieldDouble() : base() { DefaultValue = 0.0; }
		public DBFieldDouble(string fieldName) : base(fieldName) { DefaultValue = 0.0; }
	}

	/// <summary>
	/// ORM-objects of a Yes/No type 
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DBFieldBool : DBField
	{
		public DBFieldBool() : base() { DefaultValue = false; }
		public DBFieldBool(string fieldName) : base(fieldName) { DefaultValue = false; }
	}


	/// <summary>
	/// ORM-objects of a DateTime type
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DBFieldDateTime : DBField
	{
		public DBFieldDateTime() : base() { DefaultValue = DateTime.Now; }
		public DBFieldDateTime(string fieldName) : base(fieldName) { DefaultValue = DateTime.Now; }
	}

	/// <summary>
	/// ORM-objects of a BLOB (MS SQL Server Image) type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DBFieldBLOB : DBField
	{
		public DBFieldBLOB() : base() { DefaultValue = new byte[0]; }
		public DBFieldBLOB(string fieldName) : base(fieldName) { DefaultValue = new byte[0]; }
	}

	/// <summary>
	/// ORM-objects of a TimeSpan type that is stored as a number of seconds
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class DBFieldTimeSpan : DBField
	{
		/// <summary>
		/// The default is a zero TimeSpan, which ClearContent sets into the property.
		/// </summary>
		public DBFieldTimeSpan() : base() { DefaultValue = TimeSpan.Zero; }
		public DBFieldTimeSpan(string fieldName) : base(fieldName) { DefaultValue = TimeSpan.Zero; }

		public override object FromDBValue(object value)
		{
			return GetFromDBValue(value);
		}

		public static TimeSpan GetFromDBValue(object value)
		{
			// Values are stored as seconds; 90 gives 1 minute 30 seconds, and null gives zero.
			return value == null ? TimeSpan.Zero : TimeSpan.FromSeconds(Convert.ToDouble(value));
		}

		public override object ToDBValue(object value)
		{
			// Null is written as 0 seconds; a TimeSpan of 1.5 minutes is written as 90.0.
			return ((TimeSpan)(value ?? TimeSpan.Zero)).TotalSeconds;	// otherwise original object Type may not be converted by the command
		}
	}


	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class DBMetaDescriptor : Attribute
	{
		public System.Type DBMetaType;
		public DBMetaDescriptor(System.Type dbMetaType)
		{
			DBMetaType = dbMetaType;
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class DBFieldMetaDefinitionBase
	{
		public string Name;
		public string ColumnName;
		public DbType Type;
		public int Length;
		public bool Required;

		public DBFieldMetaDefinitionBase(string name, string columnName = null, DbType type = System.Data.DbType.Int32, int length = 0, bool required = false)
		{
			Name = name;
			// Without a column name the definition name is used for the column.
			ColumnName = columnName ?? name;
			Type = type;
			Length = length;
			Required = required;
		}
	}

	public class DBFieldMetaDefinition : DBFieldMetaDefinitionBase
	{
		public object DefaultValue;

		public DBFieldMetaDefinition(string name, string columnName = null, DbType type = System.Data.DbType.Int32, int length = 0, object defaultValue = null, bool required = false)
			: base(name, columnName, type, length, required)
		{
			DefaultValue = defaultValue;
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class QueryParametersDefinition : DBFieldMetaDefinitionBase
	{
		public object Value;

		public QueryParametersDefinition(string name, string columnName = null, DbType type = System.Data.DbType.Int32, int length = 0, object value = null, bool required = false)
			: base(name, columnName, type, length, required)
		{
			Value = value;
		}
	}
}
