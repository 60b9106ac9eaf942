/*
 * Hosts the tabbed parameter panels of the connection editor and checks them before the settings
 * are accepted. The constructor builds the designer controls, keeps the owning
 * ConnectionsEditorForm and then calls CreatePanels. ValidateSelection asks the wireless, network
 * configuration and profile pages for GetDefaultValue. A nonzero result switches tabControl to the
 * tab of that page and rejects the selection. Otherwise CheckAndStoreFields decides.
 */
using App.Common;
using DORRITIX.Software.SystemTools.Log;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;

namespace ConnectionParameters
{
    public partial class SyncSettingsPage : UserControl
    {
        private ConnectionsEditorForm parentForm;
        private DnsProxyParameters dnsProxyParameters;
        private QosParameters qosParameters;
        private R99QosParameters r99QosParameters;
        private StandardConnectionParameters standardConnectionParameters;
        private FastConnectionParameters fastConnectionParameters;
        private PoolSelectionControl poolSelectionControl;
        private ExtendedParametersPanel extendedParameters;
        private WirelessConnectionPage wirelessConnectionPage;
        private WirelessSecurityPanel wirelessSecurityPanel;
        private NetworkConfigurationPage networkConfigurationPage;
        private ProfilePanel profilePanel;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private TabPage tabPage4;
        private TabPage tabPage5;
        private TabPage tabPage6;
        private IContainer components;
        /// <summary>
        /// Any caller may set this flag, but only this class can read it.
        /// </summary>
        public bool EnablePools { private get; set; }
        public SyncSettingsPage(ConnectionsEditorForm parent)
        {
            InitializeComponent();
            this.parentForm = parent;
            CreatePanels();
        }
        /// <summary>
        /// Returns the larger of maxWidth and the label's measured width plus 10 pixels. For
        /// example, a label measuring 85.6 gives 95, so a maxWidth of 80 returns 95 and a maxWidth
        /// of 120 stays 120. A null label returns 0, and if no Graphics is obtained maxWidth comes
        /// back unchanged.
        /// </summary>
        private int MeasureLabelWidth(string label, int maxWidth)
        {
            int result = 0;
            if (label == null)
            {
                return 0;
            }
            Graphics graphics = Graphics.FromHwnd(Handle);
            if (graphics != null)
            {
                result = (int)graphics.MeasureString(label, Font).Width + 10;
                if (result > maxWidth)
                {
                    maxWidth = result;
                }
                graphics.Dispose();
            }
            return maxWidth;
        }
        public bool ValidateSelection()
        {
            // Without a wireless page the tab checks are skipped and only CheckAndStoreFields
            // decides.
            if (this.wirelessConnectionPage != null)
            {
                object tag = wirelessConnectionPage;
                // A nonzero value i from the wireless page selects tab i - 1, so a value of 2
                // opens the second tab.
                int i = ((BaseUserControl)tag).GetDefaultValue();
                if (i != 0)
                {
                    this.tabControl.SelectedIndex = i - 1;
                    return false;
                }
                object tag2 = networkConfigurationPage;
                if (((BaseUserControl)tag2).GetDefaultValue() != 0)
                {
                    // The network configuration and profile pages map to the fixed tabs 2 and 3.
                    // The profile page is checked only when it exists.
                    this.tabControl.SelectedIndex = 2;
                    return false;
                }
                if (this.profilePanel != null)
                {
                    object tag3 = profilePanel;
                    if (((BaseUserControl)tag3).GetDefaultValue() != 0)
                    {
                        this.tabControl.SelectedIndex = 3;
                        return false;
                    }
                }
            }
            return CheckAndStoreFields();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
