/*
 * Edits a CalendarSettings object through erase check boxes, a filter check box, two numeric
 * spinners and two date-unit combo boxes. LoadItem keeps the object and copies its values into the
 * controls. From then on, every control event writes its new value straight back into that same
 * object and invokes SettingsChanged with it, so the host and this control share one instance that
 * is updated in place. SetEraseDataEnabled lets the host grey out the erase option while
 * remembering what it held. The date spinners and unit lists can be edited only while the filter
 * box is ticked.
 */
using System;
using B;
using JaldeVel;
using System.Windows.Forms;
using App.Logging;
using App.Localization;
using System.ComponentModel;

namespace App.SmartSyncUi
{
	public class CalendarSettingsControl : UserControl
	{
		/// <summary>
		/// Callback signature. It receives the same settings instance that LoadItem was given,
		/// already updated with the change.
		/// </summary>
		public delegate void CalendarSettingsChangedHandler(CalendarSettings iItem);

		private ItemType type;
		private CalendarSettings item;
		private CalendarSettingsChangedHandler settingsChanged;
		/// <summary>
		/// Erase-data tick remembered while SetEraseDataEnabled(false) forces the box off, and put
		/// back when it is enabled again.
		/// </summary>
		private bool savedEraseData;
		private IContainer components;

		private GroupBox gbSettings;
		private CheckBox chkEraseData;
		private CheckBox chkFilter;
		private ComboBox cboBeforeDateType;
		private ComboBox cboAfterDateType;
		private NumericUpDown udBeforeDate;
		private Label lblAfter;
		private NumericUpDown udAfterDate;
		private Label lblBefore;
		private CheckBox chkEraseAlea;

        /// <summary>
        /// The setter adds with +=, so each assignment subscribes another handler instead of
        /// replacing the earlier ones. The event handlers call this delegate without a null check,
        /// so a handler must be attached before LoadItem or any user edit.
        /// </summary>
        public CalendarSettingsChangedHandler SettingsChanged { get { return this.settingsChanged; } set { settingsChanged += value; } }

		/// <summary>
		/// Pairs a date unit with its translated text. ToString supplies what the combo box shows,
		/// and Type is read back when the selection changes.
		/// </summary>
		private class DateTypeItem
		{
			private SmartSyncDateType type;
			private string label;
			public SmartSyncDateType Type { get { return this.type; } }
			public DateTypeItem(SmartSyncDateType iType, string iLabel)
			{
				type = iType;
				label = iLabel;
			}
			public override string ToString()
			{
				return label;
			}
		}
		public CalendarSettingsControl(ItemType iType)
		{
			TraceLog.Write(string.Concat(new object[]
			{
				"SyncItemCalSettings::Constructor TYPE[",
				iType,
				"]"
			}));
			this.InitializeComponent();
            // Localization runs after InitializeComponent so that the child controls already
            // exist.
            ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this, null);
			this.type = iType;
			TraceLog.WriteEnd("SyncItemCalSettings::Constructor");
		}
		/// <summary>
		/// Sets item first, because the Add*DateType helpers compare against it and the change
		/// handlers write into it. Assigning check states, spinner values and combo selections can
		/// raise the wired handlers, which write the same value back and invoke SettingsChanged. A
		/// date value outside 1 to 100 (Minimum 1, default Maximum 100) throws. On a first load
		/// with Filter false the box does not change, so the date controls stay disabled as
		/// InitializeComponent left them.
		/// </summary>
		public void LoadItem(CalendarSettings iItem)
		{
			TraceLog.Write("SyncItemCalSettings::Init");
			this.item = iItem;
			this.savedEraseData = (this.chkEraseData.Checked = iItem.EraseData);
			this.chkEraseAlea.Checked = ((IEraseAleaSettings)iItem).EraseAlea;
			this.chkFilter.Checked = iItem.Filter;
			this.udBeforeDate.Value = iItem.DateBefore;
			this.AddBeforeDateType(SmartSyncDateType.Day, "LB_SMARTSYNC_SETTINGS_DEVICES_DATE_DAY");
			this.AddBeforeDateType(SmartSyncDateType.Month, "LB_SMARTSYNC_SETTINGS_DEVICES_DATE_MONTH");
			this.AddBeforeDateType(SmartSyncDateType.Year, "LB_SMARTSYNC_SETTINGS_DEVICES_DATE_YEAR");
			this.udAfterDate.Value = iItem.DateAfter;
			this.AddAfterDateType(SmartSyncDateType.Day, "LB_SMARTSYNC_SETTINGS_DEVICES_DATE_DAY");
			this.AddAfterDateType(SmartSyncDateType.Month, "LB_SMARTSYNC_SETTINGS_DEVICES_DATE_MONTH");
			this.AddAfterDateType(SmartSyncDateType.Year, "LB_SMARTSYNC_SETTINGS_DEVICES_DATE_YEAR");
			TraceLog.WriteEnd("SyncItemCalSettings::Init");
		}

		/// <summary>
		/// Disabling saves the current tick and then clears it, which also sets EraseData to false
		/// through OnEraseDataChanged. Enabling restores the saved tick. Example: ticked, then
		/// disable, then enable gives ticked again. Two disables in a row save the already-cleared
		/// false.
		/// </summary>
		public void SetEraseDataEnabled(bool iEnable)
		{
			if (iEnable)
			{
				this.chkEraseData.Checked = this.savedEraseData;
			}
			else
			{
				this.savedEraseData = this.chkEraseData.Checked;
				this.chkEraseData.Checked = false;
			}
			this.chkEraseData.Enabled = iEnable;
		}

		/// <summary>
		/// Appends one unit and selects it when it matches item.DateBeforeType. Selecting it raises
		/// OnBeforeDateTypeChanged, so item must already be set.
		/// </summary>
		private void AddBeforeDateType(SmartSyncDateType iType, string iId)
		{
			TraceLog.Write("SyncItemCalSettings::AddBeforeDateType TYPE[" + iType + "]");
			DateTypeItem s = new DateTypeItem(iType, Localizer2.Localizer.Translate(iId));
			this.cboBeforeDateType.Items.Add(s);
			if (s.Type == this.item.DateBeforeType)
			{
				TraceLog.Write("Select TYPE[{0}]", new object[]
				{
					iType
				});
				this.cboBeforeDateType.SelectedItem = s;
			}
			TraceLog.WriteEnd("SyncItemCalSettings::AddBeforeDateType");
		}

		/// <summary>
		/// Same as AddBeforeDateType, but for the lower combo box and item.DateAfterType.
		/// </summary>
		private void AddAfterDateType(SmartSyncDateType iType, string iId)
		{
			TraceLog.Write("SyncItemCalSettings::AddAfterDateType TYPE[" + iType + "]");
			DateTypeItem s = new DateTypeItem(iType, Localizer2.Localizer.Translate(iId));
			this.cboAfterDateType.Items.Add(s);
			if (s.Type == this.item.DateAfterType)
			{
				TraceLog.Write("Select TYPE[{0}]", new object[]
				{
					iType
				});
				this.cboAfterDateType.SelectedItem = s;
			}
			TraceLog.WriteEnd("SyncItemCalSettings::AddAfterDateType");
		}

		private void OnEraseDataChanged(object sender, EventArgs e)
		{
			TraceLog.Write("SyncItemCalSettings::CheckBoxErase::Clicked");
			this.item.EraseData = this.chkEraseData.Checked;
			this.SettingsChanged(this.item);
			TraceLog.WriteEnd("SyncItemCalSettings::CheckBoxErase::Clicked");
		}

		private void OnEraseAleaChanged(object sender, EventArgs e)
		{
			TraceLog.Write("SyncItemCalSettings::CheckBoxAlea::Clicked");
			((IEraseAleaSettings)this.item).EraseAlea = this.chkEraseAlea.Checked;
			this.SettingsChanged(this.item);
			TraceLog.WriteEnd("SyncItemCalSettings::CheckBoxAlea::Clicked");
		}

		private void OnFilterChanged(object sender, EventArgs e)
		{
			TraceLog.Write("SyncItemCalSettings::CheckBoxFilter::Clicked");
			this.item.Filter = this.chkFilter.Checked;
			this.SettingsChanged(this.item);
			// The enabled state of the four range controls follows the tick, so the date range is
			// editable only while filtering.
			this.udBeforeDate.Enabled = this.chkFilter.Checked;
			this.cboBeforeDateType.Enabled = this.chkFilter.Checked;
			this.udAfterDate.Enabled = this.chkFilter.Checked;
			this.cboAfterDateType.Enabled = this.chkFilter.Checked;
			TraceLog.WriteEnd("SyncItemCalSettings::CheckBoxFilter::Clicked");
		}

		private void OnBeforeDateChanged(object sender, EventArgs e)
		{
			TraceLog.Write("SyncItemCalSettings::UpDownBefore::Changed");
			// The spinner holds a whole decimal, for example 5, whose text "5" parses to the int
			// 5.
			this.item.DateBefore = int.Parse(this.udBeforeDate.Value.ToString());
			this.SettingsChanged(this.item);
			TraceLog.WriteEnd("SyncItemCalSettings::UpDownBefore::Changed");
		}

		private void OnBeforeDateTypeChanged(object sender, EventArgs e)
		{
			TraceLog.Write("SyncItemCalSettings::ComboBoxBefore::ItemChanged");
			DateTypeItem s = this.cboBeforeDateType.SelectedItem as DateTypeItem;
			if (s != null)
			{
				this.item.DateBeforeType = s.Type;
				this.SettingsChanged(this.item);
			}
			TraceLog.WriteEnd("SyncItemCalSettings::ComboBoxBefore::ItemChanged");
		}

		private void OnAfterDateChanged(object sender, EventArgs e)
		{
			TraceLog.Write("SyncItemCalSettings::UpDownAfter::Changed");
			this.item.DateAfter = int.Parse(this.udAfterDate.Value.ToString());
			this.SettingsChanged(this.item);
			TraceLog.WriteEnd("SyncItemCalSettings::UpDownAfter::Changed");
		}

		private void OnAfterDateTypeChanged(object sender, EventArgs e)
		{
			TraceLog.Write("SyncItemCalSettings::ComboBoxAfter::ItemChanged");
			DateTypeItem s = this.cboAfterDateType.SelectedItem as DateTypeItem;
			if (s != null)
			{
				this.item.DateAfterType = s.Type;
				this.SettingsChanged(this.item);
			}
			TraceLog.WriteEnd("SyncItemCalSettings::ComboBoxAfter::ItemChanged");
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Builds the layout. The date controls start disabled, both spinners start at their
		/// minimum of 1, and every value-change event is wired here, so the later assignments in
		/// LoadItem reach the handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbSettings = new GroupBox();
			this.chkEraseAlea = new CheckBox();
			this.chkEraseData = new CheckBox();
			this.chkFilter = new CheckBox();
			this.cboBeforeDateType = new ComboBox();
			this.cboAfterDateType = new ComboBox();
			this.udBeforeDate = new NumericUpDown();
			this.lblAfter = new Label();
			this.udAfterDate = new NumericUpDown();
			this.lblBefore = new Label();
			this.gbSettings.SuspendLayout();
			((ISupportInitialize)this.udBeforeDate).BeginInit();
			((ISupportInitialize)this.udAfterDate).BeginInit();
			base.SuspendLayout();
			this.gbSettings.Controls.Add(this.chkEraseAlea);
			this.gbSettings.Controls.Add(this.chkEraseData);
			this.gbSettings.Controls.Add(this.chkFilter);
			this.gbSettings.Controls.Add(this.cboBeforeDateType);
			this.gbSettings.Controls.Add(this.cboAfterDateType);
			this.gbSettings.Controls.Add(this.udBeforeDate);
			this.gbSettings.Controls.Add(this.lblAfter);
			this.gbSettings.Controls.Add(this.udAfterDate);
			this.gbSettings.Controls.Add(this.lblBefore);
			this.gbSettings.Dock = DockStyle.Fill;
			this.gbSettings.Location = new System.Drawing.Point(0, 0);
			this.gbSettings.Name = "gbSettings";
			this.gbSettings.Size = new System.Drawing.Size(428, 132);
			this.gbSettings.TabIndex = 9;
			this.gbSettings.TabStop = false;
			this.chkEraseAlea.AutoSize = true;
			this.chkEraseAlea.BackColor = System.Drawing.Color.Transparent;
			this.chkEraseAlea.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.chkEraseAlea.Location = new System.Drawing.Point(90, 36);
			this.chkEraseAlea.Name = "chkEraseAlea";
			this.chkEraseAlea.Size = new System.Drawing.Size(199, 17);
			this.chkEraseAlea.TabIndex = 0;
			this.chkEraseAlea.Text = "_LB_SMARTSYNC2_ERASE_ALEA";
			this.chkEraseAlea.UseVisualStyleBackColor = false;
			this.chkEraseAlea.CheckedChanged += new System.EventHandler(this.OnEraseAleaChanged);
			this.chkEraseData.AutoSize = true;
			this.chkEraseData.BackColor = System.Drawing.Color.Transparent;
			this.chkEraseData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.chkEraseData.Location = new System.Drawing.Point(90, 19);
			this.chkEraseData.Name = "chkEraseData";
			this.chkEraseData.Size = new System.Drawing.Size(201, 17);
			this.chkEraseData.TabIndex = 0;
			this.chkEraseData.Text = "_LB_SMARTSYNC2_ERASE_DATA";
			this.chkEraseData.UseVisualStyleBackColor = false;
			this.chkEraseData.CheckedChanged += new System.EventHandler(this.OnEraseDataChanged);
			this.chkFilter.AutoSize = true;
			this.chkFilter.BackColor = System.Drawing.Color.Transparent;
			this.chkFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.chkFilter.Location = new System.Drawing.Point(90, 53);
			this.chkFilter.Name = "chkFilter";
			this.chkFilter.Size = new System.Drawing.Size(167, 17);
			this.chkFilter.TabIndex = 1;
			this.chkFilter.Text = "_LB_SMARTSYNC2_FILTER";
			this.chkFilter.UseVisualStyleBackColor = false;
			this.chkFilter.CheckedChanged += new System.EventHandler(this.OnFilterChanged);
			this.cboBeforeDateType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboBeforeDateType.Enabled = false;
			this.cboBeforeDateType.FlatStyle = FlatStyle.Flat;
			this.cboBeforeDateType.FormattingEnabled = true;
			this.cboBeforeDateType.Location = new System.Drawing.Point(136, 76);
			this.cboBeforeDateType.Name = "cboBeforeDateType";
			this.cboBeforeDateType.Size = new System.Drawing.Size(89, 21);
			this.cboBeforeDateType.TabIndex = 3;
			this.cboBeforeDateType.SelectedIndexChanged += new System.EventHandler(this.OnBeforeDateTypeChanged);
			this.cboAfterDateType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboAfterDateType.Enabled = false;
			this.cboAfterDateType.FlatStyle = FlatStyle.Flat;
			this.cboAfterDateType.FormattingEnabled = true;
			this.cboAfterDateType.Location = new System.Drawing.Point(136, 101);
			this.cboAfterDateType.Name = "cboAfterDateType";
			this.cboAfterDateType.Size = new System.Drawing.Size(89, 21);
			this.cboAfterDateType.TabIndex = 6;
			this.cboAfterDateType.SelectedIndexChanged += new System.EventHandler(this.OnAfterDateTypeChanged);
			this.udBeforeDate.Enabled = false;
			this.udBeforeDate.Location = new System.Drawing.Point(90, 76);
			this.udBeforeDate.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.udBeforeDate.Name = "udBeforeDate";
			this.udBeforeDate.ReadOnly = true;
			this.udBeforeDate.Size = new System.Drawing.Size(40, 20);
			this.udBeforeDate.TabIndex = 2;
			this.udBeforeDate.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.udBeforeDate.ValueChanged += new System.EventHandler(this.OnBeforeDateChanged);
			this.lblAfter.Location = new System.Drawing.Point(231, 105);
			this.lblAfter.Name = "lblAfter";
			this.lblAfter.Size = new System.Drawing.Size(140, 21);
			this.lblAfter.TabIndex = 7;
			this.lblAfter.Text = "_LB_SMARTSYNC2_FILTER_AFTER";
			this.udAfterDate.Enabled = false;
			this.udAfterDate.Location = new System.Drawing.Point(90, 102);
			this.udAfterDate.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.udAfterDate.Name = "udAfterDate";
			this.udAfterDate.ReadOnly = true;
			this.udAfterDate.Size = new System.Drawing.Size(40, 20);
			this.udAfterDate.TabIndex = 5;
			this.udAfterDate.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.udAfterDate.ValueChanged += new System.EventHandler(this.OnAfterDateChanged);
			this.lblBefore.Location = new System.Drawing.Point(231, 79);
			this.lblBefore.Name = "lblBefore";
			this.lblBefore.Size = new System.Drawing.Size(114, 20);
			this.lblBefore.TabIndex = 4;
			this.lblBefore.Text = "_LB_SMARTSYNC2_FILTER_BEFORE";
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			base.Controls.Add(this.gbSettings);
			base.Name = "SyncItemCalendarSettings";
			base.Size = new System.Drawing.Size(428, 132);
			this.gbSettings.ResumeLayout(false);
			this.gbSettings.PerformLayout();
			((ISupportInitialize)this.udBeforeDate).EndInit();
			((ISupportInitialize)this.udAfterDate).EndInit();
			base.ResumeLayout(false);
		}
	}
}
