/*
 * Persists a subclass's public properties in two places: a key-value store reached through
 * WTDataExchange under SettingRoot, which holds the live values, and a database table with one row
 * per setting. The constructor sorts the properties by reflection into bool, string and other
 * lists, and that list decides which value column, ValB, ValC or ValL, a setting uses. ReRead
 * clears the store and copies the table's rows into it; WriteToDB copies the store back, updating,
 * inserting or deleting each row. Subclasses supply the table name, the key column through Mode,
 * the store root and whether rows are filtered by AppUserId.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
namespace GalviDex.Base
{
    /// <summary>
    /// Only DoNotSave is read here, by the constructor, to leave a property out of every list, so
    /// that property is never read from or written to the table.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class SettingDetails : Attribute
    {
        public bool CreateIfAbsent;
        public bool DoNotSave;
        public SettingDetails(bool createIfAbsent = false, bool doNotSave = false)
        {
            CreateIfAbsent = createIfAbsent;
            DoNotSave = doNotSave;
        }

      
    }
    
    public abstract class WTSettings : INotifyPropertyChanged, ISettingsContainer
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// L holds every property that is neither string nor bool/bool?; ReRead reads those as int.
        /// </summary>
        protected readonly List<string> SettingListL, SettingListC, SettingListB;
        public WTSettings()
        {
            SettingListB = new List<string>();
            SettingListC = new List<string>();
            SettingListL = new List<string>();

            // GetType() is the runtime subclass, so its public properties, inherited ones
            // included, are enumerated.
            foreach (var prop in GetType().GetProperties())
            {
                var customAttributes = prop.GetCustomAttributes(typeof(SettingDetails), false);
                if (customAttributes.Length == 1 && (customAttributes[0] as SettingDetails).DoNotSave)
                    continue;

                if (prop.PropertyType == typeof(string))
                {
                    SettingListC.Add(prop.Name);
                }
                else if (prop.PropertyType == typeof(bool) || prop.PropertyType == typeof(bool?))
                {
                    SettingListB.Add(prop.Name);
                }
                else
                {
                    SettingListL.Add(prop.Name);
                }
            }

        }

        /// <summary>
        /// The member names are formatted into column names, e.g. B gives ValB.
        /// </summary>
        protected enum STypeChar { C,B,L}

        /// <summary>
        /// Uses the same classification as the constructor, but with an exact-case property lookup.
        /// </summary>
        protected STypeChar GetTypeChar(string propertyName)
        {
            var prop = GetType().GetProperty(propertyName);
            if (prop.PropertyType == typeof(string))
            {
                return STypeChar.C;
            }
            else if (prop.PropertyType == typeof(bool) || prop.PropertyType == typeof(bool?))
            {
                return STypeChar.B;
            }
            else
            {
                return STypeChar.L;
            }
        }

        /// <summary>
        /// Reads without casting; only WTItemNotFoundException counts as absent, and other errors
        /// propagate.
        /// </summary>
        public bool SettingExists(string settingName)
        {
            try
            {
                GetSetting(settingName, false);
                return true;
            }
            catch(WTItemNotFoundException)
            {
                return false;
            }
        }

        protected virtual object GetSetting(string SettingName, bool castResult = true)
        {
            object result = WTDataExchange.GetRegistry(SettingRoot, SettingName);
            // A null from the store means the setting is absent.
            if (result == null)
                throw new WTItemNotFoundException(string.Format("Setting value is not found: {0}", SettingName));

            if (castResult)
                return CastSettingValue(SettingName, result);

            return result;

        }
        protected object CastSettingValue(string settingName, object settingValue)
        {
            // Public instance properties, inherited ones too, as in the constructor.
            var prop = GetType().GetProperty(settingName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
            var propertyType = prop.PropertyType;
            try
            {
                // Nullable properties convert to their underlying type, e.g. a stored "42" for an
                // int? property gives 42.
                return Convert.ChangeType(settingValue, Nullable.GetUnderlyingType(propertyType) ?? propertyType);
            }
            catch (Exception)
            {
                // A failed conversion returns the string form; GetSetting<T> with a non-string T
                // then hits InvalidCastException.
                return settingValue.ToString();
            }
        }

        /// <summary>
        /// When called from a property setter, CallerMemberName supplies the property name. A null
        /// value removes the entry, and PropertyChanged fires either way.
        /// </summary>
        public virtual void SetSetting([CallerMemberName]string SettingName = null, object Value = null)
        {
            if (Value == null)
                WTDataExchange.RemoveRegistryValue(SettingRoot, SettingName);
            else
                WTDataExchange.SetRegistry(SettingRoot, SettingName, Value);

            OnPropertyChanged(SettingName);
        }

        /// <summary>
        /// A missing setting yields defaultValue; T must match the property type, because the value
        /// has already been converted to that type.
        /// </summary>
        public T GetSetting<T>([CallerMemberName]string settingName = null, T defaultValue = default(T))
        {
            try
            {
                return (T)GetSetting(settingName);
            }
            catch (WTItemNotFoundException)
            {
                return defaultValue;
            }
            catch (InvalidCastException ice)
            {
                throw new WTWrongArgumentsException(string.Format("Invalid cast error when getting {0}.{1}", this.GetType().Name, settingName), ice);
            }
        }

        /// <summary>
        /// Without UserDependent, every row of the table is deleted.
        /// </summary>
        public void DBRemoveAll(WTDataProvider wtdp, int AppUserId)
        {
            string optionalUserDepFilter = UserDependent ? string.Format(" WHERE AppUserId = {0}", AppUserId) : string.Empty;
            wtdp.ExecuteNonQuery(string.Format("DELETE FROM {0}", TableName) + optionalUserDepFilter, null, null, false);
        }
        /// <summary>
        /// Aliases the value column with the setting name so GetFieldValue can read it by that
        /// name; the key column is the Mode name. E.g. Mode Setting, table T, name Foo and type B
        /// give SELECT [ValB] AS Foo FROM [T] WHERE Setting = 'Foo'.
        /// </summary>
        protected virtual string GetSelectQuery(string FieldName, STypeChar SettingType)
        {
            return string.Format("SELECT [Val{0}] AS {1} FROM [{2}] WHERE {3} = '{4}'", SettingType, FieldName, TableName, Mode, FieldName);
        }
        public virtual void ReRead(WTDataProvider wtdp, int AppUserId)
        {
            // Flushing first means a setting with no row ends up removed instead of keeping a
            // stale value; each setting then raises PropertyChanged twice.
            Flush();
            // Appended after the WHERE clause, hence the leading AND.
            string optionalUserDepFilter = UserDependent ? string.Format(" AND AppUserId = {0}", AppUserId) : string.Empty;
            foreach (var settingName in SettingListB)
            {
                using (var ds = wtdp.OpenDataset(GetSelectQuery(settingName, STypeChar.B) + optionalUserDepFilter))
                {
                    if (!ds.IsEmpty())
                        SetSetting(settingName, ds.GetFieldValue<bool>(settingName));
                    else
                        SetSetting(settingName, null);
                }
            }
            foreach (var settingName in SettingListC)
            {
                using (var ds = wtdp.OpenDataset(GetSelectQuery(settingName, STypeChar.C) + optionalUserDepFilter))
                {
                    if (!ds.IsEmpty())
                        SetSetting(settingName, ds.GetFieldValue<string>(settingName));
                    else
                        SetSetting(settingName, null);
                }
            }
            foreach (var settingName in SettingListL)
            {
                // Non-bool, non-string settings are read as int and converted to the property type
                // on later reads.
                using (var ds = wtdp.OpenDataset(GetSelectQuery(settingName, STypeChar.L) + optionalUserDepFilter))
                {
                    if (!ds.IsEmpty())
                        SetSetting(settingName, ds.GetFieldValue<int>(settingName));
                    else
                        SetSetting(settingName, null);
                }
            }
        }
        public virtual void WriteToDB(WTDataProvider wtdp, int AppUserId)
        {
            WriteSettingList(wtdp, AppUserId, SettingListB, STypeChar.B);
            WriteSettingList(wtdp, AppUserId, SettingListC, STypeChar.C);
            WriteSettingList(wtdp, AppUserId, SettingListL, STypeChar.L);
        }

        protected void WriteSettingList(WTDataProvider wtdp, int AppUserId, List<string> settingList, STypeChar settingType)
        {
            object settingValue = null;
            string optionalUserDepFilter = UserDependent ? string.Format(" AND AppUserId = {0}", AppUserId) : string.Empty;

            foreach (var settingName in settingList)
            {
                try
                {
                    // Any failure reading the value, not just absence, treats it as null, which
                    // deletes its row.
                    settingValue = GetSetting(settingName);
                }
                catch
                {
                    settingValue = null;
                }
                if (settingValue == null)
                {
                    // With UserDependent, the appended filter limits the delete to this user's
                    // row.
                    wtdp.ExecuteNonQuery(GetDeleteQuery(settingName) + optionalUserDepFilter);
                }
                else
                {
                    using (var ds = wtdp.OpenDataset(GetSelectQuery(settingName, settingType) + optionalUserDepFilter))
                        wtdp.ExecuteNonQuery(
                            GetUpdateOrInsertQuery(settingName, settingType, AppUserId, !ds.IsEmpty(), optionalUserDepFilter),
                            new[] {"@SettingVal"}, new object[] {settingValue});
                }
            }
        }

        /// <summary>
        /// The insert needs no filter because it writes AppUserId itself.
        /// </summary>
        protected string GetUpdateOrInsertQuery(string FieldName, STypeChar settingType, int AppUserId, bool dataExists, string uDepFilter)
        {
            if (!dataExists)
                return GetInsertQuery(FieldName, settingType, AppUserId);
            else
                return GetUpdateQuery(FieldName, settingType) + uDepFilter;
        }
        protected virtual string GetUpdateQuery(string FieldName, STypeChar settingType)
        {
            return string.Format("UPDATE {0} SET Val{1} = @SettingVal WHERE {2} = '{3}'", TableName, settingType, Mode, FieldName);
        }
        protected virtual string GetInsertQuery(string FieldName, STypeChar settingType, int AppUserId)
        {
            string optionalUserIdField = UserDependent ? "AppUserId, " : string.Empty;
            string optionalUserIdValue = UserDependent ? AppUserId + ", " : string.Empty;
            return string.Format("INSERT INTO {0} ({1}[{2}], Val{3}) VALUES({4}'{5}', @SettingVal)", TableName, optionalUserIdField, Mode, settingType, optionalUserIdValue, FieldName);
        }
        protected virtual string GetDeleteQuery(string FieldName)
        {
            return string.Format("DELETE FROM {0} WHERE {1} = '{2}'", TableName, Mode, FieldName);
        }
        protected abstract string TableName { get; }
        protected abstract bool UserDependent { get; }
        /// <summary>
        /// The enum member name is used as the key column name in every query.
        /// </summary>
        protected abstract eMode Mode { get; }
        protected enum eMode { Setting, Selection }
        /// <summary>
        /// Root under which WTDataExchange keeps this object's live values.
        /// </summary>
        protected abstract string SettingRoot { get; }
        /// <summary>
        /// Removes every listed setting from the store and raises PropertyChanged for each.
        /// </summary>
        protected void Flush()
        {
            foreach (var s in SettingListB)
                SetSetting(s);
            foreach (var s in SettingListC)
                SetSetting(s);
            foreach (var s in SettingListL)
                SetSetting(s);
        }
    }
}
