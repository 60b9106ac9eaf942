using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.Calendar
{
    partial class MonthCalendar : System.Windows.Forms.UserControl
    {
        #region Private fields

        #region FOR STYLING
        /// <summary>
        /// Grid color
        /// </summary>
        private System.Drawing.Color objGridColor = Color.Black;

        /// <summary>
        /// Header color Begin and end
        /// </summary>
        private System.Drawing.Color objHeaderColorBegin = Color.FromArgb(255, 255, 255);
        private System.Drawing.Color objHeaderColorEnd = Color.FromArgb(185, 203, 243);

        /// <summary>
        /// In active weekend
        /// </summary>
        private System.Drawing.Color objInactiveWeekEndColorBegin = Color.FromArgb(186, 212, 254);
        private System.Drawing.Color objInactiveWeekEndColorEnd = Color.FromArgb(186, 212, 254);

        /// <summary>
        /// In active weekday
        /// </summary>
        private System.Drawing.Color objInactiveWeekDayColorBegin = Color.FromArgb(186, 212, 254);
        private System.Drawing.Color objInactiveWeekDayColorEnd = Color.FromArgb(186, 212, 254);

        /// <summary>
        /// Selected day color
        /// </summary>
        private System.Drawing.Color objSelectedDayColorBegin = Color.FromArgb(49, 106, 187);
        private System.Drawing.Color objSelectedDayColorEnd = Color.FromArgb(49, 106, 187);

        /// <summary>
        /// Background color
        /// </summary>
        private System.Drawing.Color objBackgroundColor;

        /// <summary>
        /// Active week day color begin
        /// </summary>
        private System.Drawing.Color objActiveWeekDayColorBegin = Color.FromArgb(255, 255, 255);
        private System.Drawing.Color objActiveWeekDayColorEnd = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// Color of the text for the active weekend.
        /// </summary>
        private System.Drawing.Color objActiveWeekEndColorBegin = Color.FromArgb(255, 255, 254);
        private System.Drawing.Color objActiveWeekEndColorEnd = Color.FromArgb(255, 250, 222);

        /// <summary>
        /// Color of the text for the selected day which 
        /// contains an appointment.
        /// </summary>
        private System.Drawing.Color objSelectedDateWithAppointmentFontColor = Color.White;
        /// <summary>
        /// Color of the text for the selected day.
        /// </summary>
        private System.Drawing.Color objSelectedDateWIthOutAppointmentFontColor = Color.White;

        /// <summary>
        /// Color of the text for the days which contains 
        /// an appointment.
        /// </summary>
        private System.Drawing.Color objDatesWithAppointmentFontColor = Color.Black;

        /// <summary>
        /// Color of the text for the selected day.
        /// </summary>
        private System.Drawing.Color objSelectedDayFontColor = Color.White;

        /// <summary>
        /// Color of the text for the days which contains no 
        /// appointment.
        /// </summary>
        private System.Drawing.Color objNonselectedDayFontColor = Color.Black;

        /// <summary>
        /// Color of a rectangle drawn around current day.
        /// </summary>
        private Color objCurrentDayColor = Color.Red;

        /// <summary>
        /// Color of header
        /// </summary>
        private System.Drawing.Color objColorHeaderFont = Color.Black;

        /// <summary>
        /// Font of day with appointment
        /// </summary>
        private Font FontDaysWithAppointments = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Bold);

        /// <summary>
        /// Font of day without appointment
        /// </summary>
        private Font FontNonSelectedDayFont = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);

        /// <summary>
        /// Font of header
        /// </summary>
        private Font FontHeader = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);

        /// <summary>
        /// Rectangle collections for MonthCalendar
        /// </summary>
        private System.Drawing.Rectangle[,] calVals;

        /// <summary>
        /// Rectangle collections for WeekDays of Month Calendar
        /// </summary>
        private System.Drawing.Rectangle[] arrayHeader;

        /// <summary>
        /// Names of days of week
        /// </summary>
        private string[] arrDayNames = new String[]{"Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", 
                                               "Saturday"};

        /// <summary>
        /// Short names of days of week
        /// </summary>
        private string[] arrShortDayNames = new string[]{"Sun", "Mon", "Tue", "Wed", "Thu", 
                                               "Fri", "Sat"};

        /// <summary>
        /// Names of months
        /// </summary>
        private string[] arrMonthNames = new string[]{"January", "February", "March", "April", "May", "June",
                                                 "July", "August", "September", "October", "November", "December"};

        /// <summary>
        /// Short names of months
        /// </summary>
        private string[] arrShortMonthNames = new string[]{"Jan", "Feb", "Mar", "Apr", "May", "Jun",
                                                 "Jul", "Aug", "Sep", "Oct", "Nov", "Dec"};

        /// <summary>
        /// Check weather AppointmentDate is Set or not at run time
        /// </summary>
        private bool blnIsAppDateSetAtRunTime = true;

        /// <summary>
        /// Gridcolor
        /// </summary>
        private System.Drawing.Pen pnGrid;

        /// <summary>
        /// Color of the text for the header
        /// </summary>
        private System.Drawing.SolidBrush brHeaderFont;

        /// <summary>
        /// Color of the text for the selected day which contains 
        /// appointment.
        /// </summary>
        private System.Drawing.SolidBrush brSelectedDayWithAppointmentFont;

        /// <summary>
        /// Color of the text for the selected day.
        /// </summary>
        private System.Drawing.SolidBrush brSelectedDayWithOutAppointmentFont;

        /// <summary>
        /// Color of the text for the days which contain appointment.
        /// </summary>
        private System.Drawing.SolidBrush brDatesWithAppointmentFont;

        /// <summary>
        /// Color of the text for the selected day.
        /// </summary>
        private System.Drawing.SolidBrush brSelectedDayFont;

        /// <summary>
        /// Color of the text for the days which are not selected.
        /// </summary>
        private System.Drawing.SolidBrush brNonselectedDayFont;

        /// <summary>
        /// String format for calendar month
        /// </summary>
        private System.Drawing.StringFormat strformatDayofMonth;

        /// <summary>
        /// String format for header calendar
        /// </summary>
        private System.Drawing.StringFormat strformatHeader;

        /// <summary>
        /// DateTime 2d array to store calendar dates
        /// </summary>
        private DateTime[,] dateCollectionMonth;
        #endregion

        #region Private properties
        /// <summary>
        /// Date of selected date
        /// </summary>
        private System.DateTime objSelectedDate = System.DateTime.Now;

        /// <summary>
        /// Enable or disable to weekend
        /// </summary>
        private bool blnDisplayWeekend = true;

        /// <summary>
        /// Enable or disable the grid
        /// </summary>
        private bool blnShowGrid = true;

        /// <summary>
        /// Enable or disable the appointment
        /// </summary>
        private bool blnShowAppointment = true;

        /// <summary>
        /// Enable or disable the current day
        /// </summary>
        private bool blnShowCurrentDay = true;

        /// <summary>
        /// Enable or disable previous and next button
        /// </summary>
        private bool blnShowPreNextButton = true;

        /// <summary>
        /// Enable or disable abbreviation of the week day name in header
        /// </summary>
        private bool blnAbbreviateWeekDayHeader = true;

        /// <summary>
        /// Enable or disable abbreviation of month at the begining of day rectangle 
        /// in the calendar
        /// </summary>
        private bool blnShowCurrentMonthInDay = false;

        /// <summary>
        /// Appointment dates
        /// </summary>
        private System.DateTime[] arrayAppDates;

        /// <summary>
        /// Month field
        /// </summary>
        private int intMonth = DateTime.Now.Month;

        /// <summary>
        /// Year field
        /// </summary>
        private int intYear = DateTime.Now.Year;

        /// <summary>
        /// Day field
        /// </summary>
        private int intDay = 0;

        /// <summary>
        /// Previous month
        /// </summary>
        private int intMonthPrev;

        /// <summary>
        /// Next Month
        /// </summary>
        private int intMonthNext;
        #endregion

        #region Component Designer generated code
        private IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBoxCalendar;
        private System.Windows.Forms.Button buttonPrevious;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Label labelMonth;
        private ContextMenu contextMenu;
        private MenuItem menuItemTest1;
        private MenuItem menuItemTest2;
        private MenuItem menuItemSeparator;
        private MenuItem menuItemTime1;
        private MenuItem menuItemTest4;
        private System.Windows.Forms.ListBox listBox;
        #endregion

        #endregion
    }
}
