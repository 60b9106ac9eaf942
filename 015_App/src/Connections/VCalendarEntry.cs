namespace Connections
{
    /// <summary>
    /// One calendar entry (VEVENT or VTODO) in vCalendar form: the calendar entry of 010
    /// (App.Configuration.CalendarEntry) under the engine's name.
    /// </summary>
    public class VCalendarEntry : App.Configuration.CalendarEntry
    {
        /// <summary>
        /// iName is the entry kind, "VEVENT" or "VTODO".
        /// </summary>
        public VCalendarEntry(string iName)
            : base(iName)
        {
        }

        /// <summary>
        /// An entry holding the fields of a calendar entry read by a 010 driver.
        /// </summary>
        public static VCalendarEntry From(App.Configuration.CalendarEntry iEntry, string iName)
        {
            if (iEntry == null)
            {
                return null;
            }
            VCalendarEntry r = iEntry as VCalendarEntry;
            if (r != null)
            {
                return r;
            }
            r = new VCalendarEntry(string.IsNullOrEmpty(iEntry.EntryName) ? iName : iEntry.EntryName);
            foreach (App.Configuration.VCardField f in iEntry.Fields)
            {
                r.AddField(f);
            }
            return r;
        }
    }
}
