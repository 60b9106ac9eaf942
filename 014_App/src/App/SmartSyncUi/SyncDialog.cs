namespace App.SmartSyncUi
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using App.CallLists;
	using App.Localization;
	using App.Logging;

	/// <summary>
	/// Shows what a SmartSync run is about to change on each side and asks the user to go on
	/// (BeforeSynchronization), or shows how each item's synchronization ended (Result). The
	/// progress panel opens it from its worker thread: ShowDialog then runs on the thread of its
	/// owner.
	/// </summary>
	public class SyncDialog : Form
	{
		public enum SyncDialogStage
		{
			BeforeSynchronization,
			Result
		}

		private PhoneBase phone;
		private ArrayList items;
		private SyncDialogStage stage;

		private IContainer components;
		private Label lblMessage;
		private ListView lvItems;
		private ColumnHeader chItem;
		private ColumnHeader chComputer;
		private ColumnHeader chPhone;
		private Button btnOK;
		private Button btnCancel;

		public SyncDialog(PhoneBase iPhone, ArrayList iItems, SyncDialogStage iStage)
		{
			this.phone = iPhone;
			this.items = iItems;
			this.stage = iStage;
			this.InitializeComponent();
			ControlLocalizer.Localize(Localizer2.Localizer, this);
			if (iStage == SyncDialogStage.Result)
			{
				this.Text = Localizer2.Localizer.Translate("LB_SMARTSYNC2_RESULT_TITLE");
				this.lblMessage.Text = Localizer2.Localizer.Translate("LB_SMARTSYNC2_RESULT_MESSAGE");
				this.btnCancel.Visible = false;
				this.chComputer.Text = Localizer2.Localizer.Translate("LB_SMARTSYNC2_RESULT_STATUS");
				this.chPhone.Text = "";
			}
			this.FillItems();
		}

		public SyncDialogStage Stage
		{
			get
			{
				return this.stage;
			}
		}

		/// <summary>
		/// One row per item: the changes planned on the computer and on the phone, or the outcome.
		/// </summary>
		public ListView Items
		{
			get
			{
				return this.lvItems;
			}
		}

		/// <summary>
		/// Shows the dialog on the thread of iOwner when called from another one.
		/// </summary>
		public new DialogResult ShowDialog(IWin32Window iOwner)
		{
			Control owner = iOwner as Control;
			if (owner != null && owner.InvokeRequired)
			{
				return (DialogResult)owner.Invoke(new Func<IWin32Window, DialogResult>(base.ShowDialog), new object[] { iOwner });
			}
			return base.ShowDialog(iOwner);
		}

		private void FillItems()
		{
			foreach (global::SyncItem item in this.items)
			{
				if (item.Status == SyncStatus.NotEnabled || item.Status == SyncStatus.NotSupported)
				{
					continue;
				}
				ListViewItem row = new ListViewItem(SyncDialog.KindLabel(item.Type));
				if (this.stage == SyncDialogStage.Result)
				{
					row.SubItems.Add(SyncDialog.Translate("LB_SMARTSYNC2_STATUS_" + item.Status.ToString().ToUpperInvariant()));
				}
				else if (item.Status == SyncStatus.Ready)
				{
					int[] counts = SyncDialog.CountsOf(item);
					row.SubItems.Add(SyncDialog.Changes(counts[0], counts[1], counts[2]));
					row.SubItems.Add(SyncDialog.Changes(counts[3], counts[4], counts[5]));
				}
				else
				{
					row.SubItems.Add(SyncDialog.Translate("LB_SMARTSYNC2_STATUS_" + item.Status.ToString().ToUpperInvariant()));
				}
				row.Tag = item;
				this.lvItems.Items.Add(row);
			}
		}

		/// <summary>
		/// The planned creations, modifications and deletions of the computer's side, then of the
		/// phone's.
		/// </summary>
		private static int[] CountsOf(global::SyncItem iItem)
		{
			SyncProgressContactItem contacts = iItem as SyncProgressContactItem;
			if (contacts != null && contacts.Sync != null)
			{
				return new int[] { contacts.Sync.FirstToCreate, contacts.Sync.FirstToModify, contacts.Sync.FirstToDelete, contacts.Sync.SecondToCreate, contacts.Sync.SecondToModify, contacts.Sync.SecondToDelete };
			}
			SyncProgressCalendarItem calendar = iItem as SyncProgressCalendarItem;
			if (calendar != null && calendar.Sync != null)
			{
				return new int[] { calendar.Sync.FirstToCreate, calendar.Sync.FirstToModify, calendar.Sync.FirstToDelete, calendar.Sync.SecondToCreate, calendar.Sync.SecondToModify, calendar.Sync.SecondToDelete };
			}
			return new int[6];
		}

		private static string Changes(int iCreate, int iModify, int iDelete)
		{
			return SyncDialog.Translate("LB_SMARTSYNC2_CHANGES").Replace("{0}", iCreate.ToString()).Replace("{1}", iModify.ToString()).Replace("{2}", iDelete.ToString());
		}

		private static string KindLabel(ItemKind iKind)
		{
			switch (iKind)
			{
			case ItemKind.Contacts:
				return SyncDialog.Translate("LB_CONTACTS");
			case ItemKind.Events:
				return SyncDialog.Translate("LB_VEVENTS");
			default:
				return SyncDialog.Translate("LB_VTODOS");
			}
		}

		private static string Translate(string iId)
		{
			return Localizer2.Localizer.Translate(iId);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblMessage = new System.Windows.Forms.Label();
			this.lvItems = new System.Windows.Forms.ListView();
			this.chItem = new System.Windows.Forms.ColumnHeader();
			this.chComputer = new System.Windows.Forms.ColumnHeader();
			this.chPhone = new System.Windows.Forms.ColumnHeader();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(12, 9);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(440, 32);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "_LB_SMARTSYNC2_CONFIRM_MESSAGE";
			// 
			// lvItems
			// 
			this.lvItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.chItem,
			this.chComputer,
			this.chPhone});
			this.lvItems.FullRowSelect = true;
			this.lvItems.GridLines = true;
			this.lvItems.Location = new System.Drawing.Point(12, 44);
			this.lvItems.Name = "lvItems";
			this.lvItems.Size = new System.Drawing.Size(440, 120);
			this.lvItems.TabIndex = 1;
			this.lvItems.UseCompatibleStateImageBehavior = false;
			this.lvItems.View = System.Windows.Forms.View.Details;
			// 
			// chItem
			// 
			this.chItem.Text = "_LB_SMARTSYNC2_ITEM";
			this.chItem.Width = 100;
			// 
			// chComputer
			// 
			this.chComputer.Text = "_LB_SMARTSYNC2_ON_COMPUTER";
			this.chComputer.Width = 165;
			// 
			// chPhone
			// 
			this.chPhone.Text = "_LB_SMARTSYNC2_ON_PHONE";
			this.chPhone.Width = 165;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(296, 174);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "_LB_OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(377, 174);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "_LB_CANCEL";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// SyncDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(464, 209);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.lvItems);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SyncDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "_LB_SMARTSYNC2_CONFIRM_TITLE";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
