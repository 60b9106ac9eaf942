using System.Collections;
using System.Collections.Generic;
using MapiLibrary;
using MapiModule;

namespace MapiModule.Tests
{
    /// <summary>
    /// A PIM back-end that keeps one contacts folder in memory, registered in the test's settings
    /// as "WPII-Memory-Component". Only the calls the tests make do anything.
    /// </summary>
    public class MemoryPimStore : IMapi
    {
        private readonly Composite contactsFolder = new Composite("Contacts", Folders.Pim.Outlook2003);
        private readonly List<ContactItem> contacts = new List<ContactItem>();
        private readonly ArrayList folders = new ArrayList();
        private bool initialized;

        public MemoryPimStore()
        {
            contactsFolder.FolderItemsType = (int)Folders.FolderItem.Contacts;
        }

        public override long Initialize()
        {
            initialized = true;
            return MapiErrorLevel.Successful;
        }

        public override long Initialize(string profileName)
        {
            return Initialize();
        }

        public override long Uninitialize()
        {
            initialized = false;
            return MapiErrorLevel.Successful;
        }

        public override bool IsInitialized
        {
            get { return initialized; }
        }

        public override bool IsSupported(Folders.FolderItem folder)
        {
            return folder == Folders.FolderItem.Contacts;
        }

        public override string DefaultProfile
        {
            get { return "Memory"; }
        }

        public override Profiles Profiles
        {
            get { return new Profiles(); }
        }

        public override Folders.Pim ClientVersion
        {
            get { return Folders.Pim.Outlook2003; }
        }

        public override bool EnumerateFolders(int folderRestrict)
        {
            folders.Clear();
            if ((folderRestrict & (int)Folders.Restrict.Contacts) != 0)
                folders.Add(contactsFolder);
            return true;
        }

        public override ArrayList GetFolderCollection
        {
            get { return (ArrayList)folders.Clone(); }
        }

        public override bool GetContents(Component icomponent)
        {
            ItemsCol items = (ItemsCol)icomponent.ItemsList;
            items.Clear();
            foreach (ContactItem contact in contacts)
                items.Add(contact);
            return icomponent == contactsFolder;
        }

        public override bool CreateContact(ContactItem ci, Component icomponent)
        {
            if (icomponent != contactsFolder)
                return false;
            contacts.Add(ci);
            return true;
        }

        public override bool UpdateContents(int eventType, string fileName) { return false; }
        public override bool ReadContact(ContactItem ci) { return false; }
        public override bool WriteContact(ContactItem ci) { return false; }
        public override bool DeleteContact(ContactItem ci, Component icomponent) { return false; }
        public override bool ReadContactFromMessage(string filename, ContactItem ci) { return false; }
        public override bool ReadTask(TaskItem ci) { return false; }
        public override bool WriteTask(TaskItem ci) { return false; }
        public override bool DeleteTask(TaskItem ci, Component icomponent) { return false; }
        public override bool CreateTask(TaskItem ci, Component icomponent) { return false; }
        public override bool ReadCalendar(CalendarItem ci) { return false; }
        public override bool WriteCalendar(CalendarItem ci) { return false; }
        public override bool DeleteCalendar(CalendarItem ci, Component icomponent) { return false; }
        public override bool CreateCalendar(CalendarItem ci, Component icomponent) { return false; }

        protected override void Dispose(bool calledByUser)
        {
        }
    }
}
