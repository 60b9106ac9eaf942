namespace n
{
    /// <summary>
    /// A message storage of the phone, named as the phone's message stores name it ("SM", "ME").
    /// </summary>
    public class MessageStorage
    {
        private readonly string name;

        public MessageStorage(string iName)
        {
            name = iName;
        }

        /// <summary>
        /// The storage's name.
        /// </summary>
        public string GetName()
        {
            return name;
        }
    }
}
