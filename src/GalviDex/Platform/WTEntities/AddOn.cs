/*
 * Abstract base for add-on rows with database-mapped fields; each setter stores the value and
 * raises OnPropertyChanged with the property name, also when the value is unchanged.
 */
using System;

using GalviDex.Base;

namespace GalviDex.Platform.WTEntities {
  public abstract class AddOn : WTEntity {
    #region APartID
    int _APartId;
    [DBFieldInt]
    public int APartID {
      get { return _APartId; }
      set {
        _APartId = value;
        OnPropertyChanged("APartID");
      }
    }
    #endregion

    #region Pos
    Int16 _Pos;
    [DBFieldShort]
    public Int16 Pos {
      get { return _Pos; }
      set {
        _Pos = value;
        OnPropertyChanged("Pos");
      }
    }
    #endregion

    #region Nbr
    Int16 _Nbr;
    [DBFieldShort]
    public Int16 Nbr {
      get { return _Nbr; }
      set {
        _Nbr = value;
        OnPropertyChanged("Nbr");
      }
    }
    #endregion

    #region Rem
    string _Rem;
    [DBFieldString]
    public string Rem {
      get { return _Rem; }
      set {
        _Rem = value;
        OnPropertyChanged("Rem");
      }
    }
    #endregion

    #region How
    string _How;
    [DBFieldString]
    public string How {
      get { return _How; }
      set {
        _How = value;
        OnPropertyChanged("How");
      }
    }
    #endregion

    /// <summary>
    /// Passes the data provider and active number to WTEntity; both default to null and 0.
    /// </summary>
    protected AddOn(WTDataProvider _wtdp = null, Int64 activeNr = 0) : base(_wtdp, activeNr) { }
  }
}
