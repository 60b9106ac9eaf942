using System.Collections;
using App.Configuration;
using App.Contacts;
using App.Contacts.Phone;
using App.Contacts2;

namespace App.Phonebook
{
    /// <summary>
    /// The events or to-dos of a phone: opened on a channel, listed (all or the changes since an
    /// anchor), read, written and deleted as vCalendar items.
    /// </summary>
    public interface IEventStore
    {
        bool Open(Channel iChannel);

        void Close(Channel iChannel);

        bool Synchronize(Channel iChannel, string iAlea, ArrayList oUpdated, ArrayList oRemoved, out int oTotalCount);

        CalendarEntry GetEvent(Channel iChannel, string iId);

        /// <summary>
        /// Writes an item; a null id adds it. Returns its id.
        /// </summary>
        string SaveEvent(Channel iChannel, CalendarEntry iEvent, string iId);

        string StoreEvent(Channel iChannel, CalendarEntry iEvent, string iId);

        void DeleteEvent(Channel iChannel, string iId);

        void ListEventIds(Channel iChannel, ArrayList oIds);

        void ApplyOperations(Channel iChannel, IChannel[] iOperations, ProgressCallback iProgress);

        string ExportEvents(Channel iChannel);

        int EventCount { get; }

        int MaxSlots { get; }

        bool HasAleaSupport { get; }

        SyncCapabilities Caps { get; }

        float VEventVersion { get; }
    }
}
