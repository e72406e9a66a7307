/*
 * Converts durations to and from text: ToDisplayString writes signed hours:minutes:seconds with
 * unbounded hours, and TryParse reads colon-separated numbers back as seconds; neither uses its
 * format argument.
 */
using System;
using System.Globalization;
using System.Linq;

namespace GalviDex.Base
{
    /// <summary>
    /// Text form of durations: format "s" is hours:minutes:seconds ("1:02:03"); hours may pass 24.
    /// </summary>
    public static class WTTimeSpanFormatter
    {
        public static string ToDisplayString(this TimeSpan ts, string format)
        {
            // Hours are the truncated TotalHours, so 25.5 hours shows as "25:30:00"; a negative
            // span gets one leading minus, e.g. -1:02:03.
            return string.Format("{0}{1}:{2:00}:{3:00}", ts < TimeSpan.Zero ? "-" : "", (int)Math.Abs(ts.TotalHours), Math.Abs(ts.Minutes), Math.Abs(ts.Seconds));
        }

        /// <summary>
        /// Reads "h:mm:ss", "m:ss" or a number of seconds.
        /// </summary>
        public static bool TryParse(string text, string format, out TimeSpan result)
        {
            result = TimeSpan.Zero;
            if (string.IsNullOrWhiteSpace(text))
                return false;
            double seconds = 0;
            foreach (var part in text.Trim().Split(':'))
            {
                double value;
                // Invariant culture, so fractions need '.'; an empty part, as in "1::3", fails.
                if (!double.TryParse(part, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    return false;
                // Each part shifts the total one base-60 place: "1:02:03" gives (1*60+2)*60+3 =
                // 3723 seconds.
                seconds = seconds * 60 + value;
            }
            result = TimeSpan.FromSeconds(seconds);
            return true;
        }
    }
}
