namespace App.Sims
{
    using System.IO;

    /// <summary>
    /// What an event or to-do store can keep. The int members are maximum text lengths (0 for
    /// none); the Need members mark fields the store cannot do without.
    /// </summary>
    public interface ICapabilities
    {
        bool AllDayEvent { get; set; }

        bool CanBeCalled { get; set; }

        bool CanBeRecurrent { get; set; }

        bool CanBeSent { get; set; }

        bool CanBeTentative { get; set; }

        bool CanHaveAlarmDate { get; set; }

        bool CanHaveAlarmTime { get; set; }

        bool CanHaveAudioReminder { get; set; }

        bool CanHaveBirthday { get; set; }

        bool CanHaveCancelledStatus { get; set; }

        bool CanHaveCompletedDate { get; set; }

        int CanHaveDescription { get; set; }

        bool CanHaveDueDate { get; set; }

        bool CanHaveEndDate { get; set; }

        bool CanHaveEndTime { get; set; }

        int CanHaveLocation { get; set; }

        bool CanHavePriority { get; set; }

        bool CanHaveReminder { get; set; }

        bool CanHaveStartDate { get; set; }

        int CanHaveSubject { get; set; }

        bool CanNeedAlarmDueDate { get; set; }

        bool CanNeedDueDate { get; set; }

        bool CanNeedEndDate { get; set; }

        bool CanNeedStartDate { get; set; }

        string[] EventCategories { get; set; }

        string[] EventClasses { get; set; }

        int MaxEventDuration { get; set; }

        bool RefreshList { get; set; }

        /// <summary>
        /// Writes the capabilities so that they can be read back from a cache.
        /// </summary>
        void Save(Stream oStream);
    }
}
