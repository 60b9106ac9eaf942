using System;
namespace App.Contacts.Sim 
{
    /// <summary>
    /// One value exposed three ways: as a String, an Int or Bytes.
    /// </summary>
    public interface IMimeValue
    {
        /// <summary>
        /// String
        /// </summary>
        string String
        {
            get;
        }
        /// <summary>
        /// Int
        /// </summary>
        int Int
        {
            get;
        }
        /// <summary>
        /// Bytes
        /// </summary>
        byte[] Bytes
        {
            get;
        }
    }
}
