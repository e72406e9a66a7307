/*
 * Extends the add-on row with read-only display values from its linked Part and that part's
 * picture. Both objects are loaded lazily, kept in fields and reloaded only when the linked ID
 * changes. ToolListAddOnList loads the rows of one tool list in Pos order.
 */
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities {
  public class ToolListAddOnExt : ToolListAddOn {
    #region lazy linked objects
    Part _part;
    PartPic _partPic;

    protected Part Part {
      get { //lazy evaluation of part
        // Reloads when none is cached or APartID has changed since the last load, so a reassigned
        // add-on shows the new part.
        if (_part == null || _part.ID != this.APartID) {
            _part = new Part(WTDP, APartID);
            _part.FillData();
        }
        return _part;
      }
    }
    protected PartPic PartPic {
      get { //lazy evaluation of part picture
        // A part without a picture ID clears the cached picture, so PicDetail returns null.
        if (this.Part.PartPicID == null)
          _partPic = null;
        else if (_partPic == null || _partPic.ID != Part.PartPicID) {
          _partPic = new PartPic(WTDP, Part.PartPicID.Value);
          _partPic.FillData();
        }
        return _partPic;
      }
    }
    #endregion
    #region UNr
    public int? UNr {
      // Reading any of these properties can trigger a database load through Part or PartPic.
      get { return Part?.UNr; }
    }
    #endregion
    #region Descript
    public string Descript {
      get { return (Part != null) ? Part.Descript : null; }
    }
    #endregion
    #region Design
    public string Design {
      get { return (Part != null) ? Part.Design : null; }
    }
    #endregion
    #region Detail
    public byte[] PicDetail {
      get { return (PartPic != null) ? PartPic.PicDetail : null; }
    }
    #endregion
  }


  public class ToolListAddOnList : ForeignEntitiesList<ToolListAddOnExt> {
    /// <summary>
    /// The toolListNr becomes the ParentId that filters the query.
    /// </summary>
    public ToolListAddOnList(WTDataProvider wtdp=null, int toolListNr=0) : base(wtdp, toolListNr) { }

    protected override string GetQuery() {
      // Builds "SELECT key, fields FROM table WHERE ToolListNr = parent ORDER BY Pos;".
      return string.Format(
        string.Format("SELECT {0}, {1} ", ItemKeyName, ItemDBMeta.GetFieldsAsString())
        + string.Format(
          "FROM {0} WHERE ToolListNr = {1} ORDER BY {2};"
          , ItemTableName, ParentId, "Pos"
        )
      );
    }
  }
}
