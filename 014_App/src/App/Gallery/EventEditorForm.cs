using System;
using System.Windows.Forms;
using App.Localization;
using App.Logging;
using Configuration;

namespace App.Gallery
{
    /// <summary>
    /// Edits an event or a to-do of a phone folder: summary, place, dates, category and
    /// description. Mode 2 edits, mode 1 only shows; OK writes the fields back to the event.
    /// </summary>
    public class EventEditorForm : Form
    {
        private readonly RepositoryEvent item;
        private readonly bool isTask;
        private Label labelSummary;
        private TextBox textSummary;
        private Label labelLocation;
        private TextBox textLocation;
        private Label labelStart;
        private DateTimePicker pickerStart;
        private Label labelEnd;
        private DateTimePicker pickerEnd;
        private CheckBox checkAllDay;
        private Label labelCategory;
        private TextBox textCategory;
        private Label labelDescription;
        private TextBox textDescription;
        private Button buttonOk;
        private Button buttonCancel;

        public EventEditorForm(RepositoryEvent iEvent, App.Sims.ICapabilities iCaps, int iMode, string iFolderName)
        {
            this.item = iEvent;
            this.isTask = iEvent.DueDate != DateTime.MinValue || (iFolderName ?? "").ToUpperInvariant().Contains("TODO") || (iFolderName ?? "").ToUpperInvariant().Contains("TASK");
            InitializeComponent();
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            this.Text = Localizer2.Localizer.Translate(this.isTask ? "LB_TODO" : "LB_EVENT") + " - " + Localizer2.Localizer.Translate(iFolderName);
            this.textSummary.Text = iEvent.Summary;
            this.textLocation.Text = iEvent.Location;
            this.textCategory.Text = iEvent.Category;
            this.textDescription.Text = iEvent.Description;
            DateTime start = this.isTask ? iEvent.DueDate : iEvent.StartDate;
            this.pickerStart.Value = start == DateTime.MinValue ? DateTime.Now : start.ToLocalTime();
            this.pickerEnd.Value = iEvent.EndDate == DateTime.MinValue ? this.pickerStart.Value.AddHours(1) : iEvent.EndDate.ToLocalTime();
            this.checkAllDay.Checked = iEvent.AllDayEvent;
            this.labelEnd.Visible = !this.isTask;
            this.pickerEnd.Visible = !this.isTask;
            this.textLocation.Enabled = !this.isTask && (iCaps == null || iCaps.CanHaveLocation != 0);
            this.pickerEnd.Enabled = iCaps == null || iCaps.CanHaveEndDate;
            bool editable = iMode == 2;
            foreach (Control control in this.Controls)
            {
                if (control != this.buttonCancel && control != this.buttonOk && !(control is Label))
                {
                    control.Enabled = control.Enabled && editable;
                }
            }
            this.buttonOk.Enabled = editable;
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            this.item.Summary = this.textSummary.Text;
            this.item.Location = this.textLocation.Text;
            this.item.Category = this.textCategory.Text;
            this.item.Description = this.textDescription.Text;
            this.item.AllDayEvent = this.checkAllDay.Checked;
            DateTime start = this.checkAllDay.Checked ? this.pickerStart.Value.Date : this.pickerStart.Value;
            if (this.isTask)
            {
                this.item.DueDate = start.ToUniversalTime();
            }
            else
            {
                this.item.StartDate = start.ToUniversalTime();
                DateTime end = this.checkAllDay.Checked ? this.pickerEnd.Value.Date : this.pickerEnd.Value;
                this.item.EndDate = (end < start ? start : end).ToUniversalTime();
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelSummary = new Label();
            this.textSummary = new TextBox();
            this.labelLocation = new Label();
            this.textLocation = new TextBox();
            this.labelStart = new Label();
            this.pickerStart = new DateTimePicker();
            this.labelEnd = new Label();
            this.pickerEnd = new DateTimePicker();
            this.checkAllDay = new CheckBox();
            this.labelCategory = new Label();
            this.textCategory = new TextBox();
            this.labelDescription = new Label();
            this.textDescription = new TextBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            int y = 12;
            AddRow(this.labelSummary, "_LB_SUMMARY", this.textSummary, ref y);
            AddRow(this.labelLocation, "_LB_LOCATION", this.textLocation, ref y);
            AddRow(this.labelStart, "_LB_START", this.pickerStart, ref y);
            AddRow(this.labelEnd, "_LB_END", this.pickerEnd, ref y);
            this.pickerStart.Format = DateTimePickerFormat.Custom;
            this.pickerStart.CustomFormat = "g";
            this.pickerEnd.Format = DateTimePickerFormat.Custom;
            this.pickerEnd.CustomFormat = "g";
            // 
            // checkAllDay
            // 
            this.checkAllDay.Location = new System.Drawing.Point(110, y);
            this.checkAllDay.Name = "checkAllDay";
            this.checkAllDay.Size = new System.Drawing.Size(200, 20);
            this.checkAllDay.Text = "_LB_ALL_DAY";
            y += 26;
            AddRow(this.labelCategory, "_LB_CATEGORY", this.textCategory, ref y);
            AddRow(this.labelDescription, "_LB_DESCRIPTION", this.textDescription, ref y);
            this.textDescription.Multiline = true;
            this.textDescription.Height = 60;
            y += 40;
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(196, y);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.Text = "_LB_OK";
            this.buttonOk.Click += new EventHandler(this.OnOkClick);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(277, y);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "_LB_CANCEL";
            // 
            // EventEditorForm
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(364, y + 35);
            this.Controls.Add(this.checkAllDay);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EventEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void AddRow(Label iLabel, string iText, Control iField, ref int ioTop)
        {
            iLabel.Location = new System.Drawing.Point(12, ioTop + 3);
            iLabel.Size = new System.Drawing.Size(95, 18);
            iLabel.Text = iText;
            iField.Location = new System.Drawing.Point(110, ioTop);
            iField.Size = new System.Drawing.Size(242, 20);
            this.Controls.Add(iLabel);
            this.Controls.Add(iField);
            ioTop += 26;
        }
    }
}
