using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using JaldeVel;
using App.Logging;
using B;

using App.CallLists;
namespace App.SmartSyncUi
{
	public class SyncItem : UserControl
	{
		private UserControl settingsControl;
		private Size collapsedSize;
		private Size expandedSize;
		private bool isExpanded;
		private int index;
		private ItemType itemType;
		private PhoneBase phone;
		private IEraseAleaSettings settings;
		private SyncItem.ItemResizedHandler controlResized;
		private SyncItem.ItemSettingsHandler settingsChanged;
		public bool IsExpended
		{
			get
			{
				return this.isExpanded;
			}
		}
		public SyncItem.ItemResizedHandler ControlResized
		{
			get
			{
				return this.controlResized;
			}
			set
			{
				this.controlResized += value;
			}
		}
		public SyncItem.ItemSettingsHandler SettingsChanged
		{
			get
			{
				return this.settingsChanged;
			}
			set
			{
				this.settingsChanged += value;
			}
		}
		protected void SetDirectory(string iPhonebook, string iDirectory, string iDirectoryId)
		{
			this.settings.Phonebook = iPhonebook;
			this.settings.Directory = iDirectory;
			this.settings.DirectoryId = iDirectoryId;
			if (iPhonebook == "" || iDirectory == "" || iDirectoryId == "")
			{
				this.InvalidateControl("PIM");
			}
			this.UpdateSettings();
		}
		protected void RefreshSettings(IEraseAleaSettings iItem)
		{
			this.UpdateSettings();
		}
		public SyncItem()
		{
			TraceLog.Debug("SyncItem::Constructor");
			this.InitializeComponent();
			this.collapsedSize = this.Size;
			TraceLog.Info("SyncItem::Constructor");
		}
		public void Initialize(int iIndex, ItemType iType, PhoneBase iPhone)
		{
			TraceLog.Debug("SyncItem::Init INDEX[" + iIndex + "] TYPE[" + iType + "]");
			this.index = iIndex;
			this.itemType = iType;
			this.phone = iPhone;
			this.settings = SettingsStore.GetItem(iPhone, iType);
			switch (this.itemType)
			{
			case ItemType.Contact:
				if (!this.phone.HasPhoneContacts && !this.phone.HasSimContacts)
				{
					this.InvalidateControl(this.phone.Model);
					return;
				}
				break;
			case ItemType.Event:
				if (!this.phone.HasEvents)
				{
					this.InvalidateControl(this.phone.Model);
					return;
				}
				break;
			case ItemType.Task:
				if (!this.phone.HasToDos)
				{
					this.InvalidateControl(this.phone.Model);
					return;
				}
				break;
			}
			switch (iType)
			{
			case ItemType.Contact:
				this.chkElement.Text = Localizer2.Localizer.Translate("LB_CONTACTS");
				this.settingsControl = new ContactSettingsControl(iType);
				((ContactSettingsControl)this.settingsControl).SettingsChanged = new ContactSettingsControl.ContactSettingsChangedHandler(this.RefreshSettings);
				((ContactSettingsControl)this.settingsControl).LoadItem((ContactSettings)this.settings);
				break;
			case ItemType.Event:
				this.chkElement.Text = Localizer2.Localizer.Translate("LB_VEVENTS");
				this.settingsControl = new CalendarSettingsControl(iType);
				((CalendarSettingsControl)this.settingsControl).SettingsChanged = new CalendarSettingsControl.CalendarSettingsChangedHandler(this.RefreshSettings);
				((CalendarSettingsControl)this.settingsControl).LoadItem((CalendarSettings)this.settings);
				break;
			case ItemType.Task:
				this.chkElement.Text = Localizer2.Localizer.Translate("LB_VTODOS");
				this.settingsControl = new CalendarSettingsControl(iType);
				((CalendarSettingsControl)this.settingsControl).SettingsChanged = new CalendarSettingsControl.CalendarSettingsChangedHandler(this.RefreshSettings);
				((CalendarSettingsControl)this.settingsControl).LoadItem((CalendarSettings)this.settings);
				break;
			}
			this.settingsControl.Location = new Point(5, this.Height);
			this.settingsControl.Visible = false;
			this.Controls.Add(this.settingsControl);
			this.expandedSize = new Size(this.Size.Width, this.Size.Height + this.settingsControl.Size.Height);
			this.chkElement.Checked = this.settings.Enabled;
			this.UpdateLastSync();
			this.AddMethod(SyncMethod.ReplaceOnDevice, "LB_SMARTSYNC_SETTINGS_MAIN_REPLACE_DEVICE");
			this.AddMethod(SyncMethod.ReplaceOnComputer, "LB_SMARTSYNC_SETTINGS_MAIN_REPLACE_COMPUTER");
			this.AddMethod(SyncMethod.ShareData, "LB_SMARTSYNC_SETTINGS_MAIN_MERGE_DATA");
			this.cboLocation.PIMChanged = new SyncPimComboBox.PimChangedHandler(this.SetDirectory);
			this.cboLocation.FillPims();
			this.cboLocation.SelectPim(iType, this.settings.Phonebook, this.settings.Directory, this.settings.DirectoryId);
			this.lnkLocation.Text = Localizer2.Localizer.Translate("LB_OPTIONS") + " >>";
			TraceLog.Info("SyncItem::Init");
		}
		private void ToggleSettingsVisibility()
		{
			TraceLog.Debug("SyncItem::ToggleSettingsVisibility");
			this.settingsControl.Visible = this.isExpanded;
			TraceLog.Info("SyncItem::ToggleSettingsVisibility");
		}
		private void InvalidateControl(string iWhoDoesNotSupport)
		{
			TraceLog.Debug("SyncItem::InvalidateControl");
			this.settings.WhoDoesNotSupport = iWhoDoesNotSupport;
			this.UpdateSettings();
			this.chkElement.Enabled = false;
			ItemType type = this.settings.Type;
			switch (type)
			{
			case ItemType.Contact:
				this.chkElement.Text = Localizer2.Localizer.Translate("LB_CONTACTS") + " - " + Localizer2.Localizer.Translate("LB_SMARTSYNC2_NOTSUPPORTED").Replace("{1}", iWhoDoesNotSupport);
				break;
			case ItemType.Event:
				this.chkElement.Text = Localizer2.Localizer.Translate("LB_VEVENTS") + " - " + Localizer2.Localizer.Translate("LB_SMARTSYNC2_NOTSUPPORTED").Replace("{1}", iWhoDoesNotSupport);
				break;
			case ItemType.Task:
				this.chkElement.Text = Localizer2.Localizer.Translate("LB_VTODOS") + " - " + Localizer2.Localizer.Translate("LB_SMARTSYNC2_NOTSUPPORTED").Replace("{1}", iWhoDoesNotSupport);
				break;
			}
			this.lblLastSyncDate.Visible = false;
			this.lblMethod.Visible = false;
			this.cboMethod.Visible = false;
			this.lnkLocation.Visible = false;
			this.lblLocation.Visible = false;
			this.cboLocation.Visible = false;
			this.SettingsChanged(this.settings);
			TraceLog.Info("SyncItem::InvalidateControl");
		}
		public void ToggleState()
		{
			TraceLog.Debug("SyncItem::ToggleState");
			this.isExpanded = !this.isExpanded;
			this.ToggleSettingsVisibility();
			if (this.isExpanded)
			{
				this.lnkLocation.Text = "<< " + Localizer2.Localizer.Translate("LB_OPTIONS");
			}
			else
			{
				this.lnkLocation.Text = Localizer2.Localizer.Translate("LB_OPTIONS") + " >>";
			}
			this.resizeTimer.Interval = 2;
			this.resizeTimer.Start();
			TraceLog.Info("SyncItem::ToggleState");
		}
		private void OnResizeTimerTick(object sender, EventArgs e)
		{
			int num = 0;
			if (!this.isExpanded)
			{
				Size size = this.Size;
				if (size.Height > this.collapsedSize.Height)
				{
					num = -10;
				}
			}
			else
			{
				Size size = this.Size;
				if (size.Height < this.expandedSize.Height)
				{
					num = 10;
				}
			}
			if (num != 0)
			{
				this.Size = new Size(this.Size.Width, this.Size.Height + num);
				this.ControlResized(this.index, num);
			}
			else
			{
				this.resizeTimer.Stop();
			}
		}
		private void OnSettingsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			TraceLog.Debug("SyncItem::LinkSettings::Clicked");
			this.ControlResized(this.index, -1);
			this.ToggleState();
			TraceLog.Info("SyncItem::LinkSettings::Clicked");
		}
		private void OnMethodChanged(object sender, EventArgs e)
		{
			TraceLog.Debug("SyncItem::ComboBoxMethod::ItemChanged");
			SyncItem.MethodEntry entry = (SyncItem.MethodEntry)this.cboMethod.SelectedItem;
			if (entry != null)
			{
				this.settings.Method = entry.Method;
				bool flag = false;
				SyncMethod method = entry.Method;
				if (method != SyncMethod.ShareData)
				{
					flag = true;
				}
				switch (this.itemType)
				{
				case ItemType.Contact:
					((ContactSettingsControl)this.settingsControl).SetEraseDataEnabled(flag);
					break;
				case ItemType.Event:
				case ItemType.Task:
					((CalendarSettingsControl)this.settingsControl).SetEraseDataEnabled(flag);
					break;
				}
				this.UpdateSettings();
			}
			TraceLog.Info("SyncItem::ComboBoxMethod::ItemChanged");
		}
		private void OnElementCheckedChanged(object sender, EventArgs e)
		{
			TraceLog.Debug("SyncItem::CheckBoxElement::Clicked");
			this.settings.Enabled = this.chkElement.Checked;
			this.UpdateSettings();
			TraceLog.Info("SyncItem::CheckBoxElement::Clicked");
		}
		private void UpdateSettings()
		{
			TraceLog.Debug("SyncItem::UpdateSettings");
			SettingsStore.SetItem(this.phone, this.settings);
			SettingsStore.Save();
			this.SettingsChanged(this.settings);
			TraceLog.Info("SyncItem::UpdateSettings");
		}
		public void UpdateLastSync()
		{
			TraceLog.Debug("SyntItem::SetLastSync");
			this.lblLastSyncDate.Text = Localizer2.Localizer.Translate("LB_SMARTSYNC2_LAST_SYNC");
			if (this.settings.State == SyncState.Failed)
			{
				this.lblLastSyncDate.Text += Localizer2.Localizer.Translate("LB_SMARTSYNC_MAIN_LAST_SYNC_FAILED");
			}
			else
			{
				if (this.settings.State == SyncState.NeverSynced)
				{
					this.lblLastSyncDate.Text += Localizer2.Localizer.Translate("LB_SMARTSYNC_MAIN_LAST_SYNC_NEVER");
				}
				else
				{
					this.lblLastSyncDate.Text += this.settings.LastSync.ToString("f");
				}
			}
			TraceLog.Info("SyncItem::SetLastSync");
		}
		private void AddMethod(SyncMethod iMethod, string iId)
		{
			TraceLog.Debug("SyncItem::AddMethod METHOD[" + iMethod + "]");
			string text = Localizer2.Localizer.Translate(iId);
			if (text.Length == 0)
			{
				text = iId;
			}
			SyncItem.MethodEntry entry = new SyncItem.MethodEntry(text, iMethod);
			this.cboMethod.Items.Add(entry);
			if (iMethod == this.settings.Method)
			{
				TraceLog.Debug("Select METHOD[{0}]", new object[]
				{
					iMethod
				});
				this.cboMethod.SelectedItem = entry;
			}
			TraceLog.Info("SyncItem::AddMethod");
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new Container();
			this.chkElement = new CheckBox();
			this.resizeTimer = new Timer(this.components);
			this.lblLastSyncDate = new Label();
			this.lnkLocation = new LinkLabel();
			this.cboMethod = new ComboBox();
			this.lblMethod = new Label();
			this.lblLocation = new Label();
			this.cboLocation = new SyncPimComboBox();
			this.SuspendLayout();
			this.chkElement.BackColor = Color.Transparent;
			this.chkElement.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.chkElement.Location = new Point(4, 12);
			this.chkElement.Margin = new Padding(4);
			this.chkElement.Name = "chkElement";
			this.chkElement.Size = new Size(443, 21);
			this.chkElement.TabIndex = 1;
			this.chkElement.Text = "_NAME_";
			this.chkElement.UseVisualStyleBackColor = false;
			this.chkElement.CheckedChanged += new EventHandler(this.OnElementCheckedChanged);
			this.resizeTimer.Tick += new EventHandler(this.OnResizeTimerTick);
			this.lblLastSyncDate.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.lblLastSyncDate.BackColor = Color.Transparent;
			this.lblLastSyncDate.Location = new Point(162, 7);
			this.lblLastSyncDate.Margin = new Padding(4, 0, 4, 0);
			this.lblLastSyncDate.Name = "lblLastSyncDate";
			this.lblLastSyncDate.Size = new Size(286, 26);
			this.lblLastSyncDate.TabIndex = 2;
			this.lblLastSyncDate.Text = "_LAST_SYNCHRO";
			this.lblLastSyncDate.TextAlign = ContentAlignment.MiddleRight;
			this.lnkLocation.BackColor = Color.Transparent;
			this.lnkLocation.Location = new Point(4, 71);
			this.lnkLocation.Margin = new Padding(4, 0, 4, 0);
			this.lnkLocation.Name = "lnkLocation";
			this.lnkLocation.Size = new Size(77, 17);
			this.lnkLocation.TabIndex = 5;
			this.lnkLocation.TabStop = true;
			this.lnkLocation.Text = ">> Options";
			this.lnkLocation.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnSettingsLinkClicked);
			this.cboMethod.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cboMethod.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboMethod.FlatStyle = FlatStyle.Flat;
			this.cboMethod.FormattingEnabled = true;
			this.cboMethod.Location = new Point(204, 37);
			this.cboMethod.Margin = new Padding(4);
			this.cboMethod.Name = "cboMethod";
			this.cboMethod.Size = new Size(243, 21);
			this.cboMethod.TabIndex = 4;
			this.cboMethod.SelectedIndexChanged += new EventHandler(this.OnMethodChanged);
			this.lblMethod.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.lblMethod.BackColor = Color.Transparent;
			this.lblMethod.Location = new Point(4, 37);
			this.lblMethod.Margin = new Padding(4, 0, 4, 0);
			this.lblMethod.Name = "lblMethod";
			this.lblMethod.Size = new Size(192, 22);
			this.lblMethod.TabIndex = 3;
			this.lblMethod.Text = "_LB_SMARTSYNC_MAIN_SYNC_MODE";
			this.lblMethod.TextAlign = ContentAlignment.MiddleRight;
			this.lblLocation.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.lblLocation.BackColor = Color.Transparent;
			this.lblLocation.Location = new Point(89, 68);
			this.lblLocation.Margin = new Padding(4, 0, 4, 0);
			this.lblLocation.Name = "lblLocation";
			this.lblLocation.Size = new Size(107, 22);
			this.lblLocation.TabIndex = 3;
			this.lblLocation.Text = "_LB_SMARTSYNC_MAIN_SYNC_WITH";
			this.lblLocation.TextAlign = ContentAlignment.MiddleRight;
			this.cboLocation.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.cboLocation.DrawMode = DrawMode.OwnerDrawFixed;
			this.cboLocation.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboLocation.FlatStyle = FlatStyle.Flat;
			this.cboLocation.FormattingEnabled = true;
			this.cboLocation.Location = new Point(204, 68);
			this.cboLocation.Margin = new Padding(4);
			this.cboLocation.Name = "cboLocation";
			this.cboLocation.PIMChanged = null;
			this.cboLocation.Size = new Size(243, 21);
			this.cboLocation.TabIndex = 4;
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.BackColor = Color.Gainsboro;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.Controls.Add(this.lblLocation);
			this.Controls.Add(this.lblMethod);
			this.Controls.Add(this.lnkLocation);
			this.Controls.Add(this.cboLocation);
			this.Controls.Add(this.lblLastSyncDate);
			this.Controls.Add(this.cboMethod);
			this.Controls.Add(this.chkElement);
			this.DoubleBuffered = true;
			this.Margin = new Padding(4);
			this.Name = "SyncItem";
			this.Size = new Size(460, 101);
			this.ResumeLayout(false);
		}
		private class MethodEntry
		{
			private string text;
			private SyncMethod method;
			public SyncMethod Method
			{
				get
				{
					return this.method;
				}
			}
			public MethodEntry(string iText, SyncMethod iMethod)
			{
				this.text = iText;
				this.method = iMethod;
			}
			public override string ToString()
			{
				return this.text;
			}
		}
		private IContainer components;
		private CheckBox chkElement;
		private Timer resizeTimer;
		private Label lblLastSyncDate;
		private LinkLabel lnkLocation;
		private ComboBox cboMethod;
		private Label lblMethod;
		private SyncPimComboBox cboLocation;
		private Label lblLocation;
		public delegate void ItemSettingsHandler(IEraseAleaSettings iItem);
		public delegate void ItemResizedHandler(int iIndex, int iAmount);
	}
}
