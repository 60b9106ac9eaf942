/*
 * Edits a ContactSettings object through two erase check boxes and a checkable list of smart
 * filter sets taken from the shared FilterSetCatalog. LoadItem keeps the object and fills the
 * controls; each later change writes into that object and invokes SettingsChanged with it. The
 * ItemCheck handler unchecks another checked row whenever a row changes, and stores the checked
 * set's Id as SelectedFilterId. The add, remove and modify buttons edit filter sets through
 * SmartFilterForm and save the catalog right after each change, so the catalog and the list stay
 * in step.
 */
using System;
using B;
using System.Windows.Forms;
using App.SmartFilterUi;
using App.Localization;
using System.ComponentModel;

namespace App.SmartSyncUi
{
	public class ContactSettingsControl : UserControl
	{
		public delegate void ContactSettingsChangedHandler(ContactSettings iItem);

		private ItemType type;
		private ContactSettings item;
		private ContactSettingsChangedHandler settingsChanged;
		private bool savedEraseData;
		private IContainer components;
		private CheckBox chkEraseData;
		private GroupBox gbSettings;
		private Label lbSmartFilters;
		private Button btnModify;
		private Button btnMinus;
		private Button btnAdd;
		private ListView lvSmartFilters;
		private ColumnHeader chId;
		private CheckBox chkEraseAlea;

        /// <summary>
        /// The setter adds with +=, so each assignment subscribes another handler instead of
        /// replacing the earlier ones. The handlers invoke it without a null check, so a handler
        /// must be attached before LoadItem.
        /// </summary>
        public ContactSettingsChangedHandler SettingsChanged { get { return this.settingsChanged; } set { this.settingsChanged += value; } }

		public ContactSettingsControl(ItemType iType)
		{
            TraceLog.Write("SyncItemContactSettings::Constructor TYPE[" + iType + "]");
			this.InitializeComponent();
			ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this, null);
			this.type = iType;
            TraceLog.WriteEnd("SyncItemContactSettings::Constructor");
		}

		/// <summary>
		/// Sets item before filling the list, because the list and check box events read it. Each
		/// catalog FilterSet becomes a row tagged with that set, and the row is ticked when its Id
		/// equals SelectedFilterId. With no catalog instance the list stays empty.
		/// </summary>
		public void LoadItem(ContactSettings iItem)
		{
			TraceLog.Write("SyncItemContactSettings::Init");
			this.item = iItem;
			this.chkEraseData.Checked = this.savedEraseData = iItem.EraseData;
			this.chkEraseAlea.Checked = ((IEraseAleaSettings)iItem).EraseAlea;
			FilterSetCatalog catalog = FilterSetCatalog.GetInstance();
			if (catalog != null)
			{
				FilterSet[] items = catalog.Items;
				for (int i = 0; i < items.GetLength(0); i++)
				{
					ListViewItem listViewItem = new ListViewItem(items[i].Name);
					if (listViewItem != null)
					{
						listViewItem.Tag = items[i];
						if (items[i].Id == this.item.SelectedFilterId)
						{
							listViewItem.Checked = true;
						}
						this.lvSmartFilters.Items.Add(listViewItem);
					}
				}
			}
			TraceLog.WriteEnd("SyncItemContactSettings::Init");
		}

		/// <summary>
		/// Disabling saves the tick and clears it, which writes EraseData as false through
		/// OnEraseDataChanged. Enabling restores the saved tick.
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

		private void OnEraseDataChanged(object sender, EventArgs e)
		{
			TraceLog.Write("SyncItemContactSettings::CheckBoxErase::Clicked");
			this.item.EraseData = this.chkEraseData.Checked;
			this.SettingsChanged(this.item);
			TraceLog.WriteEnd("SyncItemContactSettings::CheckBoxErase::Clicked");
		}

		private void OnEraseAleaChanged(object sender, EventArgs e)
		{
			TraceLog.Write("SyncItemContactSettings::CheckBoxAlea::Clicked");
			this.item.EraseAlea = this.chkEraseAlea.Checked;
			this.SettingsChanged(this.item);
			TraceLog.WriteEnd("SyncItemContactSettings::CheckBoxAlea::Clicked");
		}

		/// <summary>
		/// ItemCheck fires before the row's Checked value changes, so e.NewValue carries the coming
		/// state. First, one other checked row is unchecked; that raises ItemCheck for that row,
		/// which clears SelectedFilterId and notifies. Then this row's Id is stored, or the field
		/// is cleared when unchecking. Example: row 0 is ticked and the user ticks row 2; the
		/// nested call clears the id, then the outer call stores row 2's Id as the last write.
		/// </summary>
		private void OnFilterItemCheck(object sender, ItemCheckEventArgs e)
		{
			foreach (ListViewItem listViewItem in this.lvSmartFilters.Items)
			{
				if (listViewItem != null && listViewItem.Index != e.Index && listViewItem.Checked)
				{
					listViewItem.Checked = false;
					break;
				}
			}
			// Bounds check before reading the row's Tag, which holds the FilterSet attached in
			// LoadItem or OnAddClick.
			if (e.Index >= 0 && e.Index < this.lvSmartFilters.Items.Count)
			{
				FilterSet tag = (FilterSet)this.lvSmartFilters.Items[e.Index].Tag;
				if (tag != null)
				{
					this.item.SelectedFilterId = ((e.NewValue == CheckState.Checked) ? tag.Id : "");
					this.SettingsChanged(this.item);
				}
			}
		}

		private void OnFilterItemChecked(object sender, ItemCheckedEventArgs e)
		{
		}

		/// <summary>
		/// Remove and Modify are enabled only while the reported row is selected.
		/// </summary>
		private void OnFilterSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			if (e.Item == null)
			{
				this.btnMinus.Enabled = false;
				this.btnModify.Enabled = false;
				return;
			}
			this.btnMinus.Enabled = e.Item.Selected;
			this.btnModify.Enabled = e.Item.Selected;
		}

		/// <summary>
		/// The new set is edited in the dialog. Only on OK is it added to the catalog, saved and
		/// listed as an unchecked row; Cancel leaves the catalog and the list unchanged. The
		/// buttons are then set again from the current selection.
		/// </summary>
		private void OnAddClick(object sender, EventArgs e)
		{
			FilterSet filterSet = new FilterSet();
			SmartFilterForm form = new SmartFilterForm(filterSet);
			if (form.ShowDialog() == DialogResult.OK)
			{
				FilterSetCatalog catalog = FilterSetCatalog.GetInstance();
				if (catalog != null)
				{
					catalog.Add(filterSet);
					catalog.Save();
				}
				ListViewItem listViewItem = new ListViewItem(filterSet.Name);
				if (listViewItem != null)
				{
					listViewItem.Tag = filterSet;
					this.lvSmartFilters.Items.Add(listViewItem);
				}
			}
			this.btnMinus.Enabled = (this.lvSmartFilters.SelectedItems.Count > 0);
			this.btnModify.Enabled = (this.lvSmartFilters.SelectedItems.Count > 0);
		}

		/// <summary>
		/// Each selected set is removed from the catalog and the catalog saved. If its row was
		/// ticked, the stored filter id is cleared and subscribers are told before the row is
		/// removed.
		/// </summary>
		private void OnRemoveClick(object sender, EventArgs e)
		{
			if (this.lvSmartFilters.SelectedItems.Count == 0)
			{
				return;
			}
			foreach (ListViewItem listViewItem in this.lvSmartFilters.SelectedItems)
			{
				FilterSet filterSet = (FilterSet)listViewItem.Tag;
				FilterSetCatalog catalog = FilterSetCatalog.GetInstance();
				if (catalog != null)
				{
					catalog.Remove(filterSet);
					catalog.Save();
				}
				if (listViewItem.Checked)
				{
					this.item.SelectedFilterId = "";
					this.SettingsChanged(this.item);
				}
				this.lvSmartFilters.Items.Remove(listViewItem);
			}
			this.btnMinus.Enabled = (this.lvSmartFilters.SelectedItems.Count > 0);
			this.btnModify.Enabled = (this.lvSmartFilters.SelectedItems.Count > 0);
		}

		/// <summary>
		/// Each selected row gets its own dialog, which is handed the tagged set itself. On OK the
		/// row text is read back from that set's Name and the catalog is saved.
		/// </summary>
		private void OnModifyClick(object sender, EventArgs e)
		{
			if (this.lvSmartFilters.SelectedItems.Count == 0)
			{
				return;
			}
			foreach (ListViewItem listViewItem in this.lvSmartFilters.SelectedItems)
			{
				FilterSet tag = (FilterSet)listViewItem.Tag;
				if (tag != null)
				{
					SmartFilterForm form = new SmartFilterForm(tag);
					if (form.ShowDialog() == DialogResult.OK)
					{
						listViewItem.Text = tag.Name;
						FilterSetCatalog catalog = FilterSetCatalog.GetInstance();
						if (catalog != null)
						{
							catalog.Save();
						}
					}
				}
			}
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
			this.chkEraseData = new CheckBox();
			this.gbSettings = new GroupBox();
			this.lvSmartFilters = new ListView();
			this.chId = new ColumnHeader();
			this.btnModify = new Button();
			this.btnMinus = new Button();
			this.btnAdd = new Button();
			this.lbSmartFilters = new Label();
			this.chkEraseAlea = new CheckBox();
			this.gbSettings.SuspendLayout();
			base.SuspendLayout();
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
			this.gbSettings.Controls.Add(this.lvSmartFilters);
			this.gbSettings.Controls.Add(this.btnModify);
			this.gbSettings.Controls.Add(this.btnMinus);
			this.gbSettings.Controls.Add(this.btnAdd);
			this.gbSettings.Controls.Add(this.lbSmartFilters);
			this.gbSettings.Controls.Add(this.chkEraseAlea);
			this.gbSettings.Controls.Add(this.chkEraseData);
			this.gbSettings.Dock = DockStyle.Fill;
			this.gbSettings.Location = new System.Drawing.Point(0, 0);
			this.gbSettings.Name = "gbSettings";
			this.gbSettings.Size = new System.Drawing.Size(428, 187);
			this.gbSettings.TabIndex = 9;
			this.gbSettings.TabStop = false;
			this.lvSmartFilters.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lvSmartFilters.CheckBoxes = true;
			this.lvSmartFilters.Columns.AddRange(new ColumnHeader[]
			{
				this.chId
			});
			this.lvSmartFilters.FullRowSelect = true;
			this.lvSmartFilters.HeaderStyle = ColumnHeaderStyle.None;
			this.lvSmartFilters.HideSelection = false;
			this.lvSmartFilters.LabelWrap = false;
			this.lvSmartFilters.Location = new System.Drawing.Point(88, 59);
			this.lvSmartFilters.Name = "lvSmartFilters";
			this.lvSmartFilters.Size = new System.Drawing.Size(258, 123);
			this.lvSmartFilters.TabIndex = 5;
			this.lvSmartFilters.UseCompatibleStateImageBehavior = false;
			this.lvSmartFilters.View = View.Details;
			this.lvSmartFilters.ItemChecked += new ItemCheckedEventHandler(this.OnFilterItemChecked);
			this.lvSmartFilters.ItemCheck += new ItemCheckEventHandler(this.OnFilterItemCheck);
			this.lvSmartFilters.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.OnFilterSelectionChanged);
			this.chId.Width = 236;
			this.btnModify.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnModify.Enabled = false;
			this.btnModify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.btnModify.Location = new System.Drawing.Point(352, 159);
			this.btnModify.Name = "btnModify";
			this.btnModify.Size = new System.Drawing.Size(64, 23);
			this.btnModify.TabIndex = 4;
			this.btnModify.Text = "_LB_MODIFY";
			this.btnModify.UseVisualStyleBackColor = true;
			this.btnModify.Click += new System.EventHandler(this.OnModifyClick);
			this.btnMinus.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.btnMinus.Enabled = false;
			this.btnMinus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.btnMinus.Location = new System.Drawing.Point(352, 88);
			this.btnMinus.Name = "btnMinus";
			this.btnMinus.Size = new System.Drawing.Size(23, 23);
			this.btnMinus.TabIndex = 4;
			this.btnMinus.Text = "-";
			this.btnMinus.UseVisualStyleBackColor = true;
			this.btnMinus.Click += new System.EventHandler(this.OnRemoveClick);
			this.btnAdd.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.btnAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.btnAdd.Location = new System.Drawing.Point(352, 59);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(23, 23);
			this.btnAdd.TabIndex = 4;
			this.btnAdd.Text = "+";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.OnAddClick);
			this.lbSmartFilters.Location = new System.Drawing.Point(6, 59);
			this.lbSmartFilters.Name = "lbSmartFilters";
			this.lbSmartFilters.Size = new System.Drawing.Size(76, 45);
			this.lbSmartFilters.TabIndex = 2;
			this.lbSmartFilters.Text = "_LB_SMARTSYNC2_SMARTFILTER";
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
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			base.Controls.Add(this.gbSettings);
			base.Name = "SyncItemContactSettings";
			base.Size = new System.Drawing.Size(428, 187);
			this.gbSettings.ResumeLayout(false);
			this.gbSettings.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
