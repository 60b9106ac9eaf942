/*
 * Settings page for the application skin, with a skin list, a preview picture, an always-on-top
 * option, and import and default buttons that start hidden and disabled. The constructor builds
 * the controls, keeps the device only when it is a PhoneBase, then calls ListSkins. List selection
 * goes to OnSkinSelectionChanged. GetFittedSize computes the size at which an image is shown
 * inside a rectangle.
 */
using System;
namespace ConnectionParameters
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using App.CallLists;
	using Drivers;
	public partial class SkinSettingsPanel : System.Windows.Forms.UserControl
	{
		protected global::App.CallLists.PhoneBase device;
		bool m_bSkinChanged;
		private IContainer components ;
		private EasyLine easyLine1;
		private PictureBox pictureBoxSkin;
		private PictureBox pictureBoxPreviewSkin;
		private Label labelPreview;
		private CheckBox checkBoxSkinAlwaysOnTop;
		private Button buttonImport;
		private Button buttonSetDefault;
		private ListView listViewSkin;
		private Label labelListSkin;
		private ErrorProvider errorProvider;
		private ToolTip toolTip;
		private HelpProvider helpProvider;
		/// <summary>
		/// The device is kept only when it is a PhoneBase; any other IDevice leaves the field
		/// null.
		/// </summary>
		public SkinSettingsPanel(global::Drivers.IDevice iPhone)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			device=iPhone as global::App.CallLists.PhoneBase;
			ListSkins();
		}

		private Size GetFittedSize(Size imageSize,Size rectSize) 
		{
			Size actualSize=new Size(0,0);
			int heigthRect=rectSize.Height;
			int widthRect=rectSize.Width;
			// Each factor is image size over box size on one axis; a value of 1 or more on either
			// axis means the image does not fit inside the box on that axis.
			double heightFactor=(double)imageSize.Height/(double)heigthRect;
			double widthFactor=(double) imageSize.Width/(double)widthRect;
			if (heightFactor>=1 || widthFactor>=1)
			{
				// The axis that overflows most sets the scale, keeping the aspect ratio: an image
				// of 430x200 in a box of 215x139 gives factors 1.44 and 2, so the width becomes
				// 215 and the height 200/2 = 100. Equal factors take the width branch.
				if (heightFactor>widthFactor)
				{
					actualSize.Height=heigthRect;
					actualSize.Width=(int)(imageSize.Width/heightFactor);
				}
				else 
				{
					actualSize.Width=widthRect;
					actualSize.Height=(int)(imageSize.Height/widthFactor);
				}
			}
			else 
			{
				// An image smaller than the box on both axes keeps its own size and is never
				// enlarged.
				actualSize.Width=imageSize.Width;
				actualSize.Height=imageSize.Height;
			}

			return actualSize;
		}

		private void buttonImport_Click(object sender,System.EventArgs e)
		{
			OpenFileDialog openFileDialog=new OpenFileDialog();
			openFileDialog.Filter="Skin|*.*";
			openFileDialog.FilterIndex=1;
			openFileDialog.RestoreDirectory=true;
			openFileDialog.ShowDialog(this);
		}

		[ReadOnly(true)]
		public bool SkinChanged
		{
			get {return m_bSkinChanged;}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pictureBoxSkin = new System.Windows.Forms.PictureBox();
			this.pictureBoxPreviewSkin = new System.Windows.Forms.PictureBox();
			this.labelPreview = new System.Windows.Forms.Label();
			this.checkBoxSkinAlwaysOnTop = new System.Windows.Forms.CheckBox();
			this.buttonImport = new System.Windows.Forms.Button();
			this.buttonSetDefault = new System.Windows.Forms.Button();
			this.listViewSkin = new System.Windows.Forms.ListView();
			this.labelListSkin = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.easyLine1 = new EasyLine();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSkin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreviewSkin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxSkin
			// 
			this.pictureBoxSkin.Location = new System.Drawing.Point(19, 23);
			this.pictureBoxSkin.Name = "pictureBoxSkin";
			this.pictureBoxSkin.Size = new System.Drawing.Size(39, 40);
			this.pictureBoxSkin.TabIndex = 2;
			this.pictureBoxSkin.TabStop = false;
			// 
			// pictureBoxPreviewSkin
			// 
			this.pictureBoxPreviewSkin.Anchor = ((AnchorStyles)(((AnchorStyles.Top
				| AnchorStyles.Bottom)
				| AnchorStyles.Left)));
			this.pictureBoxPreviewSkin.Location = new System.Drawing.Point(211, 88);
			this.pictureBoxPreviewSkin.Name = "pictureBoxPreviewSkin";
			this.pictureBoxPreviewSkin.Size = new System.Drawing.Size(215, 139);
			this.pictureBoxPreviewSkin.TabIndex = 49;
			this.pictureBoxPreviewSkin.TabStop = false;
			// 
			// labelPreview
			// 
			this.labelPreview.Location = new System.Drawing.Point(211, 72);
			this.labelPreview.Name = "labelPreview";
			this.labelPreview.Size = new System.Drawing.Size(215, 13);
			this.labelPreview.TabIndex = 4;
			this.labelPreview.Text = "_LB_SKIN_PREVIEW";
			// 
			// checkBoxSkinAlwaysOnTop
			// 
			this.checkBoxSkinAlwaysOnTop.AutoSize = true;
			this.checkBoxSkinAlwaysOnTop.Location = new System.Drawing.Point(74, 23);
			this.checkBoxSkinAlwaysOnTop.Name = "checkBoxSkinAlwaysOnTop";
			this.checkBoxSkinAlwaysOnTop.Size = new System.Drawing.Size(171, 17);
			this.checkBoxSkinAlwaysOnTop.TabIndex = 1;
			this.checkBoxSkinAlwaysOnTop.Text = "_LB_SKIN_ALWAYS_ONTOP";
			this.checkBoxSkinAlwaysOnTop.UseVisualStyleBackColor = true;
			// 
			// buttonImport
			// 
			this.buttonImport.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.buttonImport.Enabled = false;
			this.buttonImport.Location = new System.Drawing.Point(125, 247);
			this.buttonImport.Name = "buttonImport";
			this.buttonImport.Size = new System.Drawing.Size(103, 23);
			this.buttonImport.TabIndex = 6;
			this.buttonImport.Text = "_LB_SKIN_IMPORT";
			this.buttonImport.UseVisualStyleBackColor = true;
			this.buttonImport.Visible = false;
			this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
			// 
			// buttonSetDefault
			// 
			this.buttonSetDefault.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.buttonSetDefault.Enabled = false;
			this.buttonSetDefault.Location = new System.Drawing.Point(19, 247);
			this.buttonSetDefault.Name = "buttonSetDefault";
			this.buttonSetDefault.Size = new System.Drawing.Size(100, 23);
			this.buttonSetDefault.TabIndex = 5;
			this.buttonSetDefault.Text = "_LB_SKIN_DEFAULT";
			this.buttonSetDefault.UseVisualStyleBackColor = true;
			this.buttonSetDefault.Visible = false;
			this.buttonSetDefault.Click += new System.EventHandler(this.OnSetDefaultSkin);
			// 
			// listViewSkin
			// 
			this.listViewSkin.Anchor = ((AnchorStyles)(((AnchorStyles.Top
				| AnchorStyles.Bottom)
				| AnchorStyles.Left)));
			this.listViewSkin.FullRowSelect = true;
			this.listViewSkin.HideSelection = false;
			this.listViewSkin.Location = new System.Drawing.Point(19, 88);
			this.listViewSkin.MultiSelect = false;
			this.listViewSkin.Name = "listViewSkin";
			this.listViewSkin.Size = new System.Drawing.Size(180, 139);
			this.listViewSkin.TabIndex = 3;
			this.listViewSkin.UseCompatibleStateImageBehavior = false;
			this.listViewSkin.View = System.Windows.Forms.View.List;
			this.listViewSkin.SelectedIndexChanged += new System.EventHandler(this.OnSkinSelectionChanged);
			// 
			// labelListSkin
			// 
			this.labelListSkin.Location = new System.Drawing.Point(19, 72);
			this.labelListSkin.Name = "labellistskin";
			this.labelListSkin.Size = new System.Drawing.Size(180, 13);
			this.labelListSkin.TabIndex = 2;
			this.labelListSkin.Text = "_LB_SELECT_SKIN";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// easyLine1
			// 
			this.easyLine1.Anchor = ((AnchorStyles)(((AnchorStyles.Top
				| AnchorStyles.Left)
				| AnchorStyles.Right)));
			this.easyLine1.Caption = "_LB_SKIN_SETTINGS";
			this.easyLine1.Location = new System.Drawing.Point(2, 2);
			this.easyLine1.Name = "easyLine1";
			this.easyLine1.Size = new System.Drawing.Size(430, 15);
			this.easyLine1.TabIndex = 0;
			this.easyLine1.TitleLeftSpace = 0;
			// 
			// AppearanceSkin
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pictureBoxPreviewSkin);
			this.Controls.Add(this.labelPreview);
			this.Controls.Add(this.checkBoxSkinAlwaysOnTop);
			this.Controls.Add(this.buttonImport);
			this.Controls.Add(this.buttonSetDefault);
			this.Controls.Add(this.listViewSkin);
			this.Controls.Add(this.labelListSkin);
			this.Controls.Add(this.pictureBoxSkin);
			this.Controls.Add(this.easyLine1);
			this.Name = "AppearanceSkin";
			this.Size = new System.Drawing.Size(434, 283);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSkin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreviewSkin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

}
