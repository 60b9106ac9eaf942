using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Quasato.Connection;

namespace ConnectionParameters
{
	/// <summary>
	/// This is the main dialog box to launch the Cellular or the Wifi Connection wizard
	/// </summary>
	public partial class ConnectionsEditorForm : Form
	{		
		#region Miscellaneous Fields

		//
		// Private Fields
		//
		private ProfileManagerBase parentManager;
		private bool profilesAvailable;
		private ConnectionSelector pageConnectionSelector;
		private ProfilesSelection pageProfiles;
		private SyncSettingsPage pageParameters;
		private SettingsPage currentPage;
		private ConnectionChoice connectionMaker;
		private System.Collections.ArrayList pageHistory;
		private int pageIndex;
		private Color darkBackColor;
		private ConnectionSpeed connectionType;
		private ProfilesToUpdate  editedProfile;
		private bool isNetworkPage;
		private bool hasError;
		private bool exitToWizard; // true means state wizard after exiting, otherwise exiting from the wizard
		#endregion
		
		#region Designer Fields

		//
		// Designer Fields
		//
		private System.ComponentModel.IContainer components = null;
		private Button buttonCancel;
		private Button buttonTerminate;
		private Button buttonPrevious;
		private Panel panel;
		private EasyLine easyLine1;
		private Button buttonNext;


		#endregion

		#region Constructor

		/// <summary>
		/// constructor of the ConnectionsEditorForm class.
		/// </summary>
		/// <param name="parent"> reference to the FormConnections class</param>
		/// <param name="profilesAvailable"> indicates if the PDA is already provisionned or not</param>
		public ConnectionsEditorForm( ProfileManagerBase parent, bool profilesAvailable )
		{
			// by default the calling action is launched from the services tab, so the exiting
			// Action is set to Resume.
			this.InitializeComponent();
			// This constructor always exits to the wizard; the other one lets the caller decide
			// through isNewProfile.
			exitToWizard = true;
			Init(parent, profilesAvailable);
		}

		/// <summary>
		/// constructor of the ConnectionsEditorForm class.
		/// </summary>
		/// <param name="parent"> reference to the FormConnections class</param>
		/// <param name="profilesAvailable"> indicates if the PDA is already provisionned or not</param>
		/// <param name="isNewProfile"> indicates if the action is to create a new profile or not</param>
		public ConnectionsEditorForm( ProfileManagerBase parent, bool profilesAvailable, bool isNewProfile )
		{
			this.InitializeComponent();
			exitToWizard = isNewProfile;
			Init(parent, profilesAvailable);
		}

		/// <summary>
		/// this method is used to initialize all the panels that can be displayed by the connection wizard
		/// </summary>
		/// <param name="parent"> reference to the parent FormConnections class</param>
		/// <param name="profilesAvailable"> indicates if the PDA is already provisionned or not</param>
		private void Init(ProfileManagerBase parent, bool profilesAvailable)
		{
			parentManager = parent;

			// Needed for property EnableWiFiEdition
			isNetworkPage = parent is ConnectionNetworkPage;

			this.profilesAvailable = profilesAvailable;

			darkBackColor = Control.DefaultBackColor;

			// Pages visited, indexed by pageIndex; PageWizard compares pageIndex with its count to
			// pick Next or Terminate.
			pageHistory = new System.Collections.ArrayList();

			pageConnectionSelector = new ConnectionSelector(this);

			pageProfiles = new ProfilesSelection(this);

			pageParameters = new SyncSettingsPage(this);

			// Runs last because showing a page adds one of the page controls created above to the
			// panel.
			InitializeWizard();
		}

		#endregion

		#region ConnectionsEditorForm public methods

		/// <summary>
		/// This method is used to launch the ConnectionsEditor without specifying the type of dialog
		/// window displayed at the running time (see ShowEditorWithOwner())
		/// </summary>
		/// <returns>a DialogResult object indicating if the user exits from the dialog (OK by pressing the
		/// finish button or Cancel by pressing the cancel button) and also contains the corresponding connection
		/// profiles.</returns>
		public DialogResult ShowEditor()
		{
			return ShowEditorWithOwner(null);
		}

		/// <summary>
		/// This method is used to launch the ConnectionsEditor with the specified the type of dialog
		/// window displayed at the running time.
		/// </summary>
		/// <param name="parent">a windows owner that must implements the IWin32Window interface.</param>
		/// <returns>a DialogResult object indicating if the user exits from the dialog (OK by pressing the
		/// finish button or Cancel by pressing the cancel button) and also contains the corresponding connection
		/// profiles.</returns>
		public DialogResult ShowEditorWithOwner(IWin32Window parent)
		{
			App.Localization.ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this, null);
			App.Logging.Localizer2.CurSkin.ApplyTheme(this, App.Core.NetworkInfo.UsesVisualStyles());
			return ShowDialog(parent);
		}

		/// <summary>
		/// This method is used to define the caption of the wizard for OEM or products versions
		/// </summary>
		public void SetCaption(string caption)
		{
			if(caption !=null)
			{
				this.Text = caption;
			}
		}

		/// <summary>
		/// This method is used to select the page displayed by the wizard
		/// </summary>
		public void SetPage(SettingsPage page)
		{
			PageWizard = page;
		}

		/// <summary>
		/// This method is used to display the wizard for modifying an existing connection profile
		/// </summary>
		public void ShowModifyMode()
		{
			// Modify mode starts on the parameters page with pools disabled and Previous hidden.
			ConnectionMaker = ConnectionChoice.Modify;
			pageParameters.EnablePools = false;
			pageParameters.DisplayConnectionProfileValues();
			// With one history entry and pageIndex at 0, 0 + 1 >= 1, so PageWizard shows Terminate
			// rather than Next.
			pageHistory.Add(SettingsPage.ConnectionParameters);
			buttonPrevious.Hide();
			buttonTerminate.Text = App.Logging.Localizer2.Localizer.Translate("LB_OK");
		}

		#endregion

		#region User Methods

		/// <summary>
		/// This method is used to compute the wizard dialog. The wizard dialog will contain different pages for
		/// - creating a new connection from the standard or the network parameters.
		/// - creating a new connection from a predefined profile
		/// - displaying the installed profile if there are some.
		/// </summary>
		private void InitializeWizard()
		{
			// On a network page no start page is set, so the caller must choose one with SetPage
			// or ShowModifyMode.
			if(!isNetworkPage)
			{
				PageWizard = SettingsPage.ConnectionSelector;
				ConnectionType = ConnectionSpeed.Standard;
			}
		}

		/// <summary>
		/// This method is called when the user select the Previous button.
		/// It document display the previous page if there is one.
		/// </summary>
		/// <param name="sender"> unused parameter</param>
		/// <param name="e"> unused parameter</param>
		private void buttonPrevious_Click(object sender, System.EventArgs e)
		{
			// pageIndex never goes below zero; at zero the first page in the history is shown
			// again.
			if(pageIndex>0)
			{
				pageIndex--;
			}
			PageWizard = (SettingsPage) pageHistory[pageIndex];
		}

		/// <summary>
		/// This method is called when the user select the Cancel button.
		/// It set the boolean value associated to this event.
		/// </summary>
		/// <param name="sender"> unused parameter</param>
		/// <param name="e"> unused parameter</param>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			hasError = false;
		}

		/// <summary>
		/// This method is called when the user select the Terminate button;
		/// It documents checks the validity of the currently edited profile and save it if it is Valid.
		/// </summary>
		/// <param name="sender"> unused parameter</param>
		/// <param name="e"> unused parameter</param>
		private void buttonTerminate_Click(object sender, System.EventArgs e)
		{
			hasError = false;
		    

			// Leaving the standard choice only gathers the selected profiles; it skips validation
			// and the pool update below.
			if( ConnectionMaker == ConnectionChoice.ExiteFromStandard)
			{
			    pageProfiles.CollectSelectedProfiles();
			    DialogResult = DialogResult.OK;
			    return;
			}

			if( ConnectionMaker == ConnectionChoice.NewConnectionStandard
			    || ConnectionMaker == ConnectionChoice.CopyAndModifyPredefined
			    || ConnectionMaker == ConnectionChoice.NewConnectionFast )
			{
			    // A unique name is made only once validation passes, so a rejected profile keeps
			    // its name.
			    if( pageParameters.ValidateSelection())
			    {
			        EditedConnectionProfile.Profile.Name = parentManager.MakeUniqueName(
			            EditedConnectionProfile.Profile.Name );
			    }
			    else hasError = true;
			}

			else if( ConnectionMaker == ConnectionChoice.NewConnectionNetwork )
			{
			    // Network and modified profiles keep their names; only validation is checked.
			    if( !pageParameters.ValidateSelection()) hasError = true;
			}

			else if( ConnectionMaker == ConnectionChoice.Modify )
			{
			    if( !pageParameters.ValidateSelection()) hasError = true;
			}

			// If the Connections editor doesn't exit from create a new network (Wifi or Mobile) or create from a
			// predefined profile, then the available pools must be updated
			if(!hasError && SettingsForm.Pools !=null )
			{
			    // The edited profile is passed as both arguments, and the call runs only when
			    // validation succeeded and pools exist.
			    SettingsForm.Pools.Touch(
			        EditedConnectionProfile.Profile, EditedConnectionProfile.Profile);
			}

			// The wizard closes once the profile validated: Mono raises FormClosing as soon as a
			// button sets the DialogResult, before its Click.
			if(!hasError)
			{
			    DialogResult = DialogResult.OK;
			}
		}

		#endregion

		#region ConnectionsEditorForm properties

		/// <summary>
		/// This property is used to retrieve the profiles selected from the profiles page
		/// </summary>
		public System.Collections.ArrayList UsePredefinedProfiles
		{
			get
			{
				// This statement can be True because the pageProfiles field can be null
				// when the user want to edits a created connection profile from
				// the Connections Wizard.
				if(this.pageProfiles !=null)
				{
					return this.pageProfiles.UsePredefinedProfiles;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// This property is used to keep the dark background color of the wizard
		/// </summary>
		public Color DarkBackGroundColor
		{
			get
			{
				return this.darkBackColor;
			}
			set
			{
				this.darkBackColor = value;
			}
		}

		/// <summary>
		/// This property is used to access the background color of the dialog
		/// </summary>
		public Color BackColorDlg
		{
			get
			{
				return this.BackColor;
			}
			set
			{
				this.BackColor = value;
			}
		}

		/// <summary>
		/// This property is used to select the connection type page
		/// </summary>
		[System.ComponentModel.DefaultValue(SettingsPage.ConnectionSelector)]
		public SettingsPage PageWizard
		{
			get
			{
				return this.currentPage;
			}
			set
			{
				// panel is the panel field of the ConnectionsEditorForm used to display
				// the different panels of user Control to use to create, edit or
				// view the connection profile managed by the Conn
				panel.Controls.Clear();

				currentPage = value;
				// Previous is enabled only when a page before the current one exists in the
				// history.
				if(pageIndex>0)
				{
					this.PreviousState = true;
				}
				else
				{
					this.PreviousState = false;
				}
				// When a user control located at the end of the user control arrayList is selected the
				// terminate button must be available, so the next button cannot be displayed
				if(this.pageIndex+1 >= this.pageHistory.Count && currentPage != SettingsPage.ConnectionSelector )
				{
					buttonTerminate.Visible = true;
					buttonNext.Visible = false;
				}
				else
				{
					buttonNext.Visible = true;
					buttonTerminate.Visible = false;
				}

				switch(currentPage)
				{
					case SettingsPage.ProfilesSelector:
						panel.Controls.Add(pageProfiles);
						this.SetCaption(App.Logging.Localizer2.Localizer.Translate("LB_SELECTION_PROFILE"));

						// The profile list is put into single selection every time this page is
						// shown.
						pageProfiles.UseSingleSelection();
						
						break;

					case SettingsPage.ConnectionParameters:
						panel.Controls.Add(pageParameters);

						// The caption follows ConnectionType, so ConnectionType must be set before
						// this page is shown.
						if(ConnectionType==ConnectionSpeed.Network)
						{
							this.SetCaption(App.Logging.Localizer2.Localizer.Translate("LB_NETWORK_PARAMETERS"));
						}
						else if(ConnectionType==ConnectionSpeed.Fast)
						{
							this.SetCaption(App.Logging.Localizer2.Localizer.Translate("LB_FAST_PARAMETERS"));
						}
						else
						{
							this.SetCaption(App.Logging.Localizer2.Localizer.Translate("LB_STANDARD_PARAMETERS"));
						}

						this.TerminateState = true;
						break;

					// Every other value, the selector included, starts again from scratch: history
					// and index are reset.
					default:
						// Service tab -> Add connection from connection editor
						pageHistory.Clear();
						pageIndex = 0;
						pageConnectionSelector.ConnectionsAvailable = profilesAvailable;
						this.NextState = true;
						panel.Controls.Add(pageConnectionSelector);
						this.SetCaption(App.Logging.Localizer2.Localizer.Translate("LB_ADD_CONNECTION"));
						break;
				}

				// Styles from the descendent of Control
				// Only for the user controls, not the dialog itself
				App.Logging.Localizer2.CurSkin.ApplyStyleToControl(panel);
			}
		}

		/// <summary>
		/// This property is used to keep a trace of the connection type (ex. Network, GPRS...)
		/// selected by the user along the Connection dialog box session.
		/// </summary>
		public ConnectionChoice ConnectionMaker
		{
			get
			{
				return this.connectionMaker;
			}
			set
			{
				this.connectionMaker = value;
			}
		}

		/// <summary>
		/// This property is used when the user wants to change the properties of a created connection profile
		/// </summary>
		public ProfilesToUpdate EditedConnectionProfile
		{
			get
			{
				return this.editedProfile;
			}
			set
			{
				// The value must not be null and must hold a profile, since its type is read at
				// once.
				this.editedProfile = value;

				// The match is on the exact type, so any other profile type, subclasses included,
				// is treated as Network.
				if(this.editedProfile.Profile.GetType() == typeof(ConnectionProfileUmtsEdgeGprs))
				{
					ConnectionType = ConnectionSpeed.Fast;
				}
				else if (this.editedProfile.Profile.GetType() == typeof(ConnectionProfileGsm))
				{
					ConnectionType = ConnectionSpeed.Standard;
				}
				else
				{
					ConnectionType = ConnectionSpeed.Network;
				}
			}
		}

		/// <summary>
		/// This property is used to trace if the Wifi page can be displayed on not
		/// </summary>
		[System.ComponentModel.ReadOnly(true)]
		public bool EnableWiFiEdition
		{
			get
			{
				return this.isNetworkPage;
			}
		}

		/// <summary>
		/// This property is used to trace the connection type (network, standard or fast) selected by the user.
		/// </summary>
		public ConnectionSpeed ConnectionType
		{
			get
			{
				return this.connectionType;
			}
			set
			{
				connectionType = value;
			}
		}

		//
		// State of each button of the dialog connection wizard
		//

		/// <summary>
		/// This property is used to configure the enable or disabling of the previous button
		/// </summary>
		public bool PreviousState
		{
			get
			{
				return this.buttonPrevious.Enabled;
			}
			set
			{
				this.buttonPrevious.Enabled = value;
			}
		}

		/// <summary>
		/// This property is used to configure the enable or disabling of the terminate button
		/// </summary>
		public bool TerminateState
		{
			get
			{
				return this.buttonTerminate.Enabled;
			}
			set
			{
				this.buttonTerminate.Enabled = value;
			}
		}

		/// <summary>
		/// This property is used to configure the enable or disabling of the next button
		/// </summary>
		public bool NextState
		{
			get
			{
				return this.buttonNext.Enabled;
			}
			set
			{
				this.buttonNext.Enabled = value;
			}
		}

		/// <summary>
		/// This property is used to configure the enable or disabling of the cancel button
		/// </summary>
		public bool CancelState
		{
			get
			{
				return this.buttonCancel.Enabled;
			}
			set
			{
				this.buttonCancel.Enabled = value;
			}
		}

		/// <summary>
		/// This property is used to retrieve the device information object
		/// </summary>
		[System.ComponentModel.ReadOnly(true)]
		public Drivers.IDevice Device
		{
			get
			{
				// Returns null when the form has no manager.
				if( this.parentManager != null )
				{
					return this.parentManager.Device;
				}
				return null;
			}
		}

		/// <summary>
		/// This property returns the list of connection profiles to save to the device's registry.
		/// </summary>
		[System.ComponentModel.ReadOnly(true)]
		public System.Collections.Generic.IDictionary<string, ProfilesToUpdate> AddedProfiles
		{
			// Relies on parentManager being set, which Init does with the constructor argument.
			get { return parentManager.AddedProfiles; }
		}

		/// <summary>
		/// This Property is used to set if the pools are available depending on the selected connection profile
		/// </summary>
		public bool EnablePools
		{
			set
			{
				// Passes the flag to the parameters page; nothing can be read back here.
				pageParameters.EnablePools=value;
			}
		}

		#endregion

		#region Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonTerminate = new System.Windows.Forms.Button();
			this.buttonPrevious = new System.Windows.Forms.Button();
			this.panel = new System.Windows.Forms.Panel();
			this.buttonNext = new System.Windows.Forms.Button();
			this.easyLine1 = new EasyLine();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.CausesValidation = false;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(523, 408);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(100, 23);
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "_LB_CANCEL";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonTerminate
			// 
			this.buttonTerminate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonTerminate.Location = new System.Drawing.Point(417, 408);
			this.buttonTerminate.Name = "buttonTerminate";
			this.buttonTerminate.Size = new System.Drawing.Size(100, 23);
			this.buttonTerminate.TabIndex = 1;
			this.buttonTerminate.Text = "_TT_EXIT";
			this.buttonTerminate.UseVisualStyleBackColor = true;
			this.buttonTerminate.Click += new System.EventHandler(this.buttonTerminate_Click);
			// 
			// buttonPrevious
			//
			this.buttonPrevious.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonPrevious.Enabled = false;
			this.buttonPrevious.Location = new System.Drawing.Point(311, 408);
			this.buttonPrevious.Name = "buttonPrevious";
			this.buttonPrevious.Size = new System.Drawing.Size(100, 23);
			this.buttonPrevious.TabIndex = 9;
			this.buttonPrevious.Text = "_LB_PREVIOUS";
			this.buttonPrevious.UseVisualStyleBackColor = true;
			this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
			// 
			// panel
			//
			this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel.Location = new System.Drawing.Point(5, 5);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(618, 384);
			this.panel.TabIndex = 10;
			// 
			// buttonNext
			// 
			this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonNext.Location = new System.Drawing.Point(205, 408);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(100, 23);
			this.buttonNext.TabIndex = 12;
			this.buttonNext.Text = "_LB_NEXT";
			this.buttonNext.UseVisualStyleBackColor = true;
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// easyLine1
			// 
			this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.easyLine1.Caption = "";
			this.easyLine1.Location = new System.Drawing.Point(5, 390);
			this.easyLine1.Name = "easyLine1";
			this.easyLine1.Size = new System.Drawing.Size(618, 15);
			this.easyLine1.TabIndex = 11;
			this.easyLine1.TitleLeftSpace = 0;
			// 
			// FormConnectionsEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(629, 438);
			this.Controls.Add(this.buttonNext);
			this.Controls.Add(this.easyLine1);
			this.Controls.Add(this.panel);
			this.Controls.Add(this.buttonPrevious);
			this.Controls.Add(this.buttonTerminate);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormConnectionsEditor";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormConnectionsEditor_FormClosing);
			this.Load += new System.EventHandler(this.FormConnectionsEditor_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
