namespace Connections
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A vCalendar 1.0 recurrence rule (RRULE), e.g. "D2 #10" every 2 days ten times, "W1 MO WE
    /// 20241231T000000Z" weekly on Monday and Wednesday until a date, "MD1 15 #0" the 15th of
    /// every month, "MP1 2+ TU #0" the second Tuesday, "YM1 1 6 #0" January and June.
    /// </summary>
    public class RecurrenceRule
    {
        private static readonly string[] Days = { "MO", "TU", "WE", "TH", "FR", "SA", "SU" };

        private readonly int frequency;
        private readonly int interval = 1;
        private readonly int weekDays;
        private readonly int months;
        private readonly int dayOfMonth;
        private readonly int weekOfMonth;
        private readonly int occurrences;
        private readonly DateTime until = DateTime.MinValue;

        public RecurrenceRule(string iRule)
        {
            string[] parts = (iRule ?? "").Trim().ToUpperInvariant().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return;
            }
            Match m = Regex.Match(parts[0], @"^(D|W|MD|MP|YM|YD)(\d+)$");
            if (!m.Success)
            {
                return;
            }
            switch (m.Groups[1].Value)
            {
                case "D": frequency = 1; break;
                case "W": frequency = 2; break;
                case "MD":
                case "MP": frequency = 3; break;
                default: frequency = 4; break;
            }
            interval = Int32.Parse(m.Groups[2].Value);
            // Without a duration the rule repeats twice, as vCalendar 1.0 sets.
            occurrences = 2;
            for (int i = 1; i < parts.Length; i++)
            {
                string p = parts[i];
                int day = Array.IndexOf(Days, p.TrimEnd('$'));
                Match week = Regex.Match(p, @"^(\d)([+-])$");
                if (day >= 0)
                {
                    weekDays |= 1 << day;
                }
                else if (p.StartsWith("#"))
                {
                    occurrences = Int32.Parse(p.Substring(1));
                }
                else if (week.Success)
                {
                    weekOfMonth = week.Groups[2].Value == "-" ? -1 : Int32.Parse(week.Groups[1].Value);
                }
                else if (Regex.IsMatch(p, @"^\d{8}(T\d{6}Z?)?$"))
                {
                    until = App.Configuration.VCard.ParseDate(p);
                    occurrences = -1;
                }
                else if (Regex.IsMatch(p, @"^\d+$"))
                {
                    int n = Int32.Parse(p);
                    if (m.Groups[1].Value == "YM" && n >= 1 && n <= 12)
                    {
                        months |= 1 << (n - 1);
                    }
                    else if (m.Groups[1].Value == "MD")
                    {
                        dayOfMonth = n;
                    }
                }
            }
        }

        /// <summary>1 daily, 2 weekly, 3 monthly, 4 yearly, 0 unknown.</summary>
        public int GetFrequency() { return frequency; }
        public int GetInterval() { return interval; }
        /// <summary>Bit 0 Monday to bit 6 Sunday.</summary>
        public int GetWeekDays() { return weekDays; }
        /// <summary>Bit 0 January to bit 11 December.</summary>
        public int GetMonths() { return months; }
        public int GetDayOfMonth() { return dayOfMonth; }
        /// <summary>1 to 4, or -1 for the last week.</summary>
        public int GetWeekOfMonth() { return weekOfMonth; }
        /// <summary>0 for no end, a count, or -1 when an end date is given.</summary>
        public int GetOccurrences() { return occurrences; }
        public DateTime GetUntil() { return until; }
    }
}
