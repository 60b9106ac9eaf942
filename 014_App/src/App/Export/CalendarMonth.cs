using System;
using System.Drawing;
using System.Windows.Forms;

using Configuration;

namespace App.Export
{
    /// <summary>
    /// The month calendar of the phone explorer's calendar view, in the skin's colours: the days
    /// chosen (GetFirstSelectedDay() to GetLastSelectedDay()), the day shown (ShowDay) and the picture that marks an alarm.
    /// </summary>
    public class CalendarMonth : MonthCalendar
    {
        private Image alarmImage;
        private GradientColors monthBackground;
        private GradientColors weekDayPattern;

        public CalendarMonth()
        {
            MaxSelectionCount = 31;
        }

        /// <summary>
        /// The colours behind the months.
        /// </summary>
        public GradientColors MonthBackground
        {
            get { return monthBackground; }
            set
            {
                monthBackground = value;
                if (value != null)
                {
                    BackColor = value.GradientBegin;
                }
            }
        }

        /// <summary>
        /// The colours behind the names of the week days.
        /// </summary>
        public GradientColors WeekDayPattern
        {
            get { return weekDayPattern; }
            set
            {
                weekDayPattern = value;
                if (value != null)
                {
                    TrailingForeColor = value.GradientEnd;
                }
            }
        }

        public Color RightOverFlowColorBegin { get; set; }
        public Color RightOverFlowColorMiddle { get; set; }
        public Color RightArrowColor { get; set; }
        public Color SelectorColorBegin { get; set; }
        public Color SelectorColorMiddle { get; set; }
        public Color TitlePattern { get; set; }
        public Color WeekDayTextColor { get; set; }

        /// <summary>
        /// The picture that marks an event with an alarm.
        /// </summary>
        public Image GetAlarmImage()
        {
            return alarmImage;
        }

        public void SetAlarmImage(Image iImage)
        {
            alarmImage = iImage;
        }

        /// <summary>
        /// Shows and chooses the day iDate.
        /// </summary>
        public void ShowDay(DateTime iDate)
        {
            SetDate(iDate);
        }

        /// <summary>
        /// First day chosen.
        /// </summary>
        public DateTime GetFirstSelectedDay()
        {
            return SelectionStart;
        }

        /// <summary>
        /// Last day chosen.
        /// </summary>
        public DateTime GetLastSelectedDay()
        {
            return SelectionEnd;
        }
    }
}
