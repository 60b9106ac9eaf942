namespace App.Configuration
{
    /// <summary>
    /// One calendar item (VEVENT or VTODO) in vCalendar form: a vCard of class VCALENDAR with the
    /// item kind as sub-class.
    /// </summary>
    public class CalendarEntry : VCard
    {
        protected string entryName;

        /// <summary>
        /// iName is the item kind, "VEVENT" or "VTODO".
        /// </summary>
        public CalendarEntry(string iName)
        {
            entryName = iName == null ? "" : iName;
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
