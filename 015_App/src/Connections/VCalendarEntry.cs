namespace Connections
{
    /// <summary>
    /// One calendar entry (VEVENT or VTODO) in vCalendar form: the vCard reader and writer of 010
    /// (App.Configuration.VCard) with the VCALENDAR class and the entry kind as sub-class.
    /// </summary>
    public class VCalendarEntry : App.Configuration.VCard
    {
        private readonly string entryName;

        /// <summary>
        /// iName is the entry kind, "VEVENT" or "VTODO".
        /// </summary>
        public VCalendarEntry(string iName)
        {
            entryName = iName ?? "";
        }

        public string EntryName
        {
            get { return entryName; }
        }

        protected override string ClassName
        {
            get { return "VCALENDAR"; }
        }

        protected override string SubClassName
        {
            get { return entryName; }
        }
    }
}
