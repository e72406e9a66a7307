/*
 * Stores one value in one of four nullable typed columns (string, int, double, bool) next to a
 * number Nr. Value picks the column from the requested type, and ToString lists only the columns
 * that are set.
 */
using System;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities {
  public abstract class AnyTypeData : WTDataBoundWithNumNoAutoKey {
    [DBFieldInt("Nr", Copyable = false)]
    public int Nr {
      get; set;
    }

    [DBFieldString(DefaultValue=null)]
    public string ValC {
      get; set;
    }
    private string ValCToString {
      get {
        // Yields nothing when ValC is null, so unset columns are left out of ToString.
        return (ValC == null) ? "" : string.Format(", ValC='{0}'", ValC);
      }
    }

    [DBFieldInt(DefaultValue=null)]
    public int? ValL {
      get; set;
    }
    private string ValLToString {
      get {
        return (ValL == null) ? "" : string.Format(", ValL={0}", ValL);
      }
    }

    [DBFieldFloat(DefaultValue=null)]
    public double? ValF {
      get; set;
    }
    private string ValFToString {
      get {
        return (ValF == null) ? "" : string.Format(", ValF={0}", ValF);
      }
    }

    [DBFieldBool(DefaultValue=null)]
    public bool? ValB {
      get; set;
    }
    private string ValBToString {
      get {
        return (ValB == null) ? "" : string.Format(", ValB={0}", ValB);
      }
    }

    public override string ToString() {
      // Nr=3 with only ValL=5 gives "<base>: Nr=3, ValL=5".
      return string.Format("{0}: Nr={1}{2}{3}{4}{5}",
                          base.ToString(), Nr, ValCToString, ValLToString, ValFToString, ValBToString);
    }

    public virtual bool HasValue {
      // Only ValF, ValL and ValC are checked; a set ValB alone leaves this false.
      get { return ValF != null || ValL != null || ValC != null; }
    }

    public T Value<T>() {
      var valTemp = GetValue(typeof(T));
      // A null column gives default(T), e.g. Value<int>() with ValL null returns 0; otherwise
      // Cvt.ConvertValue converts it.
      return (valTemp == null) ? default(T) : Cvt.ConvertValue<T>(valTemp);
    }

    public object Value(Type propertyType) {
      // Unlike the generic form, this passes a null column straight to Cvt.ConvertTo.
      return Cvt.ConvertTo(GetValue(propertyType), propertyType);
    }

    private object GetValue(Type propertyType) {
      // Nullable types are unwrapped first, so int? reads ValL just as int does.
      Type type = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
      // Decimal and float read ValF, and every integer type reads ValL; any other type, such as
      // DateTime, throws NotImplementedException.
      if (type.IsOneOf(typeof(char), typeof(string))) return ValC;
      else if (type == typeof(bool)) return ValB;
      else if (type.IsOneOf(typeof(decimal), typeof(double), typeof(float))) return ValF;
      else if (type.IsOneOf(typeof(byte), typeof(int), typeof(long), typeof(sbyte), typeof(short),
                            typeof(uint), typeof(ulong), typeof(ushort))
      ) return ValL;
      else throw new System.NotImplementedException(
        string.Format("The target type is not supported: {0}", propertyType.FullName)
      );
    }
  }
}
