using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// An entity keyed by a number, Nr. Its key column is named by DBTable's KeyName ("Nr" or,
    /// through a property of the entity's own, e.g. "ID").
    /// </summary>
    public abstract class WTEntity : WTDataBound
    {
        public long Nr { get; set; }

        public int NrAsInt
        {
            get { return (int)Nr; }
            set { Nr = value; }
        }

        protected WTEntity() : base(null) { }

        protected WTEntity(WTDataProvider wtdp = null) : base(wtdp) { }

        protected WTEntity(WTDataProvider wtdp, long activeNr) : base(wtdp)
        {
            Nr = activeNr;
        }

        /// <summary>
        /// After the insert of an autonumbered row, the key is read back into the entity.
        /// </summary>
        public override int DBInsert()
        {
            int res = base.DBInsert();
            if (res > 0 && !(DBMeta is WTDataBoundWithNoAutoKeyMetaDescriptor))
                SetKeyValues(GetLastKey());
            return res;
        }
    }
}
