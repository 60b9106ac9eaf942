/*
 * Keeps a tree of mail folders in which each node holds StoredMessage index entries and child
 * folders, and writes both back through a message store and a manager. Open and Close form a
 * reference count, and only the Close that brings it to zero saves the entries into the store and
 * has the manager save its index. Entries are added by MarkRead or Add, removed by RemoveMessage
 * or Clear, and deduplicated by Key after each MarkRead. Save writes the folder tree and Load
 * reads it back in the same recursive layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Configuration;
using App.CallLists;
using App.CallHistory;

namespace App.CallLog
{
    public partial class RootFolder : IMailboxNode
    {
        /// <summary>
        /// While this is null, SaveIndexes, RemoveMessage, Clear and Sort do nothing and MarkRead
        /// returns -1.
        /// </summary>
        protected Connections.MessageStore Store;

        protected int Ordinal;

        protected IMailboxNode ParentFolder;

        protected int BusyCount;

        protected int FolderId;

        protected string FolderName;

        protected App.Printing.MessageStore Manager;

        protected bool IsOutgoing;

        protected ArrayList MessageIndexes = new ArrayList();

        /// <summary>
        /// Refresh, Reset, Save, HasMessage and Children cast each child to RootFolder, so every
        /// child must be one.
        /// </summary>
        protected ArrayList ChildFolders = new ArrayList();

        public RootFolder()
        {
        }

        /// <summary>
        /// Builds a nameless root with no parent; Rename reads ParentFolder, so on such a node it
        /// works only when the name is unchanged.
        /// </summary>
        public RootFolder(App.Printing.MessageStore iManager)
        {
            Manager = iManager;
            FolderName = "";
            ParentFolder = null;
        }

        /// <summary>
        /// Keeps one entry per Key. A later entry with a repeated Key replaces the kept one only if
        /// its MeId is non-null; for example (k, MeId null) then (k, MeId "x") leaves only the
        /// second. The list is rebuilt only when a repeat was found, so a list without repeats
        /// keeps its order.
        /// </summary>
        internal void RemoveDuplicateIndexes()
        {
            bool flag = false;
            Dictionary<string, StoredMessage> byKey = new Dictionary<string, StoredMessage>();
            foreach (StoredMessage entry in MessageIndexes)
            {
                if (byKey.ContainsKey(entry.Key))
                {
                    flag = true;
                    if (entry.MeId != null)
                    {
                        byKey[entry.Key] = entry;
                    }
                }
                else
                {
                    byKey.Add(entry.Key, entry);
                }
            }
            if (flag)
            {
                MessageIndexes.Clear();
                MessageIndexes.AddRange(byKey.Values);
            }
        }

        public void Refresh()
        {
            foreach (StoredMessage entry in MessageIndexes)
            {
                // Entries in the "@TRASH" folder are always marked Cache, whatever keys the
                // manager holds.
                if (FolderName != "@TRASH")
                {
                    // Phone keys are checked before SIM keys, so an entry known to both is marked
                    // Phone.
                    if (Manager.HasPhoneKey(entry))
                    {
                        entry.Location = StorageLocation.Phone;
                    }
                    else if (Manager.IsInSimKeys(entry))
                    {
                        entry.Location = StorageLocation.Sim;
                    }
                    else
                    {
                        entry.Location = StorageLocation.Cache;
                    }
                }
                else
                {
                    entry.Location = StorageLocation.Cache;
                }
            }
            foreach (RootFolder folder in ChildFolders)
            {
                folder.Refresh();
            }
        }

        /// <summary>
        /// Children are reset first, and this folder's entries are saved before the store is
        /// dropped and the lists are cleared.
        /// </summary>
        public void Reset()
        {
            foreach (RootFolder folder in ChildFolders)
            {
                folder.Reset();
            }
            if (Store != null)
            {
                SaveIndexes(Store);
                Store.b();
                Store = null;
            }
            MessageIndexes.Clear();
            ChildFolders.Clear();
        }

        public StoredMessage[] Indexes
        {
            get
            {
                return (StoredMessage[])MessageIndexes.ToArray(typeof(StoredMessage));
            }
        }

        /// <summary>
        /// Returns true without change for the same name and false when the parent already has a
        /// child of that name; AddChild(string) only looks a child up.
        /// </summary>
        public bool Rename(string iNewName)
        {
            if (iNewName == FolderName)
            {
                return true;
            }
            if (ParentFolder.AddChild(iNewName) != null)
            {
                return false;
            }
            FolderName = iNewName;
            Manager.MarkIndexDirty();
            return true;
        }

        public void Open()
        {
            BusyCount++;
        }

        public void Close()
        {
            BusyCount--;
            // Nested Open/Close pairs persist only at the outermost Close, and only when a store
            // is attached.
            if (BusyCount == 0 && Store != null)
            {
                SaveIndexes(Store);
                Store.c();
                Manager.SaveIndex();
            }
        }

        public void Sort()
        {
            if (Store != null)
            {
                Store.Sort();
            }
        }

        /// <summary>
        /// The number from Store.C() becomes both the new entry's id and the target of MoveMessage,
        /// and it is the return value. Deduplication afterwards merges the entry with any existing
        /// one of the same Key.
        /// </summary>
        public int MarkRead(IDeviceMessage iMessage, bool iRead)
        {
            if (Store != null && iMessage != null)
            {
                int num = Store.C();
                StoredMessage entry = new StoredMessage(iMessage, num);
                entry.IsRead = iRead;
                MessageIndexes.Add(entry);
                this.MoveMessage(iMessage, num);
                RemoveDuplicateIndexes();
                return num;
            }
            return -1;
        }

        public void Delete(int iId)
        {
            foreach (StoredMessage entry in MessageIndexes)
            {
                if (entry.MessageId == iId)
                {
                    Manager.DeleteMessage(entry);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true even when no entry has this id; false only when an exception was caught.
        /// The Open/Close pair persists the change when no outer Open is active.
        /// </summary>
        public bool RemoveMessage(int iId)
        {
            bool result = false;
            if (Store == null)
            {
                return result;
            }
            this.Open();
            try
            {
                for (int i = 0; i < MessageIndexes.Count; i++)
                {
                    if (((StoredMessage)MessageIndexes[i]).MessageId == iId)
                    {
                        // MMS entries are keyed in the manager by MeId, other entries by Key.
                        if (((StoredMessage)MessageIndexes[i]).IsMms)
                        {
                            Manager.RemoveKey(((StoredMessage)MessageIndexes[i]).MeId);
                        }
                        else
                        {
                            Manager.RemoveKey(((StoredMessage)MessageIndexes[i]).Key);
                        }
                        MessageIndexes.RemoveAt(i);
                        Store.b(iId);
                        break;
                    }
                }
                result = true;
            }
            catch
            {
                result = false;
            }
            finally
            {
                this.Close();
            }
            return result;
        }

        /// <summary>
        /// Each listed MessageId is passed to Store.b before the list is emptied; the closing Close
        /// saves the empty index when no outer Open is active.
        /// </summary>
        public void Clear()
        {
            if (Store == null)
            {
                return;
            }
            this.Open();
            try
            {
                for (int i = 0; i < MessageIndexes.Count; i++)
                {
                    Store.b(((StoredMessage)MessageIndexes[i]).MessageId);
                }
                MessageIndexes.Clear();
            }
            finally
            {
                this.Close();
            }
        }

        /// <summary>
        /// A matching Key means nothing new is added; the message is moved onto that entry's id
        /// only when the entry is not acknowledged and its MeId differs. With no match the message
        /// is added through MarkRead as already read.
        /// </summary>
        public void Add(string iKey, IDeviceMessage iMessage)
        {
            bool flag = false;
            for (int i = 0; i < MessageIndexes.Count; i++)
            {
                if (((StoredMessage)MessageIndexes[i]).Key == iKey)
                {
                    if (!((StoredMessage)MessageIndexes[i]).IsAck && ((StoredMessage)MessageIndexes[i]).MeId != iMessage.MeId)
                    {
                        this.MoveMessage(iMessage, ((StoredMessage)MessageIndexes[i]).MessageId);
                    }
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                this.MarkRead(iMessage, true);
            }
        }

        /// <summary>
        /// Layout: an Int32 count followed by each entry's own Save output, passed to Store.b with
        /// 0 as the first argument.
        /// </summary>
        protected void SaveIndexes(Connections.MessageStore iFile)
        {
            if (Store == null)
            {
                return;
            }
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            binaryWriter.Write(MessageIndexes.Count);
            foreach (StoredMessage entry in MessageIndexes)
            {
                entry.Save(binaryWriter);
            }
            binaryWriter.Flush();
            Store.b(0, memoryStream.ToArray());
        }

        /// <summary>
        /// Marks the manager index dirty; Load adds children directly and leaves it unmarked.
        /// </summary>
        internal void AddChild(IMailboxNode iChild)
        {
            ChildFolders.Add(iChild);
            Manager.MarkIndexDirty();
        }

        /// <summary>
        /// The name is checked against the parent's children, and the check is skipped at the root.
        /// If it passes, a new child with a fresh Manager.UniqueId is always created and added.
        /// </summary>
        public IMailboxNode GetChildByName(string iName)
        {
            if (ParentFolder != null && ParentFolder.AddChild(iName) != null)
            {
                return null;
            }
            IMailboxNode child = new RootFolder(this, iName, Manager.UniqueId);
            this.AddChild(child);
            return child;
        }

        /// <summary>
        /// Returns the first child whose Name matches, or null.
        /// </summary>
        public IMailboxNode AddChild(string iName)
        {
            foreach (IMailboxNode child in ChildFolders)
            {
                if (child.Name == iName)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads what Save writes: an Int32 count, then per child an Int32 id, its name and its own
        /// subtree. The stored id is discarded and each child is built with Manager.UniqueId.
        /// </summary>
        public void Load(BinaryReader iBr)
        {
            int num = iBr.ReadInt32();
            int num2 = 0;
            while (num2 < num)
            {
                iBr.ReadInt32();
                RootFolder child = new RootFolder(this, iBr.ReadString(), Manager.UniqueId);
                child.Load(iBr);
                ChildFolders.Add(child);
                num2++;
            }
        }

        /// <summary>
        /// Depth-first: a root with child A holding child B writes 1, A's id, "A", 1, B's id, "B",
        /// 0.
        /// </summary>
        public void Save(BinaryWriter iBw)
        {
            iBw.Write(ChildFolders.Count);
            foreach (RootFolder folder in ChildFolders)
            {
                iBw.Write(folder.FolderId);
                iBw.Write(folder.FolderName);
                folder.Save(iBw);
            }
        }

        /// <summary>
        /// False as soon as any child returns false, otherwise true unless iId equals FolderId; a
        /// leaf with FolderId 5 gives false for 5 and true for 6.
        /// </summary>
        public bool HasMessage(int iId)
        {
            foreach (RootFolder folder in ChildFolders)
            {
                if (!folder.HasMessage(iId))
                {
                    return false;
                }
            }
            return iId != FolderId;
        }

        public string FilePath
        {
            get
            {
                return Manager.MessageFilePath(FolderName, FolderId);
            }
        }

        public string Name
        {
            get
            {
                return FolderName;
            }
        }

        public IMailboxNode Parent
        {
            get
            {
                return ParentFolder;
            }
        }

        public IMailboxNode[] Children
        {
            get
            {
                return (RootFolder[])ChildFolders.ToArray(typeof(RootFolder));
            }
        }

        public bool Outgoing
        {
            get
            {
                return IsOutgoing;
            }
            set
            {
                IsOutgoing = value;
            }
        }

        /// <summary>
        /// True for an empty folder; child folders are not consulted.
        /// </summary>
        public bool IsRead
        {
            get
            {
                foreach (StoredMessage entry in MessageIndexes)
                {
                    if (!entry.IsRead)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return MessageIndexes.Count == 0;
            }
        }
    }
}
