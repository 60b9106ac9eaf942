using System;
using System.Globalization;

namespace DORRITIX.Software.SystemTools
{
    /// <summary>
    /// A number of bytes, written as text.
    /// </summary>
    public struct ByteVolume
    {
        private static readonly string[] units = { "B", "KB", "MB", "GB", "TB" };
        private readonly long bytes;

        /// <summary>
        /// Initializes a volume of the given number of bytes.
        /// </summary>
        public ByteVolume(long bytes)
        {
            this.bytes = bytes;
        }

        /// <summary>
        /// Writes the volume. In the format, "S" scales it to the largest unit (1024 based) that
        /// keeps it at 1 or more, with one decimal, and "$" appends the unit: new ByteVolume(1536)
        /// gives "1.5 KB" with "S$", "1536 B" with "$" and "1536" with "".
        /// </summary>
        public string ToString(string format)
        {
            format = format ?? string.Empty;
            double value = bytes;
            int unit = 0;
            if (format.IndexOf('S') >= 0)
                while (Math.Abs(value) >= 1024 && unit < units.Length - 1)
                {
                    value /= 1024;
                    unit++;
                }
            string text = value.ToString(unit == 0 ? "0" : "0.#", CultureInfo.InvariantCulture);
            return format.IndexOf('$') >= 0 ? text + " " + units[unit] : text;
        }
    }
}
