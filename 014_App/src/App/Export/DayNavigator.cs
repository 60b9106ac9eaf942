using System;
using System.Drawing;
using System.Windows.Forms;

using Configuration;

namespace App.Export
{
    /// <summary>
    /// The day bar above the calendar's events: the day shown between the previous-day and
    /// next-day buttons, and a button back to today. A change of day raises DateSelected.
    /// </summary>
    public class DayNavigator : ToolStrip
    {
        /// <summary>
        /// A button of the bar painted with the colours of Pattern.
        /// </summary>
        public class PatternButton : ToolStripButton
        {
            public PatternButton(string iText)
                : base(iText)
            {
            }

            public GradientColors Pattern
            {
                get { return pattern; }
                set
                {
                    pattern = value;
                    if (value != null)
                    {
                        BackColor = value.GradientBegin;
                    }
                }
            }

            private GradientColors pattern;
        }

        private DateTime day = DateTime.Today;
        private readonly ToolStripButton previousButton;
        private readonly ToolStripButton nextButton;
        private readonly ToolStripLabel dayLabel;
        private readonly PatternButton todayButton;

        public event EventHandler<DaySelectedEventArgs> DateSelected;

        public DayNavigator()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            previousButton = new ToolStripButton("<");
            previousButton.Name = "previousday";
            previousButton.Click += delegate { SelectDay(day.AddDays(-1)); };
            dayLabel = new ToolStripLabel();
            nextButton = new ToolStripButton(">");
            nextButton.Name = "nextday";
            nextButton.Click += delegate { SelectDay(day.AddDays(1)); };
            todayButton = new PatternButton(App.Logging.Localizer2.Localizer.Translate("LB_TODAY"));
            todayButton.Name = "today";
            todayButton.Click += delegate { SelectDay(DateTime.Today); };
            Items.AddRange(new ToolStripItem[] { previousButton, dayLabel, nextButton, todayButton });
            dayLabel.Text = day.ToLongDateString();
        }

        public Color ImageWellColorBegin { get; set; }
        public Color ImageWellColorEnd { get; set; }
        public Color MenuStripPanelPatternStart { get; set; }
        public Color MenuStripPanelPatternEnd { get; set; }
        public Color InverseImageSelectedColorEnd { get; set; }

        /// <summary>
        /// The colours of the selected day's button.
        /// </summary>
        public GradientColors InverseImageSelectedColorBegin { get; set; }

        public Color PanelPatternStart
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public Color PanelPatternEnd { get; set; }

        /// <summary>
        /// The button back to today.
        /// </summary>
        public PatternButton TodayButton
        {
            get { return todayButton; }
        }

        /// <summary>
        /// Back to today, without raising DateSelected.
        /// </summary>
        public void ResetToToday()
        {
            day = DateTime.Today;
            dayLabel.Text = day.ToLongDateString();
        }

        /// <summary>
        /// Shows the day iDay and raises DateSelected.
        /// </summary>
        public void SelectDay(DateTime iDay)
        {
            day = iDay.Date;
            dayLabel.Text = day.ToLongDateString();
            EventHandler<DaySelectedEventArgs> handler = DateSelected;
            if (handler != null)
            {
                handler(this, new DaySelectedEventArgs(day));
            }
        }
    }

    /// <summary>
    /// The day chosen on the day bar.
    /// </summary>
    public class DaySelectedEventArgs : EventArgs
    {
        private readonly DateTime date;

        public DaySelectedEventArgs(DateTime iDate)
        {
            date = iDate;
        }

        public DateTime GetDate()
        {
            return date;
        }
    }
}
