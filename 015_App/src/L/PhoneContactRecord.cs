namespace L
{
    /// <summary>
    /// One entry of a phone memory as the engine handles it: the phonebook entry of 010
    /// (CellBroadcast.Contact) read and written under the engine's names.
    /// </summary>
    public class PhoneContactRecord
    {
        private readonly CellBroadcast.Contact entry;

        public PhoneContactRecord(CellBroadcast.Contact iEntry)
        {
            entry = iEntry;
        }

        /// <summary>
        /// The 010 entry.
        /// </summary>
        public CellBroadcast.Contact Entry
        {
            get { return entry; }
        }

        /// <summary>Name.</summary>
        public string GetName() { return entry.Name ?? ""; }
        /// <summary>Number.</summary>
        public string GetNumber() { return entry.Number ?? ""; }
        /// <summary>Second number.</summary>
        public string GetAdditionalNumber() { return entry.AdditionalNumber ?? ""; }
        /// <summary>Note.</summary>
        public string GetNote() { return entry.Text ?? ""; }
        /// <summary>Group.</summary>
        public string GetGroup() { return entry.Group ?? ""; }
        /// <summary>E-mail.</summary>
        public string GetEmail() { return entry.Email ?? ""; }
        /// <summary>Index in the phone memory.</summary>
        public int GetIndex() { return entry.Id; }

        public void SetName(string iName) { entry.Name = iName; }
        public void SetNumber(string iNumber) { entry.Number = iNumber; }
        public void SetAdditionalNumber(string iNumber) { entry.AdditionalNumber = iNumber; }
        public void SetNote(string iNote) { entry.Text = iNote; }
        public void SetGroup(string iGroup) { entry.Group = iGroup; }
        public void SetEmail(string iEmail) { entry.Email = iEmail; }
        public void SetIndex(int iIndex) { entry.Id = iIndex; }

        public override string ToString()
        {
            return GetName() + " " + GetNumber();
        }
    }
}
