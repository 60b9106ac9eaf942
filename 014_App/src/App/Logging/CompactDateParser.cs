using System;

namespace App.Logging
{
    public class CompactDateParser
    {
        /// <summary>
        /// Parses a date written as yyyyMMddHHmmss; returns DateTime.MinValue when it cannot be read.
        /// </summary>
        private DateTime ParseDate(string iValue)
        {
            if (iValue != null && iValue.Length == 14)
            {
                try
                {
                    // Example: "20240131235959" gives 2024-01-31 23:59:59. Non-digits or
                    // out-of-range parts such as month 13 throw, and the catch turns that into
                    // MinValue.
                    return new DateTime(int.Parse(iValue.Substring(0, 4)), int.Parse(iValue.Substring(4, 2)), int.Parse(iValue.Substring(6, 2)), int.Parse(iValue.Substring(8, 2)), int.Parse(iValue.Substring(10, 2)), int.Parse(iValue.Substring(12, 2)));
                }
                catch
                {
                }
            }
            return DateTime.MinValue;
        }
    }
}
