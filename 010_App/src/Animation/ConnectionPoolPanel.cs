/*
 * A user control that lists the connection service's pools in a details list view and reports
 * which pools the user picked. Read-only pools are shown in italic gray with image 0, editable
 * pools in bold with image 1, and pools whose PoolId is 0 are skipped. SmartConnectInstance should
 * be set before the Load event, because the Load handler builds the two columns and then calls
 * RefreshPoolList. With no service, or no usable pools, RefreshPoolList shows a disabled
 * placeholder row instead. NewUserDefinedPools reloads the list and appends extra pools. Pools
 * returns the default pool followed by every selected row's pool.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiveSync;
using App.Connectivity;
using App.Storage;

namespace Animation
{
	public class ConnectionPoolPanel : UserControl
	{
		private IConnectionService _smartConnect;

		private Font _regular;
		private Font _bold;
		private Font _italic;

		/// <summary>
		/// Holds the default pool. Pools reads only its first element, and replaces the list with
		/// one holding the service's Internet pool when it is null or empty.
		/// </summary>
		private IList<ControlFile> _selectedPools;

		private IContainer components;
		private PictureBox pbPoolOfConnections;
		private SeparatorLine easyLine5;
		private SortableListView lvPoolOfConnections;
		private Label lbRedesign;
		private ImageList imageList;

		#region PROPERTIES

		public IConnectionService SmartConnectInstance
		{
			set { _smartConnect = value; }
		}

		public string SetLabel
		{
			set { lbRedesign.Text = value; }
		}

		/// <summary>
		/// Images are appended in order, so the first two images added become indices 0 and 1,
		/// which the rows use for read-only and editable pools.
		/// </summary>
		public Bitmap AddImage { set { if (null != value) { imageList.Images.Add(value); } } }

		public Bitmap SetPicture
		{
			set
			{
				if (null != value)
				{pbPoolOfConnections.Image = value;
}
			}
		}

		public IList<ControlFile> Pools
		{
			// Builds a new list each call: the default pool first, then each selected row's Tag,
			// with no de-duplication. For example, with no default set and two rows selected, the
			// result has three entries and its first is the Internet pool. A selected row holding
			// that same pool would appear twice.
			get
			{
				IList<ControlFile> pools = new List<ControlFile>();

				if (null == _selectedPools || 0 == _selectedPools.Count)
				{
					_selectedPools = new List<ControlFile>();
					_selectedPools.Add(_smartConnect.GetPool(_smartConnect.Internet));
				}

				pools.Add(_selectedPools[0]);
				// internet pool as default

				if (0 != lvPoolOfConnections.SelectedItems.Count)
				{
					foreach (ListViewItem selectedItem in lvPoolOfConnections.SelectedItems)
					{
						// atach the other selected pools
						pools.Add((ControlFile) selectedItem.Tag);
					}
				}

				return pools;
			}
			set { _selectedPools = value; }
		}

		public IList<ControlFile> NewUserDefinedPools
		{
			// A null or empty list is ignored. Otherwise the rows are reloaded from the service
			// when the list is not empty, and then each given pool with a nonzero PoolId is
			// appended as a row styled like those in RefreshPoolList.
			set
			{
				if (null != value && 0 != value.Count)
				{
					lvPoolOfConnections.BeginUpdate();

					if (lvPoolOfConnections.Items.Count != 0)
					{
						RefreshPoolList();
					}

					foreach (ControlFile sp in value)
					{
						if (sp.PoolId != 0)
						{
							ListViewItem item = new ListViewItem();
							item.Tag = sp;
							item.Name = sp.Label;
							item.Selected = false;
							item.SubItems.Add(Localizer.CurrentLocalizer.Translate(sp.Label));
							if (sp.ReadOnly)
							{
								item.Font = _italic;
								item.ImageIndex = 0;
								item.ForeColor = Color.Gray;
							}
							else
							{
								item.Font = _bold;
								item.ImageIndex = 1;
							}

							// The placeholder row is the only row with a null Tag. It is removed,
							// and the list re-enabled, just before the first real pool is added.
							if (1 == lvPoolOfConnections.Items.Count && null == lvPoolOfConnections.Items[0].Tag)
							{
								lvPoolOfConnections.Items.Clear();
								lvPoolOfConnections.Enabled = true;
							}

							lvPoolOfConnections.Items.Add(item);
						}
					}

					lvPoolOfConnections.EndUpdate();
				}
			}
		}

		public Color HeaderBackColorBegin { set { lvPoolOfConnections.HeaderBackColorBegin = value; } }

		public Color HeaderBackColorEnd { set { lvPoolOfConnections.HeaderBackColorEnd = value; } }

		public Color HeaderSelectBackColorBegin { set { lvPoolOfConnections.HeaderSelectBackColorBegin = value; } }

		public Color HeaderSelectBackColorEnd { set { lvPoolOfConnections.HeaderSelectBackColorEnd = value; } }

		#endregion

		public ConnectionPoolPanel()
		{
			InitializeComponent();
		}

		private void PoolOfConnectionsSettings_Load(object sender, EventArgs e)
		{
			Dock = DockStyle.Fill;

			lvPoolOfConnections.Columns.Add(new ColumnHeader("setDefault"));
			lvPoolOfConnections.Columns[0].Text = "";
			lvPoolOfConnections.Columns[0].Width = 30;
			lvPoolOfConnections.Columns.Add(new ColumnHeader("chProfileName"));
			lvPoolOfConnections.Columns[1].Text = Localizer.CurrentLocalizer.Translate("LB_PROFILES_NAMES");
			// The name column fills the rest of the width. With a list 320 wide this gives 320 -
			// 30 - 5 = 285.
			lvPoolOfConnections.Columns[1].Width = lvPoolOfConnections.Width - lvPoolOfConnections.Columns[0].Width - 5;
			lvPoolOfConnections.SetHeaderImageList(null);
			lvPoolOfConnections.RedrawHeader();

			RefreshPoolList();
		}

		private void RefreshPoolList()
		{
			lvPoolOfConnections.BeginUpdate();
			lvPoolOfConnections.Items.Clear();

			if (null != _smartConnect)
			{
				IList<ControlFile> sp = _smartConnect.GetPools();

				foreach (ControlFile pool in sp)
				{
					if (pool.PoolId != 0)
					{
						ListViewItem item = new ListViewItem();
						item.Tag = pool;
						item.Name = pool.Label;
						item.Selected = false;
						item.SubItems.Add(Localizer.CurrentLocalizer.Translate(pool.Label));
						if (pool.ReadOnly)
						{
							item.Font = _italic;
							item.ImageIndex = 0;
							item.ForeColor = Color.Gray;
						}
						else
						{
							item.Font = _bold;
							item.ImageIndex = 1;
						}

						lvPoolOfConnections.Items.Add(item);
					}
				}
			}

			// This covers an unset service, an empty pool list, or pools that all have PoolId 0.
			// The untagged gray row added here is what NewUserDefinedPools detects and removes.
			if (lvPoolOfConnections.Items.Count == 0)
			{
				ListViewItem item = new ListViewItem();
				item.Font = _regular;
				item.ForeColor = Color.Gray;
				item.SubItems.Add(Localizer.CurrentLocalizer.Translate("LB_NO_POOL_AVAILABLE"));
				lvPoolOfConnections.Items.Add(item);
				// The list is disabled when empty and never re-enabled here; adding user-defined
				// pools removes this item and enables it again.
				lvPoolOfConnections.Enabled = false;
			}

			lvPoolOfConnections.EndUpdate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.pbPoolOfConnections = new PictureBox();
			this.easyLine5 = new SeparatorLine();
			this.lvPoolOfConnections = new SortableListView();
			this.lbRedesign = new Label();
			this.imageList = new ImageList(this.components);
			((ISupportInitialize)(this.pbPoolOfConnections)).BeginInit();
			this.SuspendLayout();
			// 
			// pbPoolOfConnections
			// 
			this.pbPoolOfConnections.Location = new Point(11, 26);
			this.pbPoolOfConnections.Name = "pbPoolOfConnections";
			this.pbPoolOfConnections.Size = new Size(39, 40);
			this.pbPoolOfConnections.TabIndex = 138;
			this.pbPoolOfConnections.TabStop = false;
			// 
			// easyLine5
			// 
			this.easyLine5.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.easyLine5.Caption = "_LB_POOL_SETTINGS";
			this.easyLine5.Location = new Point(0, 0);
			this.easyLine5.Name = "easyLine5";
			this.easyLine5.Size = new Size(370, 15);
			this.easyLine5.TabIndex = 137;
			this.easyLine5.TitleLeftSpace = 0;
			// 
			// imageList
			// 
			this.imageList.ColorDepth = ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new Size(32, 16);
			this.imageList.TransparentColor = Color.Transparent;
			// 
			// lvPoolOfConnections
			// 
			this.lvPoolOfConnections.AllowSmartDrop = false;
			this.lvPoolOfConnections.FullRowSelect = true;
			this.lvPoolOfConnections.HeaderBackColorBegin = SystemColors.ControlDark;
			this.lvPoolOfConnections.HeaderBackColorEnd = SystemColors.Control;
			this.lvPoolOfConnections.HeaderColumnItem = -1;
			this.lvPoolOfConnections.HeaderDarkBorderColor = SystemColors.ControlDark;
			this.lvPoolOfConnections.HeaderFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lvPoolOfConnections.HeaderHeight = 0;
			this.lvPoolOfConnections.HeaderHilightBorderColor = SystemColors.ControlLightLight;
			this.lvPoolOfConnections.HeaderHotBackColor = SystemColors.InactiveCaptionText;
			this.lvPoolOfConnections.HeaderSelectBackColorBegin = SystemColors.ControlLight;
			this.lvPoolOfConnections.HeaderSelectBackColorEnd = SystemColors.Control;
			this.lvPoolOfConnections.HideSelection = false;
			this.lvPoolOfConnections.Location = new Point(67, 82);
			this.lvPoolOfConnections.Name = "lvPoolOfConnections";
			this.lvPoolOfConnections.Size = new Size(320, 120);
			this.lvPoolOfConnections.OrderSort = SortOrder.None;
			this.lvPoolOfConnections.OwnerDrawControl = true;
			this.lvPoolOfConnections.TabIndex = 139;
			this.lvPoolOfConnections.UseCompatibleStateImageBehavior = false;
			this.lvPoolOfConnections.TextColor = SystemColors.WindowText;
			this.lvPoolOfConnections.SmallImageList = this.imageList;
			this.lvPoolOfConnections.View = View.Details;
			// 
			// lbRedesign
			// 
			this.lbRedesign.Location = new Point(64, 26);
			this.lbRedesign.Name = "label1";
			this.lbRedesign.Size = new Size(306, 40);
			this.lbRedesign.TabIndex = 140;
			this.lbRedesign.Text = "label1";
			// 
			// ConnectionPoolPanel
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.lbRedesign);
			this.Controls.Add(this.lvPoolOfConnections);
			this.Controls.Add(this.pbPoolOfConnections);
			this.Controls.Add(this.easyLine5);
			this.Name = "PoolOfConnectionsSettings";
			this.Size = new Size(380, 211);
			this.Load += new EventHandler(this.PoolOfConnectionsSettings_Load);
			((ISupportInitialize)(this.pbPoolOfConnections)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
