/*
 * Enums for synchronization: the kind of change to an item, the kind of item, a detailed SyncState
 * that runs through Begin and End pairs for each phase, and a SyncStatus summary.
 */
namespace App.SmartSyncUi
{
    public enum ChangeKind
    {
        Creation = 0,
        Deletion = 1,
        Modification = 2 
    }

    public enum SyncState
    {
        Idle = 0,
        Cancel = 1,
        Error = 2,
        BeginSynchronize = 3,
        Synchronize = 4,
        EndSynchronize = 5,
        BeginPrepare = 6,
        OutOfbound = 7,
        NoChange = 8,
        EndPrepare = 9,
        BeginDoChanges = 10,
        BeginUpdate = 11,
        Operation = 12,
        EndUpdate = 13,
        EndDoChanges = 14,
        Done = 15,
        // How an item's last synchronization ended, as its settings keep it.
        Failed = 16,
        NeverSynced = 17
    }

    public enum ItemKind
    {
        Contacts = 0,
        Events = 1,
        Tasks = 2 
    }

    /// <summary>
    /// SyncStatus numbers differ from SyncState's: Done is 9 here and 15 there, so a value cast
    /// from one enum to the other lands on a different member.
    /// </summary>
    public enum SyncStatus
    {
        NotEnabled = 0,
        NotSupported = 1,
        ToCompute = 2,
        Ready = 3,
        Error = 4,
        Canceled = 5,
        OutOfBound = 6,
        NoChange = 7,
        Empty = 8,
        Done = 9
    }
}
