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
        protected Hashtable bis = new Hashtable();

        /// <summary>
        /// Forgets every entry.
        /// </summary>
        public void A()
        {
            bis.Clear();
        }

        /// <summary>
        /// Stores a text under a name.
        /// </summary>
        protected void gsu(string iName, string iValue)
        {
            bis[iName] = iValue;
        }

        /// <summary>
        /// Stores bytes under a name.
        /// </summary>
        protected void gsw(string iName, byte[] iValue)
        {
            bis[iName] = iValue;
        }

        /// <summary>
        /// The text stored under a name, or null.
        /// </summary>
        protected string gsg(string iName)
        {
            return bis[iName] as string;
        }

        /// <summary>
        /// The bytes stored under a name, or null.
        /// </summary>
        protected byte[] gsh(string iName)
        {
            return bis[iName] as byte[];
        }

        /// <summary>
        /// The names of the stored entries.
        /// </summary>
        protected ICollection gry()
        {
            return bis.Keys;
        }
    }
}
