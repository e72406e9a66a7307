using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace GalviDex.Base
{
    public static class StringExtensions
    {
        public static string Reverse(string s)
        {
            var chars = s.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }

        /// <summary>
        /// Replaces every occurrence of oldValue, found with the given comparison.
        /// </summary>
        public static string Replace(this string s, string oldValue, string newValue, StringComparison comparison)
        {
            var sb = new StringBuilder();
            int start = 0, i;
            while ((i = s.IndexOf(oldValue, start, comparison)) >= 0)
            {
                sb.Append(s, start, i - start).Append(newValue);
                start = i + oldValue.Length;
            }
            return sb.Append(s, start, s.Length - start).ToString();
        }

        /// <summary>
        /// The index of the first character where the two strings differ; the shorter length when
        /// one starts with the other.
        /// </summary>
        public static int FindFirstDiff(string a, string b)
        {
            int i = 0;
            while (i < a.Length && i < b.Length && a[i] == b[i]) i++;
            return i;
        }

        /// <summary>
        /// Equal when only case and accents differ ("Tóols" equals "TOOLS").
        /// </summary>
        public static bool EqualsIgnoringDiacriticsAndCase(this string s, string other)
        {
            return CultureInfo.InvariantCulture.CompareInfo.Compare(s, other, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) == 0;
        }

        /// <summary>The first n characters (all of a shorter string).</summary>
        public static string Left(this string s, int n)
        {
            return s.Length <= n ? s : s.Substring(0, Math.Max(0, n));
        }

        /// <summary>The last n characters (all of a shorter string).</summary>
        public static string Right(this string s, int n)
        {
            return s.Length <= n ? s : s.Substring(s.Length - Math.Max(0, n));
        }
    }

    public static class ListExtensions
    {
        public static bool Contains(this IEnumerable<string> list, string value, StringComparison comparison)
        {
            return list.Any(s => string.Equals(s, value, comparison));
        }
    }
}
