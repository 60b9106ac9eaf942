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
        /// The pages follow the switches the opener sets once the form is made (HasSmartConnect,
        /// HasLiveUpdate...): they are created with their tree when the form loads.
        /// </summary>
        private void BuildPages(bool isMobileSupportDirectSync)
        {
            _hasDirectSync = isMobileSupportDirectSync;
            Load += new EventHandler(OnSettingsLoad);
            Shown += new EventHandler(OnSettingsShown);
            FormClosed += new FormClosedEventHandler(OnSettingsClosed);
        }

        /// <summary>
        /// Creates the pages this form shows and their tree: the program's pages whose switches
        /// are on (general, appearance, connections, shortcuts, expert settings, live update,
        /// seamless key) unless it was opened for a phone alone, then the phone's pages when a
        /// phone is given. The first page, or the pending one, is selected once the form shows.
        /// </summary>
        private void OnSettingsLoad(object sender, EventArgs e)
        {
            PhoneBase phone = Phone as PhoneBase;
            _darkBackColor = ControlPaint.Dark(BackColor, 0.05f);

            if (!_phoneOnlyPages)
            {
                _hasGeneral = true;
                _pageGeneral = new GeneralPage(Phone, this);
                if (_hasAppearance)
                {
                    _pageAppearance = new SkinSettingsPanel(Phone);
                }
                if (_hasConnection)
                {
                    _pageConnectionManager = new DialupConnectionControl();
                    Dialup = _pageConnectionManager;
                }
                if (_hasTcpIpOptimise)
                {
                    _pageTcpIpOptimise = new TcpIpOptimisePanel();
                }
                if (_hasNetworkConnection)
                {
                    _pageNetworkConnections = new ConnectionNetworkPage();
                    Networks = _pageNetworkConnections;
                }
                // VPN and Mobile IP have no switch of their own: the product says.
                _hasDialup = ProductSettings.VPN;
                if (_hasDialup)
                {
                    _pageDialupManagerVPN = new VpnPage();
                }
                if (_hasPoolOfConnections)
                {
                    _pagePoolOfConnections = new PoolOfConnections();
                    Pools = _pagePoolOfConnections;
                }
                if (_hasWispr)
                {
                    _pageWisprPage = new WisprCredentialsPanel();
                    App.Localization.ControlLocalizer.Localize(Localizer2.Localizer, _pageWisprPage);
                    _pageWisprPage.Login = UserPreferences.WisprLogin;
                    _pageWisprPage.Password = UserPreferences.WisprPassword;
                }
                if (_hasSmartConnect)
                {
                    _pageSmartConnect = new App.Common.SmartConnectDialog();
                    _pageSmartConnect.ConnectionDialup = _pageConnectionManager;
                    _pageSmartConnect.ConnectionNetwork = _pageNetworkConnections;
                    _pageSmartConnect.AlwaysShowSmartconnectWizard = UserPreferences.AlwaysShowSmartconnectWizard;
                    _pageSmartConnect.DoNotUseSmartConnect = UserPreferences.DoNotUseSmartConnect;
                    _pageSmartConnect.UseLan = UserPreferences.UseLanDevice;
                }
                if (_hasConnectionAdvanced)
                {
                    _pageDialupAdvanced = new PageDialupAdvanced();
                }
                _hasMobileIP = ProductSettings.MobileIP;
                if (_hasMobileIP)
                {
                    _pageMobileIPParameters = new MobileIPPanel();
                    _pageMobileIPParameters.HomeAddress = UserPreferences.MobileIPHomeAddress;
                    _pageMobileIPParameters.HomeAgents = UserPreferences.MobileIPHomeAgents;
                    _pageMobileIPParameters.Nai = UserPreferences.MobileIPNai;
                    _pageMobileIPParameters.AssociationKey = UserPreferences.MobileIPAssociationKey;
                }
                if (_hasShorcuts)
                {
                    _pageShortCuts = new ShortcutsPanel(this);
                }
                if (_hasDirectSync)
                {
                    _pageDirectSync = new DirectSyncPanel();
                }
                if (_hasExpertSettings)
                {
                    _pageExpertSettingsPage = new ExpertSettings(_pageSmartConnect);
                    _pageExpertSettingsPage.RefreshInfo = UserPreferences.RefreshInfo;
                    _pageExpertSettingsPage.RefreshInfoSeconds = UserPreferences.RefreshInfoFeqInSeq;
                    _pageExpertSettingsPage.UseLan = UserPreferences.UseLanDevice;
                    if (_pageSmartConnect != null)
                    {
                        _pageSmartConnect.ExpertSettings = _pageExpertSettingsPage;
                    }
                }
                if (_hasLiveUpdate)
                {
                    _pageLiveUpdate = new LiveUpdatePanel();
                    _pageLiveUpdate.EnableBackgroundUpdate = UserPreferences.AutoCheckUpdates;
                    _pageLiveUpdate.UpdateTime = UserPreferences.AutoCheckUpdatesInterval;
                }
                if (_hasSeamlessKey)
                {
                    _pageSeamlessKey = new SeamlessKeySettingsPanel(phone);
                }
            }
            else
            {
                // Opened for a phone alone: the program's pages stay out, whatever their switches.
                _hasAppearance = _hasConnection = _hasNetworkConnection = _hasConnectionAdvanced = _hasTcpIpOptimise = false;
                _hasSmartConnect = _hasPoolOfConnections = _hasWispr = _hasShorcuts = _hasDirectSync = false;
                _hasExpertSettings = _hasLiveUpdate = _hasSeamlessKey = false;
            }
            if (phone != null && phone.HasPinManagement)
            {
                _pageSimPinCode = new PinChangeControl(phone);
            }
            if (phone != null)
            {
                _hasDeviceInfo = true;
                _pageDeviceInformation = new PageDeviceInformation(phone);
                _pageDeviceParameters = new DeviceParametersPanel(phone);
                if (_hasPhoneExplorer)
                {
                    _pagePhoneExplorerGeneral = new PhoneExplorerPanel(new PhoneExplorerModeHandler(OnPhoneExplorerModeChanged));
                }
                if (_hasDateAndTime)
                {
                    _pageDateAndTimePage = new DateAndTimePanel(phone);
                }
                if (_hasBackup)
                {
                    _pageBackup = new BackupPanel(phone, ProductSettings.BackupPhotos, true);
                }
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
                AddPageNode(_pageMobileIPParameters, node.Nodes, SettingsPage.MobileIPParameters, "LB_MOBILEIP_SETTINGS");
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
            AddPageNode(_pageExpertSettingsPage, _pages.Nodes, SettingsPage.ExpertSettings, "LB_EXPERT_SETTINGS");
            AddPageNode(_pageLiveUpdate, _pages.Nodes, SettingsPage.Liveupdate, "LB_LIVEUPDATE_SETTINGS");
            AddPageNode(_pageSeamlessKey, _pages.Nodes, SettingsPage.SeamlessKey, "LB_SEAMLESSKEY_PARAMETERS_SETTINGS");
            if (phone != null)
            {
                node = new PageTreeNode(SettingsPage.DeviceOnLine);
                node.Text = phone.Name;
                _pages.Nodes.Add(node);
                AddPageNode(_pagePhoneExplorerGeneral, node.Nodes, SettingsPage.PhoneExplorer, "LB_PHONEEXPLORER_SETTINGS");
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
                AddPageNode(_pageDeviceParameters, node.Nodes, SettingsPage.DeviceParameters, "LB_DEVICE_SETTINGS");
                AddPageNode(_pageDateAndTimePage, node.Nodes, SettingsPage.DateAndTime, "LB_DATETIME_SYNC");
                AddPageNode(_pageBackup, node.Nodes, SettingsPage.Backup, "LB_BACKUP_TITLE");
            }
            _pages.ExpandAll();
            FitGeneralPage();
        }

        /// <summary>
        /// Adds the node of iPage to iNodes when the page was created.
        /// </summary>
        private void AddPageNode(Control iPage, TreeNodeCollection iNodes, SettingsPage pageName, string iTextId)
        {
            if (iPage != null)
            {
                TreeNode node = new PageTreeNode(pageName);
                node.Text = Localizer2.GetString(iTextId);
                iNodes.Add(node);
            }
        }

        /// <summary>
        /// The update mode chosen on the phone explorer's general page.
        /// </summary>
        private delegate void PhoneExplorerModeHandler(ConfirmationMode mode);

        private void OnPhoneExplorerModeChanged(ConfirmationMode mode)
        {
            SaveUpdateMode(mode, SettingsPage.PhoneExplorer);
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
        /// SmartConnect for the friendly hotspots); the phone's name and voicemail number into the
        /// phone; SmartConnect's strategy; the Mobile IP, seamless key, date and time, backup,
        /// expert, live update choices and the skin into the preferences; then the preferences,
        /// where the TCP/IP choice is kept too.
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
            if (_pageDeviceParameters != null)
            {
                _pageDeviceParameters.ApplyParameters();
            }
            if (SmartConnectChanged)
            {
                SaveSmartConnect();
            }
            if (MobileIPChanged)
            {
                UserPreferences.MobileIPHomeAddress = _pageMobileIPParameters.HomeAddress;
                UserPreferences.MobileIPHomeAgents = _pageMobileIPParameters.HomeAgents;
                UserPreferences.MobileIPNai = _pageMobileIPParameters.Nai;
                UserPreferences.MobileIPAssociationKey = _pageMobileIPParameters.AssociationKey;
            }
            if (StorePrefsOnSeamlessKeyChanged)
            {
                UserPreferences.StorePrefsOnSeamlessKey = _pageSeamlessKey.StorePrefsOnSeamlessKey;
            }
            if (StoreCacheOnSeamlessKeyChanged)
            {
                UserPreferences.StoreCacheOnSeamlessKey = _pageSeamlessKey.StoreCacheOnSeamlessKey;
            }
            if (RemoveCacheFromHardDiskChanged)
            {
                UserPreferences.RemoveCacheFromHardDisk = _pageSeamlessKey.RemoveCacheFromHardDisk;
            }
            if (_pageDateAndTimePage != null)
            {
                UserPreferences.DateCheck = (int)_pageDateAndTimePage.SyncMode;
            }
            if (_pageBackup != null)
            {
                UserPreferences.FilesBackupDir = _pageBackup.FilesBackupDir;
            }
            if (_pageExpertSettingsPage != null)
            {
                UserPreferences.RefreshInfo = _pageExpertSettingsPage.RefreshInfo;
                UserPreferences.RefreshInfoFeqInSeq = _pageExpertSettingsPage.RefreshInfoSeconds;
                UserPreferences.UseLanDevice = _pageExpertSettingsPage.UseLan;
            }
            if (_pageLiveUpdate != null)
            {
                UserPreferences.AutoCheckUpdates = _pageLiveUpdate.EnableBackgroundUpdate;
                UserPreferences.AutoCheckUpdatesInterval = _pageLiveUpdate.UpdateTime;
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
        /// SmartConnect's strategy as its page shows it: the kinds of connection in their order,
        /// the unchecked ones left out; and the page's choices in the preferences.
        /// </summary>
        private void SaveSmartConnect()
        {
            Quasato.SmartConnect.SmartConnectManager smartConnect = (Quasato.SmartConnect.SmartConnectManager)SmartConnectManagerHolder.GetSmartConnectManager();
            foreach (App.Contacts.Simulator.NetworkProfile profile in _pageSmartConnect.Profiles)
            {
                smartConnect.ModifyProfileTypesPriority(profile);
            }
            smartConnect.ResetExcludedProfileTypesPriority();
            foreach (App.Contacts.Simulator.NetworkProfile profile in _pageSmartConnect.ExcludedProfiles)
            {
                smartConnect.ExcludedProfileTypesPriority(profile);
            }
            UserPreferences.AlwaysShowSmartconnectWizard = _pageSmartConnect.AlwaysShowSmartconnectWizard;
            UserPreferences.DoNotUseSmartConnect = _pageSmartConnect.DoNotUseSmartConnect;
            UserPreferences.UseLanDevice = _pageSmartConnect.UseLan;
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
        /// Keeps the window, centred on its parent, inside the screen's working area (as Windows
        /// places it; Mono may leave it at a negative position), then selects the pending page
        /// when one was set, else the first page.
        /// </summary>
        private void OnSettingsShown(object sender, EventArgs e)
        {
            M.Metrics.KeepOnScreen(this);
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
                        _pageCallForwarding = new CallForwardingPanel();
                        _pageCallForwardingSetting = new ucCallForwardingSetting(this, _pageCallForwarding, Phone as PhoneBase);
                    }
                    ShowPage(_pageCallForwardingSetting);
                    break;
                case SettingsPage.DeviceParameters:
                    ShowPage(_pageDeviceParameters);
                    break;
                case SettingsPage.PhoneExplorer:
                    ShowPage(_pagePhoneExplorerGeneral);
                    break;
                case SettingsPage.DateAndTime:
                    ShowPage(_pageDateAndTimePage);
                    break;
                case SettingsPage.Backup:
                    ShowPage(_pageBackup);
                    break;
                case SettingsPage.ExpertSettings:
                    ShowPage(_pageExpertSettingsPage);
                    break;
                case SettingsPage.Liveupdate:
                    ShowPage(_pageLiveUpdate);
                    break;
                case SettingsPage.SeamlessKey:
                    ShowPage(_pageSeamlessKey);
                    break;
                case SettingsPage.MobileIPParameters:
                    ShowPage(_pageMobileIPParameters);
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
