// Stands in for DDay.iCal, the old iCalendar (.ics, RFC 2445/5545) library, which no package
// registry serves. Only the members that 012_VistaContacts calls are here; they really read and
// write .ics files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;

namespace DDay.iCal.Serialization
{
    /// <summary>
    /// Writes a calendar as an .ics file, and reads one back. Times are written in UTC, dates
    /// alone as VALUE=DATE; a time read without a zone is taken as local.
    /// </summary>
    public class iCalendarSerializer
    {
        private const string DateFormat = "yyyyMMdd";
        private const string UtcFormat = "yyyyMMdd'T'HHmmss'Z'";
        private const string LocalFormat = "yyyyMMdd'T'HHmmss";

        private readonly iCalendar calendar;

        public iCalendarSerializer(iCalendar calendar)
        {
            this.calendar = calendar;
        }

        public void Serialize(string fileName)
        {
            StringBuilder text = new StringBuilder();
            Write(text, "BEGIN:VCALENDAR");
            Write(text, "VERSION:2.0");
            Write(text, "PRODID:-//DDay.iCal stand-in//EN");
            foreach (string line in calendar.OtherLines)
            {
                Write(text, line);
            }
            foreach (Event evt in calendar.Events)
            {
                WriteComponent(text, evt);
            }
            foreach (Todo todo in calendar.Todos)
            {
                WriteComponent(text, todo);
            }
            Write(text, "END:VCALENDAR");
            File.WriteAllText(fileName, text.ToString(), new UTF8Encoding(false));
        }

        #region Writing

        private static void WriteComponent(StringBuilder text, UniqueComponent component)
        {
            Write(text, "BEGIN:" + component.Name);
            Write(text, "UID:" + component.UID);
            Write(text, "DTSTAMP:" + DateTime.UtcNow.ToString(UtcFormat, CultureInfo.InvariantCulture));
            if (component.Summary != null && component.Summary.Value != null)
            {
                Write(text, "SUMMARY:" + Escape(component.Summary.Value));
            }
            if (component.Description != null && component.Description.Value != null)
            {
                Write(text, "DESCRIPTION:" + Escape(component.Description.Value));
            }
            WriteDate(text, "DTSTART", component.DTStart);
            Event evt = component as Event;
            if (evt != null)
            {
                WriteDate(text, "DTEND", evt.DTEnd);
                if (evt.DTEnd == null && evt.Duration.Value != TimeSpan.Zero)
                {
                    Write(text, "DURATION:" + FormatDuration(evt.Duration.Value));
                }
            }
            Todo todo = component as Todo;
            if (todo != null)
            {
                WriteDate(text, "DUE", todo.Due);
            }
            foreach (string line in component.OtherLines)
            {
                Write(text, line);
            }
            foreach (Alarm alarm in component.Alarms)
            {
                Write(text, "BEGIN:VALARM");
                Write(text, "ACTION:" + alarm.Action.ToString().ToUpperInvariant());
                if (alarm.Description != null && alarm.Description.Value != null)
                {
                    Write(text, "DESCRIPTION:" + Escape(alarm.Description.Value));
                }
                Trigger trigger = alarm.Trigger;
                if (trigger != null && trigger.DateTime != null)
                {
                    Write(text, "TRIGGER;VALUE=DATE-TIME:" + trigger.DateTime.Value.ToUniversalTime().ToString(UtcFormat, CultureInfo.InvariantCulture));
                }
                else if (trigger != null && trigger.Duration != null)
                {
                    string related = trigger.Related == Trigger.TriggerRelation.End ? ";RELATED=END" : "";
                    Write(text, "TRIGGER" + related + ":" + FormatDuration(trigger.Duration.Value));
                }
                foreach (string line in alarm.OtherLines)
                {
                    Write(text, line);
                }
                Write(text, "END:VALARM");
            }
            Write(text, "END:" + component.Name);
        }

        private static void WriteDate(StringBuilder text, string name, Date_Time date)
        {
            if (date == null)
            {
                return;
            }
            if (date.HasTime)
            {
                Write(text, name + ":" + date.Value.ToUniversalTime().ToString(UtcFormat, CultureInfo.InvariantCulture));
            }
            else
            {
                Write(text, name + ";VALUE=DATE:" + date.Value.ToString(DateFormat, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Writes a content line, folded so that no line is longer than 75 octets.
        /// </summary>
        private static void Write(StringBuilder text, string line)
        {
            int octets = 0;
            for (int i = 0; i < line.Length; i++)
            {
                int length = char.IsHighSurrogate(line[i]) && i + 1 < line.Length ? 2 : 1;
                int size = Encoding.UTF8.GetByteCount(line.Substring(i, length));
                if (octets + size > 75)
                {
                    text.Append("\r\n ");
                    octets = 1;
                }
                text.Append(line, i, length);
                octets += size;
                i += length - 1;
            }
            text.Append("\r\n");
        }

        private static string Escape(string value)
        {
            return value.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        private static string FormatDuration(TimeSpan value)
        {
            StringBuilder text = new StringBuilder(value < TimeSpan.Zero ? "-P" : "P");
            value = value.Duration();
            if (value.Days > 0)
            {
                text.Append(value.Days).Append('D');
            }
            if (value.Hours > 0 || value.Minutes > 0 || value.Seconds > 0 || value.Days == 0)
            {
                text.Append('T');
                if (value.Hours > 0)
                {
                    text.Append(value.Hours).Append('H');
                }
                if (value.Minutes > 0)
                {
                    text.Append(value.Minutes).Append('M');
                }
                if (value.Seconds > 0 || (value.Hours == 0 && value.Minutes == 0))
                {
                    text.Append(value.Seconds).Append('S');
                }
            }
            return text.ToString();
        }

        #endregion

        #region Reading

        /// <summary>
        /// One content line: NAME;PARAM=VALUE...:value.
        /// </summary>
        private class ContentLine
        {
            public string Name;
            public string Value;
            public readonly Dictionary<string, string> Parameters = new Dictionary<string, string>();

            public ContentLine(string line)
            {
                int colon = IndexOutsideQuotes(line, ':', 0);
                if (colon < 0)
                {
                    throw new FormatException("Not an iCalendar content line: " + line);
                }
                Value = line.Substring(colon + 1);
                string[] parts = SplitOutsideQuotes(line.Substring(0, colon), ';');
                Name = parts[0].Trim().ToUpperInvariant();
                for (int i = 1; i < parts.Length; i++)
                {
                    int equal = parts[i].IndexOf('=');
                    if (equal > 0)
                    {
                        Parameters[parts[i].Substring(0, equal).ToUpperInvariant()] = parts[i].Substring(equal + 1).Trim('"');
                    }
                }
            }

            public string Parameter(string name)
            {
                string value;
                return Parameters.TryGetValue(name, out value) ? value.ToUpperInvariant() : "";
            }

            public bool Begins(string component)
            {
                return Name == "BEGIN" && Value.Trim().ToUpperInvariant() == component;
            }
        }

        /// <summary>
        /// Reads the first calendar of an .ics text.
        /// </summary>
        internal static iCalendar Deserialize(string text)
        {
            List<string> lines = Unfold(text);
            int index = 0;
            while (index < lines.Count && !new ContentLine(lines[index]).Begins("VCALENDAR"))
            {
                index++;
            }
            if (index == lines.Count)
            {
                throw new FormatException("No VCALENDAR in the file.");
            }
            index++;

            iCalendar calendar = new iCalendar();
            while (index < lines.Count)
            {
                ContentLine line = new ContentLine(lines[index]);
                if (line.Name == "END")
                {
                    break;
                }
                if (line.Begins("VEVENT"))
                {
                    calendar.Events.Add(ReadComponent(new Event(), lines, ref index));
                }
                else if (line.Begins("VTODO"))
                {
                    calendar.Todos.Add(ReadComponent(new Todo(), lines, ref index));
                }
                else if (line.Name == "BEGIN")
                {
                    calendar.OtherLines.AddRange(Skip(lines, ref index));
                }
                else
                {
                    if (line.Name != "VERSION" && line.Name != "PRODID")
                    {
                        calendar.OtherLines.Add(lines[index]);
                    }
                    index++;
                }
            }
            return calendar;
        }

        /// <summary>
        /// Reads a component from its BEGIN line to its END line.
        /// </summary>
        private static T ReadComponent<T>(T component, List<string> lines, ref int index) where T : UniqueComponent
        {
            Event evt = component as Event;
            Todo todo = component as Todo;
            index++;
            while (index < lines.Count)
            {
                ContentLine line = new ContentLine(lines[index]);
                if (line.Name == "END")
                {
                    index++;
                    break;
                }
                if (line.Begins("VALARM"))
                {
                    component.Alarms.Add(ReadAlarm(component, lines, ref index));
                    continue;
                }
                if (line.Name == "BEGIN")
                {
                    component.OtherLines.AddRange(Skip(lines, ref index));
                    continue;
                }
                switch (line.Name)
                {
                    case "UID":
                        component.UID = line.Value;
                        break;
                    case "DTSTAMP":
                        break;
                    case "SUMMARY":
                        component.Summary = Unescape(line.Value);
                        break;
                    case "DESCRIPTION":
                        component.Description = Unescape(line.Value);
                        break;
                    case "DTSTART":
                        component.DTStart = ParseDate(line);
                        break;
                    case "DTEND":
                        if (evt == null) goto default;
                        evt.DTEnd = ParseDate(line);
                        break;
                    case "DURATION":
                        if (evt == null) goto default;
                        evt.Duration = new Duration(ParseDuration(line.Value));
                        break;
                    case "DUE":
                        if (todo == null) goto default;
                        todo.Due = ParseDate(line);
                        break;
                    default:
                        component.OtherLines.Add(lines[index]);
                        break;
                }
                index++;
            }
            if (evt != null && evt.DTEnd == null && evt.DTStart != null && evt.Duration.Value != TimeSpan.Zero)
            {
                evt.DTEnd = evt.DTStart.Value.Add(evt.Duration.Value);
                evt.DTEnd.HasTime = evt.DTStart.HasTime;
            }
            return component;
        }

        private static Alarm ReadAlarm(UniqueComponent parent, List<string> lines, ref int index)
        {
            Alarm alarm = new Alarm(parent);
            index++;
            while (index < lines.Count)
            {
                ContentLine line = new ContentLine(lines[index]);
                index++;
                if (line.Name == "END")
                {
                    break;
                }
                switch (line.Name)
                {
                    case "ACTION":
                        AlarmAction action;
                        if (Enum.TryParse(line.Value.Trim(), true, out action))
                        {
                            alarm.Action = action;
                        }
                        else
                        {
                            alarm.OtherLines.Add(lines[index - 1]);
                        }
                        break;
                    case "DESCRIPTION":
                        alarm.Description = Unescape(line.Value);
                        break;
                    case "TRIGGER":
                        alarm.Trigger = new Trigger();
                        if (line.Parameter("VALUE") == "DATE-TIME")
                        {
                            alarm.Trigger.DateTime = ParseDate(line);
                            alarm.Trigger.Parameters["VALUE"] = new Parameter("VALUE", "DATE-TIME");
                        }
                        else
                        {
                            alarm.Trigger.Duration = new Duration(ParseDuration(line.Value));
                            alarm.Trigger.Related = line.Parameter("RELATED") == "END" ? Trigger.TriggerRelation.End : Trigger.TriggerRelation.Start;
                        }
                        break;
                    default:
                        alarm.OtherLines.Add(lines[index - 1]);
                        break;
                }
            }
            return alarm;
        }

        /// <summary>
        /// The lines of a component that is not read, from its BEGIN line to its END line.
        /// </summary>
        private static List<string> Skip(List<string> lines, ref int index)
        {
            List<string> skipped = new List<string>();
            int depth = 0;
            while (index < lines.Count)
            {
                ContentLine line = new ContentLine(lines[index]);
                skipped.Add(lines[index]);
                index++;
                if (line.Name == "BEGIN")
                {
                    depth++;
                }
                else if (line.Name == "END" && --depth == 0)
                {
                    break;
                }
            }
            return skipped;
        }

        private static List<string> Unfold(string text)
        {
            List<string> lines = new List<string>();
            foreach (string raw in text.Replace("\r\n", "\n").Split('\n'))
            {
                if ((raw.StartsWith(" ") || raw.StartsWith("\t")) && lines.Count > 0)
                {
                    lines[lines.Count - 1] += raw.Substring(1);
                }
                else if (raw.Length > 0)
                {
                    lines.Add(raw);
                }
            }
            return lines;
        }

        private static Date_Time ParseDate(ContentLine line)
        {
            string value = line.Value.Trim();
            if (line.Parameter("VALUE") == "DATE" || value.Length == DateFormat.Length)
            {
                DateTime date = DateTime.ParseExact(value, DateFormat, CultureInfo.InvariantCulture);
                return new Date_Time(date.Year, date.Month, date.Day);
            }
            if (value.EndsWith("Z", StringComparison.OrdinalIgnoreCase))
            {
                DateTime utc = DateTime.ParseExact(value.Substring(0, value.Length - 1), LocalFormat, CultureInfo.InvariantCulture);
                return new Date_Time(DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime());
            }
            return new Date_Time(DateTime.ParseExact(value, LocalFormat, CultureInfo.InvariantCulture));
        }

        private static TimeSpan ParseDuration(string value)
        {
            Match match = Regex.Match(value.Trim(), @"^([+-])?P(?:(\d+)W)?(?:(\d+)D)?(?:T(?:(\d+)H)?(?:(\d+)M)?(?:(\d+)S)?)?$");
            if (!match.Success)
            {
                throw new FormatException("Not an iCalendar duration: " + value);
            }
            TimeSpan duration = new TimeSpan(Number(match, 2) * 7 + Number(match, 3), Number(match, 4), Number(match, 5), Number(match, 6));
            return match.Groups[1].Value == "-" ? duration.Negate() : duration;
        }

        private static int Number(Match match, int group)
        {
            return match.Groups[group].Success ? int.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture) : 0;
        }

        private static string Unescape(string value)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    i++;
                    text.Append(value[i] == 'n' || value[i] == 'N' ? '\n' : value[i]);
                }
                else
                {
                    text.Append(value[i]);
                }
            }
            return text.ToString();
        }

        private static int IndexOutsideQuotes(string text, char wanted, int start)
        {
            bool quoted = false;
            for (int i = start; i < text.Length; i++)
            {
                if (text[i] == '"')
                {
                    quoted = !quoted;
                }
                else if (text[i] == wanted && !quoted)
                {
                    return i;
                }
            }
            return -1;
        }

        private static string[] SplitOutsideQuotes(string text, char separator)
        {
            List<string> parts = new List<string>();
            int start = 0;
            int next;
            while ((next = IndexOutsideQuotes(text, separator, start)) >= 0)
            {
                parts.Add(text.Substring(start, next - start));
                start = next + 1;
            }
            parts.Add(text.Substring(start));
            return parts.ToArray();
        }

        #endregion
    }
}
