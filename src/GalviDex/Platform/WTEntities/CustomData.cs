/*
 * Maps one row of the CustomData table onto an AnyTypeData entity, with each property tagged by
 * the DB field attribute for its column type. The nullable numbers and the CNamespace and CName
 * strings default to null, so a row can leave any of them unset.
 */
#region Using Directives

using System;

using GalviDex.Base;

#endregion

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// The key column is ID, addressed under the key name Nr; the class itself declares no ID
    /// property.
    /// </summary>
    [DBTable ( "CustomData", "ID", KeyName = "Nr" )]
    public class CustomData : AnyTypeData
    {
        #region Public Properties

        [DBFieldString ( DefaultValue = null )]
        public String CNamespace { get; set; }

        [DBFieldString ( DefaultValue = null )]
        public String CName { get; set; }

        [DBFieldInt ( DefaultValue = null )]
        public Int32? Pos { get; set; }

        [DBFieldDateTime]
        public DateTime? ValD { get; set; }


        /// <summary>
        /// Unlike the properties above, GDate, GUser, MDate and MUser carry no null default, and
        /// both dates are non-nullable.
        /// </summary>
        [DBFieldDateTime]
        public DateTime GDate { get; set; }

        [DBFieldString]
        public String GUser { get; set; }

        [DBFieldDateTime]
        public DateTime MDate { get; set; }

        [DBFieldString]
        public String MUser { get; set; }


        [DBFieldInt ( DefaultValue = null )]
        public Int32? PartID { get; set; }

        [DBFieldInt ( DefaultValue = null )]
        public Int32? ToolNr { get; set; }

        [DBFieldInt ( DefaultValue = null )]
        public Int32? ToolListNr { get; set; }

        [DBFieldInt ( DefaultValue = null )]
        public Int32? CutDataNr { get; set; }
        [DBFieldInt(DefaultValue = null)]
        public Int32 ? NCFolderNr { get; set; }

        #endregion Public Properties
    }
}
