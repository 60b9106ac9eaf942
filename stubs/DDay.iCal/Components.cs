// Stands in for DDay.iCal, the old iCalendar (.ics, RFC 2445/5545) library, which no package
// registry serves. Only the members that 012_VistaContacts calls are here; they really read and
// write .ics files.
using System.Collections.Generic;
using DDay.iCal.DataTypes;

namespace DDay.iCal.Components
{
    /// <summary>
    /// What events and to-dos share. Properties it does not know are kept as read.
    /// </summary>
    public abstract class UniqueComponent
    {
        private readonly List<Alarm> alarms = new List<Alarm>();
        internal readonly List<string> OtherLines = new List<string>();

        public string UID { get; set; }
        public Text Summary { get; set; }
        public Text Description { get; set; }
        public Date_Time DTStart { get; set; }

        public List<Alarm> Alarms
        {
            get { return alarms; }
        }

        /// <summary>
        /// Component name in the file (VEVENT, VTODO).
        /// </summary>
        internal abstract string Name { get; }
    }

    public class Event : UniqueComponent
    {
        private Duration duration = new Duration();

        public Date_Time DTEnd { get; set; }

        public Date_Time Start
        {
            get { return DTStart; }
            set { DTStart = value; }
        }

        public Date_Time End
        {
            get { return DTEnd; }
            set { DTEnd = value; }
        }

        /// <summary>
        /// Length of the event; written only for an event without an end.
        /// </summary>
        public Duration Duration
        {
            get { return duration; }
            set { duration = value ?? new Duration(); }
        }

        /// <summary>
        /// An all-day event has dates without a time of day.
        /// </summary>
        public bool IsAllDay
        {
            get { return DTStart != null && !DTStart.HasTime; }
            set
            {
                if (DTStart != null)
                {
                    DTStart.HasTime = !value;
                }
                if (DTEnd != null)
                {
                    DTEnd.HasTime = !value;
                }
            }
        }

        internal override string Name
        {
            get { return "VEVENT"; }
        }
    }

    public class Todo : UniqueComponent
    {
        public Date_Time Due { get; set; }

        internal override string Name
        {
            get { return "VTODO"; }
        }
    }

    /// <summary>
    /// A reminder of an event or to-do (VALARM).
    /// </summary>
    public class Alarm
    {
        internal readonly List<string> OtherLines = new List<string>();

        public Alarm(UniqueComponent parent)
        {
            Parent = parent;
        }

        public UniqueComponent Parent { get; private set; }
        public Trigger Trigger { get; set; }
        public AlarmAction Action { get; set; }
        public Text Description { get; set; }
    }

    /// <summary>
    /// A property parameter (NAME=VALUE).
    /// </summary>
    public class Parameter
    {
        public Parameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
    }
}
