namespace App.Dialogs
{
	internal partial class DashboardForm
	{
		private System.Windows.Forms.Button connectButton;
		private System.Windows.Forms.Button disconnectButton;
		private System.Windows.Forms.Button phoneExplorerButton;
		private System.Windows.Forms.Button smartSyncButton;
		private System.Windows.Forms.Button dialerButton;
		private System.Windows.Forms.Button settingsButton;
		private System.Windows.Forms.Button helpButton;
		private System.Windows.Forms.Button minimizeButton;
		private System.Windows.Forms.Button quitButton;
		private System.Windows.Forms.Button wifiIndicator;
		private System.Windows.Forms.Button wifiLocatorButton;
		private System.Windows.Forms.Label titleIndicator;
		private System.Windows.Forms.Label connectLabelIndicator;
		private System.Windows.Forms.Label connectedIndicator;
		private System.Windows.Forms.Label operatorIndicator;
		private System.Windows.Forms.Label networkTypeIndicator;
		private System.Windows.Forms.Label roamingIndicator;
		private System.Windows.Forms.Label signalIndicator;
		private System.Windows.Forms.Label batteryIndicator;
		private System.Windows.Forms.Panel statusPanel;
		private System.Windows.Forms.FlowLayoutPanel shortcutsPanel;

		#region Windows Form Designer generated code

		/// <summary>
		/// The skin's buttons and indicators, each named after its skin id.
		/// </summary>
		private void InitializeComponent()
		{
			this.connectButton = new System.Windows.Forms.Button();
			this.disconnectButton = new System.Windows.Forms.Button();
			this.phoneExplorerButton = new System.Windows.Forms.Button();
			this.smartSyncButton = new System.Windows.Forms.Button();
			this.dialerButton = new System.Windows.Forms.Button();
			this.settingsButton = new System.Windows.Forms.Button();
			this.helpButton = new System.Windows.Forms.Button();
			this.minimizeButton = new System.Windows.Forms.Button();
			this.quitButton = new System.Windows.Forms.Button();
			this.wifiIndicator = new System.Windows.Forms.Button();
			this.wifiLocatorButton = new System.Windows.Forms.Button();
			this.titleIndicator = new System.Windows.Forms.Label();
			this.connectLabelIndicator = new System.Windows.Forms.Label();
			this.connectedIndicator = new System.Windows.Forms.Label();
			this.operatorIndicator = new System.Windows.Forms.Label();
			this.networkTypeIndicator = new System.Windows.Forms.Label();
			this.roamingIndicator = new System.Windows.Forms.Label();
			this.signalIndicator = new System.Windows.Forms.Label();
			this.batteryIndicator = new System.Windows.Forms.Label();
			this.statusPanel = new System.Windows.Forms.Panel();
			this.shortcutsPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.statusPanel.SuspendLayout();
			this.shortcutsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// titleIndicator
			// 
			this.titleIndicator.Location = new System.Drawing.Point(8, 8);
			this.titleIndicator.Name = "IND_TITLE";
			this.titleIndicator.Size = new System.Drawing.Size(152, 20);
			this.titleIndicator.TabIndex = 0;
			this.titleIndicator.Text = "_LB_APP";
			// 
			// connectLabelIndicator
			// 
			this.connectLabelIndicator.Location = new System.Drawing.Point(168, 8);
			this.connectLabelIndicator.Name = "IND_CONNECT_LABEL";
			this.connectLabelIndicator.Size = new System.Drawing.Size(152, 20);
			this.connectLabelIndicator.TabIndex = 1;
			// 
			// connectedIndicator
			// 
			this.connectedIndicator.Location = new System.Drawing.Point(8, 32);
			this.connectedIndicator.Name = "IND_CONNECTED";
			this.connectedIndicator.Size = new System.Drawing.Size(152, 20);
			this.connectedIndicator.TabIndex = 2;
			this.connectedIndicator.Text = "_LB_CONNECTED";
			// 
			// operatorIndicator
			// 
			this.operatorIndicator.Location = new System.Drawing.Point(168, 32);
			this.operatorIndicator.Name = "IND_OPERATOR";
			this.operatorIndicator.Size = new System.Drawing.Size(152, 20);
			this.operatorIndicator.TabIndex = 3;
			// 
			// networkTypeIndicator
			// 
			this.networkTypeIndicator.Location = new System.Drawing.Point(8, 56);
			this.networkTypeIndicator.Name = "IND_NETWORKTYPE";
			this.networkTypeIndicator.Size = new System.Drawing.Size(152, 20);
			this.networkTypeIndicator.TabIndex = 4;
			// 
			// roamingIndicator
			// 
			this.roamingIndicator.Location = new System.Drawing.Point(168, 56);
			this.roamingIndicator.Name = "IND_ROAMING";
			this.roamingIndicator.Size = new System.Drawing.Size(152, 20);
			this.roamingIndicator.TabIndex = 5;
			this.roamingIndicator.Text = "_LB_ROAMING";
			// 
			// signalIndicator
			// 
			this.signalIndicator.Location = new System.Drawing.Point(8, 80);
			this.signalIndicator.Name = "IND_SIGNAL";
			this.signalIndicator.Size = new System.Drawing.Size(152, 20);
			this.signalIndicator.TabIndex = 6;
			// 
			// batteryIndicator
			// 
			this.batteryIndicator.Location = new System.Drawing.Point(168, 80);
			this.batteryIndicator.Name = "IND_BATTERY";
			this.batteryIndicator.Size = new System.Drawing.Size(152, 20);
			this.batteryIndicator.TabIndex = 7;
			// 
			// statusPanel
			// 
			this.statusPanel.Controls.Add(this.titleIndicator);
			this.statusPanel.Controls.Add(this.connectLabelIndicator);
			this.statusPanel.Controls.Add(this.connectedIndicator);
			this.statusPanel.Controls.Add(this.operatorIndicator);
			this.statusPanel.Controls.Add(this.networkTypeIndicator);
			this.statusPanel.Controls.Add(this.roamingIndicator);
			this.statusPanel.Controls.Add(this.signalIndicator);
			this.statusPanel.Controls.Add(this.batteryIndicator);
			this.statusPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.statusPanel.Location = new System.Drawing.Point(0, 0);
			this.statusPanel.Name = "statusPanel";
			this.statusPanel.Size = new System.Drawing.Size(328, 112);
			this.statusPanel.TabIndex = 0;
			// 
			// connectButton
			// 
			this.connectButton.Name = "BTN_CONNECT";
			this.connectButton.Size = new System.Drawing.Size(150, 28);
			this.connectButton.TabIndex = 0;
			this.connectButton.Text = "_LB_CONNECT";
			this.connectButton.UseVisualStyleBackColor = true;
			this.connectButton.Click += new System.EventHandler(this.OnConnectClick);
			// 
			// disconnectButton
			// 
			this.disconnectButton.Name = "BTN_DISCONNECT";
			this.disconnectButton.Size = new System.Drawing.Size(150, 28);
			this.disconnectButton.TabIndex = 1;
			this.disconnectButton.Text = "_LB_DISCONNECT";
			this.disconnectButton.UseVisualStyleBackColor = true;
			this.disconnectButton.Click += new System.EventHandler(this.OnDisconnectClick);
			// 
			// phoneExplorerButton
			// 
			this.phoneExplorerButton.Name = "BTN_PHONE_EXPLORER";
			this.phoneExplorerButton.Size = new System.Drawing.Size(150, 28);
			this.phoneExplorerButton.TabIndex = 2;
			this.phoneExplorerButton.Text = "_LB_PHONE_EXPLORER";
			this.phoneExplorerButton.UseVisualStyleBackColor = true;
			this.phoneExplorerButton.Click += new System.EventHandler(this.OnPhoneExplorerClick);
			// 
			// smartSyncButton
			// 
			this.smartSyncButton.Name = "BTN_SMARTSYNC";
			this.smartSyncButton.Size = new System.Drawing.Size(150, 28);
			this.smartSyncButton.TabIndex = 3;
			this.smartSyncButton.Text = "_LB_SMARTSYNC";
			this.smartSyncButton.UseVisualStyleBackColor = true;
			this.smartSyncButton.Click += new System.EventHandler(this.OnSmartSyncClick);
			// 
			// dialerButton
			// 
			this.dialerButton.Name = "BTN_DIALER";
			this.dialerButton.Size = new System.Drawing.Size(150, 28);
			this.dialerButton.TabIndex = 4;
			this.dialerButton.Text = "_LB_DIALER";
			this.dialerButton.UseVisualStyleBackColor = true;
			this.dialerButton.Click += new System.EventHandler(this.OnDialerClick);
			// 
			// settingsButton
			// 
			this.settingsButton.Name = "BTN_SETTINGS";
			this.settingsButton.Size = new System.Drawing.Size(150, 28);
			this.settingsButton.TabIndex = 5;
			this.settingsButton.Text = "_LB_SETTINGS";
			this.settingsButton.UseVisualStyleBackColor = true;
			this.settingsButton.Click += new System.EventHandler(this.OnSettingsClick);
			// 
			// helpButton
			// 
			this.helpButton.Name = "BTN_HELP";
			this.helpButton.Size = new System.Drawing.Size(150, 28);
			this.helpButton.TabIndex = 6;
			this.helpButton.Text = "_LB_HELP";
			this.helpButton.UseVisualStyleBackColor = true;
			this.helpButton.Click += new System.EventHandler(this.OnHelpClick);
			// 
			// minimizeButton
			// 
			this.minimizeButton.Name = "BTN_MINIMIZE";
			this.minimizeButton.Size = new System.Drawing.Size(150, 28);
			this.minimizeButton.TabIndex = 7;
			this.minimizeButton.Text = "_LB_MINIMIZE";
			this.minimizeButton.UseVisualStyleBackColor = true;
			this.minimizeButton.Click += new System.EventHandler(this.OnMinimizeClick);
			// 
			// quitButton
			// 
			this.quitButton.Name = "BTN_QUIT";
			this.quitButton.Size = new System.Drawing.Size(150, 28);
			this.quitButton.TabIndex = 8;
			this.quitButton.Text = "_LB_QUIT";
			this.quitButton.UseVisualStyleBackColor = true;
			this.quitButton.Click += new System.EventHandler(this.OnQuitClick);
			// 
			// wifiIndicator
			// 
			this.wifiIndicator.Name = "IND_WIFI";
			this.wifiIndicator.Size = new System.Drawing.Size(150, 28);
			this.wifiIndicator.TabIndex = 9;
			this.wifiIndicator.Text = "_LB_WIFI";
			this.wifiIndicator.UseVisualStyleBackColor = true;
			this.wifiIndicator.Click += new System.EventHandler(this.OnWifiClick);
			// 
			// wifiLocatorButton
			// 
			this.wifiLocatorButton.Name = "IMG_WIFILOCATOR";
			this.wifiLocatorButton.Size = new System.Drawing.Size(150, 28);
			this.wifiLocatorButton.TabIndex = 10;
			this.wifiLocatorButton.Text = "_LB_HOTSPOT_LOCATOR";
			this.wifiLocatorButton.UseVisualStyleBackColor = true;
			this.wifiLocatorButton.Click += new System.EventHandler(this.OnWifiLocatorClick);
			// 
			// shortcutsPanel
			// 
			this.shortcutsPanel.Controls.Add(this.connectButton);
			this.shortcutsPanel.Controls.Add(this.disconnectButton);
			this.shortcutsPanel.Controls.Add(this.phoneExplorerButton);
			this.shortcutsPanel.Controls.Add(this.smartSyncButton);
			this.shortcutsPanel.Controls.Add(this.dialerButton);
			this.shortcutsPanel.Controls.Add(this.wifiIndicator);
			this.shortcutsPanel.Controls.Add(this.wifiLocatorButton);
			this.shortcutsPanel.Controls.Add(this.settingsButton);
			this.shortcutsPanel.Controls.Add(this.helpButton);
			this.shortcutsPanel.Controls.Add(this.minimizeButton);
			this.shortcutsPanel.Controls.Add(this.quitButton);
			this.shortcutsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.shortcutsPanel.Location = new System.Drawing.Point(0, 112);
			this.shortcutsPanel.Name = "IMG_SHORTCUTS";
			this.shortcutsPanel.Padding = new System.Windows.Forms.Padding(8);
			this.shortcutsPanel.Size = new System.Drawing.Size(328, 214);
			this.shortcutsPanel.TabIndex = 1;
			// 
			// DashboardForm
			// 
			this.ClientSize = new System.Drawing.Size(328, 326);
			this.Controls.Add(this.shortcutsPanel);
			this.Controls.Add(this.statusPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "DashboardForm";
			this.statusPanel.ResumeLayout(false);
			this.shortcutsPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
