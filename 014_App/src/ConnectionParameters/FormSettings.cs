/*
 * Builds a settings dialog that lists settings pages in a tree and shows the page for the chosen
 * entry in a side panel. Each page is turned on by a private _has flag, set through its Has
 * property. The tree-building helpers then add a PageTreeNode for it, tagged with a SettingsPage
 * id and a localized label, and create page controls from what the phone reports it can do. All
 * instances share one logger, created by the static constructor and released by DisposeLogger, and
 * also share the static Networks, Dialup and Pools managers. After editing, callers read the
 * Changed indicators; each is true only when its page is enabled and that page reports a change.
 * DeviceCapabilities keeps per-category flags for a phone.
 */
#define TRACE
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using DORRITIX.Software.SystemTools.Log;


using Calls;

using App.Common;
using App.Logging;
using App.Localization;
using B;

using App.CallLists;
using Drivers;
namespace ConnectionParameters
{
    public partial class SettingsForm : Form
    {
        /// <summary>
        /// The phone whose data and settings pages are built; AddPhoneExplorerNodes and
        /// AddDeviceNodes cast it to PhoneBase.
        /// </summary>
        protected IDevice Phone;
        /// <summary>
        /// The connected device, left null by the phone-only constructor; AddConnectionNodes reads
        /// it, not Phone, to decide whether the mobile connections label drops its 2G mention.
        /// </summary>
        protected IDevice Device;
        protected ProfileSelection SettingsProfile;

        private System.Collections.ArrayList _pluginsSettingPages;

        /// <summary>
        /// Shared by every form. It is null when the static constructor caught a LoggerException,
        /// or after DisposeLogger, which is why ProcessKeyUp checks it before writing.
        /// </summary>
        public static ConfigurableLogger SettingsLogger;
        public static readonly string LogSource = "Settings";
        /// <summary>
        /// Passed to the ConfigurableLogger constructor when the shared logger is created.
        /// </summary>
        public static readonly int LoggerBufferSize = 600;

        public delegate void ApplySettingsHandler();
        public event ApplySettingsHandler OnApplySettings;

        /// <summary>
        /// Backs CurrentOperator; ShowConnectionPage copies it into the connection manager page
        /// each time that page is shown.
        /// </summary>
        protected string CurrentOperatorName;

        /// <summary>
        /// These flags decide which tree nodes and pages exist, and they gate every Changed
        /// indicator. All start false, so a page stays off until its flag is set; _hasGeneral can
        /// only be read from outside, through HasGeneral.
        /// </summary>
        private bool _hasGeneral = false;
        private bool _hasAppearance = false;
        private bool _hasConnection = false;
        private bool _hasNetworkConnection = false;
        private bool _hasConnectionAdvanced = false;
        private bool _hasDialup = false;
        private bool _hasShorcuts = false;
        private bool _hasBackup = false;
        private bool _hasPhoneExplorer = false;
        private bool _hasDirectSync = false;
        private bool _hasSeamlessKey = false;
        private bool _hasSmartConnect = false;
        private bool _hasPoolOfConnections = false;
        private bool _hasWispr = false;
        private bool _hasDateAndTime = false;
        private bool _hasExpertSettings = false;
        private bool _hasLiveUpdate = false;
        private bool _hasTcpIpOptimise = false;
        private bool _hasDeviceInfo = false;
        private bool _hasMobileIP = false;
        private bool _hasSmartSync = false;
        private bool _hasDebugView = false;

        /// <summary>
        /// Page controls are created only for enabled features or supported phone data, so any of
        /// them may be null. Code that touches one either checks its flag or checks for null first.
        /// </summary>
        private GeneralPage _pageGeneral;
        private SkinSettingsPanel _pageAppearance;
        private DialupConnectionControl _pageConnectionManager;
        private ConnectionNetworkPage _pageNetworkConnections;
        private VpnPage _pageDialupManagerVPN;
        private ShortcutsPanel _pageShortCuts;
        private BackupPanel _pageBackup;
        private PhoneExplorerPanel _pagePhoneExplorerGeneral;
        ContactsPage _pagePhoneExplorerContacts;
        MessagesPanel _pagePhoneExplorerMessages;
        UpdateModePanel _pagePhoneExplorerCallsHistory;
        PimEventSettings _pagePhoneExplorerEvents;
        TasksUpdatePanel _pagePhoneExplorerTasks;
        FileSyncSettingsControl _pagePhoneExplorerFiles;
        private DirectSyncPanel _pageDirectSync;
        private SmartConnectDialog _pageSmartConnect;
        private PoolOfConnections _pagePoolOfConnections;
        private WisprCredentialsPanel _pageWisprPage;
        private ExpertSettings _pageExpertSettingsPage;
        private DateAndTimePanel _pageDateAndTimePage;
        private LiveUpdatePanel _pageLiveUpdate;
        private CallSettingsPanel _pageCallsParameters;
        private CallForwardingPanel _pageCallForwarding;
        private TcpIpOptimisePanel _pageTcpIpOptimise;
        private PageDialupAdvanced _pageDialupAdvanced;
        private SeamlessKeySettingsPanel _pageSeamlessKey;
        private PinChangeControl _pageSimPinCode;
        private DeviceSecurityPanel _pageDeviceSecurity;
        private DeviceParametersPanel _pageDeviceParameters;
        private PageDeviceInformation _pageDeviceInformation;
        private MobileIPPanel _pageMobileIPParameters;
        private DebugSettingsPanel _pageDebugView;

        /// <summary>
        /// Stored by SetPendingPage; storing it does not show any page.
        /// </summary>
        private SettingsPage _pendingPage;
        /// <summary>
        /// Copied into the DarkBackGroundColor of each connection page just before
        /// ShowConnectionPage adds it to the panel.
        /// </summary>
        private Color _darkBackColor;

        PageChangedHandler _delegatePageSeamlessKey = null;

        /// <summary>
        /// Both phone-only flags are set to true only by the single-device constructor; the other
        /// constructor leaves them false.
        /// </summary>
        private bool _phoneOnly;
        private bool _phoneOnlyPages;

        /// <summary>
        /// These three are static, so every SettingsForm sees the same profile managers, and
        /// setting one through its property replaces it for all instances.
        /// </summary>
        private static ProfileManagerBase _networks;
        private static ProfileManagerBase _dialup;
        private static PoolOfConnections _pools;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Every node added to this tree is a PageTreeNode, so each node carries a SettingsPage id.
        /// IsSettingsAvailable counts its root nodes.
        /// </summary>
        private TreeView _pages;
        /// <summary>
        /// Hosts the page controls. FitGeneralPage compares its width with the General page's
        /// measured width.
        /// </summary>
        private Panel _panelPage;
        private Button _buttonApply;
        private Button _buttonClose;
        private EasyLine _easyLineTitle;
        /// <summary>
        /// Handed to the list-based pages (connections, network, VPN, shortcuts) as their
        /// ImageListSort.
        /// </summary>
        private ImageList _imageListSort;

        /// <summary>
        /// Runs once, before the first use of the class. Only a LoggerException from the logger
        /// constructor is caught; any other exception type escapes.
        /// </summary>
        static SettingsForm()
        {
            try
            {
                SettingsLogger = new ConfigurableLogger(LoggerBufferSize);
            }
            catch (LoggerException ex)
            {
                // The TRACE define at the top of the file keeps this Trace.WriteLine compiled in,
                // because Trace methods are conditional on that symbol. SettingsLogger stays null
                // after this.
                System.Diagnostics.Trace.WriteLine("FormSettings.Initialize: " + ex.Message);
            }
        }

        /// <summary>
        /// Phone-only variant. Device stays null and both phone-only flags become true.
        /// InitializeComponent runs first so the controls exist before they are localized, and
        /// BuildPages comes last with direct sync turned off.
        /// </summary>
        public SettingsForm(IDevice iPhone)
        {
            Phone = iPhone;
            Device = null;
            InitializeComponent();
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            _phoneOnly = true;
            _phoneOnlyPages = true;
            BuildPages(false);
        }

        /// <summary>
        /// Two-device variant. The phone-only flags keep their false default, and the caller's
        /// direct sync capability is passed through to BuildPages.
        /// </summary>
        public SettingsForm(IDevice iPhone, IDevice device, bool isMobileSupportDirectSync)
        {
            Phone = iPhone;
            Device = device;
            InitializeComponent();
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            BuildPages(isMobileSupportDirectSync);
        }

        /// <summary>
        /// Flushes pending log output, passing 500, before disposing the shared logger. It then
        /// clears the field so later writes are skipped; a second call finds null and only repeats
        /// the assignment.
        /// </summary>
        public static void DisposeLogger()
        {
            if (SettingsLogger != null)
            {
                DORRITIX.Software.SystemTools.Log.Logger.Flush(500);
                SettingsLogger.Dispose();
            }
            SettingsLogger = null;
        }

        /// <summary>
        /// Widens the form by exactly how much the General page's measured width exceeds the host
        /// panel. For example, with a panel 460 wide and a NewWidth of 520, Width grows by 60. The
        /// form never shrinks here, and nothing happens unless the General page is enabled and
        /// exists.
        /// </summary>
        private void FitGeneralPage()
        {
            if (_hasGeneral && _pageGeneral != null)
            {
                _pageGeneral.FitContentWidth();
                if (_pageGeneral.NewWidth > _panelPage.Width)
                {
                    Width += _pageGeneral.NewWidth - _panelPage.Width;
                }
            }
        }

        /// <summary>
        /// The pages of the data the phone keeps: contacts, messages, events, to-dos, files and
        /// calls history, each one only when the phone has that kind of data.
        /// </summary>
        private void AddPhoneExplorerNodes(TreeNode parentNode)
        {
            // The cast gives null when Phone is not a PhoneBase, and that value goes to HasSubItem
            // as it is.
            PhoneBase phone = Phone as PhoneBase;
            // Each category test both creates the page control and adds its node, so a page field
            // stays null when the phone lacks that category. PhoneBookChanged relies on the
            // contacts page existing whenever the same test passes.
            if (HasSubItem(phone, DataCategory.Contacts))
            {
                _pagePhoneExplorerContacts = new ContactsPage(this);
                AddPageNode(parentNode, SettingsPage.PhoneContacts, "LB_CONTACTS");
            }
            if (HasSubItem(phone, DataCategory.Messages))
            {
                _pagePhoneExplorerMessages = new MessagesPanel(phone, this);
                AddPageNode(parentNode, SettingsPage.PhoneMessages, "LB_MESSAGES");
            }
            if (HasSubItem(phone, DataCategory.Events))
            {
                _pagePhoneExplorerEvents = new PimEventSettings(this);
                AddPageNode(parentNode, SettingsPage.PhoneEvents, "LB_EVENTS");
            }
            if (HasSubItem(phone, DataCategory.ToDos))
            {
                _pagePhoneExplorerTasks = new TasksUpdatePanel(this);
                AddPageNode(parentNode, SettingsPage.PhoneTasks, "LB_TASKS");
            }
            if (HasSubItem(phone, DataCategory.FilesSystem))
            {
                _pagePhoneExplorerFiles = new FileSyncSettingsControl(this, phone);
                AddPageNode(parentNode, SettingsPage.PhoneFiles, "LB_FILES");
            }
            if (HasSubItem(phone, DataCategory.CallsHistory))
            {
                _pagePhoneExplorerCallsHistory = new UpdateModePanel(this);
                // Calls history uses the OutphoneCallsHistory id, not a Phone-prefixed one, and
                // comes last in the list.
                AddPageNode(parentNode, SettingsPage.OutphoneCallsHistory, "LB_CALLS_HISTORY");
            }
        }

        /// <summary>
        /// The node keeps the SettingsPage id, so a selection can be mapped back to its page. The
        /// label is looked up from the resource id at the moment the node is built.
        /// </summary>
        private void AddPageNode(TreeNode parentNode, SettingsPage pageName, string iTextId)
        {
            TreeNode node = new PageTreeNode(pageName);
            node.Text = Localizer2.GetString(iTextId);
            parentNode.Nodes.Add(node);
        }

        /// <summary>
        /// The pages of the phone's own settings: calls and call forwardings when it manages
        /// calls, the SIM security when it manages the PIN.
        /// </summary>
        private void AddDeviceNodes(TreeNode parentNode)
        {
            // Unlike AddPhoneExplorerNodes, this method reads the phone's members without a null
            // check, so Phone must be a PhoneBase whenever it is called.
            PhoneBase phone = Phone as PhoneBase;
            TreeNode node;
            if (phone.CanManageCalls)
            {
                // One CanManageCalls test adds two nodes, call settings and then call forwarding;
                // only the settings panel is created and given the phone here.
                _pageCallsParameters = new CallSettingsPanel();
                _pageCallsParameters.CurrentDevice = phone;
                node = new PageTreeNode(SettingsPage.CallsParameters);
                node.Text = Localizer2.GetString("LB_CALLS_SETTINGS");
                parentNode.Nodes.Add(node);
                node = new PageTreeNode(SettingsPage.CallForwarding);
                node.Text = Localizer2.GetString("LB_CALL_FORWARDING");
                parentNode.Nodes.Add(node);
            }
            if (phone.HasPinManagement)
            {
                // The security panel receives the phone before its node is added. The node appears
                // only when the phone reports PIN management.
                _pageDeviceSecurity = new DeviceSecurityPanel();
                _pageDeviceSecurity.Phone = phone;
                node = new PageTreeNode(SettingsPage.DeviceSecurity);
                node.Text = Localizer2.GetString("LB_DEVICE_SECURITY");
                parentNode.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Nothing is added unless at least one of six flags is set; Wispr is not one of them. So
        /// if only _hasWispr is true, no node appears at all. Nodes are appended in a fixed order,
        /// each under its own flag.
        /// </summary>
        private void AddConnectionNodes(TreeNode parentNode)
        {
            if (_hasTcpIpOptimise || _hasNetworkConnection || _hasDialup || _hasSmartConnect || _hasPoolOfConnections || _hasConnectionAdvanced)
            {
                TreeNode node = null;

                // The connection manager node depends on the page object existing, not on a flag,
                // and it gets the sort image list before its node is built.
                if (_pageConnectionManager != null)
                {
                    _pageConnectionManager.ImageListSort = _imageListSort;
                    node = new PageTreeNode(SettingsPage.ConnectionManager);
                    node.Text = Localizer2.GetString("LB_MOBILE_CONNECTIONS_SETTINGS");
                    // Only a Device that is a PhoneBase can change the label; Phone is not
                    // consulted. When 2G is unsupported, every "2G-" in the localized text is
                    // removed.
                    PhoneBase connectedDevice = Device as PhoneBase;
                    if (connectedDevice != null && !connectedDevice.HasGsmSupport)
                    {
                        // Example: a localized label containing "Mobile 2G-3G" would read "Mobile
                        // 3G". Every occurrence is replaced.
                        node.Text = node.Text.Replace("2G-", "");
                    }
                    parentNode.Nodes.Add(node);
                }

                if (_hasTcpIpOptimise)
                {
                    node = new PageTreeNode(SettingsPage.TcpIpOptimal);
                    node.Text = Localizer2.GetString("LB_TCPIP_OPTIMAL_SETTINGS2");
                    parentNode.Nodes.Add(node);
                }

                if (_hasNetworkConnection)
                {
                    node = new PageTreeNode(SettingsPage.SettingsNetworkConnectionManager);
                    node.Text = Localizer2.GetString("LB_NETWORK_CONNECTIONS_SETTINGS");
                    parentNode.Nodes.Add(node);
                    // The image list is assigned after the node is added, so
                    // _pageNetworkConnections must already exist whenever _hasNetworkConnection is
                    // true.
                    _pageNetworkConnections.ImageListSort = _imageListSort;
                }

                // The VPN node is governed by the dial-up flag, and _pageDialupManagerVPN must
                // exist whenever that flag is set.
                if (_hasDialup)
                {
                    node = new PageTreeNode(SettingsPage.VPN);
                    node.Text = Localizer2.GetString("LB_VPN_SETTINGS");
                    parentNode.Nodes.Add(node);
                    _pageDialupManagerVPN.ImageListSort = _imageListSort;
                }

                if (_hasSmartConnect)
                {
                    node = new PageTreeNode(SettingsPage.SmartConnect);
                    node.Text = Localizer2.GetString("LB_SMARTCONNECT_SETTINGS");
                    parentNode.Nodes.Add(node);
                }

                if (_hasPoolOfConnections)
                {
                    node = new PageTreeNode(SettingsPage.PoolOfConnections);
                    node.Text = Localizer2.GetString("LB_POOL_SETTINGS");
                    parentNode.Nodes.Add(node);
                }

                // Reached only inside the outer test, so the Wispr flag alone is not enough to
                // show this node.
                if (_hasWispr)
                {
                    node = new PageTreeNode(SettingsPage.Wispr);
                    node.Text = Localizer2.GetString("LB_WISPR_SETTINGS");
                    parentNode.Nodes.Add(node);
                }

                if (_hasConnectionAdvanced)
                {
                    node = new PageTreeNode(SettingsPage.ConnectionAdvanced);
                    node.Text = Localizer2.GetString("LB_ADVANCED_OPTIONS");
                    parentNode.Nodes.Add(node);
                }
            }
        }

        /// <summary>
        /// Adds no tree node. It only gives the shortcuts page the sort image list, so
        /// _pageShortCuts must exist before this is called.
        /// </summary>
        private void AddShortcutNodes(TreeNode parentNode)
        {
            _pageShortCuts.ImageListSort = _imageListSort;
        }

        /// <summary>
        /// Adds two nodes in order, main then devices. The devices node gets no text here.
        /// </summary>
        private void AddSmartSyncNodes(TreeNode parentNode)
        {
            TreeNode node = null;

            node = new PageTreeNode(SettingsPage.SmartSyncMain);
            node.Text = Localizer2.GetString("MG_SMARTSYNC_SETTINGS_MAIN");
            parentNode.Nodes.Add(node);

            node = new PageTreeNode(SettingsPage.SmartSyncDevices);
            parentNode.Nodes.Add(node);
        }

        /// <summary>
        /// Prepares the page for the given id and adds it to the host panel; ids not listed are
        /// ignored. The connection manager case leaves the title label alone, and every other case
        /// sets it. Only the network page is null-checked; the other cases assume their page was
        /// created.
        /// </summary>
        private void ShowConnectionPage(SettingsPage pageName)
        {
            switch (pageName)
            {
                case SettingsPage.ConnectionManager:
                    // The current operator is pushed into the page on every showing, so a change
                    // to CurrentOperator reaches the page the next time it is shown.
                    _pageConnectionManager.DarkBackGroundColor = _darkBackColor;
                    _pageConnectionManager.CurrentOperator = CurrentOperator;
                    _panelPage.Controls.Add(_pageConnectionManager);
                    break;

                case SettingsPage.TcpIpOptimal:
                    _panelPage.Controls.Add(_pageTcpIpOptimise);
                    _labelTitle.Text = Localizer2.GetString("MG_TCPIP_OPTIMAL_SETTINGS");
                    break;

                case SettingsPage.ConnectionAdvanced:
                    _panelPage.Controls.Add(_pageDialupAdvanced);
                    _labelTitle.Text = Localizer2.GetString("LB_ADVANCED_OPTIONS");
                    break;

                case SettingsPage.SettingsNetworkConnectionManager:
                    if (_pageNetworkConnections != null)
                    {
                        _pageNetworkConnections.DarkBackGroundColor = _darkBackColor;
                        _panelPage.Controls.Add(_pageNetworkConnections);
                        _labelTitle.Text = Localizer2.GetString("MG_CONNECTIONS_SETTINGS");
                    }
                    break;

                case SettingsPage.VPN:
                    _pageDialupManagerVPN.DarkBackGroundColor = _darkBackColor;
                    _labelTitle.Text = Localizer2.GetString("MG_VPN_SETTINGS");
                    // Profiles are refreshed each time the VPN page is shown, before it joins the
                    // panel.
                    _pageDialupManagerVPN.RefreshProfiles();
                    _panelPage.Controls.Add(_pageDialupManagerVPN);
                    break;

                case SettingsPage.SmartConnect:
                    _pageSmartConnect.DarkBackGroundColor = _darkBackColor;
                    _pageSmartConnect.BackColor = BackColor;
                    // Wireless processing is forced on and wizard mode off on every showing, so
                    // the dialog always gets the settings form of this control.
                    _pageSmartConnect.ProcessWireless = true;
                    _pageSmartConnect.IsModeWizard = false;
                    _labelTitle.Text = Localizer2.GetString("MG_SMARTCONNECT_SETTINGS");
                    _panelPage.Controls.Add(_pageSmartConnect);
                    break;

                case SettingsPage.PoolOfConnections:
                    _pagePoolOfConnections.DarkBackGroundColor = _darkBackColor;
                    _pagePoolOfConnections.BackColor = BackColor;
                    _labelTitle.Text = Localizer2.GetString("MG_POOL_OF_CONNECTIONS_SETTINGS");
                    _panelPage.Controls.Add(_pagePoolOfConnections);
                    break;

                case SettingsPage.Wispr:
                    _pageWisprPage.DarkBackGroundColor = _darkBackColor;
                    _pageWisprPage.BackColor = BackColor;
                    _labelTitle.Text = Localizer2.GetString("MG_WISPR_SETTINGS");
                    _panelPage.Controls.Add(_pageWisprPage);
                    break;
            }
        }

        /// <summary>
        /// Public, so other controls can forward their key events. Both key handlers go through
        /// ProcessKeyUp.
        /// </summary>
        public void OnKeyUp(object sender, KeyEventArgs e)
        {
            ProcessKeyUp(e);
        }

        private void OnTreeKeyUp(object sender, KeyEventArgs e)
        {
            ProcessKeyUp(e);
        }

        /// <summary>
        /// Logs the modifier state when a logger exists, then checks for the debug page shortcut.
        /// </summary>
        private void ProcessKeyUp(KeyEventArgs e)
        {
            if (SettingsLogger != null)
            {
                SettingsLogger.Write(LogSource, SeverityLevel.Information, string.Format("ProcessKeyUp: {0}/{1}.", e.Modifiers, e.Control));
            }

            // Modifiers must equal Control exactly, so Ctrl+Shift+D does nothing. Nothing happens
            // either unless the debug view is enabled.
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.D && _hasDebugView)
            {
                // Ctrl+D works as a toggle. If the debug node is already in the tree, it is
                // removed along with its page control, and the method returns.
                TreeNode debugNode = FindNode(_pages.Nodes, SettingsPage.DebugView);
                if (debugNode != null)
                {
                    debugNode.Remove();
                    _panelPage.Controls.Remove(_pageDebugView);
                    return;
                }

                // The debug node goes at the root, after every other node. Selecting it raises
                // AfterSelect, and OnPageAfterSelect passes that on to SelectPage.
                TreeNode node = new PageTreeNode(SettingsPage.DebugView);
                node.Text = Localizer2.GetString("LB_DEBUG_SETTINGS");
                _pages.Nodes.Add(node);
                _pages.SelectedNode = node;
            }
        }

        private void OnPageAfterSelect(object sender, TreeViewEventArgs e)
        {
            SelectPage(e);
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Only records the page id; nothing is shown by this call.
        /// </summary>
        public void SetPendingPage(SettingsPage pageName)
        {
            _pendingPage = pageName;
        }

        /// <summary>
        /// Turns both the Apply and Close buttons on or off together.
        /// </summary>
        public void SetNavigationEnabled(bool enabled)
        {
            _buttonClose.Enabled = enabled;
            _buttonApply.Enabled = enabled;
        }

        /// <summary>
        /// Static helper that translates a resource id through the shared localizer, so it needs no
        /// form instance.
        /// </summary>
        static public string Localize(string iId)
        {
            return Localizer2.Localizer.Translate(iId);
        }

        /// <summary>
        /// Static and shared. Assigning it changes what every SettingsForm instance sees.
        /// </summary>
        public static ProfileManagerBase Networks
        {
            get
            {
                return _networks;
            }
            set
            {
                _networks = value;
            }
        }

        public static ProfileManagerBase Dialup
        {
            get
            {
                return _dialup;
            }
            set
            {
                _dialup = value;
            }
        }

        public static PoolOfConnections Pools
        {
            get
            {
                return _pools;
            }
            set
            {
                _pools = value;
            }
        }

        /// <summary>
        /// Backed by uint. App pages share the 0x01xxxxxx range and device pages the 0x03xxxxxx
        /// range. Inside the device range, call pages share 0x0300CAxx and security pages
        /// 0x0300D5xx. DebugView sits outside both ranges at 0x1.
        /// </summary>
        public enum SettingsPage : uint
        {
            None = 0,
            DebugView = 0x1,

            General = 0x01000001,
            Appearance = 0x01000002,
            ConnectionManager = 0x01000003,
            TcpIpOptimal = 0x01000004,
            SettingsNetworkConnectionManager = 0x01000005,
            Shorcuts = 0x01000006,
            AddShorcut = 0x01000007,
            Backup = 0x01000008,
            PhoneExplorer = 0x01000009,
            ConnectionAdvanced = 0x0100000A,
            PhoneGeneral = 0x0100000B,
            PhoneContacts = 0x0100000C,
            PhoneMessages = 0x0100000D,
            PhoneEvents = 0x0100000E,
            PhoneTasks = 0x0100000F,
            PhoneFiles = 0x01000010,
            OutphoneCallsHistory = 0x01000011,
            DirectSync = 0x01000012,
            SmartConnect = 0x01000013,
            PoolOfConnections = 0x01000014,
            UsePoolOfConnection = 0x01000015,
            Wispr = 0x01000016,
            ExpertSettings = 0x01000017,
            DateAndTime = 0x01000018,
            Liveupdate = 0x01000019,
            VPN = 0x0100001A,
            SeamlessKey = 0x0100001B,
            DeviceInfo = 0x0100001C,
            MobileIPParameters = 0x0100001D,
            SmartSyncMain = 0x0100001E,
            SmartSyncConflict = 0x0100001F,
            SmartSyncDevices= 0x01000020,
            SmartSyncMode = 0x01000021,

            DeviceOnLine = 0x03000000,
            DeviceParameters = 0x03000001,

            CallsParameters = 0x0300CA01,
            Calls = 0x0300CA02,
            CallForwarding = 0x0300CA03,

            DeviceSecurity = 0x0300D501,
            SimPinCode = 0x0300D502,
            SimPin2Code = 0x0300D503

        };

        /// <summary>
        /// Pairs a profile name with a wireless flag. Being a struct, each copy is independent of
        /// the others.
        /// </summary>
        public struct ProfileSelection
        {
            public string ProfileName;
            public bool isWireless;

            public ProfileSelection(string profile, bool isWireless)
            {
                ProfileName = profile;
                this.isWireless = isWireless;
            }
        }

        /// <summary>
        /// The values are distinct powers of two, so combined values stay apart; for example,
        /// Contacts with Events is 9. No Flags attribute is declared.
        /// </summary>
        public enum DataCategory
        {
            None = 0,
            Contacts = 1,
            Messages = 2,
            FilesSystem = 4,
            Events = 8,
            ToDos = 16,
            CallsHistory=32
        }

        /// <summary>
        /// True when the tree has at least one root node; child nodes are not counted. An empty
        /// tree means there is nothing to show.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool IsSettingsAvailable
        {
            get
            {
                return _pages.Nodes.Count > 0;
            }
        }

        // Topic: Logging
        // { 

        /// <summary>
        /// Indirect access to class static member.
        /// Which can't be made public because it is static.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public ConfigurableLogger Logger
        {
            get
            {
                return SettingsLogger;
            }
        }

        // Topic: Page enumeraters.
        // { 

        /// <summary>
        /// Page locator for "General".
        /// </summary>
        public bool HasGeneral
        {
            get
            {
                return _hasGeneral;
            }
        }

        /// <summary>
        /// Page locator for "Appearance".
        /// </summary>
        public bool HasAppearance
        {
            get
            {
                return _hasAppearance;
            }
            set
            {
                _hasAppearance = value;
            }
        }

        /// <summary>
        /// Page locator for "Connection".
        /// </summary>
        public bool HasConnection
        {
            get
            {
                return _hasConnection;
            }
            set
            {
                _hasConnection = value;
            }
        }

        /// <summary>
        /// Page locator for NetworkConnection.
        /// </summary>
        public bool HasNetworkConnection
        {
            get
            {
                return _hasNetworkConnection;
            }
            set
            {
                _hasNetworkConnection = value;
            }
        }

        public bool HasConnectionAdvanced
        {
            get
            {
                return _hasConnectionAdvanced;
            }
            set
            {
                _hasConnectionAdvanced = value;
            }
        }
        /// <summary>
        /// Page locator for "Shortcuts".
        /// </summary>
        public bool HasShorcuts
        {
            get
            {
                return _hasShorcuts;
            }
            set
            {
                _hasShorcuts = value;
            }
        }

        /// <summary>
        /// Page locator for "Backup".
        /// </summary>
        public bool HasBackup
        {
            get
            {
                return _hasBackup;
            }
            set
            {
                _hasBackup = value;
            }
        }

        /// <summary>
        /// Page locator for "PhoneExplorer".
        /// </summary>
        public bool HasPhoneExplorer
        {
            get
            {
                return _hasPhoneExplorer;
            }
            set
            {
                _hasPhoneExplorer = value;
            }
        }

        /// <summary>
        /// Page locator for "SeamlessKey".
        /// </summary>
        public bool HasSeamlessKey
        {
            get
            {
                return _hasSeamlessKey;
            }
            set
            {
                _hasSeamlessKey = value;
            }
        }

        /// <summary>
        /// Page locator for "DirectSync".
        /// </summary>
        public bool HasDirectSync
        {
            get
            {
                return _hasDirectSync;
            }
            set
            {
                _hasDirectSync = value;
            }
        }

        /// <summary>
        /// Page locator for "SmartConnect".
        /// </summary>
        public bool HasSmartConnect
        {
            get
            {
                return _hasSmartConnect;
            }
            set
            {
                _hasSmartConnect = value;
            }
        }

        /// <summary>
        /// Page locator for "PoolOfConnections".
        /// </summary>
        public bool HasPoolOfConnections
        {
            get
            {
                return _hasPoolOfConnections;
            }
            set
            {
                _hasPoolOfConnections = value;
            }
        }

        /// <summary>
        /// Page locator for "Wispr".
        /// </summary>
        public bool HasWispr
        {
            get
            {
                return _hasWispr;
            }
            set
            {
                _hasWispr = value;
            }
        }

        /// <summary>
        /// Page locator for "DateAndTime".
        /// </summary>
        public bool HasDateAndTime
        {
            get
            {
                return _hasDateAndTime;
            }
            set
            {
                _hasDateAndTime = value;
            }
        }

        /// <summary>
        /// Page locator for "ExpertSettings".
        /// </summary>
        public bool HasExpertSettings
        {
            get
            {
                return _hasExpertSettings;
            }
            set
            {
                _hasExpertSettings = value;
            }
        }

                /// <summary>
        /// Page locator for "Liveupdate".
        /// </summary>
        public bool HasLiveUpdate
        {
            get
            {
                return _hasLiveUpdate;
            }
            set
            {
                _hasLiveUpdate = value;
            }
        }

        /// <summary>
        /// Page locator for "TcpIpOptimise".
        /// </summary>
        public bool HasTcpIpOptimise
        {
            get
            {
                return _hasTcpIpOptimise;
            }
            set
            {
                _hasTcpIpOptimise = value;
            }
        }

        /// <summary>
        /// Page locator for "SmartSync".
        /// </summary>
        public bool HasSmartSync
        {
            // This property can only be set. Setting it only updates _hasSmartSync.
            set
            {
                _hasSmartSync = value;
            }
        }

        /// <summary>
        /// Page locator for "DebugView".
        /// </summary>
        public bool HasDebugView
        {
            get
            {
                return _hasDebugView;
            }
            set
            {
                _hasDebugView = value;
            }
        }

        
        // }


        // Topic: Local storage read accessors.
        // { 

        /// <summary>
        /// Current mobile operator.
        /// </summary>
        public string CurrentOperator
        {
            get
            {
                return CurrentOperatorName;
            }
            set
            {
                CurrentOperatorName = value;
            }
        }

        // Topic: Changement indicators.
        // { 

        /// <summary>
        /// Language changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool LanguageChanged
        {
            get
            {
                // The page's own flag is read only when the feature flag is true. So _pageGeneral
                // must exist whenever HasGeneral is set, and the same pattern holds for the
                // indicators below that have no null check.
                return HasGeneral && _pageGeneral.LanguageChanged;
            }
        }

        /// <summary>
        /// Skin changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool SkinChanged
        {
            get
            {
                return HasAppearance && _pageAppearance.SkinChanged;
            }
        }

        /// <summary>
        /// Direct synchronization location changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool DirectSyncChanged
        {
            get
            {
                return HasDirectSync && _pageDirectSync.DirectSyncChanged;
            }
        }

        /// <summary>
        /// Mobile IP credentials changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool MobileIPChanged
        {
            get
            {
                // Uses the private _hasMobileIP field directly, and requires the Mobile IP page to
                // exist whenever it is set.
                return _hasMobileIP && _pageMobileIPParameters.MobileIPChanged;
            }
        }

        /// <summary>
        /// SmartConnect connection settings changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool SmartConnectChanged
        {
            get
            {
                return _hasSmartConnect && _pageSmartConnect.Changed;
            }
        }

        /// <summary>
        /// Pool of connections's settings changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool PoolOfConnectionsChanged
        {
            get
            {
                return _hasPoolOfConnections && _pagePoolOfConnections.Changed;
            }
        }

        /// <summary>
        /// Wi-fi Pocket's Hotspot settings changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool WisprCredentialsChanged
        {
            get
            {
                return _hasWispr && _pageWisprPage.Changed;
            }
        }
       
        /// <summary>
        /// Toolbar's buttons changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool ShortCutsChanged
        {
            get
            {
                return HasShorcuts && _pageShortCuts.ShortCutsChanged;
            }
        }

        /// <summary>
        /// Dialup profiles changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool ProfilesChanged
        {
            get
            {
                // Also null-checks the page, because AddConnectionNodes builds this page's node
                // from the page object, not from HasConnection.
                return HasConnection && _pageConnectionManager != null && _pageConnectionManager.ProfilesChanged;
            }
        }

        /// <summary>
        /// Network connection profiles changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool NetworkProfilesChanged
        {
            get
            {
                return HasNetworkConnection && _pageNetworkConnections.ProfilesChanged;
            }
        }


        /// <summary>
        /// VPN profile(s) changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool VPNProfilesChanged
        {
            get
            {
                return _hasDialup && _pageDialupManagerVPN.ProfilesChanged;
            }
        }

        /// <summary>
        /// SeamlessKey preferences location changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool StorePrefsOnSeamlessKeyChanged
        {
            get
            {
                return HasSeamlessKey && _pageSeamlessKey.StorePrefsOnSeamlessKeyChanged;
            }
        }

        /// <summary>
        /// SeamlessKey caches location changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool StoreCacheOnSeamlessKeyChanged
        {
            get
            {
                return HasSeamlessKey && _pageSeamlessKey.StoreCacheOnSeamlessKeyChanged;
            }
        }

        /// <summary>
        /// Cache removal from hard disk changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool RemoveCacheFromHardDiskChanged
        {
            get
            {
                return HasSeamlessKey && _pageSeamlessKey.RemoveCacheFromHardDiskChanged;
            }
        }
        /// <summary>
        /// Disable the Wireless hardware option change.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool DisableWirelessComponentChanged
        {
            get
            {
                // Always false here, whatever the pages hold.
                return false;
            }
        }

        /// <summary>
        /// Phone book data selection criteria changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool PhoneBookChanged
        {
            get
            {
                // Checks the phone and its contacts category instead of a page flag. The contacts
                // page exists only if AddPhoneExplorerNodes created it under that same category
                // test.
                return Phone != null &&
                    HasSubItem(Phone, DataCategory.Contacts) &&
                    _pagePhoneExplorerContacts.PhoneBookChanged;
            }
        }

        /// <summary>
        /// Debug settings changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool DebugSettingsChanged
        {
            get
            {
                // The debug indicators also null-check the page, because the debug node can be
                // removed and added again with Ctrl+D.
                return HasDebugView && _pageDebugView != null && _pageDebugView.Changed;
            }
        }

        /// <summary>
        /// Synchronization engine protocol location changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool SyncProtocolChanged
        {
            get
            {
                return HasDebugView && _pageDebugView != null && _pageDebugView.SyncProtocolChanged;
            }
        }

        /// <summary>
        /// Synchronization engine protocol.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public DebugSettingsPanel.SyncProtocol SynchronizationProtocol
        {
            get
            {
                // Falls back to SyncAT whenever the debug view is disabled or its page does not
                // exist.
                return (HasDebugView && _pageDebugView != null) ? _pageDebugView.SynchronizationProtocol : DebugSettingsPanel.SyncProtocol.SyncAT;
            }
        }

        /// <summary>
        /// AT log viewer changement indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool SetATLogViewerChanged
        {
            get
            {
                return HasDebugView && _pageDebugView != null && _pageDebugView.SetATLogViewerChanged;
            }
        }

        /// <summary>
        /// "SmartSync settings" change indicator.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool SmartSyncChanged
        {
            get
            {
                // Always false here.
                return false;
            }
        }

        // }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when disposing is true, and then lets the base Form
            // release the window.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A TreeNode that carries a SettingsPage id fixed at construction, so the code can tell
        /// which page a selected or searched node belongs to.
        /// </summary>
        private class PageTreeNode : TreeNode
        {
            private SettingsPage _nodePageName;

            public PageTreeNode(SettingsPage pageName)
            {
                _nodePageName = pageName;
            }

            public SettingsPage PageName
            {
                get
                {
                    return _nodePageName;
                }
            }
        }
    }

    /// <summary>
    /// Holds a phone and six independent category flags. All flags start false and are plain stored
    /// values that nothing here derives from the phone.
    /// </summary>
    public class DeviceCapabilities
    {
        private PhoneBase _objPhone;

        private bool _hasContacts;
        private bool _hasMessages;
        private bool _hasFiles;
        private bool _hasEvents;
        private bool _hasTasks;
        private bool _hasCallsHistory;

        /// <summary>
        /// The flags of iPhone, whose serial number SerialNumber reads.
        /// </summary>
        public DeviceCapabilities(PhoneBase iPhone)
        {
            // Stores only the phone. SerialNumber reads through to it on every call, so a null
            // phone makes that getter throw a NullReferenceException.
            _objPhone = iPhone;
        }

        public string SerialNumber
        {
            get
            {
                return _objPhone.SerialNumber;
            }
        }

        public bool HasContacts
        {
            get
            {
                return _hasContacts;
            }
            set
            {
                _hasContacts = value;
            }
        }

        public bool HasMessages
        {
            get
            {
                return _hasMessages;
            }
            set
            {
                _hasMessages = value;
            }
        }
        public bool HasFiles
        {
            get { return _hasFiles; }
            set
            {
                _hasFiles = value;
            }
        }

        public bool HasEvents
        {
            get
            {
                return _hasEvents;
            }
            set
            {
                _hasEvents = value;
            }
        }

        public bool HasTasks
        {
            get
            {
                return _hasTasks;
            }
            set
            {
                _hasTasks = value;
            }
        }

        public bool HasCallsHistory
        {
            get
            {
                return _hasCallsHistory;
            }
            set
            {
                _hasCallsHistory = value;
            }
        }
    }
}
