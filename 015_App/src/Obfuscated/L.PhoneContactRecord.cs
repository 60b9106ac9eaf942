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
        public string A() { return entry.Name ?? ""; }
        /// <summary>Number.</summary>
        public string B() { return entry.Number ?? ""; }
        /// <summary>Second number.</summary>
        public string C() { return entry.AdditionalNumber ?? ""; }
        /// <summary>Note.</summary>
        public string D() { return entry.Text ?? ""; }
        /// <summary>Group.</summary>
        public string E() { return entry.Group ?? ""; }
        /// <summary>E-mail.</summary>
        public string F() { return entry.Email ?? ""; }
        /// <summary>Index in the phone memory.</summary>
        public int H() { return entry.Id; }

        public void a(string iName) { entry.Name = iName; }
        public void b(string iNumber) { entry.Number = iNumber; }
        public void c(string iNumber) { entry.AdditionalNumber = iNumber; }
        public void d(string iNote) { entry.Text = iNote; }
        public void e(string iGroup) { entry.Group = iGroup; }
        public void f(string iEmail) { entry.Email = iEmail; }
        public void h(int iIndex) { entry.Id = iIndex; }

        public override string ToString()
        {
            return A() + " " + B();
        }
    }
}
