/*
 * Defines the contract for a node in a tree of named mailbox folders, and a static holder of
 * per-key counters.
 */
namespace App.CallLists
{
    using App.CallHistory;
    using global::Configuration;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Nodes form a tree through Parent and Children, persist through Load and Save with binary
    /// streams, and address messages by integer id.
    /// </summary>
    public interface IMailboxNode
    {
        IMailboxNode GetChildByName(string iName);
        IMailboxNode AddChild(string iName);
        bool Rename(string iNewName);
        void Load(BinaryReader iBr);
        void Save(BinaryWriter iBw);
        void Reset();
        void Refresh();
        bool HasMessage(int iId);
        void Open();
        void Close();
        void Sort();
        IDeviceMessage GetMessage(int iId);
        int MarkRead(IDeviceMessage iMessage, bool iRead);
        bool MoveMessage(IDeviceMessage iMessage, int iId);
        void Delete(int iId);
        bool RemoveMessage(int iId);
        void Clear();
        void Add(string iKey, IDeviceMessage iMessage);
        StoredMessage[] Indexes { get; }
        string Name { get; }
        IMailboxNode Parent { get; }
        IMailboxNode[] Children { get; }
        bool Outgoing { get; set; }
        bool IsRead { get; }
        string FilePath { get; }
    }

    /// <summary>
    /// The fields have no initializers, so each dictionary is null until assigned; being static,
    /// they are shared process-wide.
    /// </summary>
    internal class MailboxRegistry
    {
        // Fields

        internal static Dictionary<string, int> UnreadTotals;
        internal static Dictionary<string, int> FolderTotals;
        internal static Dictionary<string, int> SentTotals;
    }
}
