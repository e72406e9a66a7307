using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    public class EntitiesList<T> : WTDataBoundList<T> where T : WTEntity
    {
        public EntitiesList(WTDataProvider wtdp) : base(wtdp) { }
    }

    /// <summary>
    /// The entities belonging to one parent row (ParentId); GetQuery selects them.
    /// </summary>
    public class ForeignEntitiesList<T> : EntitiesList<T> where T : WTEntity
    {
        public int ParentId { get; set; }

        public ForeignEntitiesList(WTDataProvider wtdp, int parentId) : base(wtdp)
        {
            ParentId = parentId;
        }

        public void Load(int parentId)
        {
            ParentId = parentId;
            Load();
        }

        /// <summary>
        /// Inserts the item and adds it; gives its new key.
        /// </summary>
        public virtual long DBAdd(T item)
        {
            item.DBInsert();
            Add(item);
            return item.Nr;
        }

        public virtual void DBRemove(T item)
        {
            item.DBDelete();
            Remove(item);
        }

        public virtual void DBRemoveAll()
        {
            foreach (var item in this)
                item.DBDelete();
            Clear();
        }
    }
}
