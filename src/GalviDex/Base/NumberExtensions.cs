using System.Globalization;

namespace GalviDex.Base
{
    public static class NumberExtensions
    {
        /// <summary>The number as SQL text: invariant culture, so the decimal point is a point.</summary>
        public static string ToStr(this float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
