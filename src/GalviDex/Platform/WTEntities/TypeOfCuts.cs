using System.Collections.Generic;
using System.Data;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{

    #region AvailableTypeOfCuts/TypeOfCut

    /// <summary>
    /// List of <see cref="TypeOfCut"/>, based on the data in "TypeOfCut" table. 
    /// </summary>
    public class TypeOfCuts : EntitiesList<TypeOfCut>
    {
        public TypeOfCuts(WTDataProvider wtdp) : base(wtdp)
        {
        }

        /// <summary>
        /// Gets the query.
        /// </summary>
        protected override string GetQuery()
        {
            // Selects all columns, with rows ordered by Nr.
            return "SELECT * FROM TypeOfCut ORDER BY Nr;";
        }
    }
    #endregion

    #region TypeOfCut

    /// <summary>
    /// The column holding the name is also called TypeOfCut, so the property is mapped to it
    /// through DBFieldName.
    /// </summary>
    [DBTable("TypeOfCut", "ID", KeyName = "Nr")]
    public class TypeOfCut : WTEntity
    {
        public TypeOfCut() : base(null) { }

        public TypeOfCut(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr)
        {
        }

        private string _Name;

        [DBFieldString(DBFieldName = "TypeOfCut")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public override string ToString()
        {
            return string.Format("TypeOfCut instance: Nr={0}, Name='{1}'", Nr, Name);
        }


        /// <summary>
        /// Loads the data from the source
        /// </summary>
        /// <param name="dr">The data row containing the values.</param>
        /// <remarks>
        /// DB loading / writing entity instance from external source (datarow)
        /// </remarks>
        public override void FillDataFromSource(DataRow dr)
        {
            // Only Name is read from the row here.
            Name = WTDataProvider.GetFieldValue<string>(dr, "TypeOfCut");
        }
    }
    #endregion
}
