using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using MapiLibrary;
using Wab32;

namespace WabWrapper
{
    /// <summary>
    /// The address-book half of the WAB layer, which CMapiLayer forwards to. It opens the Windows
    /// Address Book of a profile (an identity), shows its container as one contacts folder, and
    /// reads and writes its entries as contacts: an entry holds the contact's fields as named
    /// properties. Each change it makes is reported on Status, as the address book's own
    /// notifications report it.
    /// </summary>
    public class CWabWrapper : IDisposable
    {
        /// <summary>
        /// Contact fields kept in an entry: every field that can be read and set, but the key and
        /// the client type, which belong to the back-end.
        /// </summary>
        private static readonly List<PropertyInfo> s_ContactFields = GetContactFields();

        public event StatusEventHandler Status;

        private readonly MapiLibrary.Log m_Logger;
        private readonly Folders m_Folders = new Folders();
        private readonly Profiles m_Profiles = new Profiles();
        private AddressBook m_AddressBook;

        public CWabWrapper(string categoryID)
        {
            m_Logger = new MapiLibrary.Log(categoryID);
        }

        /// <summary>
        /// Opens the address book of a profile (the default one for null).
        /// </summary>
        /// <returns>0 when it is open</returns>
        public long Open(string profileName)
        {
            m_AddressBook = AddressBook.Open(profileName);
            m_Logger.Info("Address book opened: " + m_AddressBook.Identity);
            return MapiModule.MapiErrorLevel.Successful;
        }

        public bool IsSupported(Folders.FolderItem folder)
        {
            return folder == Folders.FolderItem.Contacts;
        }

        public string GetDefaultProfile()
        {
            return AddressBook.DefaultIdentity;
        }

        public Profiles GetProfiles()
        {
            m_Profiles.Clear();
            foreach (string identity in AddressBook.Identities)
            {
                m_Profiles.Add(identity);
            }
            return m_Profiles;
        }

        /// <summary>
        /// The address book has one folder: its container, named after the identity.
        /// </summary>
        public bool EnumerateFolders(int folderRestrict)
        {
            m_Folders.Clear();
            if (m_AddressBook == null || (folderRestrict & (int)Folders.FolderItem.Contacts) == 0)
            {
                return false;
            }
            WabKey key = new WabKey();
            key.EntryId = m_AddressBook.ContainerId;
            m_Folders.AddFolder(m_AddressBook.Identity, key, (int)Folders.FolderItem.Contacts, true, Folders.Pim.WAB);
            return true;
        }

        public ArrayList GetFolderCollection()
        {
            return m_Folders.GetCollection;
        }

        /// <summary>
        /// Fills the folder's items with every contact of the address book.
        /// </summary>
        public bool ListContact(Component icomponent)
        {
            if (m_AddressBook == null || icomponent == null || !(icomponent.ItemKey is WabKey))
            {
                return false;
            }
            ItemsCol items = (ItemsCol)icomponent.ItemsList;
            items.Clear();
            foreach (byte[] entryId in m_AddressBook.GetEntryIds())
            {
                ContactItem contact = new ContactItem();
                contact.ItemKey = MakeKey(entryId);
                ReadContact(contact);
                items.Add(contact);
            }
            m_Logger.Debug(string.Format("{0} contact(s) listed", items.GetCollection.Count));
            return true;
        }

        public bool ReadContact(ContactItem contact)
        {
            WabKey key = contact == null ? null : contact.ItemKey as WabKey;
            IDictionary<string, object> entry = (m_AddressBook == null || key == null) ? null : m_AddressBook.GetEntry(key.EntryId);
            if (entry == null)
            {
                return false;
            }
            contact.ContactType = Folders.Pim.WAB;
            foreach (PropertyInfo field in s_ContactFields)
            {
                object value;
                if (entry.TryGetValue(field.Name, out value))
                {
                    field.SetValue(contact, value, null);
                }
            }
            return true;
        }

        public bool WriteContact(ContactItem contact)
        {
            WabKey key = contact == null ? null : contact.ItemKey as WabKey;
            if (m_AddressBook == null || key == null || !m_AddressBook.SetEntry(key.EntryId, ToEntry(contact)))
            {
                return false;
            }
            RaiseStatus(MapiEvent.ObjectModified, key);
            return true;
        }

        public bool DeleteContact(ContactItem contact, Component icomponent)
        {
            WabKey key = contact == null ? null : contact.ItemKey as WabKey;
            if (m_AddressBook == null || key == null || !m_AddressBook.DeleteEntry(key.EntryId))
            {
                return false;
            }
            RaiseStatus(MapiEvent.ObjectDeleted, key);
            return true;
        }

        /// <summary>
        /// Adds the contact to the address book and gives it its new key.
        /// </summary>
        public bool CreateContact(ContactItem contact, Component icomponent)
        {
            if (m_AddressBook == null || contact == null)
            {
                return false;
            }
            WabKey key = MakeKey(m_AddressBook.CreateEntry(ToEntry(contact)));
            contact.ItemKey = key;
            RaiseStatus(MapiEvent.ObjectCreated, key);
            return true;
        }

        public void Dispose()
        {
            m_AddressBook = null;
            m_Folders.Clear();
        }

        private WabKey MakeKey(byte[] entryId)
        {
            WabKey key = new WabKey();
            key.EntryId = entryId;
            key.ParentEntryId = m_AddressBook.ContainerId;
            return key;
        }

        private static IDictionary<string, object> ToEntry(ContactItem contact)
        {
            Dictionary<string, object> entry = new Dictionary<string, object>();
            foreach (PropertyInfo field in s_ContactFields)
            {
                entry[field.Name] = field.GetValue(contact, null);
            }
            return entry;
        }

        private void RaiseStatus(int eventType, WabKey key)
        {
            if (Status != null)
            {
                MapiEvent evt = new MapiEvent();
                evt.PimEvent = MapiEvent.PimEventType.ContactEvent;
                evt.ClientType = Folders.Pim.WAB;
                evt.EventType = eventType;
                evt.ObjType = MapiEvent.Message;
                evt.ItemKey = key;
                Status(evt);
            }
        }

        private static List<PropertyInfo> GetContactFields()
        {
            List<PropertyInfo> fields = new List<PropertyInfo>();
            foreach (PropertyInfo field in typeof(ContactItem).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.CanRead && field.CanWrite && field.GetIndexParameters().Length == 0
                    && field.Name != "ItemKey" && field.Name != "ContactType")
                {
                    fields.Add(field);
                }
            }
            return fields;
        }
    }
}
