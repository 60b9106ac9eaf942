using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace App.Gallery
{
    public partial class CalendarControl : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private App.Export.CalendarMonth calendar;
        private App.Export.DayNavigator dayNavigator;
        private EventViewer eventViewer;
        private App.Contacts.ICalendarContacts contacts;
        private ArrayList droppedFiles;

        #region Component Designer generated code
  
        public CalendarControl()
        {
            this.BuildControls();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing ); 
         }     

        /// <summary>
        /// Adapts the apparence to the current Skin
        /// </summary>
        private void ApplySkin()
        {
            this.BackColor = App.Logging.Localizer2.CurSkin.LeftNavBar.DayGroup.BackColor;

            calendar.MonthBackground = App.Logging.Localizer2.CurSkin.UpDownButton;
            calendar.TitleBackColor = Color.White;
            calendar.TitleForeColor = calendar.ForeColor;
            calendar.RightOverFlowColorBegin = App.Logging.Localizer2.CurSkin.UpDownButton.GradientMiddle;
            calendar.RightOverFlowColorMiddle = App.Logging.Localizer2.CurSkin.UpDownButton.GradientEnd;
            calendar.RightArrowColor = App.Logging.Localizer2.CurSkin.UpDownButton.GradientEnd;

            calendar.SelectorColorBegin = App.Logging.Localizer2.CurSkin.LeftNavBar.Generic.BackColor;
            calendar.SelectorColorMiddle = App.Logging.Localizer2.CurSkin.LeftNavBar.Generic.GradientEnd;
            calendar.TitlePattern = App.Logging.Localizer2.CurSkin.LeftNavBar.Generic.GradientBegin;
            calendar.WeekDayPattern = App.Logging.Localizer2.CurSkin.LeftNavBar.Generic;
            calendar.WeekDayTextColor = App.Logging.Localizer2.CurSkin.LeftNavBar.Generic.GradientEnd;
            
            dayNavigator.ImageWellColorBegin = App.Logging.Localizer2.CurSkin.LeftNavBar.Generic.BackColor;
            dayNavigator.ImageWellColorEnd = App.Logging.Localizer2.CurSkin.LeftNavBar.Generic.GradientEnd;
            dayNavigator.PanelPatternStart = App.Logging.Localizer2.CurSkin.LeftNavBar.Generic.GradientEnd;
            dayNavigator.PanelPatternEnd = App.Logging.Localizer2.CurSkin.LeftNavBar.Generic.GradientEnd;
            dayNavigator.MenuStripPanelPatternEnd = App.Logging.Localizer2.CurSkin.LeftNavBar.Generic.GradientEnd;
            dayNavigator.MenuStripPanelPatternStart = App.Logging.Localizer2.CurSkin.LeftNavBar.Generic.GradientEnd;
            dayNavigator.TodayButton.Pattern = App.Logging.Localizer2.CurSkin.LeftNavBar.Generic;
            dayNavigator.InverseImageSelectedColorBegin = App.Logging.Localizer2.CurSkin.ExpandButton;
            dayNavigator.InverseImageSelectedColorEnd = App.Logging.Localizer2.CurSkin.LeftNavBar.Generic.GradientEnd;

            eventViewer.BackColor = this.BackColor;
        }
        #endregion

        private bool IsSupportedFile(string iFilePath)
        {
            switch (Path.GetExtension(iFilePath).ToLower())
            {
                case ".backup":
                case ".wph":
                case ".vcs":
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the number of selected days
        /// </summary>
        public int NumberOfDays
		{
			get { return CountDays(calendar.GetFirstSelectedDay(), calendar.GetLastSelectedDay()); }
		}

		public System.Drawing.Image AlarmeImage
		{
			get 
			{
                return calendar.GetAlarmImage();
			} 
			set 
			{ 
                calendar.SetAlarmImage(value);
				eventViewer.AlarmeImage = value;
			}
		}

		/// <summary>
		/// Gets the SelectionStart property.
		/// </summary>
		public System.DateTime SelectionStart
		{
            get { return calendar.GetFirstSelectedDay(); }
		}

        /// <summary>
        /// Gets the SelectionEnd property.
        /// </summary>
        public System.DateTime SelectionEnd
		{            
            get { return calendar.GetLastSelectedDay(); }
		}

		/// <summary>
		/// Resets the view.
		/// </summary>
		public void ResetView() 
		{
            if (dayEvents != null)
            {
                dayEvents.Clear();
            }
            eventViewer.Visible = false;

            if (dayEvents != null)
            {
                this.ListDayEvents();
            }
			dayNavigator.ResetToToday();
        }

        private int CountDays(DateTime startDate, DateTime endDate)
        {
            int value = 0;
            value = (int)Math.Round((endDate - startDate).TotalDays);
            return value +1;
        }

        /// <summary>
		/// Updates the calendar.
		/// </summary>
		public void RedrawCalendar() 
		{			
			this.calendar.Invalidate();
        }
        #region Events handlers

        private void OnControlLoad(object sender, System.EventArgs e)
        {
            this.ApplySkin();

            this.ShowToday();
        }

        private void OnControlResize(object sender, System.EventArgs e)
        {
            this.calendar.Width = 400;

            this.eventViewer.Width = this.Width - ( eventViewer.Left + 2 );
            if (this.eventViewer.Width < 50)
                this.eventViewer.Width = 50;

            this.eventViewer.Height = this.Height - (this.eventViewer.Top + 2);
            if (this.eventViewer.Height < 20)
                this.eventViewer.Height = 20;
        }

        private void OnSkinChanged(object sender, EventArgs e)
        {
            this.ApplySkin();
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            this.droppedFiles = null;
            e.Effect = DragDropEffects.Copy;
        }

        private void OnDragDrop(object sender, DragEventArgs e)
        {
            if (this.DDEvent != null)
            {
                DDEvent(this, new DroppedFilesEventArgs((String[])this.droppedFiles.ToArray(typeof(String)), this.eventsFolder));
            }
        } 

        private void OnDragLeave(object sender, EventArgs e)
		{
			this.droppedFiles = null;
		}

        private void OnCutClick(object sender, EventArgs e)
        {
            if (eventsFolder != null && eventsFolder.CanWriteEvent)
            {
                if (XtEventEdited != null)
                    XtEventEdited(this, new FileOperationEventArgs(SelectedEvents, CalendarAction.Cut));

                this.OnDeleteEvents(null, null);
            }
        }

        private void OnCopyClick(object sender, EventArgs e)
        {
            if (eventsFolder != null && XtEventEdited != null)
            {
                XtEventEdited(this, new FileOperationEventArgs(this.SelectedEvents, CalendarAction.Copy));
            }
        }

        private void OnPasteClick(object sender, EventArgs e)
        {
            List<String> files = new List<String>();

            foreach (String file in Clipboard.GetFileDropList())
            {
                if (IsSupportedFile(file))
                    files.Add(file);
            }

            if (files.Count > 0 && XtEventEdited != null)
            {
                XtEventEdited(this, new FileOperationEventArgs(files.ToArray(), CalendarAction.Paste));
            }
        }


        private void OnDateSelected(object sender, App.Export.DaySelectedEventArgs e)
        {
            Trace.WriteLine(String.Format("Current date: {0}", e.GetDate().ToLongDateString()));
            this.calendar.ShowDay(e.GetDate());
            this.eventViewer.Visible = false;
            this.OnDayChosen();
        }


        public static String Localize(String iId)
        {
            return App.Logging.Localizer2.Localizer.Translate(iId);
        }

        public event EventHandler<FileOperationEventArgs> XtEventEdited;

        /// <summary>
        /// Occurs when a data is dopped in the main panel
        /// </summary>
        public event EventHandler<DroppedFilesEventArgs> DDEvent;


        #endregion

        public enum CalendarAction
        {
            New,
            Add,
            Edit,
            Remove,
            Move,
            Cut,
            Copy,
            Paste
        }
	}

    public class FileOperationEventArgs : EventArgs
    {
        private String[] files;
        private CalendarControl.CalendarAction operation;

        public FileOperationEventArgs(String[] files, CalendarControl.CalendarAction operation)
        {
            this.files = files;
            this.operation = operation;
        }

        public String[] Files
        {
            get
            {
                return this.files;
            }
        }

        public CalendarControl.CalendarAction Operation
        {
            get
            {
                return this.operation;
            }
        }
    }

    public partial class DroppedFilesEventArgs : EventArgs
    {
        private String[] events;

        /// <summary>
        /// Gets the Events property.
        /// </summary>
        public String[] Events
        {
            get { return events; }
        }
    }
}
