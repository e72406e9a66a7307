/*
 * Maps price-definition rows, each holding a date, currency and description keyed by Nr. A select
 * looks up one row by Nr, and two methods copy catalog rows into the object. The Ext subclass is
 * bound to the Owner table and can create fresh instances for updates from a catalog.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Data.Common;

using GalviDex.Base;
using GalviDex.Platform;

namespace GalviDex.Platform.WTEntities
{
    [DBTable("OwnerPrices", "ID", KeyName = "Nr")]
    public class OwnersPricesDefinition : WTDataBound
    {
        [DBFieldInt]
        public int Nr { get; set; }
        [DBFieldDateTime]
        public DateTime PriceDate { get; set; }
        [DBFieldString(DBFieldName = "[Currency]")]
        public string Currency { get; set; }
        [DBFieldString]
        public string Description { get; set; }

        public OwnersPricesDefinition(WTDataProvider _wtdp = null, int _activeNr = 0)
            : base(_wtdp)
        {
            Nr = _activeNr;
        }

        protected override DbCommand SelectCommand
        {
            get
            {
                // Nr is passed as a command parameter rather than written into the query text.
                DbCommand cmd = WTDP.GetCommand(String.Format("SELECT * FROM {0} WHERE Nr=@Nr;", TableName));
                cmd.Parameters.Add(WTDP.GetDbParameter("@Nr", Nr));
                return cmd;
            }
        }

        public virtual void FillDataFromCatalog(DataRow dr)
        {
            Nr = WTDataProvider.GetFieldValue<int>(dr, "Nr");
            // FillDataFromCatalog also takes Nr from the row, while ReplaceDataFromCatalog leaves
            // Nr alone so an existing record keeps its key.
            ReplaceDataFromCatalog(dr);
        }

        public virtual void ReplaceDataFromCatalog(DataRow dr)
        {
            PriceDate = WTDataProvider.GetFieldValue<DateTime>(dr, "PriceDate");
            Currency = WTDataProvider.GetFieldValue<string>(dr, "Currency");
            Description = WTDataProvider.GetFieldValue<string>(dr, "Description");
        }

        public override string ToString()
        {
            return String.Format("{0}, PriceDate={1}, Currency='{2}', Description='{3}'", base.ToString(), PriceDate, Currency, Description);
        }
    }


    [DBTable("Owner", "ID", KeyName = "Nr")]
    public class OwnersPricesDefinitionExt : OwnersPricesDefinition, IUpdatableFromCat
    {
        public OwnersPricesDefinitionExt(WTDataProvider _wtdp = null, int _activeNr = 0)
            : base(_wtdp, _activeNr) { }

        public WTDataBound GetWTDataBoundInstance(WTDataProvider wtdp, int keyvalue)
        {
            // Creates an instance for the given key with the given provider; it is not filled from
            // the database here.
            return new OwnersPricesDefinitionExt(wtdp, keyvalue);
        }

    }
}
