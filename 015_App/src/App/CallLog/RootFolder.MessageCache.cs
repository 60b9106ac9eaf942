using System;
using System.IO;
using App.CallHistory;
using App.CallLists;
using Configuration;
using Connections;

namespace App.CallLog
{
    /// <summary>
    /// The message cache of a folder: a Connections.MessageStore file at FilePath, whose record 0
    /// holds the folder's index (an Int32 count and the StoredMessage entries, as SaveIndexes
    /// writes it) and whose other records hold the messages (MessageEnvelope.WriteRecord).
    /// </summary>
    public partial class RootFolder
    {
        /// <summary>
        /// A sub-folder: it shares the parent's manager and opens its own cache file.
        /// </summary>
        public RootFolder(IMailboxNode iParent, string iName, int iId)
        {
            ParentFolder = iParent;
            FolderName = iName;
            FolderId = iId;
            RootFolder parent = iParent as RootFolder;
            if (parent != null)
            {
                Manager = parent.Manager;
            }
            if (Manager != null && !string.IsNullOrEmpty(iName))
            {
                Store = new Connections.MessageStore(FilePath);
                LoadIndexes();
            }
        }

        /// <summary>Reads the index of record 0; a damaged index leaves the folder empty.</summary>
        protected void LoadIndexes()
        {
            MessageIndexes.Clear();
            byte[] data = Store.Read(0);
            if (data == null || data.Length == 0)
            {
                return;
            }
            try
            {
                using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
                {
                    int n = reader.ReadInt32();
                    for (int i = 0; i < n; i++)
                    {
                        MessageIndexes.Add(new StoredMessage(reader, Manager.ConvertedKeys));
                    }
                }
            }
            catch (IOException)
            {
                MessageIndexes.Clear();
            }
        }

        /// <summary>
        /// The cached message of the id, or null when there is none or it cannot be read.
        /// </summary>
        public IDeviceMessage GetMessage(int iId)
        {
            if (Store == null)
            {
                return null;
            }
            byte[] data = Store.Read(iId);
            if (data == null)
            {
                return null;
            }
            try
            {
                using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
                {
                    return MessageEnvelope.ReadRecord(reader);
                }
            }
            catch (IOException)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the message as the record of the id, replacing what was there. The index entry
        /// is the caller's business (MarkRead and Add make it). False without a cache file or
        /// for a message of another kind than MessageEnvelope.
        /// </summary>
        public bool MoveMessage(IDeviceMessage iMessage, int iId)
        {
            MessageEnvelope envelope = iMessage as MessageEnvelope;
            if (Store == null || envelope == null)
            {
                return false;
            }
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryStream);
            envelope.WriteRecord(writer);
            writer.Flush();
            Store.b(iId, memoryStream.ToArray());
            return true;
        }
    }
}
