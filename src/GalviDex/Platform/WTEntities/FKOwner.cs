/*
 * Gives owned records a composite integer key: ID = OwnerNr * OwnerNrFactor + Nr, where Nr counts
 * upward per owner from the lowest Int16 value. On insert, SetNewKeys takes OwnerNr from the
 * master owner setting, finds the next free Nr for that owner in the record's table, and derives
 * ID from both. For a fetched record it derives Nr back from ID. The owner entity loads lazily
 * from OwnerNr and supplies OName when a row lacks it. DBInsert and PrepareThisForCopy both
 * renumber the record and give it a default Name.
 */
using System;
using System.Data;

using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    [DBTable("", "ID", KeyName = "ID")]
    public class FKOwner : WTDataBoundWithNumNoAutoKey, IHasOwner
    {
        public const int OwnerNrFactor = 65536; //huge owner.Nr multiplier

        protected WTLanguage WTL;

        [DBFieldInt(Copyable = false)]
        public int Nr { get; set; }
        public int NrAsInt { get { return Nr; } set { Nr = value; } }     // explicitly IHasOwner.NrAsInt required for Source Platform ForeignKeys
        [DBFieldInt(Copyable = false)]
        public int ID { get; set; }
        [DBFieldInt(DefaultValue = (Int16)0)]
        public virtual Int16 OwnerNr { get; set; }

        private Owner _owner;
        public Owner owner 
        { 
            // Reloads the Owner only when OwnerNr differs from the cached one; without a data
            // provider it returns whatever is cached, which is null at first.
            get 
            {
                if (WTDP != null)
                {
                    if ((_owner == null) || (OwnerNr != _owner.Nr))
                    {
                        _owner = new Owner(WTDP, OwnerNr);
                        _owner.FillData(false);
                    }
                }
                return _owner;
            }
        }

        private string _OName;
        public string OName 
        {
            get { return _OName; }
            set 
            {
                _OName = value;
            }
        }

        public virtual string Name { get; set; }

        #region Constructors

        public FKOwner() { }

        public FKOwner(WTDataProvider wtdp) 
            : base(wtdp) 
        {
            // WTL is set only here, so GetNewName needs an instance built with a data provider.
            WTL = WTLanguage.GetInstance("WTT", false);
        }

        public FKOwner(WTDataProvider wtdp, int id)
            : this(wtdp)
        {
            ID = id;
        }

        #endregion

        public override void FillDataFromSource(DataRow dr)
        {
            ID = WTDataProvider.GetFieldValue<int>(dr, "ID");
            Nr = WTDataProvider.GetFieldValue<int>(dr, "Nr");
            OwnerNr = WTDataProvider.GetFieldValue<Int16>(dr, "OwnerNr");

            //OName maybe not part of the base record
            try
            {
                OName = WTDataProvider.GetFieldValue<string>(dr, "OName");
            }
            catch (ArgumentException)
            {
                // When the column is missing, the name comes from the owner loaded through
                // OwnerNr; with no data provider OName stays unchanged.
                if (owner != null)
                    OName = owner.OName;
            }
        }

        protected virtual int NewNameLangId { get { return 0; } }
        public virtual string GetNewName(Int64 newNr)
        {
            // The text is the language message NewNameLangId, with "New " plus the runtime type
            // name as the default, followed by a space and newNr.
            return String.Format("{0} {1}", WTL.GetMsgSafe(NewNameLangId, "New " + this.GetType().Name), newNr);
        }

        private void SetNewName()
        {
            // Only a null or empty Name is replaced, and it is numbered with ID, so this must run
            // after the keys are set.
            if ((Name == null) || (Name.Length == 0))
                Name = GetNewName(this.ID);
        }

        protected void SetKeyValue()
        {
            SetKeyValues(null);
        }

        public override void SetKeyValues(object value)
        {
            // The argument is ignored; the keys always come from the MasterOwnerNr user setting.
            SetNewKeys(GalviDex.Base.AppUserSettings.GetInstance().MasterOwnerNr);
        }


        /// <summary>
        /// sets Nr and OwnerNr, fills ID and takes over the owner's name
        /// </summary>
        public virtual void SetNewKeys(Int16? masterOwnerNr)
        {
            SetNewKeys(this, masterOwnerNr);
            // OName is refreshed from the owner of the new OwnerNr.
            OName = owner.OName;
        }



        /// <summary>
        /// sets Nr and OwnerNr for specified IHasOwner with logics in master's part (max records per owner check)
        /// </summary>
        public static void SetNewKeys(IHasOwner owned, Int16? masterOwnerNr)
        {
            // With no master owner, the record goes to owner 1.
            owned.OwnerNr = masterOwnerNr ?? 1;

            if (owned.ID == 0)      // (Insert)
            {
                if (owned.NrAsInt == 0)      // (from constructor, Nr not set; need to enumerate)
                {
                    using (WTDataSet data = owned.WTDP.OpenDataset(String.Format("SELECT MAX(Nr) AS maxNr FROM {0} " +
                                                                                  "WHERE (OwnerNr={1});",
                                                                                  owned.TableName, owned.OwnerNr)))
                    {
                        // The first Nr for an owner is -32768, the lowest Int16 value, so
                        // numbering uses the full Int16 range upward. With no row of the owner,
                        // MAX gives one row holding Null.
                        if (data.IsEmpty() || data.GetFieldValue("maxNr") == DBNull.Value)
                            owned.NrAsInt = Int16.MinValue;
                        else
                        {
                            int max = data.GetFieldValue<int>("maxNr");
                            // Example: a max of 100 gives Nr 101. Once the owner's numbers reach
                            // Int16.MaxValue, the insert fails instead of leaving the Int16 range.
                            if (max == Int16.MaxValue)
                                throw new ArgumentOutOfRangeException("Nr", Int16.MaxValue, String.Format("Number of parts for requested owner({0}) reached its limit", masterOwnerNr));
                            owned.NrAsInt = (max + 1);
                        }
                    }
                }
                    
                // Example: OwnerNr 2 and Nr -32768 give ID 2 * 65536 - 32768 = 98304.
                owned.ID = GetID(owned);

            }
            else                    // (Fetched)
            {
                // A fetched record keeps its ID and recovers Nr from it using the current OwnerNr:
                // 98304 - 2 * 65536 = -32768.
                owned.NrAsInt = GetNr(owned);
            }
        }

        public static bool AreOwnerKeysConsistent(IHasOwner owned)
        {
            // A zero ID counts as inconsistent, so a new record always gets keys assigned in
            // DBInsert.
            return (owned.ID != 0) && (owned.ID == owned.OwnerNr * OwnerNrFactor + owned.NrAsInt);
        }

        public static int GetOwnerNrByID(IHasOwner owned)
        {
            // Subtracting Nr first makes the division exact for consistent keys: (98304 + 32768) /
            // 65536 = 2.
            return (owned.ID - owned.NrAsInt) / OwnerNrFactor;
        }

        public static int GetNr(IHasOwner owned)
        {
            return (owned.ID - owned.OwnerNr * OwnerNrFactor);
        }

        public static int GetID(IHasOwner owned)
        {
            return (owned.OwnerNr * OwnerNrFactor + owned.NrAsInt);
        }

        private bool AreKeysConsistent
        {
            get { return AreOwnerKeysConsistent(this); }
        }

        public int GetOwnerNr()
        {
            return GetOwnerNrByID(this);
        }

        #region Master methods

        public override int DBInsert()
        {
            // Keys are assigned only when ID does not already match OwnerNr and Nr, so a record
            // with consistent keys is inserted with them unchanged.
            if (!AreKeysConsistent)
                SetKeyValue();
            SetNewName();
            return base.DBInsert();
        }

        #endregion


        public override void PrepareThisForCopy()
        {
            base.PrepareThisForCopy();
            // After the base preparation, the copy gets keys for the current master owner, and a
            // default name if its Name is empty.
            SetNewKeys(GalviDex.Base.AppUserSettings.GetInstance().MasterOwnerNr);
            SetNewName();
        }

        public override string ToString()
        {
            return String.Format("{0} instance: ID={1}, Nr={2}, OwnerNr={3}", GetType().Name, ID, Nr, OwnerNr);
        }
    }
}
