using System;
using System.Globalization;

namespace GalviDex.Base
{
    /// <summary>
    /// Converts stored values to the type of the member they go to; a nullable target takes its
    /// underlying type, null stays null.
    /// </summary>
    public static class Cvt
    {
        public static T ConvertValue<T>(object value)
        {
            return (T)ConvertTo(value, typeof(T));
        }

        public static object ConvertTo(object value, Type type)
        {
            if (value == null || value == DBNull.Value || type.IsInstanceOfType(value))
                return value == DBNull.Value ? null : value;
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }
    }
}
