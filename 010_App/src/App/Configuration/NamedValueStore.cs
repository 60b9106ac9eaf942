using System.Collections;

namespace App.Configuration
{
    /// <summary>
    /// Named values kept in memory, as text or bytes: the store under AtCommandCache.
    /// </summary>
    public class NamedValueStore
    {
        /// <summary>
        /// The stored entries by name.
        /// </summary>
        protected Hashtable entries = new Hashtable();

        /// <summary>
        /// Forgets every entry.
        /// </summary>
        public void Clear()
        {
            entries.Clear();
        }

        /// <summary>
        /// Stores a text under a name.
        /// </summary>
        protected void SetText(string iName, string iValue)
        {
            entries[iName] = iValue;
        }

        /// <summary>
        /// Stores bytes under a name.
        /// </summary>
        protected void SetBytes(string iName, byte[] iValue)
        {
            entries[iName] = iValue;
        }

        /// <summary>
        /// The text stored under a name, or null.
        /// </summary>
        protected string GetText(string iName)
        {
            return entries[iName] as string;
        }

        /// <summary>
        /// The bytes stored under a name, or null.
        /// </summary>
        protected byte[] GetBytes(string iName)
        {
            return entries[iName] as byte[];
        }

        /// <summary>
        /// The names of the stored entries.
        /// </summary>
        protected ICollection GetNames()
        {
            return entries.Keys;
        }
    }
}
