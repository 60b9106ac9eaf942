namespace n
{
    using System.Collections.Generic;
    using k;
    using L;

    /// <summary>
    /// One memory of the phone's phonebook (ME, SM...) as the engine handles it: the phonebook of
    /// 010 (App.Hotspots.IPhonebook) under the engine's names.
    /// </summary>
    public class ContactMemory
    {
        private readonly App.Hotspots.IPhonebook memory;

        public ContactMemory(App.Hotspots.IPhonebook iMemory)
        {
            memory = iMemory;
        }

        public App.Hotspots.IPhonebook Memory
        {
            get { return memory; }
        }

        public string Name
        {
            get { return memory.Name; }
        }

        /// <summary>
        /// Reads the entries of the memory from the phone.
        /// </summary>
        public void Load(ChannelHandle iChannel)
        {
            memory.LoadContacts(iChannel.Channel);
        }

        /// <summary>
        /// The entries read by Load.
        /// </summary>
        public IEnumerable<PhoneContactRecord> GetEntries()
        {
            List<PhoneContactRecord> r = new List<PhoneContactRecord>();
            foreach (CellBroadcast.Contact c in memory.Contacts)
            {
                r.Add(new PhoneContactRecord(c));
            }
            return r;
        }

        /// <summary>
        /// Creates an entry in the phone memory; iId, when numeric, is the index to use.
        /// </summary>
        public PhoneContactRecord CreateEntry(ChannelHandle iChannel, string iName, string iNumber, string iId, string iGroup, string iNumber2, string iEmail, string iNote)
        {
            CellBroadcast.Contact c = memory.CreateContact(iChannel.Channel, iName, iNumber, iId, iGroup, iNumber2, iEmail, iNote);
            return c == null ? null : new PhoneContactRecord(c);
        }

        /// <summary>
        /// Writes a changed entry back to the phone.
        /// </summary>
        public void SaveEntry(ChannelHandle iChannel, PhoneContactRecord iRecord)
        {
            memory.SaveContact(iChannel.Channel, iRecord.Entry);
        }

        /// <summary>
        /// Deletes an entry from the phone.
        /// </summary>
        public void DeleteEntry(ChannelHandle iChannel, PhoneContactRecord iRecord)
        {
            memory.RemoveContact(iChannel.Channel, iRecord.Entry);
        }

        /// <summary>Number of entries the memory holds.</summary>
        public int GetMaxContacts() { return memory.MaxContacts; }
        /// <summary>True when the memory can be used.</summary>
        public bool IsValid() { return memory.IsValid; }
        /// <summary>Longest name.</summary>
        public int GetMaxNameLen() { return memory.MaxNameLen; }
        /// <summary>Longest name in UCS2.</summary>
        public int GetMaxUnicodeNameLen() { return memory.MaxUnicodeNameLen; }
        /// <summary>Longest number.</summary>
        public int GetMaxNumberLen() { return memory.MaxNumLen; }
        /// <summary>Longest group.</summary>
        public int GetMaxGroupLen() { return memory.MaxGroupLen; }
        /// <summary>Longest note.</summary>
        public int GetMaxNoteLen() { return memory.MaxTextLen; }
        /// <summary>Longest e-mail; 0 when the memory has none.</summary>
        public int GetMaxEmailLen() { return memory.MaxEmailLen; }
        /// <summary>Longest second number; 0 when the memory has none.</summary>
        public int GetMaxAdditionalNumberLen() { return memory.MaxAdditionalNumLen; }
    }
}
