// Stands in for wab32.dll, the Windows Address Book that WabWrapper.CWabWrapper opens, which only
// Windows provides. It is a plain address book kept in memory for the life of the process: each
// identity's book keeps the entries it is given (named properties under an entry id) and hands
// them back, so that the address-book back-end and SmartSync can run through it. Nothing is
// written to disk.
using System;
using System.Collections.Generic;

namespace Wab32
{
    public class AddressBook
    {
        private static readonly Dictionary<string, AddressBook> books = new Dictionary<string, AddressBook>();

        private readonly string identity;
        private readonly byte[] containerId = Guid.NewGuid().ToByteArray();
        private readonly List<string> order = new List<string>();
        private readonly Dictionary<string, Dictionary<string, object>> entries = new Dictionary<string, Dictionary<string, object>>();

        private AddressBook(string identity)
        {
            this.identity = identity;
        }

        /// <summary>
        /// The identity whose book opens when none is named: the user's.
        /// </summary>
        public static string DefaultIdentity
        {
            get { return Environment.UserName; }
        }

        /// <summary>
        /// The identities that have a book: the default one and every one opened.
        /// </summary>
        public static string[] Identities
        {
            get
            {
                List<string> names = new List<string>(books.Keys);
                if (!names.Contains(DefaultIdentity))
                {
                    names.Insert(0, DefaultIdentity);
                }
                return names.ToArray();
            }
        }

        /// <summary>
        /// Opens the book of an identity (the default one for null or ""), the same book each time.
        /// </summary>
        public static AddressBook Open(string identity)
        {
            if (string.IsNullOrEmpty(identity))
            {
                identity = DefaultIdentity;
            }
            AddressBook book;
            if (!books.TryGetValue(identity, out book))
            {
                book = new AddressBook(identity);
                books.Add(identity, book);
            }
            return book;
        }

        public string Identity
        {
            get { return identity; }
        }

        /// <summary>
        /// Id of the book's container, which holds every entry.
        /// </summary>
        public byte[] ContainerId
        {
            get { return (byte[])containerId.Clone(); }
        }

        /// <summary>
        /// The ids of the entries, oldest first.
        /// </summary>
        public List<byte[]> GetEntryIds()
        {
            List<byte[]> ids = new List<byte[]>();
            foreach (string key in order)
            {
                ids.Add(FromKey(key));
            }
            return ids;
        }

        /// <summary>
        /// Keeps a new entry and returns its id.
        /// </summary>
        public byte[] CreateEntry(IDictionary<string, object> properties)
        {
            byte[] entryId = Guid.NewGuid().ToByteArray();
            string key = ToKey(entryId);
            order.Add(key);
            entries.Add(key, Copy(properties));
            return entryId;
        }

        /// <summary>
        /// A copy of an entry's properties; null when there is no such entry.
        /// </summary>
        public IDictionary<string, object> GetEntry(byte[] entryId)
        {
            Dictionary<string, object> properties;
            return entryId != null && entries.TryGetValue(ToKey(entryId), out properties) ? Copy(properties) : null;
        }

        /// <summary>
        /// Replaces an entry's properties. False when there is no such entry.
        /// </summary>
        public bool SetEntry(byte[] entryId, IDictionary<string, object> properties)
        {
            if (entryId == null || !entries.ContainsKey(ToKey(entryId)))
            {
                return false;
            }
            entries[ToKey(entryId)] = Copy(properties);
            return true;
        }

        public bool DeleteEntry(byte[] entryId)
        {
            if (entryId == null || !entries.Remove(ToKey(entryId)))
            {
                return false;
            }
            order.Remove(ToKey(entryId));
            return true;
        }

        private static Dictionary<string, object> Copy(IDictionary<string, object> properties)
        {
            Dictionary<string, object> copy = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> property in properties)
            {
                byte[] bytes = property.Value as byte[];
                copy[property.Key] = bytes != null ? bytes.Clone() : property.Value;
            }
            return copy;
        }

        private static string ToKey(byte[] entryId)
        {
            return BitConverter.ToString(entryId);
        }

        private static byte[] FromKey(string key)
        {
            string[] parts = key.Split('-');
            byte[] entryId = new byte[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                entryId[i] = Convert.ToByte(parts[i], 16);
            }
            return entryId;
        }
    }
}
