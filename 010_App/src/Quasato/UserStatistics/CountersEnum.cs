namespace Quasato.UserStatistics
{
    /// <summary>
    /// Defines the possible UserStatistics counters
    /// </summary>
    public enum CountersEnum
    {
        /// <summary>
        /// Connection counter
        /// </summary>
        Connection            = 0,
        /// <summary>
        /// Synchronize Messages counter
        /// </summary>
        SyncMsges             = 1,
        /// <summary>
        /// Sending Sms counter
        /// </summary>
        SendSms               = 2,
        /// <summary>
        /// Synchronize Contacts counter
        /// </summary>
        SyncContacts          = 3,
        /// <summary>
        /// SynchronizeEvents counter
        /// </summary>
        SyncEvents            = 4,
        /// <summary>
        /// Synchronize Files counter
        /// </summary>
        SyncFiles             = 5,
        /// <summary>
        /// Synchronize Dial counter
        /// </summary>
        SyncDial              = 6,
        /// <summary>
        /// Smart Synchronize counter
        /// </summary>
        SmartSync             = 7,
        /// <summary>
        /// Smart Backup and Restore counter
        /// </summary>
        BackupRestore         = 8,
        /// <summary>
        /// Smart Dialer counter
        /// </summary>
        Dialer                = 9,
    }
}
