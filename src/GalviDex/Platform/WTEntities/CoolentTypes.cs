/*
 * Maps rows of the CoolentTypes table to CoolentType entities and lists them in key order.
 * CoolentType takes its Name from the CoolentType column in FillDataFromSource, and CoolentTypes
 * supplies the SELECT query for the list.
 */
using System.Data;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    [GalviDex.Base.DBTable("CoolentTypes", "ID", KeyName = "Nr")]
    public class CoolentType : WTEntity
    {
        private string _Name;
        [DBFieldString(DBFieldName = "CoolentType")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string CoolentName
        {
            get
            {
                // An empty name shows as "-", so "" gives "-". A null name is returned as null,
                // because only "" is compared.
                return _Name == "" ? "-" : _Name;
            }
        }

        public CoolentType()
            : base()
        { }
        public CoolentType(WTDataProvider _wtdp, long _activeNr)
            : base(_wtdp, _activeNr)
        { }

        public override string ToString()
        {
            return string.Format("CoolentType instance: Nr={0}, Name='{1}'", Nr, Name);
        }

        public override void FillDataFromSource(DataRow dr)
        {
            // The column read is "CoolentType", the same name the attribute on Name maps to, not
            // the property name.
            this.Name = WTDataProvider.GetFieldValue<string>(dr, "CoolentType");
        }
    }

    public class CoolentTypes : EntitiesList<CoolentType>
    {
        public CoolentTypes(WTDataProvider wtdp)
            : base(wtdp)
        { }

        protected override string GetQuery()
        {
            return "SELECT * FROM CoolentTypes ORDER BY Nr;";
        }
    }
}
