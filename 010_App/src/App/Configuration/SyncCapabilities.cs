namespace App.Configuration
{
    /// <summary>
    /// What a phone's calendar keeps of an event or to-do: the fields it has, the ones it
    /// requires, text lengths, and its categories and classes. Loaded from the driver file by the
    /// calendar sources; a field is supported unless the driver says otherwise.
    /// </summary>
    public class SyncCapabilities
    {
        public string[] Categories = new string[0];
        public string[] Classes = new string[0];
        public bool HasCreationDate = true;
        public bool HasCompletedDate = true;
        public bool HasDisplayReminder = true;
        public bool HasDueDate = true;
        public bool HasStartDate = true;
        public bool HasEndDate = true;
        public bool HasAudioReminder = true;
        public bool HasRecurenceRule = true;
        public bool HasRecurenceExtendedRule = true;
        public bool HasAlarmDate = true;
        public bool HasAlarmDateTime = true;
        public bool HasAlarmSnooze = true;
        public bool HasAlarmRepeat = true;
        public bool HasAlarmContent = true;
        public bool HasPriority = true;
        public bool RequireStartDate = false;
        public bool RequireEndDate = false;
        public bool RequireDueDate = false;
        public int MaxDescriptionLen = 1000;
        public int MaxSummaryLen = 1000;
        public int MaxLocationLen = 1000;
    }
}
