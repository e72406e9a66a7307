using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GalviDex.Base
{
    /// <summary>
    /// A list of entities loaded by one query (GetQuery; by default every row of the item table).
    /// </summary>
    public class WTDataBoundList<T> : List<T> where T : WTDataBound
    {
        public WTDataProvider WTDP { get; set; }

        public WTDataBoundList(WTDataProvider wtdp)
        {
            WTDP = wtdp ?? WTDataProvider.GetDefaultInstance();
        }

        public WTDataBoundMetaDescriptor ItemDBMeta
        {
            get { return WTDataBound.GetDBMeta(typeof(T), WTDP); }
        }

        public string ItemKeyName
        {
            get { return ItemDBMeta.KeyName; }
        }

        public string ItemTableName
        {
            get { return ItemDBMeta.TableName; }
        }

        protected virtual string GetQuery()
        {
            return "SELECT * FROM " + ItemTableName + ";";
        }

        /// <summary>
        /// The values of the @-parameters of GetQuery, by name; none by default.
        /// </summary>
        protected virtual IDictionary<string, object> GetQueryParameters()
        {
            return null;
        }

        /// <summary>
        /// A new, empty item on the list's provider.
        /// </summary>
        public virtual T GetItemInstance()
        {
            var item = (T)Activator.CreateInstance(typeof(T), true);
            item.WTDP = WTDP;
            return item;
        }

        /// <summary>
        /// Replaces the content by the rows of GetQuery, then sorts by DefaultSort.
        /// </summary>
        public virtual void Load()
        {
            Clear();
            var parameters = GetQueryParameters();
            using (var wtds = parameters == null ? WTDP.OpenDataset(GetQuery())
                : WTDP.OpenDataset(GetQuery(), parameters.Keys.ToArray(), parameters.Values.ToArray()))
            {
                foreach (DataRow dr in wtds.GetRows())
                {
                    var item = GetItemInstance();
                    LoadDataRow(dr, item);
                    Add(item);
                }
            }
            DefaultSort();
        }

        /// <summary>
        /// Fills the entity from the row and sets its key from the key column, since an entity's
        /// FillDataFromSource may read other columns only. The loaded entity counts as unchanged.
        /// </summary>
        protected virtual void LoadDataRow(DataRow dr, WTDataBound entity)
        {
            entity.FillDataFromSource(dr);
            if (dr.Table.Columns.Contains(entity.KeyName) && dr[entity.KeyName] != DBNull.Value)
                entity.SetKeyValues(dr[entity.KeyName]);
            entity.Changed = false;
        }

        public virtual void DefaultSort()
        {
        }
    }
}
