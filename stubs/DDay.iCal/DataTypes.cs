// Stands in for DDay.iCal, the old iCalendar (.ics, RFC 2445/5545) library, which no package
// registry serves. Only the members that 012_VistaContacts calls are here; they really read and
// write .ics files.
using System;
using System.Collections.Generic;
using DDay.iCal.Components;

namespace DDay.iCal.DataTypes
{
    /// <summary>
    /// A date with a time of day, or a date alone.
    /// </summary>
    public class Date_Time
    {
        private DateTime value;
        private bool hasTime;

        public Date_Time(DateTime value)
        {
            this.value = value;
            this.hasTime = true;
        }

        /// <summary>
        /// A date alone.
        /// </summary>
        public Date_Time(int year, int month, int day)
        {
            this.value = new DateTime(year, month, day);
            this.hasTime = false;
        }

        public DateTime Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// False for a date alone; clearing it drops the time of day.
        /// </summary>
        public bool HasTime
        {
            get { return hasTime; }
            set
            {
                hasTime = value;
                if (!hasTime)
                {
                    this.value = this.value.Date;
                }
            }
        }

        public Date_Time AddDays(int days)
        {
            Date_Time result = new Date_Time(value.AddDays(days));
            result.HasTime = hasTime;
            return result;
        }

        public static implicit operator Date_Time(DateTime value)
        {
            return new Date_Time(value);
        }
    }

    public class Duration
    {
        public Duration()
        {
        }

        public Duration(TimeSpan value)
        {
            Value = value;
        }

        public TimeSpan Value { get; set; }
    }

    public class Text
    {
        public Text(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        public static implicit operator Text(string value)
        {
            return new Text(value);
        }

        public override string ToString()
        {
            return Value;
        }
    }

    public enum AlarmAction
    {
        Audio,
        Display,
        Email,
        Procedure
    }

    /// <summary>
    /// When an alarm goes off: at a date and time, or at a duration from the start or end of
    /// its event or to-do.
    /// </summary>
    public class Trigger
    {
        public enum TriggerRelation
        {
            Start,
            End
        }

        private readonly Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>();

        public Duration Duration { get; set; }
        public Date_Time DateTime { get; set; }
        public TriggerRelation Related { get; set; }

        public Dictionary<string, Parameter> Parameters
        {
            get { return parameters; }
        }
    }
}
