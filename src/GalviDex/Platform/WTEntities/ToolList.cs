using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.ComponentModel;
using System.Data;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    [DBTable("ToolLists", "ID", KeyName = "Nr")]
    public class ToolList : ToolListBase, ITempSettingBound, ISettingBound
    {
        private string _Order, _Who, _NCP, _Rem, _FileName, _InfoLink, _RevisionTag, _TDate, _GSign;
        private DateTime? _GDate;
        private bool _IsJobToolList;

        /// <summary>
        /// Bracketed because Order is an SQL keyword.
        /// </summary>
        [DBFieldString(DBFieldName = "[Order]")]
        public string Order
        {
            get { return _Order; }
            set { if (value != _Order) { _Order = value; OnPropertyChanged("Order"); } }
        }

        [DBFieldString]
        public string Who
        {
            get { return _Who; }
            set { if (value != _Who) { _Who = value; OnPropertyChanged("Who"); } }
        }

        [DBFieldString]
        public string NCP
        {
            get { return _NCP; }
            set { if (value != _NCP) { _NCP = value; OnPropertyChanged("NCP"); } }
        }

        [DBFieldString]
        public string Rem
        {
            get { return _Rem; }
            set { if (value != _Rem) { _Rem = value; OnPropertyChanged("Rem"); } }
        }

        [DBFieldString]
        public string FileName
        {
            get { return _FileName; }
            set { if (value != _FileName) { _FileName = value; OnPropertyChanged("FileName"); } }
        }

        [DBFieldString]
        public string InfoLink
        {
            get { return _InfoLink; }
            set { if (value != _InfoLink) { _InfoLink = value; OnPropertyChanged("InfoLink"); } }
        }

        [DBFieldString(DefaultValue = " ")]
        public string RevisionTag
        {
            get { return _RevisionTag; }
            set { if (value != _RevisionTag) { _RevisionTag = value; OnPropertyChanged("RevisionTag"); } }
        }

        [DBFieldString]
        public string TDate
        {
            get { return _TDate; }
            set { if (value != _TDate) { _TDate = value; OnPropertyChanged("TDate"); } }
        }

        /// <summary>
        /// Creation signature
        /// </summary>
        [DBFieldString]
        public string GSign
        {
            get { return _GSign; }
            set { if (value != _GSign) { _GSign = value; OnPropertyChanged("GSign"); } }
        }

        /// <summary>
        /// Last modification signature
        /// </summary>
        [DBFieldString]
        public string MSign { get; set; }

        /// <summary>
        /// Creation datetime
        /// </summary>
        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? GDate
        {
            get { return _GDate; }
            set { if (value != _GDate) { _GDate = value; OnPropertyChanged("GDate"); } }
        }

        /// <summary>
        /// Last modification datetime
        /// </summary>
        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? MDate { get; set; }

        [DBFieldBool]
        public bool IsJobToolList
        {
            get { return _IsJobToolList; }
            set { if (value != _IsJobToolList) { _IsJobToolList = value; OnPropertyChanged("IsJobToolList"); } }
        }

        public ToolList() { }

        public ToolList(WTDataProvider wtdp, long activeNr) : base(wtdp, activeNr) { EntityName = "ToolList"; }

        /// <summary>
        /// Needs ZendaViaApplication.appUser to be set, or reading Name throws.
        /// </summary>
        public void UpdateModificationTimestamp()
        {
            MDate = DateTime.Now;
            MSign = ZendaViaApplication.appUser.Name;
        }

        public override int DBUpdate()
        {
            // Every save stamps MDate and MSign first, so it records the current user and time.
            UpdateModificationTimestamp();
            return base.DBUpdate();
        }

        public void UpdateCreationTimestamp(string gSign = null, DateTime? gDate = null)
        {
            // Explicit arguments win. Only null falls back to the current time and user.
            GDate = gDate ?? DateTime.Now;
            GSign = gSign ?? ZendaViaApplication.appUser.Name;
        }
		
        public override void PrepareThisForCopy()
        {
            // The base preparation runs first. The new stamps then replace the source's creation
            // and modification values on the copy.
            base.PrepareThisForCopy();

            UpdateModificationTimestamp();
            UpdateCreationTimestamp();
        }

        public void PrepareAsNew()
        {
            // Clears the content, gives the list fresh stamps and sets the file name to "Preset".
            ClearContent(false);
            UpdateModificationTimestamp();
            UpdateCreationTimestamp();
            FileName = "Preset";
        }

        public static List<int> GetToolNrList(int toolListNr)
        {
            return WTDataProvider.GetDefaultInstance().OpenDataTable(string.Format("SELECT ToolNr FROM ToolList WHERE ToolListNr={0}", toolListNr)).AsEnumerable().Select(dr => dr.Field<int>("ToolNr")).ToList();
        }

        public bool ContainsTool(int toolNr, out int firstAvailableTNr)
        {
            var toolTNumbers = WTDP.OpenDataTable(string.Format("SELECT ToolNr, T FROM ToolList WHERE ToolListNr = {0} ORDER BY T;", Nr)).AsEnumerable();
            var tNumbers = toolTNumbers.Select(dr => dr.Field<int>("T"));
            // Finds the first gap in the sorted T numbers, counting from 1. Example: T = 1,2,4
            // gives 3; 1,2,3 gives 4; no rows or a first T above 1 gives 1. A repeated T stops the
            // scan: 1,1,2 gives 2.
            firstAvailableTNr = tNumbers.TakeWhile((x, i) => x == ++i).LastOrDefault() + 1;
            return toolTNumbers.Any(dr => dr.Field<int>("ToolNr") == toolNr);
        }

        public int GetMaxPos()
        {
            // An empty list yields no row, so the null result becomes 0. Pos must come back as a
            // 16-bit value, or the cast throws.
            return (short?)WTDP.ExecuteScalar(string.Format("SELECT Max(Pos) FROM ToolList GROUP BY ToolListNr HAVING ToolListNr={0}", Nr)) ?? 0;
        }

        public void CopyToolListToolsFrom(int srcToolListNr)
        {
            // Appends the source rows with their T and Pos unchanged. Rows already in this list
            // are kept.
            WTDP.ExecuteNonQuery(string.Format("INSERT INTO ToolList (ToolListNr, ToolNr, T, D, H, S, [Time], Pos, [Size], Revolver, Rem, How, ToolQuantity, OperatingTime, Speed, Feed, D2, H2, D3, H3, Station, Orientation) SELECT {0} AS Expr1, ToolNr, T, D, H, S, [Time], Pos, [Size], Revolver, Rem, How, ToolQuantity, OperatingTime, Speed, Feed, D2, H2, D3, H3, Station, Orientation FROM ToolList WHERE (ToolListNr={1});", Nr, srcToolListNr));
        }

        public void CopyToolListAddOnsFrom(int srcToolListNr)
        {
            WTDP.ExecuteNonQuery(string.Format("INSERT INTO ToolListAddOn (ToolListNr, APartID, Pos, Nbr, Rem, How) SELECT {0} AS NewToolListNr, APartID, Pos, Nbr, Rem, How FROM ToolListAddOn WHERE (ToolListNr={1});", Nr, srcToolListNr));
        }

        public void IncrementPos(int startPos)
        {
            // Shifts every row at or after startPos up by one to open that position.
            WTDataProvider.GetDefaultInstance().ExecuteNonQuery(string.Format("UPDATE ToolList SET Pos=Pos+1  WHERE ToolListNr={0} AND Pos>={1};", Nr, startPos));
        }

        public void OrderPos(bool orderByPos = false)
        {
            // Renumbers Pos to 1..n in T order, or in Pos then T order. Example: Pos 3,5,9 become
            // 1,2,3. Rows that already hold their number are not updated.
            using (var tableToolList = WTDP.OpenDataTable(string.Format("SELECT Nr, Pos FROM ToolList WHERE ((ToolListNr={0})) ORDER BY {1}T", Nr, orderByPos ? "Pos, " : "")))
            {
                for (int i = 0; i < tableToolList.Rows.Count; i++)
                {
                    int newPos = i + 1;
                    if (newPos != tableToolList.Rows[i].Field<Int16>("Pos"))
                        WTDP.ExecuteNonQuery(string.Format("UPDATE ToolList SET Pos={0} WHERE Nr={1};", newPos, tableToolList.Rows[i]["Nr"]));
                }
            }
        }

        /// <summary>
        /// Checks if another toollist apart from the one indicated by Nr has the same ident as the current instance.
        /// </summary>
        public static int? GetNrByIdent(string ident, int? excludeNr = null)
        {
            // excludeNr lets a list that is being edited skip its own row when looking for a
            // duplicate ident.
            var sql = "SELECT TOP 1 Nr FROM ToolLists WHERE Ident=@ident"
                      + (excludeNr == null ? "" : string.Format(" AND Nr<>{0}", excludeNr));
            using (DataTable dt = WTApplication.WTDP.OpenDataTable(sql, new string[] { "@ident" }, new object[] { ident }))
                return dt.Rows.Count == 0 ? null : (int?)dt.Rows[0]["Nr"];
        }

        public static bool IdentExists(string ident, int? excludeNr = null)
        {
            return GetNrByIdent(ident, excludeNr) != null;
        }

        public string SettingName() { return "ActiveToolListNr"; }
    }
}
