using System.IO;
using System.Text;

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

        /// <summary>
        /// Writes the opening lines of the vCalendar 1.0 that wraps written items.
        /// </summary>
        public static void WriteCalendarHeader(Stream iStream)
        {
            byte[] text = Encoding.ASCII.GetBytes("BEGIN:VCALENDAR\r\nVERSION:1.0\r\n");
            iStream.Write(text, 0, text.Length);
        }

        /// <summary>
        /// Writes the closing line of that vCalendar.
        /// </summary>
        public static void WriteCalendarFooter(Stream iStream)
        {
            byte[] text = Encoding.ASCII.GetBytes("END:VCALENDAR\r\n");
            iStream.Write(text, 0, text.Length);
        }
    }
}
