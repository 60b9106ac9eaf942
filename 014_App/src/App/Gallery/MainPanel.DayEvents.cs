using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Configuration;

namespace App.Gallery
{
    public partial class CalendarControl
    {
        /// <summary>
        /// The events of the days chosen, in the folder shown.
        /// </summary>
        private ArrayList dayEvents;

        /// <summary>
        /// The folder whose events are shown; none until ShowFolder.
        /// </summary>
        private Connections.Repository eventsFolder;

        private ContextMenuStrip editMenu;

        /// <summary>
        /// Shows the events of iFolder.
        /// </summary>
        public void ShowFolder(Connections.Repository iFolder)
        {
            this.eventsFolder = iFolder;
            this.dayEvents = new ArrayList();
            this.ListDayEvents();
        }

        /// <summary>
        /// The calendar on top, the day bar below it and the event of the day under them; the
        /// menu cuts, copies and pastes events as vCalendar files.
        /// </summary>
        private void BuildControls()
        {
            this.calendar = new App.Export.CalendarMonth();
            this.dayNavigator = new App.Export.DayNavigator();
            this.eventViewer = new EventViewer();
            this.editMenu = new ContextMenuStrip();
            this.SuspendLayout();
            this.calendar.Location = new System.Drawing.Point(0, 0);
            this.calendar.Name = "calendar";
            this.calendar.DateSelected += new DateRangeEventHandler(this.OnMonthDaysSelected);
            this.dayNavigator.Dock = DockStyle.None;
            this.dayNavigator.Location = new System.Drawing.Point(0, 170);
            this.dayNavigator.Name = "dayNavigator";
            this.dayNavigator.DateSelected += new EventHandler<App.Export.DaySelectedEventArgs>(this.OnDateSelected);
            this.eventViewer.Location = new System.Drawing.Point(0, 200);
            this.eventViewer.Name = "eventViewer";
            this.eventViewer.Visible = false;
            this.editMenu.Items.Add(Localize("LB_CUT"), null, new EventHandler(this.OnCutClick)).Name = "cut";
            this.editMenu.Items.Add(Localize("LB_COPY"), null, new EventHandler(this.OnCopyClick)).Name = "copy";
            this.editMenu.Items.Add(Localize("LB_PASTE"), null, new EventHandler(this.OnPasteClick)).Name = "paste";
            this.eventViewer.ContextMenuStrip = this.editMenu;
            this.Controls.Add(this.eventViewer);
            this.Controls.Add(this.dayNavigator);
            this.Controls.Add(this.calendar);
            this.AllowDrop = true;
            this.Name = "CalendarControl";
            this.Load += new EventHandler(this.OnControlLoad);
            this.Resize += new EventHandler(this.OnControlResize);
            this.DragEnter += new DragEventHandler(this.OnDragEnter);
            this.DragOver += new DragEventHandler(this.OnDragOver);
            this.DragDrop += new DragEventHandler(this.OnDragDrop);
            this.DragLeave += new EventHandler(this.OnDragLeave);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The files dragged over the calendar that it takes (backups and vCalendar files).
        /// </summary>
        private void OnDragOver(object sender, DragEventArgs e)
        {
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            this.droppedFiles = new ArrayList();
            if (files != null)
            {
                foreach (string file in files)
                {
                    if (this.IsSupportedFile(file))
                    {
                        this.droppedFiles.Add(file);
                    }
                }
            }
            e.Effect = this.droppedFiles.Count > 0 ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void OnMonthDaysSelected(object sender, DateRangeEventArgs e)
        {
            this.dayNavigator.SelectDay(e.Start);
        }

        /// <summary>
        /// First show: today's events.
        /// </summary>
        private void ShowToday()
        {
            this.calendar.ShowDay(DateTime.Today);
            this.ListDayEvents();
        }

        /// <summary>
        /// Lists the events of the folder that fall on the days chosen and shows the first.
        /// </summary>
        private void ListDayEvents()
        {
            if (this.dayEvents == null)
            {
                return;
            }
            this.dayEvents.Clear();
            if (this.eventsFolder != null)
            {
                DateTime first = this.SelectionStart.Date;
                DateTime last = this.SelectionEnd.Date.AddDays(1);
                foreach (RepositoryEvent item in this.eventsFolder.Events)
                {
                    DateTime start = item.StartDate.ToLocalTime();
                    DateTime end = item.EndDate > item.StartDate ? item.EndDate.ToLocalTime() : start;
                    if (start < last && end >= first)
                    {
                        this.dayEvents.Add(item);
                    }
                }
            }
            this.eventViewer.Visible = this.dayEvents.Count > 0;
            if (this.dayEvents.Count > 0)
            {
                this.eventViewer.ShowEvent(PhoneForm.ViewType.Event, (RepositoryEvent)this.dayEvents[0], this.eventsFolder.Caps);
            }
        }

        /// <summary>
        /// A day was chosen on the day bar.
        /// </summary>
        private void OnDayChosen()
        {
            this.ListDayEvents();
        }

        /// <summary>
        /// Deletes the events listed from their folder.
        /// </summary>
        private void OnDeleteEvents(object sender, EventArgs e)
        {
            if (this.eventsFolder == null || this.dayEvents == null)
            {
                return;
            }
            foreach (RepositoryEvent item in this.dayEvents)
            {
                this.eventsFolder.DeleteEvent(item);
            }
            this.ListDayEvents();
        }

        /// <summary>
        /// The events listed, each written to a vCalendar file.
        /// </summary>
        private string[] SelectedEvents
        {
            get
            {
                List<string> files = new List<string>();
                if (this.dayEvents != null)
                {
                    int index = 0;
                    foreach (RepositoryEvent item in this.dayEvents)
                    {
                        string path = Path.Combine(Path.GetTempPath(), string.Format("event{0}.vcs", index++));
                        EventFiles.Write(path, item);
                        files.Add(path);
                    }
                }
                return files.ToArray();
            }
        }
    }

    public partial class DroppedFilesEventArgs
    {
        private Connections.Repository repository;

        /// <summary>
        /// The event files iEvents dropped on the folder iRepository.
        /// </summary>
        public DroppedFilesEventArgs(String[] iEvents, Connections.Repository iRepository)
        {
            this.events = iEvents;
            this.repository = iRepository;
        }

        /// <summary>
        /// The folder the files were dropped on.
        /// </summary>
        public Connections.Repository Repository
        {
            get { return repository; }
        }
    }
}
