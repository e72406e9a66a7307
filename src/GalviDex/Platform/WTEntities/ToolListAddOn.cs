/*
 * Add-on row that belongs to one tool list through ToolListNr and is ordered there by Pos. Its
 * helpers shift the Pos of sibling rows or read the highest Pos with SQL through the default data
 * provider, not the entity's own provider.
 */
using System;
using GalviDex.Base;
using GalviDex.Base.UI;

namespace GalviDex.Platform.WTEntities {
  [DBTable("", "ID", TableName="ToolListAddOn", KeyName="Nr")]
  public class ToolListAddOn : AddOn, ITempSettingBound, ISettingBound {
    #region ToolListNr
    int _ToolListNr;
    [DBFieldInt]
    public int ToolListNr {
      get { return _ToolListNr; }
      set {
        _ToolListNr = value;
        OnPropertyChanged("ToolListNr");
      }
    }
    #endregion

    public ToolListAddOn() : base(null, 0L) { }

    public ToolListAddOn(WTDataProvider _wtdp = null, Int64 activeNr = 0) : base(_wtdp, activeNr) { }

    /// <summary>
    /// Fixed key under which the active add-on is stored in settings.
    /// </summary>
    public string SettingName() { return "ActiveToolListAddOn"; }

    public void IncrementPos(int startPos) {
      // Opens a slot: in a list with positions 1,2,3 and startPos 2, the rows become 1,3,4, so a
      // new row can then take Pos 2.
      string sqlCommandText = string.Format(@"UPDATE ToolListAddOn SET Pos=Pos+1 WHERE ToolListNr={0} AND Pos>={1};"
                                           , ToolListNr, startPos);

      WTDataProvider.GetDefaultInstance().ExecuteNonQuery(sqlCommandText);
    }

    public void DecrementPos() {
      // Closes the gap after this row: rows with Pos greater than this one move down, e.g. 1,2,3
      // with this row at 2 leaves 3 becoming 2; this row itself is not changed.
      string sqlCommandText = string.Format(@"UPDATE ToolListAddOn SET Pos=Pos-1 WHERE ToolListNr={0} AND Pos>{1};"
                                           , ToolListNr, Pos);

      WTDataProvider.GetDefaultInstance().ExecuteNonQuery(sqlCommandText);
    }

    /// <summary>
    /// With no rows the scalar is null and 0 is returned.
    /// </summary>
    public int GetMaxPos() {
      // HAVING limits the grouped result to this ToolListNr, so the maximum is taken over this
      // list's rows only.
      return Convert.ToInt32(WTDataProvider.GetDefaultInstance().
        ExecuteScalar(string.Format("SELECT Max(Pos) FROM ToolListAddOn GROUP BY ToolListNr HAVING ToolListNr={0}",
                                                 ToolListNr)) ?? 0);
    }
  }
}
