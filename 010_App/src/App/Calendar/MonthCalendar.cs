/*
 * Draws a six-week month grid into a picture box, with a weekday header row, previous and next
 * buttons, and a drop-down list of eleven months opened by pressing the month label. Properties
 * hold the displayed month and year, the selected date, the appointment dates and the styling, and
 * most of them just store a value and invalidate the picture box. Each paint rebuilds the date
 * grid with BuildDayGrid and the brushes with InitGDIObjects, then fills and labels every cell
 * using the rectangles that CreateMatrix computed on load and on resize. A click maps a point back
 * through those same rectangles to a grid date and sets SelectedDate, which moves the displayed
 * month and raises SelectedDateChanged. onLoad has to run before anything is drawn, because it
 * creates the rectangles and clears the flag that holds painting back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

namespace App.Calendar
{
    #region MonthCalendar

    /// <summary>
    /// MonthCalendar
    /// 
    /// Is the user control that displays a 
    /// calendar with a paged view of 
    /// months. The user can select a month 
    /// and navigate to any date within it. 
    /// </summary>
    public partial class MonthCalendar : UserControl
    {
        #region ENUMS

        /// <summary>
        /// Week DayNames of WeekDays
        /// </summary>
        enum WeekDay : int
        {
            /// <summary>
            /// Values mirror the DayOfWeek numbers. BuildDayGrid turns a DayOfWeek into the name of
            /// the member with the same number and looks that name up in arrDayNames, so each
            /// member name must equal the entry at the same index there, or the lookup returns -1.
            /// </summary>
            Sunday = 0,
            Monday = 1,
            Tuesday = 2,
            Wednesday = 3,
            Thursday = 4,
            Friday = 5,
            Saturday = 6
        }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Creates the MonthCalendar control.
        /// </summary>
        public MonthCalendar()
        {
            // InitializeComponent creates the child controls and wires their designer handlers; it
            // must come first because listBox is null until it has run.
            InitializeComponent();
            // Each wheel event over the open month list moves its selection by one entry; see
            // onMouseWheelListBoxSelectChange.
            listBox.MouseWheel += new MouseEventHandler(this.onMouseWheelListBoxSelectChange);
        }
        #endregion

        #region EXPOSED EVENTS
        /// <summary>
        /// Signature for SelectedDateChanged handlers; the control passes itself as sender.
        /// </summary>
        public delegate void SelectedDateChangedHandler(object sender, DateChangedEventArgs e);

        /// <summary>
        /// The SelectedDateChanged event is raised when the selected date is changed in the calender
        /// </summary>
        public event SelectedDateChangedHandler SelectedDateChanged;

        /// <summary>
        /// Raises the SelectedDateChanged event.
        /// </summary>
        protected virtual void OnSelectedDateChanged(DateChangedEventArgs eventArgs)
        {
            // With no subscribers the event field is null, so raising is skipped. Handlers run
            // synchronously, so when raised from the SelectedDate setter they already see the
            // updated MonthNumber and YearNumber.
            if (SelectedDateChanged != null)
            {
                SelectedDateChanged(this, eventArgs);
            }
        }
        #endregion

        #region EXPOSED PROPERTIES
        /// <summary>
        /// Year of displaying date.
        /// </summary>
        [Description("The year portion of the month, year to display.")]
        public int YearNumber
        {
            // Stores any value without checks. Callers must keep it within the years DateTime
            // accepts, 1 to 9999, because onPaint builds the first day of the displayed month from
            // it.
            set
            {
                this.intYear = value;
            }
            get
            {
                // 0 is treated as unset and falls back to the current year; the field starts at
                // the current year, so this only happens after 0 is assigned.
                if (this.intYear == 0)
                {
                    return DateTime.Now.Year;
                }
                return this.intYear;
            }
        }

        /// <summary>
        /// Month of displaying date.
        /// </summary>
        [Description("The month portion of the month, year to display.")]
        public int MonthNumber
        {
            // Wraps by at most one step: any value below 1 becomes month 12 of the previous year
            // and any value above 12 becomes month 1 of the next year. Assigning 0 gives intMonth
            // 12, one year less, intMonthPrev 11 and intMonthNext 1; assigning -5 gives exactly
            // the same, not several months back. The navigation handlers do their own wrap and
            // only assign 1 to 12.
            set
            {
                if (value < 1)
                {
                    this.intMonth = 12;
                    this.intYear--;//decrements year number
                }
                else if (value > 12)
                {
                    this.intMonth = 1;
                    this.intYear++;//increments year number
                }
                else
                {
                    this.intMonth = value;
                }
                // The neighbouring months are kept in step with intMonth and wrap at the year
                // ends: month 1 has previous 12, month 12 has next 1.
                if (this.intMonth > 1)
                {
                    this.intMonthPrev = this.intMonth - 1;
                }
                else
                {
                    this.intMonthPrev = 12;
                }
                if (this.intMonth < 12)
                {
                    this.intMonthNext = this.intMonth + 1;
                }
                else
                {
                    this.intMonthNext = 1;
                }
            }
            get
            {
                // 0 means unset and falls back to the current month. Since the setter only stores
                // 1 to 12, the value read is always 1 to 12 and can index the month name arrays as
                // MonthNumber - 1.
                if (this.intMonth == 0)
                {
                    return DateTime.Now.Month;
                }
                return this.intMonth;
            }
        }

        /// <summary>
        /// Day of displaying date.
        /// </summary>
        [Description("The day number.")]
        public int DayNumber
        {
            // The field starts at 0, so until a day is assigned this returns today's day; the
            // setter stores any number without checking it against the month.
            get
            {
                if (this.intDay == 0)
                {
                    return DateTime.Now.Day;
                }
                return this.intDay;
            }
            set
            {
                this.intDay = value;
            }
        }

        /// <summary>
        /// Appointment dates array
        /// </summary>
        [Description("Appointments dates.")]
        public DateTime[] AppointmentDates
        {
            // Stores the caller's array itself and sorts it in place, so the caller sees its own
            // array reordered by date. Painting matches entries by exact DateTime equality against
            // grid dates at midnight, so an entry carrying a time of day is never highlighted.
            set
            {
                arrayAppDates = value;
                // The check runs only once onLoad has cleared blnIsAppDateSetAtRunTime; values
                // assigned before load are kept unchecked. A MinValue or MaxValue entry clears the
                // field before throwing, so the rejected array is not kept.
                if (!blnIsAppDateSetAtRunTime && arrayAppDates != null)
                {
                    foreach (DateTime d in arrayAppDates)
                    {
                        if (d == DateTime.MinValue || d == DateTime.MaxValue)
                        {
                            arrayAppDates = null;
                            throw new Exception("Invalid datetime : " + d.ToLongDateString());
                        }
                    }
                }
                // Null is allowed and stored as is; painting then highlights no day.
                if (arrayAppDates != null)
                {
                    Array.Sort(arrayAppDates);
                }
            }
            get
            {
                return arrayAppDates;
            }
        }

        /// <summary>
        /// Selected date
        /// </summary>
        [Description("The selected date.")]
        public DateTime SelectedDate
        {
            set
            {
                // Strict bounds: DateTime.MinValue and DateTime.MaxValue are ignored silently,
                // with no event. Any other value is stored with its time of day, which painting
                // ignores by comparing only the Date part.
                if (value > DateTime.MinValue && value < DateTime.MaxValue)
                {
                    objSelectedDate = value;

                    // The displayed month and year follow the selected date. MonthNumber gets a
                    // value from 1 to 12 here, so its wrap logic never runs, and YearNumber then
                    // sets the year.
                    MonthNumber = objSelectedDate.Month;
                    YearNumber = objSelectedDate.Year;
                    // Raised on every accepted assignment, even when the date is unchanged. The
                    // setter does not invalidate the picture box; the handlers in this class do
                    // that after assigning.
                    DateChangedEventArgs eventType = new DateChangedEventArgs(SelectedDate);
                    OnSelectedDateChanged(eventType);
                }
            }
            get
            {
                return objSelectedDate;
            }
        }

        /// <summary>
        /// Show or hide Previous and Next buttons
        /// </summary>
        [Description("Determines whether the Previous and Next buttons are visible.")]
        public bool ShowPrevNextButton
        {
            set
            {
                // Visibility changes at once; onLoad applies the stored flag to both buttons
                // again.
                blnShowPreNextButton = value;
                buttonNext.Visible = blnShowPreNextButton;
                buttonPrevious.Visible = blnShowPreNextButton;
            }
            get
            {
                return blnShowPreNextButton;
            }
        }

        /// <summary>
        /// Show or hide the weekends
        /// </summary>
        [Description("Determines whether the weekends are displayed.")]
        public bool DisplayWeekends
        {
            set
            {
                // Only the flag is stored and onPaint reads it; when false, Sunday and Saturday
                // cells use the weekday colours instead of the weekend ones.
                blnDisplayWeekend = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return blnDisplayWeekend;
            }
        }

        /// <summary>
        /// Show or hide the gid
        /// </summary>
        [Description("Determines whether or not the grid is drawn.")]
        public bool ShowGrid
        {
            set
            {
                // When false, onPaint skips the outlines of both the header cells and the day
                // cells; the fills are unchanged.
                blnShowGrid = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return blnShowGrid;
            }
        }

        /// <summary>
        /// Show or hide appointment
        /// </summary>
        [Description("Determines whether or not the appointment is showed in day box.")]
        public bool ShowAppointments
        {
            set
            {
                // When false, non-selected days with an appointment are drawn like plain days. The
                // selected day still uses the appointment font and brush, because that branch of
                // onPaint does not check this flag.
                blnShowAppointment = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return blnShowAppointment;
            }
        }


        /// <summary>
        /// Show or hide the current day
        /// </summary>
        [Description("Determines whether or not the appointment is drawn.")]
        public bool ShowCurrentDay
        {
            set
            {
                // When false, onPaint skips the outline around today's cell.
                blnShowCurrentDay = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return blnShowCurrentDay;
            }
        }

        /// <summary>
        /// Abbreviate week day header text
        /// </summary>
        [Description("Show the abbreviate week day in header.")]
        public bool AbbreviateWeekDayHeader
        {
            set
            {
                // Chooses between the current culture's abbreviated and full day names for the
                // header row.
                blnAbbreviateWeekDayHeader = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return blnAbbreviateWeekDayHeader;
            }
        }

        /// <summary>
        /// Abbreviate current month
        /// </summary>
        [Description("Show the abbreviate current month in day rectangle.")]
        public bool ShowCurrentMonthInDay
        {
            set
            {
                // When true, each day of the displayed month is prefixed with a short month name
                // taken from arrShortMonthNames, for example Mar 5; days of the neighbouring
                // months keep just the number.
                blnShowCurrentMonthInDay = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return blnShowCurrentMonthInDay;
            }
        }

        /// <summary>
        /// Grid color
        /// </summary>
        [Description("Grid color.")]
        public Color GridColor
        {
            set
            {
                // pnGrid is rebuilt so the day-cell outlines pick up the new colour; the header
                // outlines use a new pen made from objGridColor on each paint.
                objGridColor = value;
                InitGDIObjects();
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objGridColor;
            }
        }

        /// <summary>
        /// Header color begin
        /// </summary>
        [Description("Begin header background color.")]
        public Color HeaderColorBegin
        {
            set
            {
                // Header cells are filled with a vertical gradient from this colour at the top to
                // HeaderColorEnd at the bottom, built fresh on each paint.
                objHeaderColorBegin = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objHeaderColorBegin;
            }
        }

        /// <summary>
        /// Header color end
        /// </summary>
        [Description("End header background color.")]
        public Color HeaderColorEnd
        {
            set
            {
                objHeaderColorEnd = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objHeaderColorEnd;
            }
        }

        /// <summary>
        /// InActiveWeekEndColorBegin
        /// </summary>
        [Description("Begin inactive week end color.")]
        public Color InactiveWeekEndColorBegin
        {
            set
            {
                // Fill for filler cells of the neighbouring months in the Sunday and Saturday
                // columns while DisplayWeekends is true; cell gradients run diagonally from the
                // begin colour to the end colour.
                objInactiveWeekEndColorBegin = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objInactiveWeekEndColorBegin;
            }
        }

        /// <summary>
        /// InActiveWeekEndColorEnd
        /// </summary>
        [Description("End inactive week end color.")]
        public Color InactiveWeekEndColorEnd
        {
            set
            {
                objInactiveWeekEndColorEnd = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objInactiveWeekEndColorEnd;
            }
        }


        /// <summary>
        /// InActiveWeekDayColorBegin
        /// </summary>
        [Description("Begin inactive week day color.")]
        public Color InactiveWeekDayColorBegin
        {
            set
            {
                // Fill for filler cells in the other columns, and in every column while
                // DisplayWeekends is false.
                objInactiveWeekDayColorBegin = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objInactiveWeekDayColorBegin;
            }
        }

        /// <summary>
        /// InActiveWeekDayColorEnd
        /// </summary>
        [Description("End inactive week day color.")]
        public Color InactiveWeekDayColorEnd
        {
            set
            {
                objInactiveWeekDayColorEnd = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objInactiveWeekDayColorEnd;
            }
        }

        /// <summary>
        /// Selected day color begin
        /// </summary>
        [Description("Begin selected day color.")]
        public Color SelectedDayColorBegin
        {
            set
            {
                // Fill for the selected day's cell, which is used instead of any weekday or
                // weekend fill.
                objSelectedDayColorBegin = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objSelectedDayColorBegin;
            }
        }

        /// <summary>
        /// Selected day color end
        /// </summary>
        [Description("End selected day color.")]
        public Color SelectedDayColorEnd
        {
            set
            {
                objSelectedDayColorEnd = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objSelectedDayColorEnd;
            }
        }


        /// <summary>
        /// Background color
        /// </summary>
        [Description("Background color.")]
        public Color BackgroundColor
        {
            set
            {
                // Also sets the control's own BackColor, so the change shows on the control and is
                // not only kept in the field.
                objBackgroundColor = value;
                this.BackColor = objBackgroundColor;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objBackgroundColor;
            }
        }

        /// <summary>
        /// Active week day color begin
        /// </summary>
        [Description("Begin color of the text for active weekday.")]
        public Color ActiveWeekDayColorBegin
        {
            set
            {
                // Fill for days of the displayed month outside the weekend columns, or in all
                // columns while DisplayWeekends is false.
                objActiveWeekDayColorBegin = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objActiveWeekDayColorBegin;
            }
        }

        /// <summary>
        /// Active week day color end
        /// </summary>
        [Description("End color of the text for active weekday.")]
        public Color ActiveWeekDayColorEnd
        {
            set
            {
                objActiveWeekDayColorEnd = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objActiveWeekDayColorEnd;
            }
        }

        /// <summary>
        /// Color of the text for ActiveWeekEndColorBegin
        /// </summary>
        [Description("Begin color of the text for active weekend.")]
        public Color ActiveWeekEndColorBegin
        {
            set
            {
                // Fill for days of the displayed month in the Sunday and Saturday columns while
                // DisplayWeekends is true.
                objActiveWeekEndColorBegin = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objActiveWeekEndColorBegin;
            }
        }

        /// <summary>
        /// Color of the text for ActiveWeekEndColorEnd
        /// </summary>
        [Description("End color of the text for active weekend.")]
        public Color ActiveWeekEndColorEnd
        {
            set
            {
                objActiveWeekEndColorEnd = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objActiveWeekEndColorEnd;
            }
        }

        /// <summary>
        /// Color of the text for the selected day which 
        /// contains an appointment
        /// </summary>
        [Description("Color of the text for the selected day which contains an appointment.")]
        public Color SelectedDateWithAppointmentFontColor
        {
            set
            {
                // Each text colour setter rebuilds the brushes through InitGDIObjects; onPaint
                // rebuilds them again before drawing anyway.
                objSelectedDateWithAppointmentFontColor = value;

                InitGDIObjects();
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objSelectedDateWithAppointmentFontColor;
            }
        }

        /// <summary>
        /// Color of the text for the selected day.
        /// </summary>
        [Description("Color of the text for the selected day without appointment.")]
        public Color SelectedDateWithOutAppointmentFontColor
        {
            set
            {
                objSelectedDateWIthOutAppointmentFontColor = value;

                InitGDIObjects();
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objSelectedDateWIthOutAppointmentFontColor;
            }
        }

        /// <summary>
        /// Color of the text for the days which contains 
        /// an appointment.
        /// </summary>
        [Description("Color of the text for the days which contains an appointment.")]
        public Color DatesWithAppointmentFontColor
        {
            set
            {
                objDatesWithAppointmentFontColor = value;

                InitGDIObjects();
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objDatesWithAppointmentFontColor;
            }
        }

        /// <summary>
        /// Color of the text for the selected day.
        /// </summary>
        [Description("Color of the text for selected day.")]
        public Color SelectedDayFontColor
        {
            set
            {
                objSelectedDayFontColor = value;

                InitGDIObjects();
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objSelectedDayFontColor;
            }
        }

        /// <summary>
        /// Colors of the text for non-selected days.
        /// </summary>
        [Description("Color of the text for non-selected days.")]
        public Color NonselectedDayFontColor
        {
            set
            {
                objNonselectedDayFontColor = value;

                InitGDIObjects();
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objNonselectedDayFontColor;
            }
        }

        /// <summary>
        /// Color of rectangle for current day.
        /// </summary>
        [Description("Color of rectangle for the current day.")]
        public Color CurrentDayColor
        {
            set
            {
                // Read directly in onPaint, which makes a one-pixel pen from it for today's
                // outline.
                objCurrentDayColor = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objCurrentDayColor;
            }
        }

        /// <summary>
        /// Color of rectangle for header.
        /// </summary>
        [Description("Color of the header text.")]
        public Color ColorHeaderFont
        {
            set
            {
                objColorHeaderFont = value;

                InitGDIObjects();
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return objColorHeaderFont;
            }
        }

        /// <summary>
        /// Font for days with appointment.
        /// </summary>
        [Description("Font for days with appointment.")]
        public Font DaysWithAppointmentFont
        {
            set
            {
                // The font object is stored by reference and used as is, for appointment days and
                // for the selected day when it has an appointment.
                FontDaysWithAppointments = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return FontDaysWithAppointments;
            }
        }

        /// <summary>
        /// Font for days without appointment.
        /// </summary>
        [Description("Font for days without appointment.")]
        public Font DaysWithOutAppointmentFont
        {
            set
            {
                // Used for every day drawn without the appointment style, filler days of the
                // neighbouring months included.
                FontNonSelectedDayFont = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return FontNonSelectedDayFont;
            }
        }

        /// <summary>
        /// Font for header text
        /// </summary>
        [Description("Header text font.")]
        public Font HeaderFont
        {
            set
            {
                // Used only for the weekday names in the header row; the month label keeps its own
                // designer font.
                FontHeader = value;
                pictureBoxCalendar.Invalidate();
            }
            get
            {
                return FontHeader;
            }
        }
        #endregion

        #region EXPOSED METHODS
        /// <summary>
        /// Repaint the MonthCalendar control.
        /// </summary>
        public void Redraw()
        {
            // Only the picture box is invalidated; the repaint happens later in onPaint, which
            // also refreshes the month label text.
            pictureBoxCalendar.Invalidate();
        }
        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Initialize the settings of GDI objects (Pen, brush, strofmat etc..)
        /// </summary>
        private void InitGDIObjects()
        {
            // Each pen and brush is disposed and replaced from the current colour fields, so the
            // method can be called again and again: from onLoad, from every paint and from the
            // colour setters. The two string formats do not depend on any property, so they are
            // created on the first call only and then reused.
            if (pnGrid != null)
                pnGrid.Dispose();
            pnGrid = null;
            pnGrid = new System.Drawing.Pen(objGridColor, 1);

            if (brHeaderFont != null)
                brHeaderFont.Dispose();
            brHeaderFont = null;
            brHeaderFont = new SolidBrush(objColorHeaderFont);

            if (brSelectedDayWithAppointmentFont != null)
                brSelectedDayWithAppointmentFont.Dispose();
            brSelectedDayWithAppointmentFont = null;
            brSelectedDayWithAppointmentFont = new SolidBrush(objSelectedDateWithAppointmentFontColor);

            if (brSelectedDayWithOutAppointmentFont != null)
                brSelectedDayWithOutAppointmentFont.Dispose();
            brSelectedDayWithOutAppointmentFont = null;
            brSelectedDayWithOutAppointmentFont = new SolidBrush(objSelectedDateWIthOutAppointmentFontColor);

            if (brDatesWithAppointmentFont != null)
                brDatesWithAppointmentFont.Dispose();
            brDatesWithAppointmentFont = null;
            brDatesWithAppointmentFont = new SolidBrush(objDatesWithAppointmentFontColor);

            if (brSelectedDayFont != null)
                brSelectedDayFont.Dispose();
            brSelectedDayFont = null;
            brSelectedDayFont = new SolidBrush(objSelectedDayFontColor);

            if (brNonselectedDayFont != null)
                brNonselectedDayFont.Dispose();
            brNonselectedDayFont = null;
            brNonselectedDayFont = new SolidBrush(objNonselectedDayFontColor);

            // Day text is centred both ways and cut with an ellipsis when it does not fit, which
            // matters once ShowCurrentMonthInDay adds the month prefix.
            if (strformatDayofMonth == null)
            {
                strformatDayofMonth = new StringFormat();
                strformatDayofMonth.Alignment = StringAlignment.Center;
                strformatDayofMonth.LineAlignment = StringAlignment.Center;
                strformatDayofMonth.Trimming = StringTrimming.EllipsisCharacter;
            }

            if (strformatHeader == null)
            {
                strformatHeader = new StringFormat();
                strformatHeader.Alignment = StringAlignment.Center;
                strformatHeader.LineAlignment = StringAlignment.Center;
            }
        }

        /// <summary>
        /// Create a matrix
        /// </summary>
        private Rectangle[,] CreateMatrix(int intW, int intH)
        {
            // The result is indexed [column, row], 7 weekday columns by 6 week rows, the same
            // layout as dateCollectionMonth. As a side effect arrayHeader receives the 7 header
            // cells of a fixed 20-pixel strip at the top.
            Rectangle[,] rectMatrix = new Rectangle[7, 6];
            arrayHeader = new Rectangle[7];

            int intX = 0;
            // Widths and heights are floored, so leftover pixels stay unused at the right and
            // bottom. For the designer size 318 by 176, each cell is floor(318 / 7) = 45 wide,
            // header cells start at x 0, 45, ..., 270, and day rows are floor(156 / 6) = 26 high,
            // starting at y 20, 46, 72 and so on, leaving 3 pixels spare on the right.
            int intwidth = (int)Math.Floor((double)intW / (double)7);
            int intheight = (int)Math.Floor((double)(intH - 20) / (double)6);
            int intY = 0;

            #region Header
            intX = 0;

            for (int i = 0; i <= 6; i++)
            {
                Rectangle r = new Rectangle(intX, intY, intwidth, 20);
                intX += intwidth;
                arrayHeader[i] = r;
            }
            #endregion

            // Day rows start directly under the 20-pixel header strip.
            intY = 20;
            #region Day of month
            for (int j = 0; j <= 5; j++)
            {
                intX = 0;
                for (int i = 0; i <= 6; i++)
                {
                    Rectangle r = new Rectangle(intX, intY, intwidth, intheight);
                    intX += intwidth;
                    rectMatrix[i, j] = r;
                }
                intY += intheight;
            }
            #endregion
            return rectMatrix;
        }

        /// <summary>
        /// Create date
        /// </summary>
        public void BuildDayGrid(DateTime datCurrent)
        {
            // Only the year and month of datCurrent are used; onPaint passes the first day of the
            // displayed month. intStart counts filled cells starting from -1 and later gives the
            // row and column where the next month's days begin.
            int intDayIndexof1OfCalendar = 0;
            int intCurrentWeek = 0;
            int intStart = -1;
            // AddMonths handles the change of year, so for month 1 the previous month is 12 of the
            // year before, and for month 12 the next month is 1 of the year after.
            DateTime dat = datCurrent.AddMonths(-1);
            DateTime dat1 = datCurrent.AddMonths(1);
            #region days of current month
            int noOfDaysOfMonth = DateTime.DaysInMonth(datCurrent.Year, datCurrent.Month);
            int noOfDaysOfPreviousMonth = DateTime.DaysInMonth(dat.Year, dat.Month);
            int noOfDaysOfNextMonth = DateTime.DaysInMonth(dat1.Year, dat1.Month);
            DateTime[] currentMonthDates = new DateTime[noOfDaysOfMonth];
            DateTime[] previousMonthDates = new DateTime[noOfDaysOfPreviousMonth];
            DateTime[] nextMonthDates = new DateTime[noOfDaysOfNextMonth];

            int i = 0;
            for (i = 0; i < noOfDaysOfMonth; i++)
            {
                currentMonthDates[i] = new DateTime(datCurrent.Year, datCurrent.Month, i + 1);
            }
            #endregion

            #region days of previous month
            for (i = 0; i < noOfDaysOfPreviousMonth; i++)
            {
                previousMonthDates[i] = new DateTime(dat.Year, dat.Month, i + 1);
            }
            #endregion

            #region days of next month
            for (i = 0; i < noOfDaysOfNextMonth; i++)
            {
                nextMonthDates[i] = new DateTime(dat1.Year, dat1.Month, i + 1);
            }
            #endregion

            // A fresh grid on each call, indexed [weekday column, week row]; its 42 cells always
            // exceed the at most 37 that the leading days plus the month need.
            dateCollectionMonth = new DateTime[7, 6];
            // This first lookup is computed again inside the loop before it is read.
            intDayIndexof1OfCalendar = Array.IndexOf(arrDayNames, Enum.GetName(typeof(WeekDay), currentMonthDates[0].DayOfWeek));

            #region Create CalendarDays for given month
            for (i = 0; i < noOfDaysOfMonth; i++)
            {
                // The column is the date's DayOfWeek mapped through the WeekDay names into
                // arrDayNames, so column 0 is always Sunday, whatever the current culture's first
                // day of the week.
                intDayIndexof1OfCalendar = Array.IndexOf(arrDayNames, Enum.GetName(typeof(WeekDay),
                    currentMonthDates[i].DayOfWeek));
                dateCollectionMonth[intDayIndexof1OfCalendar, intCurrentWeek] = currentMonthDates[i];
                // After a Saturday has been placed, the next date goes to the next row.
                if (intDayIndexof1OfCalendar == 6)
                {
                    intCurrentWeek++;
                }
                #region fill up empty days with prev month
                // On the first day only, the columns to its left in row 0 are filled backwards
                // with the previous month's last days. If the 1st is a Wednesday (column 3) and
                // the previous month has 31 days, columns 2, 1 and 0 get 31, 30 and 29, and
                // intStart rises by 3.
                if (i == 0)
                {
                    int intPreviousMonthDaysEnd = DateTime.DaysInMonth(dat.Year, dat.Month);
                    if (intDayIndexof1OfCalendar > 0)
                    {
                        for (int j = intDayIndexof1OfCalendar - 1; j >= 0; j--)
                        {
                            dateCollectionMonth[j, 0] = previousMonthDates[intPreviousMonthDaysEnd - 1];
                            intPreviousMonthDaysEnd--;
                            intStart++;
                        }
                    }
                }
                #endregion
                // After the loop intStart equals the leading days plus the month's days minus 1.
                intStart++;
            }
            #endregion

            #region Fill up empty spaces for the rest of the days with next month
            // Now intStart is the count of filled cells, which is the row-major position of the
            // first empty one: row intStart / 7, column intStart - row * 7. For a 30-day month
            // starting on a Wednesday, 3 + 30 = 33 gives row 4, column 5, so the next month's 1
            // and 2 fill columns 5 and 6 of row 4, and 3 to 9 fill row 5.
            intStart++;
            int intCurrentColumn = intStart / 7;
            int iii = 0;
            int j1 = 0;
            for (int j = intCurrentColumn; j < 6; j++)
            {
                // Only the first pass can start in mid-row; afterwards intStart is a multiple of
                // 7, so each later row starts at column 0.
                iii = intStart - (intCurrentColumn * 7);
                for (int k = iii; k < 7; k++)
                {
                    dateCollectionMonth[k, j] = nextMonthDates[j1];
                    j1++;
                    intStart++;
                }
                intCurrentColumn++;
            }
            #endregion
        }

        /// <summary>
        /// Adjust date
        /// </summary>
        /// <returns></returns>
        private Rectangle AdjustDate(Rectangle iRect)
        {
            // Shrinks a cell by one pixel at the left and top, and its width and height by one, so
            // fills stay between the grid lines; DrawRectangle covers x to x + width, so the next
            // cell's outline lies on that right edge. For (45, 20, 45, 26) it gives (46, 21, 44,
            // 25).
            return new Rectangle(iRect.Left + 1, iRect.Top + 1, iRect.Width - 1, iRect.Height - 1);
        }
        #endregion

        #region PRIVATE EVENT HANDLERS

        #region Calendar
        /// <summary>
        /// Loads the calendar
        /// </summary>
        private void onLoad(object sender, EventArgs e)
        {
            // Cell rectangles, button visibility and brushes are set up before the flag is cleared
            // at the end, since the first paint after that reads all of them.
            calVals = CreateMatrix(this.pictureBoxCalendar.Width, this.pictureBoxCalendar.Height);
            buttonNext.Visible = blnShowPreNextButton;
            buttonPrevious.Visible = blnShowPreNextButton;
            InitGDIObjects();
            //Preset listBox height and width 
            //depending on content width, height
            String lstBoxItem = CultureInfo.CurrentCulture.DateTimeFormat.MonthNames[DateTime.Now.Month - 1] + " " + DateTime.Now.Year.ToString();
            // The list box is owner-drawn with a fixed item height, so the height comes from
            // measuring one month-and-year entry in the list's font.
            Size stringSize = TextRenderer.MeasureText(lstBoxItem, listBox.Font);
            this.listBox.ItemHeight = stringSize.Height;
            // From here on onPaint draws and AppointmentDates checks its entries.
            blnIsAppDateSetAtRunTime = false;
        }

        /// <summary>
        /// Size Chanded Event Called 
        /// </summary>
        private void onSizeChanged(object sender, EventArgs e)
        {
            // Previous stays at the left edge, Next at the right edge and the label centred. The
            // picture box is anchored on all sides, so its size follows the control and the cell
            // rectangles have to be rebuilt from it before repainting.
            buttonPrevious.Left = 5;
            buttonNext.Left = this.Width - buttonNext.Width - 5;
            labelMonth.Left = (this.Width - labelMonth.Width) / 2;
            calVals = CreateMatrix(this.pictureBoxCalendar.Width, this.pictureBoxCalendar.Height);
            this.pictureBoxCalendar.Invalidate();
        }

        /// <summary>
        /// Paint Event called
        /// </summary>
        private void onPaint(object sender, PaintEventArgs e)
        {
            bool blnIsDayOFMonth = false;
            bool blnIsTheDayTobeSelected = false;
            bool blnIsTheDayTobeHilighted = false;
            // Nothing is drawn until onLoad has cleared this flag, because it starts as true.
            // After that, every paint rebuilds the date grid and the brushes from the displayed
            // month and year, so any property change only needs an Invalidate to show.
            if (!blnIsAppDateSetAtRunTime)
            {
                /*When onPaint call fires then calculates the dates of given month, year and stores it into
                 * multidimensional DateTime array.
                 */
                BuildDayGrid(new DateTime(this.YearNumber, this.MonthNumber, 1));
                // Brushes are rebuilt on every paint from the current colour fields.
                InitGDIObjects();//Set the setting of graphics object
                // The label text is refreshed here, so it only changes when the picture box
                // repaints.
                this.labelMonth.Text = CultureInfo.CurrentCulture.DateTimeFormat.MonthNames[this.MonthNumber - 1]
                    + " " + this.YearNumber.ToString();
                Rectangle rRectangleBounds = e.ClipRectangle;
                rRectangleBounds.Y += 20;
                rRectangleBounds.Height -= 20;
                Graphics g = e.Graphics;
                int iCount = 0;
                #region Draw Calendar WeekDay Heading
                // Culture day-name arrays start at Sunday, the same order as the grid's columns,
                // so header index and column index agree.
                for (iCount = 0; iCount <= 6; iCount++)
                {
                    // A new gradient brush is made for each header cell on each paint.
                    g.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(arrayHeader[iCount]
                        , objHeaderColorBegin, objHeaderColorEnd, System.Drawing.Drawing2D.LinearGradientMode.Vertical)
                        , arrayHeader[iCount]);
                    if (blnShowGrid)
                    {
                        g.DrawRectangle(new System.Drawing.Pen(objGridColor, 1), arrayHeader[iCount]);
                    }
                    if (blnAbbreviateWeekDayHeader)
                    {
                        g.DrawString(CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[iCount]
                        , FontHeader, brHeaderFont, arrayHeader[iCount], strformatHeader);
                    }
                    else
                    {
                        g.DrawString(CultureInfo.CurrentCulture.DateTimeFormat.DayNames[iCount]
                        , FontHeader, brHeaderFont, arrayHeader[iCount], strformatHeader);
                    }
                }
                #endregion

                #region Draw Days of Month
                // Each cell goes through three steps: work out its text and whether it belongs to
                // the displayed month, is selected or is an appointment day; fill it; then outline
                // it if it is today.
                for (int Wkcount = 0; Wkcount <= 5; Wkcount++)
                {
                    for (iCount = 0; iCount <= 6; iCount++)
                    {
                        #region Draw Rectangle
                        if (blnShowGrid)
                        {
                            g.DrawRectangle(pnGrid, calVals[iCount, Wkcount]);
                        }
                        #endregion

                        #region Create Rectangle for Appointment Line
                        Rectangle rectLine = new Rectangle(calVals[iCount, Wkcount].X, calVals[iCount, Wkcount].Y,
                            calVals[iCount, Wkcount].Width, (int)(calVals[iCount, Wkcount].Height * 0.2));
                        #endregion

                        #region Create Rectangle for Day
                        // Text is centred in the whole cell, not in the inner rectangle that the
                        // fills use.
                        Rectangle rectDay = new Rectangle(calVals[iCount, Wkcount].X, calVals[iCount, Wkcount].Y,
                            calVals[iCount, Wkcount].Width, calVals[iCount, Wkcount].Height);
                        #endregion

                        #region Check Day is Month's Day or not
                        String strDay;
                        // Cells from the neighbouring months fail this test and are drawn as
                        // inactive filler.
                        if (dateCollectionMonth[iCount, Wkcount].Month == this.MonthNumber)
                        {
                            blnIsDayOFMonth = true;
                            if (blnShowCurrentMonthInDay)
                            {
                                strDay = arrShortMonthNames[MonthNumber - 1] + " " + dateCollectionMonth[iCount, Wkcount].Day.ToString();
                            }
                            else
                            {
                                strDay = dateCollectionMonth[iCount, Wkcount].Day.ToString();
                            }

                            DateTime d = dateCollectionMonth[iCount, Wkcount];
                            blnIsTheDayTobeSelected = false;
                            // Only the date parts are compared, so the time of day kept in
                            // SelectedDate, for example from its DateTime.Now start value, does
                            // not matter.
                            if (d.Date == this.SelectedDate.Date)
                            {
                                blnIsTheDayTobeSelected = true;
                            }

                            blnIsTheDayTobeHilighted = false;
                            // IndexOf tests exact equality and grid dates are at midnight, so only
                            // appointment entries without a time of day match.
                            if ((arrayAppDates != null) && (System.Array.IndexOf(arrayAppDates, d) > -1))
                            {
                                blnIsTheDayTobeHilighted = true;
                            }
                        }
                        else
                        {
                            // Filler days are never drawn as selected or as appointment days.
                            strDay = dateCollectionMonth[iCount, Wkcount].Day.ToString();
                            blnIsDayOFMonth = false;
                            blnIsTheDayTobeSelected = false;
                            blnIsTheDayTobeHilighted = false;
                        }
                        #endregion

                        #region Theme of Cell
                        // The selected cell gets the selected-day gradient, and its text uses the
                        // appointment font and brush when the date is an appointment, whatever
                        // ShowAppointments says.
                        if (blnIsTheDayTobeSelected)
                        {
                            g.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(AdjustDate(calVals[iCount, Wkcount]), objSelectedDayColorBegin,
                                objSelectedDayColorEnd, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal), AdjustDate(calVals[iCount, Wkcount]));

                            if (blnIsTheDayTobeHilighted)
                            {
                                g.DrawString(strDay, FontDaysWithAppointments,
                                    brSelectedDayWithAppointmentFont, rectDay, strformatDayofMonth);

                            }
                            else
                            {
                                g.DrawString(strDay, FontNonSelectedDayFont,
                                    brSelectedDayWithOutAppointmentFont, rectDay, strformatDayofMonth);
                            }
                        }
                        else
                        {
                            if (blnIsDayOFMonth)
                            {
                                #region Highlight weekday
                                // Columns 0 and 6 are Sunday and Saturday, as BuildDayGrid places
                                // them.
                                if ((iCount == 0 || iCount == 6) && blnDisplayWeekend)
                                {
                                    g.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(AdjustDate(calVals[iCount, Wkcount]),
                                    objActiveWeekEndColorBegin, objActiveWeekEndColorEnd,
                                    System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal), AdjustDate(calVals[iCount, Wkcount]));
                                }
                                else
                                {
                                    g.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(AdjustDate(calVals[iCount, Wkcount]),
                                    objActiveWeekDayColorBegin, objActiveWeekDayColorEnd,
                                    System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal), AdjustDate(calVals[iCount, Wkcount]));
                                }
                                #endregion

                                // Here ShowAppointments decides whether an appointment day gets
                                // the appointment font and its brush.
                                if (blnIsTheDayTobeHilighted && ShowAppointments)
                                {
                                    g.DrawString(strDay, FontDaysWithAppointments,
                                        brDatesWithAppointmentFont, rectDay, strformatDayofMonth);

                                }
                                else
                                {
                                    g.DrawString(strDay, FontNonSelectedDayFont,
                                        brNonselectedDayFont, rectDay, strformatDayofMonth);
                                }
                            }

                            else
                            {
                                #region Highlight inactive weekday
                                // Filler days use the inactive colours, split into weekend and
                                // weekday columns the same way.
                                if ((iCount == 0 || iCount == 6) && blnDisplayWeekend)
                                {
                                    g.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(AdjustDate(calVals[iCount, Wkcount]),
                                    objInactiveWeekEndColorBegin, objInactiveWeekEndColorEnd,
                                    System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal), AdjustDate(calVals[iCount, Wkcount]));
                                }
                                else
                                {
                                    g.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(AdjustDate(calVals[iCount, Wkcount]),
                                    objInactiveWeekDayColorBegin, objInactiveWeekDayColorEnd,
                                    System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal), AdjustDate(calVals[iCount, Wkcount]));
                                }
                                #endregion
                                // Filler text always uses the plain font and the non-selected
                                // brush.
                                g.DrawString(strDay, FontNonSelectedDayFont,
                                    brNonselectedDayFont, rectDay, strformatDayofMonth);
                            }
                        }
                        #endregion

                        #region Current day
                        // Today is outlined wherever it appears in the grid, filler cells
                        // included.
                        if (blnShowCurrentDay)
                        {
                            if (dateCollectionMonth[iCount, Wkcount].Date == DateTime.Now.Date)
                            {
                                // The outline is shrunk one more pixel in width and height because
                                // DrawRectangle covers one extra pixel: cell (45, 20, 45, 26)
                                // gives outline (46, 21, 43, 24), which ends at x 89 and y 45,
                                // inside the grid lines at 90 and 46.
                                Rectangle rectShowCurrent = AdjustDate(calVals[iCount, Wkcount]);
                                rectShowCurrent.Width -= 1;
                                rectShowCurrent.Height -= 1;
                                g.DrawRectangle(new System.Drawing.Pen(objCurrentDayColor, 1), rectShowCurrent);
                            }
                        }
                        #endregion
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Mouse Down Event
        /// </summary>
        private void onCalMouseDown(object sender, MouseEventArgs e)
        {
            // Hit-tests every cell against the rectangles from CreateMatrix; Rectangle.Contains
            // includes the left and top edges but not the right and bottom, so one point matches
            // at most one cell. A click on the header strip or the spare margin matches nothing
            // and only repaints. A paint must already have built dateCollectionMonth, since the
            // chosen date comes from it.
            int xVal = e.X;
            int yVal = e.Y;
            for (int Wkcount = 0; Wkcount <= 5; Wkcount++)
            {
                for (int iCount = 0; iCount <= 6; iCount++)
                {
                    if (calVals[iCount, Wkcount].Contains(xVal, yVal))
                    {
                        // A click on a filler day selects that date, and the SelectedDate setter
                        // moves the display to its month and raises SelectedDateChanged.
                        this.SelectedDate = dateCollectionMonth[iCount, Wkcount];
                        this.MonthNumber = dateCollectionMonth[iCount, Wkcount].Month;
                    }
                }
            }
            this.pictureBoxCalendar.Invalidate();
        }
        #endregion

        #region Button
        /// <summary>
        /// Previous Button Click Event
        /// </summary>
        private void onPreviousButtonClick(object sender, EventArgs e)
        {
            // Month and year are stepped first, wrapping from 1 to 12 with one year less; then the
            // selected date moves one month back. The SelectedDate setter sets month and year
            // again from that date, so the display ends up on the selected date's month.
            if (MonthNumber == 1)
            {
                MonthNumber = 12;
                YearNumber = YearNumber - 1;
            }
            else
            {
                MonthNumber = MonthNumber - 1;
            }
            // AddMonths keeps the day where it fits and otherwise uses the last day of the month,
            // so day 31 becomes 30 when the previous month has 30 days. This raises
            // SelectedDateChanged.
            SelectedDate = SelectedDate.AddMonths(-1);
            this.pictureBoxCalendar.Invalidate();
        }

        /// <summary>
        /// Next Button Click Event
        /// </summary>
        private void onNextButtonClick(object sender, EventArgs e)
        {
            // Mirror of onPreviousButtonClick: wraps 12 to 1 with one year more, then moves the
            // selected date forward, which again settles the final displayed month.
            if (MonthNumber == 12)
            {
                MonthNumber = 1;
                YearNumber = YearNumber + 1;
            }
            else
            {
                MonthNumber = MonthNumber + 1;
            }
            SelectedDate = SelectedDate.AddMonths(1);
            this.pictureBoxCalendar.Invalidate();
        }

        #endregion

        #region ListBox
        /// <summary>
        /// Selected index of the listbox changed.
        /// </summary>
        private void onSelectedListBoxIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Draw Item
        /// </summary>
        private void onDrawListBoxItem(object sender, DrawItemEventArgs e)
        {
            // Index -1 arrives when there is no item to draw, and then nothing is painted.
            if ((e.Index == -1) || (e.Index >= this.listBox.Items.Count))
            {
                return;
            }

            e.DrawBackground();

            // Every item is a MonthItem added by onDateMouseDown.
            MonthItem data = (MonthItem)(this.listBox.Items[e.Index]);

            // Avoid null pointer
            if (data == null)
            {
                return;
            }
            // Draw a backgound.
            e.Graphics.FillRectangle(new SolidBrush(e.BackColor), e.Bounds);
            // Months are named from the current culture; data.Month is 1 to 12 as onDateMouseDown
            // builds it.
            String strMonthYear = CultureInfo.CurrentCulture.DateTimeFormat.MonthNames[data.Month - 1] + " " + data.Year.ToString();
            System.Drawing.StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            stringFormat.LineAlignment = StringAlignment.Center;
            Font f;
            // The entry for the displayed month and year is drawn bold.
            if (data.Month == MonthNumber && data.Year == YearNumber)
            {
                f = new System.Drawing.Font(this.Font, FontStyle.Bold);
            }
            else
            {
                f = new System.Drawing.Font(this.Font, FontStyle.Regular);
            }
            e.Graphics.DrawString(strMonthYear, f
                , new SolidBrush(e.ForeColor)
                , new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, (float)(e.Bounds.Height))
                , stringFormat);

            // The focus outline is drawn last so it lies over the text.
            if ((e.State & DrawItemState.Focus) != 0)
            {
                e.DrawFocusRectangle();
            }
        }

        /// <summary>
        /// Mouse Down Event
        /// </summary>
        private void onDateMouseDown(object sender, MouseEventArgs e)
        {
            // Builds 11 entries: the five months before the displayed one, the displayed month and
            // the five after, then shows the list over the month label. The first loop steps six
            // months back and the second steps forward before each add, so the first entry is five
            // months back. For displayed month 3 of year Y it goes back to month 9 of Y-1, then
            // adds months 10 to 12 of Y-1 and 1 to 2 of Y, then 3 of Y, then 4 to 8 of Y.
            listBox.Items.Clear();
            int initialYear = YearNumber;
            int initialMonth = MonthNumber;
            for (int iCount = 0; iCount <= 5; iCount++)
            {
                if (initialMonth == 1)
                {
                    initialMonth = 12;
                    initialYear = initialYear - 1;
                }
                else
                {
                    initialMonth = initialMonth - 1;
                }
            }
            for (int iCount = 0; iCount < 5; iCount++)
            {
                if (initialMonth == 12)
                {
                    initialMonth = 1;
                    initialYear = initialYear + 1;
                }
                else
                {
                    initialMonth = initialMonth + 1;
                }
                listBox.Items.Add(new MonthItem(initialMonth, initialYear));
            }
            listBox.Items.Add(new MonthItem(MonthNumber, YearNumber));
            initialYear = YearNumber;
            initialMonth = MonthNumber;
            for (int iCount = 0; iCount < 5; iCount++)
            {
                if (initialMonth == 12)
                {
                    initialMonth = 1;
                    initialYear++;
                }
                else
                {
                    initialMonth++;
                }
                listBox.Items.Add(new MonthItem(initialMonth, initialYear));
            }

            // The list takes the label's position and width; its height leaves room for one row
            // more than the 11 items.
            this.listBox.Left = this.labelMonth.Left;
            this.listBox.Width = this.labelMonth.Width;
            this.listBox.Top = this.labelMonth.Top;
            this.listBox.Height = (this.listBox.ItemHeight * (listBox.Items.Count + 1));
            // Index 5, the sixth entry, is the displayed month.
            this.listBox.SelectedIndex = 5;
            this.listBox.Visible = true;
            // Capturing the mouse and taking focus let the list receive the mouse-down that
            // applies a choice and the wheel events that scroll it.
            this.listBox.Capture = true;
            this.listBox.Focus();
        }

        /// <summary>
        /// Mouse Leave
        /// </summary>
        private void onListBoxMouseLeave(object sender, EventArgs e)
        {
            // Moving the mouse off the list closes it without changing the month.
            this.listBox.Visible = false;
            this.listBox.Capture = false;
        }

        /// <summary>
        /// Mouse Wheel scrolling for listBox.
        /// </summary>
        private void onMouseWheelListBoxSelectChange(object sender, MouseEventArgs e)
        {
            // A positive delta moves to the earlier entry and a negative one to the later; each
            // event moves one entry whatever its size, and the selection stops at the first and
            // last entries.
            if (e.Delta > 0)
            {
                if (this.listBox.SelectedIndex > 0)
                    this.listBox.SelectedIndex--;
            }
            else
            {
                if (this.listBox.SelectedIndex < this.listBox.Items.Count - 1)
                    this.listBox.SelectedIndex++;
            }
        }

        /// <summary>
        /// Updates the calandar when user makes listbox a selection.
        /// </summary>
        private void onMouseDownListBoxSelectChange(object sender, MouseEventArgs e)
        {
            // Applies whichever entry is selected when the button goes down, including one reached
            // with the wheel, then closes the list.
            if (this.listBox.Visible)
            {
                MonthItem data = (MonthItem)this.listBox.Items[this.listBox.SelectedIndex];
                if (data != null)
                {
                    MonthNumber = data.Month;
                    YearNumber = data.Year;
                    // The selected day is kept where the new month allows and otherwise cut to its
                    // last day: 31 becomes 30 for a 30-day month, and 28 or 29 for month 2. The
                    // SelectedDate setter then sets month and year again and raises
                    // SelectedDateChanged.
                    this.SelectedDate = new DateTime(YearNumber, MonthNumber,
                        Math.Min(objSelectedDate.Day, DateTime.DaysInMonth(YearNumber, MonthNumber)));
                    this.pictureBoxCalendar.Invalidate();
                }
                // The list closes and releases the mouse whether or not an entry was applied.
                this.listBox.Visible = false;
                this.listBox.Capture = false;
            }

        }
        #endregion

        #endregion

        #region Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Control disposal in the base class also disposes the child controls held in
            // Controls.
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBoxCalendar = new System.Windows.Forms.PictureBox();
            this.buttonPrevious = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.labelMonth = new System.Windows.Forms.Label();
            contextMenu = new ContextMenu();
            menuItemTest1 = new MenuItem();
            menuItemTest2 = new MenuItem();
            menuItemSeparator = new MenuItem();
            menuItemTime1 = new MenuItem();
            menuItemTest4 = new MenuItem();
            listBox = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCalendar)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxCalendar
            // 
            this.pictureBoxCalendar.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxCalendar.Location = new System.Drawing.Point(1, 34);
            this.pictureBoxCalendar.Name = "pictureBoxCalendar";
            this.pictureBoxCalendar.Size = new System.Drawing.Size(318, 176);
            this.pictureBoxCalendar.TabIndex = 7;
            this.pictureBoxCalendar.TabStop = false;
            this.pictureBoxCalendar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onCalMouseDown);
            this.pictureBoxCalendar.Paint += new System.Windows.Forms.PaintEventHandler(this.onPaint);
            // 
            // buttonPrevious
            // 
            this.buttonPrevious.Location = new System.Drawing.Point(4, 0);
            this.buttonPrevious.Name = "buttonPrevious";
            this.buttonPrevious.Size = new System.Drawing.Size(32, 23);
            this.buttonPrevious.TabIndex = 9;
            this.buttonPrevious.Text = "<<";
            this.buttonPrevious.UseVisualStyleBackColor = true;
            this.buttonPrevious.Click += new System.EventHandler(this.onPreviousButtonClick);
            // 
            // buttonNext
            // 
            this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNext.Location = new System.Drawing.Point(283, 0);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(32, 23);
            this.buttonNext.TabIndex = 10;
            this.buttonNext.Text = ">>";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.onNextButtonClick);
            // 
            // labelMonth
            // 
            this.labelMonth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMonth.Location = new System.Drawing.Point(90, 1);
            this.labelMonth.Name = "labelMonth";
            this.labelMonth.Size = new System.Drawing.Size(140, 20);
            this.labelMonth.TabIndex = 11;
            this.labelMonth.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelMonth.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onDateMouseDown);
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                menuItemTest1,
                menuItemTest2,
                menuItemSeparator,
                menuItemTime1,
                menuItemTest4});
            // 
            // menuItemTest1
            // 
            this.menuItemTest1.Index = 0;
            this.menuItemTest1.Text = "6:00 AM - 7:00 AM";
            // 
            // menuItemTest2
            // 
            this.menuItemTest2.Index = 1;
            this.menuItemTest2.Text = "JUST A TEST";
            // 
            // menuItemSeparator
            // 
            this.menuItemSeparator.Index = 2;
            this.menuItemSeparator.Text = "-";
            // 
            // menuItemTime1
            // 
            this.menuItemTime1.Index = 3;
            this.menuItemTime1.Text = "10:00 AM - 11:00 AM";
            // 
            // menuItemTest4
            // 
            this.menuItemTest4.Index = 4;
            this.menuItemTest4.Text = "ANOTHER TEST";
            // 
            // listBox
            // 
            this.listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox.FormattingEnabled = true;
            this.listBox.Location = new System.Drawing.Point(42, 11);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(44, 160);
            this.listBox.TabIndex = 12;
            this.listBox.Visible = false;
            this.listBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.onDrawListBoxItem);
            this.listBox.SelectedIndexChanged += new System.EventHandler(this.onSelectedListBoxIndexChanged);
            this.listBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onMouseDownListBoxSelectChange);
            this.listBox.MouseLeave += new System.EventHandler(this.onListBoxMouseLeave);
            // 
            // MonthCalendar
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.labelMonth);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonPrevious);
            this.Controls.Add(this.pictureBoxCalendar);
            this.MinimumSize = new System.Drawing.Size(231, 193);
            this.Name = "MonthCalendar";
            this.Size = new System.Drawing.Size(320, 234);
            this.Load += new System.EventHandler(this.onLoad);
            this.SizeChanged += new System.EventHandler(this.onSizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCalendar)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
    #endregion
}
