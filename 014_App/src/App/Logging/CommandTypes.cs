/*
 * SyncCommand values are numbered implicitly from 0 and pair a Start and a Stop for each
 * synchronized kind, besides the close commands. BackupAction numbers save, restore and remove
 * steps, and CommandHandler is an event delegate carrying PhoneActionEventArgs.
 */
namespace App.Logging
{
    public enum SyncCommand
    {
        CloseOutphone,
        CloseDialer,
        CloseDirectSync,
        StartSyncMessages,
        StopSyncMessages,
        StartSyncContacts,
        StopSyncContacts,
        StartSyncEvents,
        StopSyncEvents,
        CloseOutphoneAndCleanCache,
        StartSyncFiles,
        StopSyncFiles,
        StartSyncCalls,
        StopSyncCalls
    }
    
    public enum BackupAction
    {
        SAVE = 0,
        RESTORE_AT_STARTUP = 1,
        RESTORE = 2,
        REMOVE = 3
    }
    
    public delegate void CommandHandler(System.Object sender, PhoneActionEventArgs args);
}
