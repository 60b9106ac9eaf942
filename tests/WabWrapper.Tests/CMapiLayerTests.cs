using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using MapiLibrary;
using MapiModule;
using Xunit;

// The back-end is one instance per process (the class factory's cache), so the tests run one at
// a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WabWrapper.Tests
{
    /// <summary>
    /// The address-book back-end, run through ITSMapi as the phone engine calls it.
    /// </summary>
    public class CMapiLayerTests
    {
        private const string Component = "WPII-Wab-Component";

        private static ITSMapi Open()
        {
            ITSMapi mapi = new ITSMapi(Component);
            Assert.Equal(MapiErrorLevel.Successful, mapi.Initialize());
            return mapi;
        }

        private static Component ContactsFolder(ITSMapi mapi)
        {
            Assert.True(mapi.EnumerateFolders((int)Folders.Restrict.Contacts));
            return (Component)Assert.Single(mapi.GetFolderCollection);
        }

        [Fact]
        public void CreatesReadsUpdatesAndDeletesAContactWithPhoto()
        {
            byte[] picture;
            using (Bitmap bitmap = new Bitmap(8, 8))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                picture = stream.ToArray();
            }

            using (ITSMapi mapi = Open())
            {
                Assert.Equal(Environment.UserName, mapi.DefaultProfile);
                Component folder = ContactsFolder(mapi);
                ContactItem contact = new ContactItem();
                contact.Firstname = "Alan";
                contact.Lastname = "Turing";
                contact.MobilePhoneNumber = "+44 20 7946 0000";
                contact.ImageStream = picture;
                contact.ImageStoredAs = ContactItem.ImageStoreMode.Stream;
                Assert.True(mapi.CreateContact(contact, folder));

                ContactItem read = new ContactItem();
                read.ItemKey = contact.ItemKey;
                Assert.True(mapi.ReadContact(read));
                Assert.Equal("Turing", read.Lastname);
                Assert.Equal("+44 20 7946 0000", read.MobilePhoneNumber);
                Assert.Equal(picture, read.ImageStream);

                read.MobilePhoneNumber = "+44 20 7946 0001";
                Assert.True(mapi.WriteContact(read));
                ContactItem updated = new ContactItem();
                updated.ItemKey = contact.ItemKey;
                Assert.True(mapi.ReadContact(updated));
                Assert.Equal("+44 20 7946 0001", updated.MobilePhoneNumber);

                Assert.True(mapi.DeleteContact(updated, folder));
                Assert.False(mapi.ReadContact(updated));
            }
        }

        /// <summary>
        /// What the address book is given stays for the next session, as SmartSync needs, and
        /// each change is reported to the host as a contact event of this client.
        /// </summary>
        [Fact]
        public void KeepsItsContactsForTheNextSessionAndReportsChanges()
        {
            List<MapiEvent> events = new List<MapiEvent>();
            ContactItem contact = new ContactItem();
            contact.DisplayName = "Kept Contact";
            using (ITSMapi mapi = Open())
            {
                mapi.AddEventHandler(events.Add);
                Assert.True(mapi.CreateContact(contact, ContactsFolder(mapi)));
                MapiEvent created = Assert.Single(events);
                Assert.Equal(MapiEvent.ObjectCreated, created.EventType);
                Assert.Equal(MapiEvent.PimEventType.ContactEvent, created.PimEvent);
                Assert.Equal(mapi.ClientVersion, created.ClientType);
                Assert.Equal(((WabKey)contact.ItemKey).EntryIdString, ((BaseKey)created.ItemKey).EntryIdString);
                mapi.RemoveEventHandler(events.Add);
            }

            using (ITSMapi mapi = Open())
            {
                Component folder = ContactsFolder(mapi);
                Assert.True(mapi.GetContents(folder));
                Assert.Contains(((ItemsCol)folder.ItemsList).GetCollection.ToArray(), item => ((ContactItem)item).DisplayName == "Kept Contact");
            }
        }

        /// <summary>
        /// The address book holds contacts only, with the fields and pictures of Windows contacts.
        /// </summary>
        [Fact]
        public void OffersContactsOnlyWithTheirCapabilities()
        {
            using (ITSMapi mapi = Open())
            {
                Assert.True(mapi.IsSupported(Folders.FolderItem.Contacts));
                Assert.False(mapi.IsSupported(Folders.FolderItem.Events));
                Assert.False(mapi.EnumerateFolders((int)Folders.Restrict.Calendar));
                Assert.False(mapi.CreateCalendar(new CalendarItem(), null));

                Component folder = ContactsFolder(mapi);
                Assert.True(folder.IsImageSupported > 0);
                Assert.Equal(256, folder.IsFirstname);
            }
        }
    }
}
