using System;
using System.Reflection;

namespace GalviDex.Base
{
    /// <summary>
    /// Reads and writes members by name, case-insensitively; a member hidden by "new" in a
    /// subclass resolves to the most derived one.
    /// </summary>
    public static class Reflection
    {
        private const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly;

        private static MemberInfo FindMember(object obj, string name)
        {
            for (var t = obj.GetType(); t != null; t = t.BaseType)
            {
                var p = t.GetProperty(name, Flags);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
                var f = t.GetField(name, Flags);
                if (f != null) return f;
            }
            throw new WTItemNotFoundException(string.Format("{0} has no field or property '{1}'", obj.GetType().Name, name));
        }

        public static object GetFieldOrPropertyValueByName(object obj, string name)
        {
            var m = FindMember(obj, name);
            return m is PropertyInfo ? ((PropertyInfo)m).GetValue(obj, null) : ((FieldInfo)m).GetValue(obj);
        }

        /// <summary>
        /// The value is converted to the member's type (e.g. an Int64 key into an int property).
        /// </summary>
        public static void SetFieldOrPropertyValueByName(object obj, string name, object value)
        {
            var m = FindMember(obj, name);
            var type = m is PropertyInfo ? ((PropertyInfo)m).PropertyType : ((FieldInfo)m).FieldType;
            value = Cvt.ConvertTo(value, type);
            if (m is PropertyInfo)
                ((PropertyInfo)m).SetValue(obj, value, null);
            else
                ((FieldInfo)m).SetValue(obj, value);
        }

        public static object GetPropertyValue(object obj, string name)
        {
            var m = FindMember(obj, name) as PropertyInfo;
            if (m == null)
                throw new WTItemNotFoundException(string.Format("{0} has no property '{1}'", obj.GetType().Name, name));
            return m.GetValue(obj, null);
        }
    }
}
