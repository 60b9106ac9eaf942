using System;
using System.Drawing;
using System.Windows.Forms;
using App.CallHistory;
using App.CallLists;
using App.Logging;
using App.Sims;
using Drivers;

namespace ConnectionParameters
{
    public partial class SettingsForm
    {
        private Label _labelTitle;

        /// <summary>
        /// The page that holds the call forwarding panel.
        /// </summary>
        private ucCallForwardingSetting _pageCallForwardingSetting;

        /// <summary>
        /// Creates the pages this form shows and their tree: the program's pages (general,
        /// appearance, connections, shortcuts) unless it was opened for a phone alone, then the
        /// phone's pages when a phone is given. The first page, or the pending one, is selected
        /// once the form shows.
        /// </summary>
        private void BuildPages(bool isMobileSupportDirectSync)
        {
            PhoneBase phone = Phone as PhoneBase;
            _darkBackColor = ControlPaint.Dark(BackColor, 0.05f);

            if (!_phoneOnlyPages)
            {
                _hasGeneral = true;
                _pageGeneral = new GeneralPage(Phone, this);
                _hasAppearance = true;
                _pageAppearance = new SkinSettingsPanel(Phone);

                _hasConnection = true;
                _pageConnectionManager = new DialupConnectionControl();
                _hasTcpIpOptimise = true;
                _pageTcpIpOptimise = new TcpIpOptimisePanel();
                _hasNetworkConnection = true;
                _pageNetworkConnections = new ConnectionNetworkPage();
                _hasDialup = true;
                _pageDialupManagerVPN = new VpnPage();
                _hasPoolOfConnections = true;
                _pagePoolOfConnections = new PoolOfConnections();
                _hasWispr = true;
                _pageWisprPage = new WisprCredentialsPanel();
                App.Localization.ControlLocalizer.Localize(Localizer2.Localizer, _pageWisprPage);
                _pageWisprPage.Login = UserPreferences.WisprLogin;
                _pageWisprPage.Password = UserPreferences.WisprPassword;
                Dialup = _pageConnectionManager;
                Networks = _pageNetworkConnections;
                Pools = _pagePoolOfConnections;
                _hasShorcuts = true;
                _pageShortCuts = new ShortcutsPanel(this);
                _hasDirectSync = isMobileSupportDirectSync;
                if (_hasDirectSync)
                {
                    _pageDirectSync = new DirectSyncPanel();
                }
            }
            if (phone != null && phone.HasPinManagement)
            {
                _pageSimPinCode = new PinChangeControl(phone);
            }
            if (phone != null)
            {
                _hasDeviceInfo = true;
                _pageDeviceInformation = new PageDeviceInformation(phone);
            }

            TreeNode node;
            if (_hasGeneral)
            {
                node = new PageTreeNode(SettingsPage.General);
                node.Text = Localizer2.GetString("LB_GENERAL_SETTINGS");
                _pages.Nodes.Add(node);
            }
            if (_hasAppearance)
            {
                node = new PageTreeNode(SettingsPage.Appearance);
                node.Text = Localizer2.GetString("LB_APPEARANCE_SETTINGS");
                _pages.Nodes.Add(node);
            }
            if (_hasConnection)
            {
                node = new TreeNode();
                node.Text = Localizer2.GetString("LB_CONNECTIONS_SETTINGS");
                _pages.Nodes.Add(node);
                AddConnectionNodes(node);
            }
            if (_hasShorcuts)
            {
                node = new PageTreeNode(SettingsPage.Shorcuts);
                node.Text = Localizer2.GetString("LB_SHORTCUTS_SETTINGS");
                _pages.Nodes.Add(node);
                AddShortcutNodes(node);
            }
            if (_hasDirectSync)
            {
                node = new PageTreeNode(SettingsPage.DirectSync);
                node.Text = Localizer2.GetString("LB_DIRECTSYNC_SETTINGS");
                _pages.Nodes.Add(node);
            }
            if (phone != null)
            {
                node = new PageTreeNode(SettingsPage.DeviceOnLine);
                node.Text = phone.Name;
                _pages.Nodes.Add(node);
                AddPhoneExplorerNodes(node);
                AddDeviceNodes(node);
                if (_hasDeviceInfo)
                {
                    TreeNode child = new PageTreeNode(SettingsPage.DeviceInfo);
                    child.Text = Localizer2.GetString("LB_DEVICE_INFORMATION");
                    node.Nodes.Add(child);
                }
                if (_pageSimPinCode != null)
                {
                    TreeNode child = new PageTreeNode(SettingsPage.SimPinCode);
                    child.Text = Localizer2.GetString("LB_SIM_PIN_CODE");
                    node.Nodes.Add(child);
                }
            }
            _pages.ExpandAll();
            FitGeneralPage();
            Shown += new EventHandler(OnSettingsShown);
            FormClosed += new FormClosedEventHandler(OnSettingsClosed);
        }

        /// <summary>
        /// Closing with the Close button keeps what was changed.
        /// </summary>
        private void OnSettingsClosed(object sender, FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                SaveChangedSettings();
            }
        }

        /// <summary>
        /// Saves what the pages changed: the mobile, network and VPN profiles into the connection
        /// manager, the pools into SmartConnect, the WISPr credentials (also handed to
        /// SmartConnect for the friendly hotspots) and the skin into the preferences; then the
        /// preferences, where the TCP/IP choice is kept too.
        /// </summary>
        public void SaveChangedSettings()
        {
            if (_hasGeneral)
            {
                _pageGeneral.SaveSettings();
            }
            if (ProfilesChanged)
            {
                _pageConnectionManager.SaveProfiles();
            }
            if (NetworkProfilesChanged)
            {
                _pageNetworkConnections.SaveProfiles();
            }
            if (VPNProfilesChanged)
            {
                _pageDialupManagerVPN.SaveProfiles();
            }
            if (PoolOfConnectionsChanged)
            {
                _pagePoolOfConnections.SaveChanges();
            }
            if (WisprCredentialsChanged)
            {
                UserPreferences.WisprLogin = _pageWisprPage.Login;
                UserPreferences.WisprPassword = _pageWisprPage.Password;
                ((Quasato.SmartConnect.SmartConnectManager)SmartConnectManagerHolder.GetSmartConnectManager()).SetCredentialsForFriendlyHotspots(_pageWisprPage.Login, _pageWisprPage.Password);
            }
            if (SkinChanged && _pageAppearance.SelectedSkin != null)
            {
                UserPreferences.Skin = _pageAppearance.SelectedSkin.Name;
                UserPreferences.UserHasChangedSkin = true;
                Localizer2.CurSkin = _pageAppearance.SelectedSkin;
            }
            UserPreferences.SavePreferences();
        }

        /// <summary>
        /// Reads back at the program's start what the settings saved: the preferences (the skin
        /// among iSkins, the WISPr credentials, the choices of the pages), and SmartConnect's pools
        /// (Connect/SmartConnect.xml, beside the connection manager's profile books).
        /// </summary>
        public static void LoadSavedSettings(Configuration.SkinInfo[] iSkins)
        {
            UserPreferences.LoadPreferences();
            foreach (Configuration.SkinInfo skin in iSkins)
            {
                if (skin.Name == UserPreferences.Skin)
                {
                    Localizer2.CurSkin = skin;
                }
            }
            Quasato.SmartConnect.SmartConnectManager smartConnect = (Quasato.SmartConnect.SmartConnectManager)SmartConnectManagerHolder.GetSmartConnectManager();
            smartConnect.Initialize(global::SmartConnect.AppDirectories.LocalApplicationDataDir, Connections.ConnectionManagerHolder.GetConnectionManager(true), Localizer2.CurSkin != null ? Localizer2.CurSkin.ColorTable : null);
            smartConnect.SetCredentialsForFriendlyHotspots(UserPreferences.WisprLogin, UserPreferences.WisprPassword);
        }

        /// <summary>
        /// Selects the pending page when one was set, else the first page.
        /// </summary>
        private void OnSettingsShown(object sender, EventArgs e)
        {
            TreeNode node = _pendingPage != SettingsPage.None ? FindNode(_pages.Nodes, _pendingPage) : null;
            if (node == null && _pages.Nodes.Count > 0)
            {
                node = _pages.Nodes[0];
            }
            _pages.SelectedNode = node;
        }

        /// <summary>
        /// The node of the page pageName among nodes and their children; null if there is none.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection nodes, SettingsPage pageName)
        {
            foreach (TreeNode node in nodes)
            {
                PageTreeNode pageNode = node as PageTreeNode;
                if (pageNode != null && pageNode.PageName == pageName)
                {
                    return node;
                }
                TreeNode found = FindNode(node.Nodes, pageName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Shows the page of the selected node in place of the one shown.
        /// </summary>
        private void SelectPage(TreeViewEventArgs e)
        {
            PageTreeNode node = e.Node as PageTreeNode;
            if (node == null)
            {
                return;
            }
            _panelPage.SuspendLayout();
            _panelPage.Controls.Clear();
            _labelTitle.Text = node.Text;
            switch (node.PageName)
            {
                case SettingsPage.General:
                    ShowPage(_pageGeneral);
                    break;
                case SettingsPage.Appearance:
                    ShowPage(_pageAppearance);
                    break;
                case SettingsPage.Shorcuts:
                    ShowPage(_pageShortCuts);
                    break;
                case SettingsPage.DirectSync:
                    ShowPage(_pageDirectSync);
                    break;
                case SettingsPage.DeviceInfo:
                case SettingsPage.DeviceOnLine:
                    ShowPage(_pageDeviceInformation);
                    break;
                case SettingsPage.SimPinCode:
                    ShowPage(_pageSimPinCode);
                    break;
                case SettingsPage.PhoneContacts:
                    ShowPage(_pagePhoneExplorerContacts);
                    break;
                case SettingsPage.PhoneMessages:
                    ShowPage(_pagePhoneExplorerMessages);
                    break;
                case SettingsPage.PhoneEvents:
                    ShowPage(_pagePhoneExplorerEvents);
                    break;
                case SettingsPage.PhoneTasks:
                    ShowPage(_pagePhoneExplorerTasks);
                    break;
                case SettingsPage.PhoneFiles:
                    ShowPage(_pagePhoneExplorerFiles);
                    break;
                case SettingsPage.OutphoneCallsHistory:
                    ShowPage(_pagePhoneExplorerCallsHistory);
                    break;
                case SettingsPage.CallsParameters:
                    ShowPage(_pageCallsParameters);
                    break;
                case SettingsPage.CallForwarding:
                    if (_pageCallForwardingSetting == null)
                    {
                        _pageCallForwardingSetting = new ucCallForwardingSetting(this, Phone as PhoneBase);
                    }
                    ShowPage(_pageCallForwardingSetting);
                    break;
                case SettingsPage.DeviceSecurity:
                    ShowPage(_pageDeviceSecurity);
                    break;
                case SettingsPage.DebugView:
                    if (_pageDebugView == null)
                    {
                        _pageDebugView = new DebugSettingsPanel();
                    }
                    ShowPage(_pageDebugView);
                    break;
                default:
                    ShowConnectionPage(node.PageName);
                    break;
            }
            foreach (Control page in _panelPage.Controls)
            {
                page.Dock = DockStyle.Fill;
            }
            _panelPage.ResumeLayout(true);
        }

        private void ShowPage(Control page)
        {
            if (page != null)
            {
                // Pages whose designer gives string ids ("_LB_...") show them translated.
                App.Localization.ControlLocalizer.Localize(Localizer2.Localizer, page);
                _panelPage.Controls.Add(page);
            }
        }

        /// <summary>
        /// True when the device keeps data of the category: contacts, messages, files, events,
        /// to-dos or calls history.
        /// </summary>
        private bool HasSubItem(IDevice device, DataCategory category)
        {
            PhoneBase phone = device as PhoneBase;
            if (phone == null)
            {
                return false;
            }
            switch (category)
            {
                case DataCategory.Contacts:
                    return phone.HasPhoneContacts || phone.HasSimContacts;
                case DataCategory.Messages:
                    return phone.HasSmsSupport;
                case DataCategory.FilesSystem:
                    return phone.HasFileSystem;
                case DataCategory.Events:
                    return phone.HasEvents;
                case DataCategory.ToDos:
                    return phone.HasToDos;
                case DataCategory.CallsHistory:
                    return phone.HasCallsHistory;
            }
            return false;
        }

        /// <summary>
        /// True while the phone of this form is connected.
        /// </summary>
        public bool IsConnected()
        {
            return Phone != null && Phone.IsConnected;
        }

        /// <summary>
        /// A phone page's update mode was changed: Apply now has something to save.
        /// </summary>
        public void SaveUpdateMode(ConfirmationMode mode, SettingsPage pageName)
        {
            if (SettingsLogger != null)
            {
                SettingsLogger.Write(LogSource, DORRITIX.Software.SystemTools.Log.SeverityLevel.Debug, string.Format("Update mode of {0}: {1}.", pageName, mode));
            }
            _buttonApply.Enabled = true;
        }

        /// <summary>
        /// Lets every page save what it holds, then tells the listeners.
        /// </summary>
        private void OnApplyClick(object sender, EventArgs e)
        {
            if (OnApplySettings != null)
            {
                OnApplySettings();
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._pages = new System.Windows.Forms.TreeView();
            this._panelPage = new System.Windows.Forms.Panel();
            this._buttonApply = new System.Windows.Forms.Button();
            this._buttonClose = new System.Windows.Forms.Button();
            this._easyLineTitle = new ConnectionParameters.EasyLine();
            this._labelTitle = new System.Windows.Forms.Label();
            this._imageListSort = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // _pages
            // 
            this._pages.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this._pages.HideSelection = false;
            this._pages.Location = new System.Drawing.Point(8, 8);
            this._pages.Name = "_pages";
            this._pages.Size = new System.Drawing.Size(200, 424);
            this._pages.TabIndex = 0;
            this._pages.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnPageAfterSelect);
            this._pages.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnTreeKeyUp);
            // 
            // _labelTitle
            // 
            this._labelTitle.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this._labelTitle.Location = new System.Drawing.Point(216, 8);
            this._labelTitle.Name = "_labelTitle";
            this._labelTitle.Size = new System.Drawing.Size(460, 20);
            this._labelTitle.TabIndex = 1;
            // 
            // _easyLineTitle
            // 
            this._easyLineTitle.Location = new System.Drawing.Point(216, 28);
            this._easyLineTitle.Name = "_easyLineTitle";
            this._easyLineTitle.Size = new System.Drawing.Size(460, 8);
            this._easyLineTitle.TabIndex = 2;
            // 
            // _panelPage
            // 
            this._panelPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._panelPage.Location = new System.Drawing.Point(216, 40);
            this._panelPage.Name = "_panelPage";
            this._panelPage.Size = new System.Drawing.Size(460, 392);
            this._panelPage.TabIndex = 3;
            // 
            // _buttonApply
            // 
            this._buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonApply.Location = new System.Drawing.Point(520, 440);
            this._buttonApply.Name = "_buttonApply";
            this._buttonApply.Size = new System.Drawing.Size(75, 23);
            this._buttonApply.TabIndex = 4;
            this._buttonApply.Text = "_LB_APPLY";
            this._buttonApply.UseVisualStyleBackColor = true;
            this._buttonApply.Click += new System.EventHandler(this.OnApplyClick);
            // 
            // _buttonClose
            // 
            this._buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._buttonClose.Location = new System.Drawing.Point(601, 440);
            this._buttonClose.Name = "_buttonClose";
            this._buttonClose.Size = new System.Drawing.Size(75, 23);
            this._buttonClose.TabIndex = 5;
            this._buttonClose.Text = "_LB_CLOSE";
            this._buttonClose.UseVisualStyleBackColor = true;
            this._buttonClose.Click += new System.EventHandler(this.OnCloseClick);
            // 
            // _imageListSort
            // 
            this._imageListSort.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this._imageListSort.ImageSize = new System.Drawing.Size(8, 8);
            // 
            // SettingsForm
            // 
            this.AcceptButton = this._buttonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 471);
            this.Controls.Add(this._pages);
            this.Controls.Add(this._labelTitle);
            this.Controls.Add(this._easyLineTitle);
            this.Controls.Add(this._panelPage);
            this.Controls.Add(this._buttonApply);
            this.Controls.Add(this._buttonClose);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "_LB_SETTINGS";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            this.ResumeLayout(false);
        }
    }
}
