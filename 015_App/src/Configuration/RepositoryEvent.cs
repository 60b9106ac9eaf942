using System;
using System.IO;

using App.Configuration;
using MapiLibrary;

namespace Configuration
{
    /// <summary>
    /// A calendar event or a to-do as the engine keeps it. Stores derive from it and fill the
    /// fields from their own records (MAPI items, phone vCalendar entries, cache records). A date
    /// that is not set is DateTime.MinValue.
    /// </summary>
    public class RepositoryEvent
    {
        #region Constants

        protected const byte FormatVersion = 1;

        #endregion

        #region Fields

        private string summary = "";
        private string description = "";
        private string location = "";
        private string category = "";
        private string recurrenceRule = "";
        private int priority;
        private DateTime startDate = DateTime.MinValue;
        private DateTime endDate = DateTime.MinValue;
        private DateTime dueDate = DateTime.MinValue;
        private DateTime completedDate = DateTime.MinValue;
        private DateTime creationDate = DateTime.MinValue;
        private DateTime alarmDate = DateTime.MinValue;
        private bool allDayEvent;
        private bool audioReminder;
        private bool displayReminder = true;
        private CalendarItem.AppType appointmentType;
        private string meId = "";
        private bool dirty;

        #endregion

        #region Constructor

        public RepositoryEvent()
        {
        }

        #endregion

        #region Properties

        public string Summary
        {
            get { return summary; }
            set { summary = value ?? ""; dirty = true; }
        }

        /// <summary>
        /// The title under which stores match events: the summary.
        /// </summary>
        public string Title
        {
            get { return summary; }
        }

        public string Description
        {
            get { return description; }
            set { description = value ?? ""; dirty = true; }
        }

        public string Location
        {
            get { return location; }
            set { location = value ?? ""; dirty = true; }
        }

        public string Category
        {
            get { return category; }
            set { category = value; dirty = true; }
        }

        /// <summary>
        /// The recurrence rule as written in vCalendar 1.0 (e.g. "W1 MO #10"), empty when none.
        /// </summary>
        public string RecurrenceRule
        {
            get { return recurrenceRule; }
            set { recurrenceRule = value ?? ""; dirty = true; }
        }

        public int Priority
        {
            get { return priority; }
            set { priority = value; dirty = true; }
        }

        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; dirty = true; }
        }

        public DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; dirty = true; }
        }

        public DateTime DueDate
        {
            get { return dueDate; }
            set { dueDate = value; dirty = true; }
        }

        public DateTime CompletedDate
        {
            get { return completedDate; }
            set { completedDate = value; dirty = true; }
        }

        public DateTime CreationDate
        {
            get { return creationDate; }
            set { creationDate = value; dirty = true; }
        }

        public DateTime AlarmDate
        {
            get { return alarmDate; }
            set { alarmDate = value; dirty = true; }
        }

        public bool AllDayEvent
        {
            get { return allDayEvent; }
            set { allDayEvent = value; dirty = true; }
        }

        public bool AudioReminder
        {
            get { return audioReminder; }
            set { audioReminder = value; dirty = true; }
        }

        public bool DisplayReminder
        {
            get { return displayReminder; }
            set { displayReminder = value; dirty = true; }
        }

        public CalendarItem.AppType AppointmentType
        {
            get { return appointmentType; }
            set { appointmentType = value; dirty = true; }
        }

        /// <summary>
        /// Identifier of the event in its store.
        /// </summary>
        public virtual string MeId
        {
            get { return meId; }
            set { meId = value ?? ""; }
        }

        /// <summary>
        /// True once a field was changed since the last ClearDirty.
        /// </summary>
        public bool IsDirty
        {
            get { return dirty; }
        }

        #endregion

        #region Methods

        public void ClearDirty()
        {
            dirty = false;
        }

        /// <summary>
        /// Copies every field of iCopyOf but its store identifier.
        /// </summary>
        public void CopyFrom(RepositoryEvent iCopyOf)
        {
            if (iCopyOf == null || ReferenceEquals(iCopyOf, this))
            {
                return;
            }
            summary = iCopyOf.summary;
            description = iCopyOf.description;
            location = iCopyOf.location;
            category = iCopyOf.category;
            recurrenceRule = iCopyOf.recurrenceRule;
            priority = iCopyOf.priority;
            startDate = iCopyOf.startDate;
            endDate = iCopyOf.endDate;
            dueDate = iCopyOf.dueDate;
            completedDate = iCopyOf.completedDate;
            creationDate = iCopyOf.creationDate;
            alarmDate = iCopyOf.alarmDate;
            allDayEvent = iCopyOf.allDayEvent;
            audioReminder = iCopyOf.audioReminder;
            displayReminder = iCopyOf.displayReminder;
            appointmentType = iCopyOf.appointmentType;
            dirty = true;
        }

        public void C(RepositoryEvent iCopyOf)
        {
            CopyFrom(iCopyOf);
        }

        /// <summary>
        /// Forgets what ties the event to other items of its store (the recurrence rule), so that
        /// a copy is an event of its own.
        /// </summary>
        public void PurgeRelations()
        {
            recurrenceRule = "";
        }

        #endregion

        #region Serialization

        public void Serialize(Stream oStream)
        {
            i.BinaryCallWriter w = new i.BinaryCallWriter(oStream);
            w.Write(FormatVersion);
            w.Write(summary);
            w.Write(description);
            w.Write(location);
            w.Write(category);
            w.Write(recurrenceRule);
            w.Write(priority);
            w.WriteDate(startDate);
            w.WriteDate(endDate);
            w.WriteDate(dueDate);
            w.WriteDate(completedDate);
            w.WriteDate(creationDate);
            w.WriteDate(alarmDate);
            w.Write(allDayEvent);
            w.Write(audioReminder);
            w.Write(displayReminder);
            w.Write((int)appointmentType);
            w.Write(MeId ?? "");
            w.Flush();
        }

        /// <summary>
        /// Reads what Serialize wrote; false when the data cannot be read.
        /// </summary>
        public bool Deserialize(Stream iStream)
        {
            j.BinaryCallReader r = new j.BinaryCallReader(iStream);
            try
            {
                if (r.ReadByte() != FormatVersion)
                {
                    return false;
                }
                summary = r.ReadString();
                description = r.ReadString();
                location = r.ReadString();
                category = r.ReadString();
                recurrenceRule = r.ReadString();
                priority = r.ReadInt32();
                startDate = r.ReadDate();
                endDate = r.ReadDate();
                dueDate = r.ReadDate();
                completedDate = r.ReadDate();
                creationDate = r.ReadDate();
                alarmDate = r.ReadDate();
                allDayEvent = r.ReadBoolean();
                audioReminder = r.ReadBoolean();
                displayReminder = r.ReadBoolean();
                appointmentType = (CalendarItem.AppType)r.ReadInt32();
                MeId = r.ReadString();
                dirty = false;
                return true;
            }
            catch (SystemException)
            {
                return false;
            }
        }

        public byte[] ToBytes()
        {
            MemoryStream ms = new MemoryStream();
            Serialize(ms);
            return ms.ToArray();
        }

        /// <summary>
        /// Puts back the fields saved by ToBytes; nothing changes for null data.
        /// </summary>
        public void Restore(byte[] iData)
        {
            if (iData != null)
            {
                Deserialize(new MemoryStream(iData));
            }
        }

        #endregion

        #region vCalendar

        /// <summary>
        /// Fills the fields from a vCalendar 1.0 entry (VEVENT or VTODO).
        /// </summary>
        public void LoadFromVEvent(Connections.VCalendarEntry iEntry)
        {
            if (iEntry == null)
            {
                return;
            }
            summary = iEntry.GetText("SUMMARY");
            description = iEntry.GetText("DESCRIPTION");
            location = iEntry.GetText("LOCATION");
            category = iEntry.GetText("CATEGORIES");
            recurrenceRule = iEntry.GetText("RRULE");
            int p;
            priority = Int32.TryParse(iEntry.GetText("PRIORITY"), out p) ? p : 0;
            string start = iEntry.GetText("DTSTART");
            allDayEvent = start.Length == 8;
            startDate = ParseDate(start);
            endDate = ParseDate(iEntry.GetText("DTEND"));
            dueDate = ParseDate(iEntry.GetText("DUE"));
            completedDate = ParseDate(iEntry.GetText("COMPLETED"));
            creationDate = ParseDate(iEntry.GetText("DCREATED"));
            string alarm = iEntry.GetText("AALARM");
            audioReminder = alarm.Length > 0;
            if (alarm.Length == 0)
            {
                alarm = iEntry.GetText("DALARM");
            }
            displayReminder = iEntry.GetText("DALARM").Length > 0;
            alarmDate = ParseDate(alarm.Split(';')[0]);
            dirty = false;
        }

        /// <summary>
        /// Writes the fields into a vCalendar 1.0 entry, replacing the fields it had.
        /// </summary>
        public void StoreToVEvent(Connections.VCalendarEntry oEntry)
        {
            if (oEntry == null)
            {
                return;
            }
            oEntry.ClearFields();
            AddText(oEntry, "SUMMARY", summary);
            AddText(oEntry, "DESCRIPTION", description);
            AddText(oEntry, "LOCATION", location);
            AddText(oEntry, "CATEGORIES", category);
            AddText(oEntry, "RRULE", recurrenceRule);
            if (priority != 0)
            {
                AddText(oEntry, "PRIORITY", priority.ToString());
            }
            if (startDate != DateTime.MinValue)
            {
                AddText(oEntry, "DTSTART", allDayEvent ? VCard.FormatDate(startDate) : VCard.FormatDateTime(startDate.ToUniversalTime()));
            }
            AddDate(oEntry, "DTEND", endDate);
            AddDate(oEntry, "DUE", dueDate);
            AddDate(oEntry, "COMPLETED", completedDate);
            AddDate(oEntry, "DCREATED", creationDate);
            if (alarmDate != DateTime.MinValue)
            {
                if (audioReminder)
                {
                    AddDate(oEntry, "AALARM", alarmDate);
                }
                if (displayReminder || !audioReminder)
                {
                    AddDate(oEntry, "DALARM", alarmDate);
                }
            }
        }

        private static void AddText(Connections.VCalendarEntry oEntry, string iName, string iText)
        {
            if (!String.IsNullOrEmpty(iText))
            {
                oEntry.AddField(new VCardField(iName, iText));
            }
        }

        private static void AddDate(Connections.VCalendarEntry oEntry, string iName, DateTime iDate)
        {
            if (iDate != DateTime.MinValue)
            {
                oEntry.AddField(new VCardField(iName, VCard.FormatDateTime(iDate.ToUniversalTime())));
            }
        }

        /// <summary>
        /// A date and time is given in UTC and returned in local time; a date alone is kept as it
        /// is.
        /// </summary>
        private static DateTime ParseDate(string iText)
        {
            if (String.IsNullOrEmpty(iText))
            {
                return DateTime.MinValue;
            }
            DateTime d = VCard.ParseDate(iText);
            if (d == DateTime.MinValue || iText.IndexOf('T') < 0)
            {
                return d;
            }
            return DateTime.SpecifyKind(d, DateTimeKind.Utc).ToLocalTime();
        }

        #endregion
    }
}
