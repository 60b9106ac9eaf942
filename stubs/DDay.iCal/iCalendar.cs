// Stands in for DDay.iCal, the old iCalendar (.ics, RFC 2445/5545) library, which no package
// registry serves. Only the members that 012_VistaContacts calls are here; they really read and
// write .ics files.
using System;
using System.Collections.Generic;
using System.IO;
using DDay.iCal.Components;
using DDay.iCal.Serialization;

namespace DDay.iCal
{
    /// <summary>
    /// One calendar (VCALENDAR) with its events and to-dos. Properties and components it does not
    /// know (a time zone, a journal...) are kept as read and written back.
    /// </summary>
    public class iCalendar
    {
        private readonly UniqueComponentList<Event> events = new UniqueComponentList<Event>();
        private readonly UniqueComponentList<Todo> todos = new UniqueComponentList<Todo>();
        internal readonly List<string> OtherLines = new List<string>();

        /// <summary>
        /// The file the calendar belongs to.
        /// </summary>
        public string FullName { get; set; }

        public UniqueComponentList<Event> Events
        {
            get { return events; }
        }

        public UniqueComponentList<Todo> Todos
        {
            get { return todos; }
        }

        /// <summary>
        /// Adds a new event or to-do with a new UID to the calendar.
        /// </summary>
        public T Create<T>() where T : UniqueComponent, new()
        {
            T component = new T();
            component.UID = Guid.NewGuid().ToString();
            if (component is Event)
            {
                events.Add(component as Event);
            }
            else
            {
                todos.Add(component as Todo);
            }
            return component;
        }

        public void RemoveChild(object child)
        {
            if (child is Event)
            {
                events.Remove((Event)child);
            }
            else if (child is Todo)
            {
                todos.Remove((Todo)child);
            }
        }

        /// <summary>
        /// Reads the first calendar of an .ics file.
        /// </summary>
        public static iCalendar LoadFromFile(string fileName)
        {
            iCalendar calendar = iCalendarSerializer.Deserialize(File.ReadAllText(fileName));
            calendar.FullName = fileName;
            return calendar;
        }
    }

    public class iCalendarCollection : List<iCalendar>
    {
    }

    /// <summary>
    /// Events or to-dos, also found by UID (null when none has it).
    /// </summary>
    public class UniqueComponentList<T> : List<T> where T : UniqueComponent
    {
        public T this[string uid]
        {
            get { return Find(component => component.UID == uid); }
        }
    }
}
