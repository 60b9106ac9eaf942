using System;
using System.Globalization;

namespace AdminTool
{
    /// <summary>
    /// Sizes and durations as the live update dialog shows them.
    /// </summary>
    public class SizeFormatter
    {
        /// <summary>
        /// A byte count with the unit that fits: bytes below 1 KB, then KB, then MB, one decimal
        /// above bytes (1536 gives "1.5 KB" with the units "bytes", "KB", "MB").
        /// </summary>
        public static string FormatSize(long iBytes, string iBytesUnit, string iKilobytesUnit, string iMegabytesUnit)
        {
            if (iBytes < 1024)
            {
                return string.Format(CultureInfo.CurrentCulture, "{0} {1}", iBytes, iBytesUnit);
            }
            if (iBytes < 1024 * 1024)
            {
                return string.Format(CultureInfo.CurrentCulture, "{0:0.0} {1}", iBytes / 1024.0, iKilobytesUnit);
            }
            return string.Format(CultureInfo.CurrentCulture, "{0:0.0} {1}", iBytes / (1024.0 * 1024.0), iMegabytesUnit);
        }

        /// <summary>
        /// A duration in seconds as h:mm:ss (3725 gives "1:02:05"); a negative one counts as 0.
        /// </summary>
        public static string FormatDuration(int iSeconds)
        {
            TimeSpan lSpan = TimeSpan.FromSeconds(Math.Max(0, iSeconds));
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}:{2:00}", (int)lSpan.TotalHours, lSpan.Minutes, lSpan.Seconds);
        }
    }
}
