using App.Contacts2;
using App.SyncAt;
using SmartConnect;

namespace App.Storage
{
    /// <summary>
    /// One SMS memory of a phone (SIM or phone), read lazily: its counts, its PDUs, and the
    /// writes, status changes and deletions on it.
    /// </summary>
    public interface ISmsStorage
    {
        int MemoryUsed
        {
            get;
        }

        int MemoryTotal
        {
            get;
        }

        /// <summary>
        /// True until the PDUs of the memory have been read.
        /// </summary>
        bool NeedToLoadMessage
        {
            get;
        }

        ISmsPdu[] Pdus
        {
            get;
        }

        void ReadByStatus(Channel iChannel, MessageStatus iStatus);

        void ReadAll(Channel iChannel);

        void DeletePdu(Channel iChannel, ISmsPdu iPdu);

        /// <summary>
        /// Stores a PDU in the memory and returns it with its index (id).
        /// </summary>
        ISmsPdu SendStoredPdu(Channel iChannel, byte[] iContent, MessageStatus iStatus, out int id);

        ISmsPdu CreatePdu(Channel iChannel, byte[] iContent, MessageStatus iStatus);

        void UpdatePdu(Channel iChannel, ISmsPdu ioPdu);
    }
}
