using System.Collections.Generic;
using System.IO;
using MapiLibrary;
using MapiModule;
using Xunit;

namespace VistaContacts.Tests
{
    /// <summary>
    /// The rules the jobs rest on: what the back-end's folders can hold, how its events are
    /// tagged for the host, and how the contacts folder tree is built.
    /// </summary>
    public class VistaLayerRulesTests : VistaStore
    {
        [Fact]
        public void FoldersAndItemsCarryTheCapabilitiesOfWindowsContacts()
        {
            using (ITSMapi mapi = Open())
            {
                Component contacts = FirstFolder(mapi, Folders.Restrict.Contacts);
                Assert.True(contacts.IsImageSupported > 0);
                Assert.Equal(2000, contacts.MaxPictureWidth);
                Assert.Equal(256, contacts.IsMobilePhoneNumber);
                Assert.Equal(0, contacts.IsHomeTelephone2Number);

                Assert.True(mapi.GetContents(contacts));
                ContactItem first = (ContactItem)((ItemsCol)contacts.ItemsList).GetCollection[0];
                Assert.Equal(mapi.ClientVersion, first.ContactType);
                Assert.Equal(ContactItem.MaxVistaPictureWidth, first.MaxPictureWidth);

                Component calendar = FirstFolder(mapi, Folders.Restrict.Calendar);
                Assert.True(calendar.HasAllDayEvent);
                Assert.Equal(1440, calendar.MaxEventDuration);
                Assert.True(calendar.HasEventReminder);
                Component tasks = FirstFolder(mapi, Folders.Restrict.Tasks);
                Assert.True(tasks.HasTaskReminder);
            }
        }

        /// <summary>
        /// The host takes a back-end's event only when its client type is the back-end's client
        /// version, and routes contact events (ContactEvent) apart from calendar ones
        /// (EventReceived, EventSent).
        /// </summary>
        [Fact]
        public void EventsOfADeletedContactAndOfANewFolderCarryTheirIdsForTheHost()
        {
            using (ITSMapi mapi = Open())
            {
                EventLog events = new EventLog();
                mapi.AddEventHandler(events.Add);
                Component root = FirstFolder(mapi, Folders.Restrict.Contacts);
                ContactItem contact = new ContactItem();
                contact.DisplayName = "Deleted Contact";
                Assert.True(mapi.CreateContact(contact, root));
                string id = ((VistaKey)contact.ItemKey).EntryId;
                string file = Path.Combine(ContactsDirectory, "Deleted Contact.contact");
                MapiEvent changed = events.WaitFor(e => e.FileName == file);
                Assert.NotNull(changed);
                Assert.True(mapi.UpdateContents(changed.CallEvent, changed.FileName));

                // The id of a deleted file is only known from before the deletion.
                File.Delete(file);
                Assert.True(mapi.UpdateContents((int)MapiEvent.EventTypeItem.MAPI_DELETE, file));
                MapiEvent deleted = events.WaitFor(e => e.EventType == (int)MapiEvent.EventTypeItem.MAPI_DELETE
                    && ((BaseKey)e.ItemKey).EntryIdString == id);
                Assert.NotNull(deleted);
                Assert.Equal((int)MapiEvent.ObjTypeItem.MAPI_MESSAGE, deleted.ObjType);
                Assert.Equal(mapi.ClientVersion, deleted.ClientType);
                Assert.Equal(MapiEvent.PimEventType.ContactEvent, deleted.PimEvent);
                Assert.NotEqual(MapiEvent.PimEventType.EventReceived, deleted.PimEvent);
                Assert.NotEqual(MapiEvent.PimEventType.EventSent, deleted.PimEvent);

                string folder = Path.Combine(ContactsDirectory, "Club");
                Directory.CreateDirectory(folder);
                Assert.True(mapi.UpdateContents((int)MapiEvent.EventTypeItem.MAPI_CREATE, folder));
                MapiEvent created = events.WaitFor(e => e.ItemKey != null && ((BaseKey)e.ItemKey).EntryIdString == folder);
                Assert.NotNull(created);
                Assert.Equal((int)MapiEvent.ObjTypeItem.MAPI_FOLDER, created.ObjType);
                Assert.Equal((int)MapiEvent.EventTypeItem.MAPI_CREATE, created.EventType);
            }
        }

        /// <summary>
        /// A directory with sub directories is a folder of folders; one without is a leaf, and
        /// each folder lists only its own contacts.
        /// </summary>
        [Fact]
        public void TheContactsFolderTreeFollowsTheDirectories()
        {
            Directory.CreateDirectory(Path.Combine(ContactsDirectory, "Friends", "Close"));
            Directory.CreateDirectory(Path.Combine(ContactsDirectory, "Work"));
            using (ITSMapi mapi = Open())
            {
                Composite root = (Composite)FirstFolder(mapi, Folders.Restrict.Contacts);
                Assert.Single(mapi.GetFolderCollection);
                Dictionary<string, Component> children = new Dictionary<string, Component>();
                foreach (Component child in root.Children)
                {
                    children.Add(child.Name, child);
                }
                Composite friends = Assert.IsType<Composite>(children["Friends"]);
                Component close = Assert.IsType<Item>(Assert.Single(friends.Children));
                Assert.Equal("Close", close.Name);
                Assert.Equal(Path.Combine(ContactsDirectory, "Friends"), ((VistaKey)close.ItemKey).ParentEntryId);
                Assert.IsType<Item>(children["Work"]);

                ContactItem colleague = new ContactItem();
                colleague.DisplayName = "Colleague";
                Assert.True(mapi.CreateContact(colleague, children["Work"]));
                Assert.True(mapi.GetContents(children["Work"]));
                ContactItem listed = (ContactItem)Assert.Single(((ItemsCol)children["Work"].ItemsList).GetCollection);
                Assert.Equal("Colleague", listed.DisplayName);
                Assert.True(mapi.GetContents(root));
                Assert.DoesNotContain(((ItemsCol)root.ItemsList).GetCollection.ToArray(), item => ((ContactItem)item).DisplayName == "Colleague");
            }
        }
    }
}
