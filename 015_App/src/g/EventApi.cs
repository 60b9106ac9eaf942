namespace g
{
    using System;
    using System.Collections;
    using App.Configuration;
    using App.Phonebook;
    using k;

    /// <summary>
    /// The calendar or to-do service of a phone over the event store of its 010 driver
    /// (App.Phonebook.IEventStore); the fingerprint is the store's anchor ("alea").
    /// </summary>
    public class EventApi : IEventApi
    {
        #region Operation adapter

        /// <summary>
        /// An engine operation as the 010 store takes it.
        /// </summary>
        private class ChannelOperation : App.Contacts.Phone.IChannel
        {
            public readonly K.IEventOperation Operation;

            public ChannelOperation(K.IEventOperation iOperation)
            {
                Operation = iOperation;
            }

            public string Id
            {
                get { return Operation.Id; }
                set { Operation.Id = value; }
            }

            public CalendarEntry VEvent
            {
                get { return Operation.VEvent; }
            }

            public Exception Error
            {
                set { Operation.Error = value; }
            }
        }

        #endregion

        private readonly IEventStore store;

        public EventApi(IEventStore iStore)
        {
            store = iStore;
        }

        public IEventStore Store
        {
            get { return store; }
        }

        public bool SupportsFingerprint()
        {
            return store.HasAleaSupport;
        }

        public string GetFingerprint(ChannelHandle iChannel)
        {
            return store.ExportEvents(iChannel.Channel);
        }

        public bool GetChanges(ChannelHandle iChannel, string iFingerprint, ArrayList oChanged, ArrayList oRemoved, out int oTotalCount)
        {
            return store.Synchronize(iChannel.Channel, iFingerprint, oChanged, oRemoved, out oTotalCount);
        }

        /// <summary>
        /// Asks the store for its whole list: the changes since no anchor where the store keeps
        /// anchors, otherwise its full listing (IEventStore.ListEventIds, which lists the ids and
        /// deletes nothing).
        /// </summary>
        public void GetAllIds(ChannelHandle iChannel, ArrayList oIds)
        {
            ArrayList removed = new ArrayList();
            int total;
            if (store.Synchronize(iChannel.Channel, null, oIds, removed, out total))
            {
                return;
            }
            oIds.Clear();
            store.ListEventIds(iChannel.Channel, oIds);
        }

        public Connections.VCalendarEntry ReadEvent(ChannelHandle iChannel, string iId)
        {
            return Connections.VCalendarEntry.From(store.GetEvent(iChannel.Channel, iId), "VEVENT");
        }

        public string WriteEvent(ChannelHandle iChannel, Connections.VCalendarEntry iEvent, string iId)
        {
            return store.SaveEvent(iChannel.Channel, iEvent, iId);
        }

        public void DeleteEvent(ChannelHandle iChannel, string iId)
        {
            store.DeleteEvent(iChannel.Channel, iId);
        }

        public void ApplyOperations(ChannelHandle iChannel, K.IEventOperation[] iOperations, M.OperationCallback iProgress)
        {
            App.Contacts.Phone.IChannel[] ops = new App.Contacts.Phone.IChannel[iOperations.Length];
            for (int i = 0; i < ops.Length; i++)
            {
                ops[i] = new ChannelOperation(iOperations[i]);
            }
            App.Contacts.ProgressCallback progress = null;
            if (iProgress != null)
            {
                progress = delegate(App.Contacts.Phone.IChannel iOp, int iVal, int iMax)
                {
                    iProgress(((ChannelOperation)iOp).Operation, iVal, iMax);
                };
            }
            store.ApplyOperations(iChannel.Channel, ops, progress);
        }

        public int GetMaxEvents()
        {
            return store.MaxSlots;
        }

        /// <summary>
        /// The store's capabilities in the engine's form.
        /// </summary>
        public App.Sims.ICapabilities GetCapabilities()
        {
            SyncCapabilities c = store.Caps;
            H.CapabilitySet r = new H.CapabilitySet();
            if (c == null)
            {
                return r;
            }
            r.EventCategories = c.Categories;
            r.EventClasses = c.Classes;
            r.CanHaveCompletedDate = c.HasCompletedDate;
            r.CanHaveDueDate = c.HasDueDate;
            r.CanHaveStartDate = c.HasStartDate;
            r.CanHaveEndDate = c.HasEndDate;
            r.CanHaveEndTime = c.HasEndDate;
            r.CanHaveReminder = c.HasDisplayReminder;
            r.CanHaveAudioReminder = c.HasAudioReminder;
            r.CanBeRecurrent = c.HasRecurenceRule;
            r.CanHaveAlarmDate = c.HasAlarmDate;
            r.CanHaveAlarmTime = c.HasAlarmDateTime;
            r.CanHavePriority = c.HasPriority;
            r.CanNeedStartDate = c.RequireStartDate;
            r.CanNeedEndDate = c.RequireEndDate;
            r.CanNeedDueDate = c.RequireDueDate;
            r.CanHaveDescription = c.MaxDescriptionLen;
            r.CanHaveSubject = c.MaxSummaryLen;
            r.CanHaveLocation = c.MaxLocationLen;
            r.AllDayEvent = c.HasStartDate;
            return r;
        }
    }
}
