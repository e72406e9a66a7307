/*
 * Helpers for type-list membership, picking a string by a bool, and repeating a character.
 */
using System;
using System.Linq;

namespace GalviDex.Base
{
    public static class ObjectExtensions
    {
        public static bool IsOneOf(this Type type, params Type[] types)
        {
            return types.Contains(type);
        }

        public static string DebugStr(this bool value, string ifTrue, string ifFalse)
        {
            return value ? ifTrue : ifFalse;
        }

        public static string Repeat(this char c, int count)
        {
            // A negative count gives an empty string instead of an exception.
            return new string(c, Math.Max(0, count));
        }
    }
}
