using System;
using System.Drawing;
using System.Windows.Forms;
using App.CallLists;

namespace ConnectionParameters
{
    /// <summary>
    /// Settings page that shows what the phone tells of itself: name, maker, model, serial
    /// number, operator, signal and battery, read again each time the page shows.
    /// </summary>
    public partial class PageDeviceInformation : UserControl
    {
        private PhoneBase phone;
        private ListView listViewInformation;
        private ColumnHeader columnName;
        private ColumnHeader columnValue;
        private Button buttonSelectOperator;

        public PageDeviceInformation(PhoneBase iPhone)
        {
            this.phone = iPhone;
            InitializeComponent();
            this.buttonSelectOperator.Visible = iPhone.HasOperatorSelection;
        }

        /// <summary>
        /// Lets the user choose the phone's operator, then shows the phone's state again.
        /// </summary>
        private void OnSelectOperatorClick(object sender, EventArgs e)
        {
            using (App.Dialogs.OperatorSelectionForm form = new App.Dialogs.OperatorSelectionForm(phone))
            {
                form.ShowDialog(this);
            }
            RefreshInformation();
        }

        /// <summary>
        /// The settings window adds the page to its panel each time it shows it.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
            {
                RefreshInformation();
            }
        }

        private void RefreshInformation()
        {
            listViewInformation.BeginUpdate();
            listViewInformation.Items.Clear();
            AddLine("LB_DEVICE_NAME", phone.Name);
            AddLine("LB_MANUFACTURER", phone.Manufacturer);
            AddLine("LB_MODEL", phone.Model);
            AddLine("LB_SERIAL_NUMBER", phone.SerialNumber);
            AddLine("LB_OPERATOR", phone.Operator != null ? phone.Operator.ToString() : "");
            AddLine("LB_SIGNAL", phone.SignalQuality + "%");
            AddLine("LB_BATTERY", phone.BatteryCharge + "%");
            listViewInformation.EndUpdate();
        }

        private void AddLine(string iNameId, string iValue)
        {
            ListViewItem item = new ListViewItem(SettingsForm.Localize(iNameId));
            item.SubItems.Add(iValue ?? "");
            listViewInformation.Items.Add(item);
        }

        private void InitializeComponent()
        {
            this.listViewInformation = new ListView();
            this.columnName = new ColumnHeader();
            this.columnValue = new ColumnHeader();
            this.buttonSelectOperator = new Button();
            this.SuspendLayout();
            // 
            // buttonSelectOperator
            // 
            this.buttonSelectOperator.Dock = DockStyle.Bottom;
            this.buttonSelectOperator.Name = "buttonSelectOperator";
            this.buttonSelectOperator.Size = new Size(440, 23);
            this.buttonSelectOperator.TabIndex = 1;
            this.buttonSelectOperator.Text = SettingsForm.Localize("LB_OPERATOR_SELECTION");
            this.buttonSelectOperator.UseVisualStyleBackColor = true;
            this.buttonSelectOperator.Click += new EventHandler(this.OnSelectOperatorClick);
            // 
            // listViewInformation
            // 
            this.listViewInformation.Columns.AddRange(new ColumnHeader[] { this.columnName, this.columnValue });
            this.listViewInformation.Dock = DockStyle.Fill;
            this.listViewInformation.FullRowSelect = true;
            this.listViewInformation.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listViewInformation.Name = "listViewInformation";
            this.listViewInformation.TabIndex = 0;
            this.listViewInformation.View = View.Details;
            // 
            // columnName
            // 
            this.columnName.Text = "_LB_PROPERTY";
            this.columnName.Width = 160;
            // 
            // columnValue
            // 
            this.columnValue.Text = "_LB_VALUE";
            this.columnValue.Width = 260;
            // 
            // PageDeviceInformation
            // 
            this.Controls.Add(this.listViewInformation);
            this.Controls.Add(this.buttonSelectOperator);
            this.Name = "PageDeviceInformation";
            this.Size = new Size(440, 300);
            this.ResumeLayout(false);
        }
    }
}
