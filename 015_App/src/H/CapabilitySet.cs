namespace H
{
    using System;
    using System.IO;
    using App.Sims;

    /// <summary>
    /// Capabilities of an event or to-do store, filled by the store and cached with Save and Load.
    /// </summary>
    public class CapabilitySet : ICapabilities
    {
        #region Properties

        public bool AllDayEvent { get; set; }

        public bool CanBeCalled { get; set; }

        public bool CanBeRecurrent { get; set; }

        public bool CanBeSent { get; set; }

        public bool CanBeTentative { get; set; }

        public bool CanHaveAlarmDate { get; set; }

        public bool CanHaveAlarmTime { get; set; }

        public bool CanHaveAudioReminder { get; set; }

        public bool CanHaveBirthday { get; set; }

        public bool CanHaveCancelledStatus { get; set; }

        public bool CanHaveCompletedDate { get; set; }

        public int CanHaveDescription { get; set; }

        public bool CanHaveDueDate { get; set; }

        public bool CanHaveEndDate { get; set; }

        public bool CanHaveEndTime { get; set; }

        public int CanHaveLocation { get; set; }

        public bool CanHavePriority { get; set; }

        public bool CanHaveReminder { get; set; }

        public bool CanHaveStartDate { get; set; }

        public int CanHaveSubject { get; set; }

        public bool CanNeedAlarmDueDate { get; set; }

        public bool CanNeedDueDate { get; set; }

        public bool CanNeedEndDate { get; set; }

        public bool CanNeedStartDate { get; set; }

        private string[] eventCategories = new string[0];

        public string[] EventCategories
        {
            get { return eventCategories; }
            set { eventCategories = value ?? new string[0]; }
        }

        private string[] eventClasses = new string[0];

        public string[] EventClasses
        {
            get { return eventClasses; }
            set { eventClasses = value ?? new string[0]; }
        }

        public int MaxEventDuration { get; set; }

        public bool RefreshList { get; set; }

        #endregion

        /// <summary>
        /// Capabilities of a store that keeps every field.
        /// </summary>
        public static CapabilitySet Unrestricted()
        {
            CapabilitySet r = new CapabilitySet();
            foreach (System.Reflection.PropertyInfo p in typeof(CapabilitySet).GetProperties())
            {
                if (p.PropertyType == typeof(bool) && p.Name.StartsWith("Can") && !p.Name.StartsWith("CanNeed"))
                {
                    p.SetValue(r, true, null);
                }
                else if (p.PropertyType == typeof(int) && p.Name.StartsWith("Can"))
                {
                    p.SetValue(r, Int32.MaxValue, null);
                }
            }
            r.AllDayEvent = true;
            return r;
        }

        #region Serialization

        public void Save(Stream oStream)
        {
            BinaryWriter w = new BinaryWriter(oStream);
            w.Write(AllDayEvent);
            w.Write(CanBeCalled);
            w.Write(CanBeRecurrent);
            w.Write(CanBeSent);
            w.Write(CanBeTentative);
            w.Write(CanHaveAlarmDate);
            w.Write(CanHaveAlarmTime);
            w.Write(CanHaveAudioReminder);
            w.Write(CanHaveBirthday);
            w.Write(CanHaveCancelledStatus);
            w.Write(CanHaveCompletedDate);
            w.Write(CanHaveDescription);
            w.Write(CanHaveDueDate);
            w.Write(CanHaveEndDate);
            w.Write(CanHaveEndTime);
            w.Write(CanHaveLocation);
            w.Write(CanHavePriority);
            w.Write(CanHaveReminder);
            w.Write(CanHaveStartDate);
            w.Write(CanHaveSubject);
            w.Write(CanNeedAlarmDueDate);
            w.Write(CanNeedDueDate);
            w.Write(CanNeedEndDate);
            w.Write(CanNeedStartDate);
            w.Write(EventCategories.Length);
            foreach (string s in EventCategories)
            {
                w.Write(s ?? "");
            }
            w.Write(EventClasses.Length);
            foreach (string s in EventClasses)
            {
                w.Write(s ?? "");
            }
            w.Write(MaxEventDuration);
            w.Write(RefreshList);
            w.Flush();
        }

        /// <summary>
        /// Reads capabilities written by Save; null when the data cannot be read.
        /// </summary>
        public static CapabilitySet Load(byte[] iData)
        {
            if (iData == null || iData.Length == 0)
            {
                return null;
            }
            CapabilitySet r = new CapabilitySet();
            try
            {
                BinaryReader b = new BinaryReader(new MemoryStream(iData));
                r.AllDayEvent = b.ReadBoolean();
                r.CanBeCalled = b.ReadBoolean();
                r.CanBeRecurrent = b.ReadBoolean();
                r.CanBeSent = b.ReadBoolean();
                r.CanBeTentative = b.ReadBoolean();
                r.CanHaveAlarmDate = b.ReadBoolean();
                r.CanHaveAlarmTime = b.ReadBoolean();
                r.CanHaveAudioReminder = b.ReadBoolean();
                r.CanHaveBirthday = b.ReadBoolean();
                r.CanHaveCancelledStatus = b.ReadBoolean();
                r.CanHaveCompletedDate = b.ReadBoolean();
                r.CanHaveDescription = b.ReadInt32();
                r.CanHaveDueDate = b.ReadBoolean();
                r.CanHaveEndDate = b.ReadBoolean();
                r.CanHaveEndTime = b.ReadBoolean();
                r.CanHaveLocation = b.ReadInt32();
                r.CanHavePriority = b.ReadBoolean();
                r.CanHaveReminder = b.ReadBoolean();
                r.CanHaveStartDate = b.ReadBoolean();
                r.CanHaveSubject = b.ReadInt32();
                r.CanNeedAlarmDueDate = b.ReadBoolean();
                r.CanNeedDueDate = b.ReadBoolean();
                r.CanNeedEndDate = b.ReadBoolean();
                r.CanNeedStartDate = b.ReadBoolean();
                r.EventCategories = new string[b.ReadInt32()];
                for (int i = 0; i < r.EventCategories.Length; i++)
                {
                    r.EventCategories[i] = b.ReadString();
                }
                r.EventClasses = new string[b.ReadInt32()];
                for (int i = 0; i < r.EventClasses.Length; i++)
                {
                    r.EventClasses[i] = b.ReadString();
                }
                r.MaxEventDuration = b.ReadInt32();
                r.RefreshList = b.ReadBoolean();
            }
            catch (IOException)
            {
                return null;
            }
            return r;
        }

        #endregion
    }
}
