namespace Phone
{
    /// <summary>
    /// An MMS kept in the phone (App.Contacts.Sim.AleaEntry of 010).
    /// </summary>
    public class StoredMms
    {
        private readonly App.Contacts.Sim.AleaEntry entry;

        public StoredMms(App.Contacts.Sim.AleaEntry iEntry)
        {
            entry = iEntry;
        }

        /// <summary>The MMS in its encoded form.</summary>
        public byte[] GetPdu()
        {
            return entry.Pdu;
        }

        /// <summary>The folder it is in.</summary>
        public SmsFolderType GetFolder()
        {
            return (SmsFolderType)(int)entry.Location;
        }
    }
}
