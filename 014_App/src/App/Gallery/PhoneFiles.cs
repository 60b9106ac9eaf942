using System.Collections.Generic;
using System.IO;
using Configuration;

namespace App.Gallery
{
    /// <summary>
    /// The contact files the phone explorer reads and writes (drag and drop, clipboard, import and
    /// export): vCard files, one card per contact.
    /// </summary>
    internal static class ContactFiles
    {
        /// <summary>
        /// The contacts of the vCard file iPath; none when it holds none or cannot be read.
        /// </summary>
        public static Contact[] Read(string iPath)
        {
            List<Contact> contacts = new List<Contact>();
            if (!string.Equals(Path.GetExtension(iPath), ".vcf", System.StringComparison.OrdinalIgnoreCase) || !File.Exists(iPath))
            {
                return contacts.ToArray();
            }
            using (FileStream input = new FileStream(iPath, FileMode.Open, FileAccess.Read))
            {
                for (Connections.ContactVCard card = new Connections.ContactVCard(); card.Read(input); card = new Connections.ContactVCard())
                {
                    Contact contact = new Contact();
                    contact.ReadFromVCard(card);
                    contacts.Add(contact);
                }
            }
            return contacts.ToArray();
        }

        /// <summary>
        /// Writes iContacts into the vCard file iPath.
        /// </summary>
        public static void Write(string iPath, Contact[] iContacts)
        {
            using (FileStream output = new FileStream(iPath, FileMode.Create, FileAccess.Write))
            {
                foreach (Contact contact in iContacts)
                {
                    Connections.ContactVCard card = new Connections.ContactVCard();
                    contact.WriteToVCard(card);
                    card.Write(output);
                }
            }
        }
    }

    /// <summary>
    /// The event files of the phone explorer: vCalendar 1.0 files.
    /// </summary>
    internal static class EventFiles
    {
        /// <summary>
        /// The events and to-dos of the vCalendar file iPath, made by iFolder.
        /// </summary>
        public static RepositoryEvent[] Read(string iPath, Connections.Repository iFolder)
        {
            List<RepositoryEvent> events = new List<RepositoryEvent>();
            if (!string.Equals(Path.GetExtension(iPath), ".vcs", System.StringComparison.OrdinalIgnoreCase) || !File.Exists(iPath))
            {
                return events.ToArray();
            }
            string kind = iFolder.IsTask ? "VTODO" : "VEVENT";
            using (FileStream input = new FileStream(iPath, FileMode.Open, FileAccess.Read))
            {
                for (Connections.VCalendarEntry entry = new Connections.VCalendarEntry(kind); entry.Read(input); entry = new Connections.VCalendarEntry(kind))
                {
                    if (entry.GetField("SUMMARY") == null && entry.GetField("DTSTART") == null && entry.GetField("DUE") == null)
                    {
                        continue;
                    }
                    RepositoryEvent item = iFolder.NewEvent();
                    item.LoadFromVEvent(entry);
                    events.Add(item);
                }
            }
            return events.ToArray();
        }

        /// <summary>
        /// Writes iEvent into the vCalendar file iPath.
        /// </summary>
        public static void Write(string iPath, RepositoryEvent iEvent)
        {
            using (FileStream output = new FileStream(iPath, FileMode.Create, FileAccess.Write))
            {
                App.Configuration.CalendarEntry.WriteCalendarHeader(output);
                Connections.VCalendarEntry entry = new Connections.VCalendarEntry("VEVENT");
                iEvent.StoreToVEvent(entry);
                entry.Write(output);
                App.Configuration.CalendarEntry.WriteCalendarFooter(output);
            }
        }
    }
}
