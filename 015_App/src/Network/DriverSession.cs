namespace Network
{
    /// <summary>
    /// The phonebook of a phone as the engine handles it: the contact API of the 010 driver
    /// (AutoClickHazardousDevice.ContactApiBase), which hands out one memory per name.
    /// </summary>
    public class DriverSession
    {
        private readonly AutoClickHazardousDevice.ContactApiBase api;

        public DriverSession(AutoClickHazardousDevice.ContactApiBase iApi)
        {
            api = iApi;
        }

        public AutoClickHazardousDevice.ContactApiBase Api
        {
            get { return api; }
        }

        /// <summary>
        /// The memory of that name (ME, SM...), or null when the phone has none.
        /// </summary>
        public n.ContactMemory GetMemory(string iName)
        {
            App.Hotspots.IPhonebook memory = api.GetMemory(iName);
            return memory == null ? null : new n.ContactMemory(memory);
        }

        public n.ContactMemory GetBook(string iName)
        {
            return GetMemory(iName);
        }

        public n.ContactMemory GetPhonebook(string iName)
        {
            return GetMemory(iName);
        }
    }
}
