using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using App.CallLists;
using Configuration;

namespace App.Access
{

    /// <summary>
    /// Backup and restore of a phone: the chosen categories (SIM and phone contacts, events,
    /// to-dos, files) in one .backup file, a zip archive with a vCard file per contact memory, a
    /// vCalendar file for the events and one for the to-dos, and the files under "files/".
    /// </summary>
    public static class PhoneBackup
    {
        /// <summary>
        /// The categories of a backup, one bit each.
        /// </summary>
        [Flags]
        public enum BackupCategories
        {
            None = 0,
            SimContacts = 0x1,
            PhoneContacts = 0x2,
            Events = 0x4,
            ToDos = 0x8,
            Files = 0x10
        }

        /// <summary>
        /// Progress of one item (its name) of a backup or restore.
        /// </summary>
        public delegate void ItemProgressHandler(string iItemName, int iVal, int iMax, int target, int unit);

        /// <summary>
        /// Progress of a backup or restore step.
        /// </summary>
        public delegate void StepProgressHandler(int iVal, int iMax, int target, int unit);

        private const string SimContactsEntry = "contacts_SIM.vcf";
        private const string PhoneContactsEntry = "contacts_PHONE.vcf";
        private const string EventsEntry = "events.vcs";
        private const string ToDosEntry = "todos.vcs";
        private const string FilesFolder = "files/";

        /// <summary>
        /// The categories iPhone holds, which a backup can take.
        /// </summary>
        public static BackupCategories Available(PhoneBase iPhone)
        {
            BackupCategories categories = BackupCategories.None;
            if (iPhone.HasSimContacts) categories |= BackupCategories.SimContacts;
            if (iPhone.HasPhoneContacts) categories |= BackupCategories.PhoneContacts;
            if (iPhone.HasEvents) categories |= BackupCategories.Events;
            if (iPhone.HasToDos) categories |= BackupCategories.ToDos;
            if (iPhone.HasFileSystem) categories |= BackupCategories.Files;
            return categories;
        }

        /// <summary>
        /// Writes the categories iCategories of iPhone into the backup file iPath.
        /// </summary>
        public static void Backup(App.Gallery.PhoneForm iForm, string iPath, BackupCategories iCategories, PhoneBase iPhone, ItemProgressHandler iItemProgress, StepProgressHandler iProgress)
        {
            using (ZipOutputStream zip = new ZipOutputStream(new FileStream(iPath, FileMode.Create, FileAccess.Write)))
            {
                int step = 0;
                if ((iCategories & BackupCategories.SimContacts) != 0 && iPhone.SimContacts != null)
                {
                    Report(iProgress, step++, SimContactsEntry);
                    WriteContacts(zip, SimContactsEntry, iPhone.SimContacts.Contacts);
                }
                if ((iCategories & BackupCategories.PhoneContacts) != 0 && iPhone.PhoneContacts != null)
                {
                    Report(iProgress, step++, PhoneContactsEntry);
                    WriteContacts(zip, PhoneContactsEntry, iPhone.PhoneContacts.Contacts);
                }
                if ((iCategories & BackupCategories.Events) != 0 && iPhone.Events != null)
                {
                    Report(iProgress, step++, EventsEntry);
                    WriteEvents(zip, EventsEntry, iPhone.Events.Events, "VEVENT");
                }
                if ((iCategories & BackupCategories.ToDos) != 0 && iPhone.ToDos != null)
                {
                    Report(iProgress, step++, ToDosEntry);
                    WriteEvents(zip, ToDosEntry, iPhone.ToDos.Events, "VTODO");
                }
                if ((iCategories & BackupCategories.Files) != 0 && iPhone.FileSystem != null)
                {
                    iPhone.FileSystem.Open();
                    try
                    {
                        WriteFolder(zip, FilesFolder, iPhone.FileSystem.Root, iItemProgress);
                    }
                    finally
                    {
                        iPhone.FileSystem.Close();
                    }
                }
                zip.Finish();
            }
        }

        /// <summary>
        /// Puts the categories iCategories of the backup file iPath back into iPhone: contacts
        /// and events are added, files are copied into the folders of iFileSystem that hold them.
        /// </summary>
        public static void Restore(App.Gallery.PhoneForm iForm, string iPath, BackupCategories iCategories, K.FileSystemAccess iFileSystem, PhoneBase iPhone, ItemProgressHandler iItemProgress, StepProgressHandler iProgress)
        {
            using (ZipFile zip = new ZipFile(iPath))
            {
                int step = 0;
                foreach (ZipEntry entry in zip)
                {
                    if (!entry.IsFile)
                    {
                        continue;
                    }
                    Report(iProgress, step++, entry.Name);
                    using (Stream input = zip.GetInputStream(entry))
                    {
                        if (entry.Name == SimContactsEntry && (iCategories & BackupCategories.SimContacts) != 0 && iPhone.SimContacts != null)
                        {
                            RestoreContacts(input, iPhone.SimContacts);
                        }
                        else if (entry.Name == PhoneContactsEntry && (iCategories & BackupCategories.PhoneContacts) != 0 && iPhone.PhoneContacts != null)
                        {
                            RestoreContacts(input, iPhone.PhoneContacts);
                        }
                        else if (entry.Name == EventsEntry && (iCategories & BackupCategories.Events) != 0 && iPhone.Events != null)
                        {
                            RestoreEvents(input, iPhone.Events, "VEVENT");
                        }
                        else if (entry.Name == ToDosEntry && (iCategories & BackupCategories.ToDos) != 0 && iPhone.ToDos != null)
                        {
                            RestoreEvents(input, iPhone.ToDos, "VTODO");
                        }
                        else if (entry.Name.StartsWith(FilesFolder) && (iCategories & BackupCategories.Files) != 0 && iFileSystem != null)
                        {
                            RestoreFile(input, entry.Name.Substring(FilesFolder.Length), iFileSystem, iItemProgress);
                        }
                    }
                }
            }
        }

        private static void Report(StepProgressHandler iProgress, int iStep, string iName)
        {
            if (iProgress != null)
            {
                iProgress(iStep, -1, 0, 0);
            }
        }

        /// <summary>
        /// The cards are written where they can be rewound (a card's writer goes back over its
        /// preamble), then put in the archive.
        /// </summary>
        private static void WriteContacts(ZipOutputStream iZip, string iName, Contact[] iContacts)
        {
            MemoryStream cards = new MemoryStream();
            foreach (Contact contact in iContacts)
            {
                Connections.ContactVCard card = new Connections.ContactVCard();
                contact.WriteToVCard(card);
                card.Write(cards);
            }
            iZip.PutNextEntry(new ZipEntry(iName));
            cards.WriteTo(iZip);
            iZip.CloseEntry();
        }

        private static void WriteEvents(ZipOutputStream iZip, string iName, RepositoryEvent[] iEvents, string iKind)
        {
            MemoryStream calendar = new MemoryStream();
            App.Configuration.CalendarEntry.WriteCalendarHeader(calendar);
            foreach (RepositoryEvent item in iEvents)
            {
                Connections.VCalendarEntry entry = new Connections.VCalendarEntry(iKind);
                item.StoreToVEvent(entry);
                entry.Write(calendar);
            }
            App.Configuration.CalendarEntry.WriteCalendarFooter(calendar);
            iZip.PutNextEntry(new ZipEntry(iName));
            calendar.WriteTo(iZip);
            iZip.CloseEntry();
        }

        private static void WriteFolder(ZipOutputStream iZip, string iPrefix, Connections.FileFolder iFolder, ItemProgressHandler iItemProgress)
        {
            iFolder.ReadFromPhone(false);
            App.Sims.FileEntry[] files = iFolder.Files;
            int index = 0;
            foreach (App.Sims.FileEntry file in files)
            {
                if (iItemProgress != null)
                {
                    iItemProgress(file.FileName, index++, files.Length, 0, 0);
                }
                iZip.PutNextEntry(new ZipEntry(iPrefix + file.FileName));
                file.WriteTo(iZip);
                iZip.CloseEntry();
            }
            foreach (Connections.FileFolder sub in iFolder.Folders)
            {
                WriteFolder(iZip, iPrefix + sub.Name + "/", sub, iItemProgress);
            }
        }

        private static void RestoreContacts(Stream iInput, App.CallHistory.Repository iFolder)
        {
            MemoryStream data = new MemoryStream();
            iInput.CopyTo(data);
            data.Position = 0;
            iFolder.BeginBatch();
            try
            {
                for (Connections.ContactVCard card = new Connections.ContactVCard(); card.Read(data); card = new Connections.ContactVCard())
                {
                    Contact contact = new Contact();
                    contact.ReadFromVCard(card);
                    Contact copy = iFolder.CopyContact(contact);
                    copy.ApplyCapabilities(iFolder.Caps);
                    iFolder.SaveContact(copy);
                }
            }
            finally
            {
                iFolder.EndBatch();
            }
        }

        private static void RestoreEvents(Stream iInput, Connections.Repository iFolder, string iKind)
        {
            MemoryStream data = new MemoryStream();
            iInput.CopyTo(data);
            data.Position = 0;
            iFolder.BeginBatch();
            try
            {
                for (Connections.VCalendarEntry entry = new Connections.VCalendarEntry(iKind); entry.Read(data); entry = new Connections.VCalendarEntry(iKind))
                {
                    if (entry.GetField("SUMMARY") == null && entry.GetField("DTSTART") == null && entry.GetField("DUE") == null)
                    {
                        continue;
                    }
                    RepositoryEvent item = iFolder.NewEvent();
                    item.LoadFromVEvent(entry);
                    iFolder.AddEvent(item);
                }
            }
            finally
            {
                iFolder.EndBatch();
            }
            iFolder.Commit();
        }

        /// <summary>
        /// Copies a file of the backup into the folder of the phone at the same path; a file
        /// whose folder the phone no longer has is left out.
        /// </summary>
        private static void RestoreFile(Stream iInput, string iPath, K.FileSystemAccess iFileSystem, ItemProgressHandler iItemProgress)
        {
            string[] parts = iPath.Split('/');
            Connections.FileFolder folder = iFileSystem.Root;
            for (int i = 0; i < parts.Length - 1 && folder != null; i++)
            {
                Connections.FileFolder next = null;
                foreach (Connections.FileFolder sub in folder.Folders)
                {
                    if (sub.Name == parts[i])
                    {
                        next = sub;
                        break;
                    }
                }
                folder = next;
            }
            if (folder == null)
            {
                return;
            }
            string name = parts[parts.Length - 1];
            foreach (App.Sims.FileEntry existing in folder.Files)
            {
                if (existing.FileName == name)
                {
                    return;
                }
            }
            if (iItemProgress != null)
            {
                iItemProgress(name, 0, 1, 0, 0);
            }
            MemoryStream data = new MemoryStream();
            iInput.CopyTo(data);
            data.Position = 0;
            folder.AddFile(name, data);
        }
    }
}
