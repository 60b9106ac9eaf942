using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using MapiLibrary;
using MapiModule;
using Xunit;

namespace VistaContacts.Tests
{
    /// <summary>
    /// The jobs of the Windows Contacts and Calendar back-end, run through ITSMapi as the phone
    /// engine calls it.
    /// </summary>
    public class VistaLayerJobsTests : VistaStore
    {
        [Fact]
        public void InitializesOnTheUsersProfileAndLogsToTheHost()
        {
            using (ITSMapi mapi = new ITSMapi(Component))
            {
                List<string> logs = new List<string>();
                mapi.AddLogStatus((category, severity, text) => logs.Add(category + ": " + text));

                Assert.True(mapi.IsValid());
                Assert.Equal(MapiErrorLevel.Successful, mapi.Initialize());
                Assert.Equal("Ada", mapi.DefaultProfile);
                Assert.Equal(new object[] { "Ada" }, mapi.Profiles.GetCollection.ToArray());
                Assert.True(mapi.IsSupported(Folders.FolderItem.Contacts));
                Assert.True(mapi.IsSupported(Folders.FolderItem.Tasks));
                Assert.False(mapi.IsSupported(Folders.FolderItem.Mail));
                Assert.Contains("Vista: Vista Initialize() = completed", logs);

                Assert.Equal(MapiErrorLevel.Successful, mapi.Uninitialize());
                Assert.False(mapi.IsInitialized);
            }
        }

        [Fact]
        public void EnumeratesTheContactCalendarAndTaskFolders()
        {
            using (ITSMapi mapi = Open())
            {
                Component contacts = FirstFolder(mapi, Folders.Restrict.Contacts);
                Assert.Equal("Contacts", contacts.Name);
                Assert.Equal(ContactsDirectory, ((VistaKey)contacts.ItemKey).EntryId);

                // The user's calendar file is made on first use.
                Component calendar = FirstFolder(mapi, Folders.Restrict.Calendar);
                Assert.Equal(Environment.UserName, calendar.Name);
                Assert.Equal((int)Folders.FolderItem.Events, calendar.ObjectType);
                Assert.True(File.Exists(((VistaKey)calendar.ItemKey).EntryId));

                Component tasks = FirstFolder(mapi, Folders.Restrict.Tasks);
                Assert.Equal((int)Folders.FolderItem.Tasks, tasks.ObjectType);
                Assert.Equal(((VistaKey)calendar.ItemKey).EntryId, ((VistaKey)tasks.ItemKey).EntryId);
            }
        }

        [Fact]
        public void ListsTheContactsOfAFolder()
        {
            using (ITSMapi mapi = Open())
            {
                Component root = FirstFolder(mapi, Folders.Restrict.Contacts);
                ContactItem contact = new ContactItem();
                contact.DisplayName = "Listed Contact";
                Assert.True(mapi.CreateContact(contact, root));

                Assert.True(mapi.GetContents(root));
                List<string> names = new List<string>();
                foreach (ContactItem item in ((ItemsCol)root.ItemsList).GetCollection)
                {
                    names.Add(item.DisplayName);
                }
                // The user's own contact is in the store from the start.
                Assert.Contains(Environment.UserName, names);
                Assert.Contains("Listed Contact", names);
            }
        }

        [Fact]
        public void CreatesReadsUpdatesAndDeletesAContactWithPhoto()
        {
            using (ITSMapi mapi = Open())
            {
                Component root = FirstFolder(mapi, Folders.Restrict.Contacts);
                ContactItem contact = new ContactItem();
                contact.Firstname = "Grace";
                contact.Lastname = "Hopper";
                contact.MobilePhoneNumber = "+1 555 0100";
                contact.BusinessTelephoneNumber = "+1 555 0101";
                contact.EmailAddress1 = "grace@example.org";
                contact.HomeAddressCity = "Arlington";
                contact.Birthday = new DateTime(1906, 12, 9, 0, 0, 0, DateTimeKind.Utc).ToFileTimeUtc();
                contact.ImageStream = Picture(20, 30);

                Assert.True(mapi.CreateContact(contact, root));
                Assert.True(File.Exists(Path.Combine(ContactsDirectory, "Grace Hopper.contact")));
                VistaKey key = (VistaKey)contact.ItemKey;

                ContactItem read = new ContactItem();
                read.ItemKey = key;
                Assert.True(mapi.ReadContact(read));
                Assert.Equal("Grace Hopper", read.DisplayName);
                Assert.Equal("Hopper", read.Lastname);
                Assert.Equal("+1 555 0100", read.MobilePhoneNumber);
                Assert.Equal("+1 555 0101", read.BusinessTelephoneNumber);
                Assert.Equal("grace@example.org", read.EmailAddress1);
                Assert.Equal("Arlington", read.HomeAddressCity);
                Assert.Equal(contact.Birthday, read.Birthday);
                using (Bitmap photo = new Bitmap(new MemoryStream(read.ImageStream)))
                {
                    Assert.Equal(new Size(20, 30), photo.Size);
                }

                read.MobilePhoneNumber = "+1 555 0199";
                Assert.True(mapi.WriteContact(read));
                ContactItem updated = new ContactItem();
                updated.ItemKey = key;
                Assert.True(mapi.ReadContact(updated));
                Assert.Equal("+1 555 0199", updated.MobilePhoneNumber);
                Assert.Equal(key.EntryId, ((VistaKey)updated.ItemKey).EntryId);
                Assert.NotNull(updated.ImageStream);

                Assert.True(mapi.DeleteContact(updated, root));
                Assert.False(File.Exists(Path.Combine(ContactsDirectory, "Grace Hopper.contact")));
                ContactItem gone = new ContactItem();
                gone.ItemKey = key;
                Assert.False(mapi.ReadContact(gone));
            }
        }

        [Fact]
        public void AnUpdateThatCannotBeSavedFailsAndKeepsTheContact()
        {
            using (ITSMapi mapi = Open())
            {
                Component root = FirstFolder(mapi, Folders.Restrict.Contacts);
                ContactItem contact = new ContactItem();
                contact.Firstname = "Alan";
                contact.Lastname = "Turing";
                contact.MobilePhoneNumber = "+44 555 0100";
                Assert.True(mapi.CreateContact(contact, root));

                // A note with a control character that the contact file cannot hold.
                contact.Body = "Bletchley\u0001Park";
                Assert.False(mapi.WriteContact(contact));
                ContactItem read = new ContactItem();
                read.ItemKey = contact.ItemKey;
                Assert.True(mapi.ReadContact(read));
                Assert.Equal("+44 555 0100", read.MobilePhoneNumber);
            }
        }

        [Fact]
        public void CreatesReadsUpdatesAndDeletesEventsWithAlarmAndAllDay()
        {
            using (ITSMapi mapi = Open())
            {
                Component calendar = FirstFolder(mapi, Folders.Restrict.Calendar);
                DateTime start = new DateTime(2030, 5, 6, 10, 0, 0, DateTimeKind.Local);
                CalendarItem meeting = new CalendarItem();
                meeting.Subject = "Review, part 1";
                meeting.Body = "Room 4";
                meeting.AppointmentType = CalendarItem.AppType.Appointment;
                meeting.StartDate = start.ToFileTime();
                meeting.EndDate = start.AddHours(1).ToFileTime();
                meeting.ReminderSet = true;
                meeting.ReminderMinutesBeforeStart = -15;
                Assert.True(mapi.CreateCalendar(meeting, calendar));

                CalendarItem holiday = new CalendarItem();
                holiday.Subject = "Holiday";
                holiday.AppointmentType = CalendarItem.AppType.Event;
                holiday.StartDate = new DateTime(2030, 5, 7).ToFileTime();
                holiday.EndDate = new DateTime(2030, 5, 8).ToFileTime();
                Assert.True(mapi.CreateCalendar(holiday, calendar));

                string file = File.ReadAllText(((VistaKey)calendar.ItemKey).EntryId);
                Assert.Contains("TRIGGER:-PT15M", file);
                Assert.Contains("DTSTART;VALUE=DATE:20300507", file);

                CalendarItem read = new CalendarItem();
                read.ItemKey = meeting.ItemKey;
                Assert.True(mapi.ReadCalendar(read));
                Assert.Equal("Review, part 1", read.Subject);
                Assert.Equal("Room 4", read.Body);
                Assert.Equal(meeting.StartDate, read.StartDate);
                Assert.Equal(meeting.EndDate, read.EndDate);
                Assert.True(read.ReminderSet);
                Assert.Equal(-15, read.ReminderMinutesBeforeStart);
                Assert.Equal(CalendarItem.AppType.Appointment, read.AppointmentType);

                CalendarItem allDay = new CalendarItem();
                allDay.ItemKey = holiday.ItemKey;
                Assert.True(mapi.ReadCalendar(allDay));
                Assert.Equal(CalendarItem.AppType.Event, allDay.AppointmentType);
                Assert.Equal(holiday.StartDate, allDay.StartDate);
                Assert.Equal(holiday.EndDate, allDay.EndDate);

                read.Subject = "Review, part 2";
                Assert.True(mapi.WriteCalendar(read));
                CalendarItem updated = new CalendarItem();
                updated.ItemKey = meeting.ItemKey;
                Assert.True(mapi.ReadCalendar(updated));
                Assert.Equal("Review, part 2", updated.Subject);
                Assert.Equal(-15, updated.ReminderMinutesBeforeStart);

                Assert.True(mapi.DeleteCalendar(updated, calendar));
                Assert.True(mapi.DeleteCalendar(allDay, calendar));
                Assert.False(mapi.ReadCalendar(updated));
            }
        }

        [Fact]
        public void CreatesReadsUpdatesAndDeletesATask()
        {
            using (ITSMapi mapi = Open())
            {
                Component tasks = FirstFolder(mapi, Folders.Restrict.Tasks);
                TaskItem task = new TaskItem();
                task.Subject = "File taxes";
                task.Body = "Before the 15th";
                task.StartDate = new DateTime(2030, 4, 1).ToFileTime();
                task.DueDate = new DateTime(2030, 4, 15).ToFileTime();
                task.ReminderSet = true;
                task.ReminderTime = new DateTime(2030, 4, 14, 9, 0, 0).ToFileTime();
                Assert.True(mapi.CreateTask(task, tasks));

                TaskItem read = new TaskItem();
                read.ItemKey = task.ItemKey;
                Assert.True(mapi.ReadTask(read));
                Assert.Equal("File taxes", read.Subject);
                Assert.Equal("Before the 15th", read.Body);
                Assert.Equal(task.StartDate, read.StartDate);
                Assert.Equal(task.DueDate, read.DueDate);
                Assert.True(read.ReminderSet);
                Assert.Equal(task.ReminderTime, read.ReminderTime);

                read.Subject = "File taxes now";
                Assert.True(mapi.WriteTask(read));
                Assert.True(mapi.GetContents(tasks));
                TaskItem listed = (TaskItem)Assert.Single(((ItemsCol)tasks.ItemsList).GetCollection);
                Assert.Equal("File taxes now", listed.Subject);

                Assert.True(mapi.DeleteTask(listed, tasks));
                Assert.False(mapi.ReadTask(listed));
            }
        }

        [Fact]
        public void AContactFileThatChangesRaisesStatusEvents()
        {
            using (ITSMapi mapi = Open())
            {
                EventLog events = new EventLog();
                mapi.AddEventHandler(events.Add);
                Component root = FirstFolder(mapi, Folders.Restrict.Contacts);
                ContactItem contact = new ContactItem();
                contact.DisplayName = "Watched Contact";
                Assert.True(mapi.CreateContact(contact, root));
                string file = Path.Combine(ContactsDirectory, "Watched Contact.contact");

                // The file watcher reports the new file; the host then asks for its item.
                MapiEvent changed = events.WaitFor(e => e.FileName == file && e.CallEvent == (int)MapiEvent.EventTypeItem.MAPI_CREATE);
                Assert.NotNull(changed);
                Assert.Equal((int)MapiEvent.EventTypeItem.UNKNOW, changed.EventType);
                Assert.True(mapi.UpdateContents(changed.CallEvent, changed.FileName));

                MapiEvent created = events.WaitFor(e => e.EventType == (int)MapiEvent.EventTypeItem.MAPI_CREATE
                    && ((BaseKey)e.ItemKey).EntryIdString == ((VistaKey)contact.ItemKey).EntryId);
                Assert.NotNull(created);
                Assert.Equal((int)MapiEvent.ObjTypeItem.MAPI_MESSAGE, created.ObjType);
                Assert.Equal(ContactsDirectory, ((BaseKey)created.ItemKey).ParentEntryIdString);
            }
        }
    }
}
