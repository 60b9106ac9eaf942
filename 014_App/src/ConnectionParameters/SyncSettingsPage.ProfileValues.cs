using System;
using System.Windows.Forms;
using Animation;
using App.Common;
using App.Localization;
using App.Logging;
using Quasato.Connection;

namespace ConnectionParameters
{
    /// <summary>
    /// The parameters page of the connection editor: the tabs of the edited profile's kind. A
    /// standard (GSM) profile shows its dial-up parameters, DNS and proxy, extended parameters and
    /// pools; a fast (GPRS/EDGE/UMTS) one its access point, DNS and proxy, both qualities of
    /// service, pools and extended parameters; a network one the wireless pages. The values are
    /// read from the edited profile when the page is shown and written back when it validates.
    /// </summary>
    public partial class SyncSettingsPage
    {
        private ThemedTabControl tabControl;

        /// <summary>
        /// The profile whose values the tabs show.
        /// </summary>
        private ConnectionProfile EditedProfile
        {
            get
            {
                return parentForm.EditedConnectionProfile != null ? parentForm.EditedConnectionProfile.Profile : null;
            }
        }

        /// <summary>
        /// Creates the parameter panels of the mobile profiles; the wireless ones are created the
        /// first time a network profile is shown.
        /// </summary>
        private void CreatePanels()
        {
            standardConnectionParameters = new StandardConnectionParameters();
            fastConnectionParameters = new FastConnectionParameters();
            dnsProxyParameters = new DnsProxyParameters();
            qosParameters = new QosParameters();
            r99QosParameters = new R99QosParameters();
            poolSelectionControl = new PoolSelectionControl();
            extendedParameters = new ExtendedParametersPanel();
            EnablePools = true;
            ControlLocalizer.Localize(Localizer2.Localizer, this);
        }

        /// <summary>
        /// Shows the tabs of the edited profile's kind and fills them with its values.
        /// </summary>
        public void DisplayConnectionProfileValues()
        {
            ConnectionProfile profile = EditedProfile;
            tabControl.TabPages.Clear();
            switch (parentForm.ConnectionType)
            {
                case ConnectionSpeed.Standard:
                    AddTab(tabPage1, standardConnectionParameters, "LB_STANDARD_PARAMETERS");
                    AddTab(tabPage2, dnsProxyParameters, "LB_DNS_PROXY");
                    AddTab(tabPage3, extendedParameters, "LB_EXTENDED_PARAMETERS");
                    if (EnablePools)
                    {
                        AddTab(tabPage5, poolSelectionControl, "LB_POOL_SETTINGS");
                    }
                    break;
                case ConnectionSpeed.Fast:
                    AddTab(tabPage1, fastConnectionParameters, "LB_FAST_PARAMETERS");
                    AddTab(tabPage2, dnsProxyParameters, "LB_DNS_PROXY");
                    AddTab(tabPage3, qosParameters, "LB_QOS");
                    AddTab(tabPage4, r99QosParameters, "LB_QOS_R99");
                    if (EnablePools)
                    {
                        AddTab(tabPage5, poolSelectionControl, "LB_POOL_SETTINGS");
                    }
                    AddTab(tabPage6, extendedParameters, "LB_EXTENDED_PARAMETERS");
                    break;
                default:
                    if (wirelessConnectionPage == null)
                    {
                        wirelessSecurityPanel = new WirelessSecurityPanel();
                        networkConfigurationPage = new NetworkConfigurationPage();
                        profilePanel = new ProfilePanel();
                        wirelessConnectionPage = new WirelessConnectionPage(wirelessSecurityPanel, networkConfigurationPage, profilePanel);
                    }
                    AddTab(tabPage1, wirelessConnectionPage, "LB_AP_CONNECTION_TITLE");
                    AddTab(tabPage2, wirelessSecurityPanel, "LB_SECURITY");
                    AddTab(tabPage3, networkConfigurationPage, "LB_NETWORK_PARAMETERS");
                    AddTab(tabPage4, profilePanel, "LB_POOL_SETTINGS");
                    break;
            }
            if (profile != null)
            {
                ShowValues(profile);
            }
            tabControl.SelectedIndex = 0;
        }

        private void AddTab(TabPage tab, Control page, string iTitleId)
        {
            tab.Controls.Clear();
            page.Dock = DockStyle.Fill;
            tab.Controls.Add(page);
            tab.Text = Localizer2.GetString(iTitleId);
            tabControl.TabPages.Add(tab);
        }

        private void ShowValues(ConnectionProfile profile)
        {
            ConnectionProfileRas ras = profile as ConnectionProfileRas;
            ConnectionProfileUmtsEdgeGprs fast = profile as ConnectionProfileUmtsEdgeGprs;
            ConnectionProfileGsm gsm = profile as ConnectionProfileGsm;
            ConnectionProfileWirelessLan wlan = profile as ConnectionProfileWirelessLan;
            if (gsm != null)
            {
                standardConnectionParameters.ProfileName = gsm.Name;
                standardConnectionParameters.Login = gsm.Login;
                standardConnectionParameters.PassWord = gsm.Password;
                standardConnectionParameters.Domain = gsm.Domain;
                standardConnectionParameters.PhoneNumber = gsm.LocalPhoneNumber;
                standardConnectionParameters.AnalogicConnection = gsm.Bearer == ConnectionProfileGsm.BearerType.Analog;
            }
            if (fast != null)
            {
                fastConnectionParameters.ProfileName = fast.Name;
                fastConnectionParameters.APNName = fast.AccessPointName;
                fastConnectionParameters.Login = fast.Login;
                fastConnectionParameters.PassWord = fast.Password;
                fastConnectionParameters.Domain = fast.Domain;
                ShowQos(fast);
            }
            if (wlan != null)
            {
                // An edited profile keeps its name when its network is not in the scan.
                wirelessConnectionPage.ModifyProfile = parentForm.ConnectionMaker == ConnectionChoice.Modify;
                wirelessConnectionPage.ProfileName = wlan.Name;
                wirelessConnectionPage.SsidName = wlan.Ssid;
                wirelessConnectionPage.SecurityType = wlan.SecurityType;
                wirelessConnectionPage.UseDNSServer = !string.IsNullOrEmpty(wlan.DnsAddress);
                wirelessConnectionPage.PrimaryDNS = wlan.DnsAddress;
                wirelessConnectionPage.SecondaryDNS = wlan.DnsAddressAlt;
                wirelessConnectionPage.UseHTTPProxy = !string.IsNullOrEmpty(wlan.ProxyHttp);
                wirelessConnectionPage.ProxyAddress = wlan.ProxyHttp;
                wirelessConnectionPage.ProxyPort = wlan.ProxyPortHttp != 0 ? wlan.ProxyPortHttp.ToString() : "";
            }
            else if (ras != null)
            {
                dnsProxyParameters.PrimaryDNS = ras.DnsAddress;
                dnsProxyParameters.SecondaryDNS = ras.DnsAddressAlt;
                dnsProxyParameters.UseDNSServer = !string.IsNullOrEmpty(ras.DnsAddress);
                dnsProxyParameters.UseHTTPProxy = !string.IsNullOrEmpty(ras.ProxyHttp);
                dnsProxyParameters.ProxyAddress = ras.ProxyHttp;
                dnsProxyParameters.ProxyPort = ras.ProxyPortHttp != 0 ? ras.ProxyPortHttp.ToString() : "";
                extendedParameters.IPHeaderCompression = ras.IPHeaderCompression;
                extendedParameters.SoftwareCompression = ras.SoftwareCompression;
            }
            if (parentForm.EditedConnectionProfile.Pools != null)
            {
                poolSelectionControl.Pools = parentForm.EditedConnectionProfile.Pools;
            }
        }

        private void ShowQos(ConnectionProfileUmtsEdgeGprs fast)
        {
            SelectIndex(delegate(int index) { qosParameters.RequestedComboBoxPriority = index; }, fast.RequestedQualityOfService.Precedence);
            SelectIndex(delegate(int index) { qosParameters.RequestedComboBoxLatency = index; }, fast.RequestedQualityOfService.Delay);
            SelectIndex(delegate(int index) { qosParameters.RequestedComboBoxReliability = index; }, fast.RequestedQualityOfService.Reliability);
            SelectIndex(delegate(int index) { qosParameters.RequestedComboBoxPeak = index; }, fast.RequestedQualityOfService.Peak);
            SelectIndex(delegate(int index) { qosParameters.RequestedComboBoxAverage = index; }, fast.RequestedQualityOfService.Mean);
            SelectIndex(delegate(int index) { qosParameters.MinimumComboBoxPriority = index; }, fast.MinimumQualityOfService.Precedence);
            SelectIndex(delegate(int index) { qosParameters.MinimumComboBoxLatency = index; }, fast.MinimumQualityOfService.Delay);
            SelectIndex(delegate(int index) { qosParameters.MinimumComboBoxReliability = index; }, fast.MinimumQualityOfService.Reliability);
            SelectIndex(delegate(int index) { qosParameters.MinimumComboBoxPeak = index; }, fast.MinimumQualityOfService.Peak);
            SelectIndex(delegate(int index) { qosParameters.MinimumComboBoxAverage = index; }, fast.MinimumQualityOfService.Mean);

            QualityOfServiceR99 requested = fast.RequestedQualityOfServiceR99;
            QualityOfServiceR99 minimum = fast.MinimumQualityOfServiceR99;
            SelectIndex(delegate(int index) { r99QosParameters.RequestedComboBoxTrafficClass = index; }, requested.TrafficClass);
            SelectIndex(delegate(int index) { r99QosParameters.RequestedComboBoxDeliveryOrder = index; }, requested.DeliveryOrder);
            SelectIndex(delegate(int index) { r99QosParameters.RequestedComboBoxDeliveryofErr = index; }, requested.DeliveryOfErroneousSdus);
            SelectIndex(delegate(int index) { r99QosParameters.RequestedComboBoxTrafficHandlingPriority = index; }, requested.TrafficHandlingPriority);
            r99QosParameters.RequestedTextBoxMaxSDUSize = requested.MaximumSduSize.ToString();
            r99QosParameters.RequestedTextBoxTransferDelay = requested.TransferDelay.ToString();
            r99QosParameters.RequestedTextBoxMaxUpload = requested.MaximumBitrateUpload.ToString();
            r99QosParameters.RequestedTextBoxMaxDownload = requested.MaximumBitrateDownload.ToString();
            r99QosParameters.RequestedTextBoxGuaranteedBitRateUpload = requested.GuaranteedBitrateUpload.ToString();
            r99QosParameters.RequestedTextBoxGuaranteedBitRateDownload = requested.GuaranteedBitrateDownload.ToString();
            SelectIndex(delegate(int index) { r99QosParameters.MinimumComboBoxTrafficClass = index; }, minimum.TrafficClass);
            SelectIndex(delegate(int index) { r99QosParameters.MinimumComboBoxDeliveryOrder = index; }, minimum.DeliveryOrder);
            SelectIndex(delegate(int index) { r99QosParameters.MinimumComboBoxDeliveryofErr = index; }, minimum.DeliveryOfErroneousSdus);
            SelectIndex(delegate(int index) { r99QosParameters.MinimumComboBoxTrafficHandlingPriority = index; }, minimum.TrafficHandlingPriority);
            r99QosParameters.MinimumTextBoxMaxSDUSize = minimum.MaximumSduSize.ToString();
            r99QosParameters.MinimumTextBoxTransferDelay = minimum.TransferDelay.ToString();
            r99QosParameters.MinimumTextBoxMaxUpload = minimum.MaximumBitrateUpload.ToString();
            r99QosParameters.MinimumTextBoxMaxDownload = minimum.MaximumBitrateDownload.ToString();
            r99QosParameters.MinimumTextBoxGuaranteedBitRateUpload = minimum.GuaranteedBitrateUpload.ToString();
            r99QosParameters.MinimumTextBoxGuaranteedBitRateDownload = minimum.GuaranteedBitrateDownload.ToString();
            r99QosParameters.SelectSduErrorRatio(requested.SduErrorRatio, minimum.SduErrorRatio);
            r99QosParameters.SelectResidualBer(requested.ResidualBitErrorRatio, minimum.ResidualBitErrorRatio);
        }

        /// <summary>
        /// Selects the choice of a stored value; a value the list does not offer selects the
        /// first choice.
        /// </summary>
        private static void SelectIndex(Action<int> iSelect, int iIndex)
        {
            try
            {
                iSelect(iIndex);
            }
            catch (ArgumentOutOfRangeException)
            {
                iSelect(0);
            }
        }

        /// <summary>
        /// Checks the mobile tabs, the name and number (or access point) first, then DNS and
        /// proxy; the first wrong field is marked and its tab shown. When all are right their
        /// values are written into the edited profile.
        /// </summary>
        private bool CheckAndStoreFields()
        {
            ConnectionProfile profile = EditedProfile;
            if (profile == null)
            {
                return false;
            }
            switch (parentForm.ConnectionType)
            {
                case ConnectionSpeed.Standard:
                    if (standardConnectionParameters.ProfileName.Trim().Length == 0)
                    {
                        standardConnectionParameters.ValidateField(StandardConnectionParameters.ConnectionField.ProfileName);
                        tabControl.SelectedIndex = 0;
                        return false;
                    }
                    if (standardConnectionParameters.PhoneNumber.Trim().Length == 0)
                    {
                        standardConnectionParameters.ValidateField(StandardConnectionParameters.ConnectionField.PhoneNumber);
                        tabControl.SelectedIndex = 0;
                        return false;
                    }
                    break;
                case ConnectionSpeed.Fast:
                    if (fastConnectionParameters.ProfileName.Trim().Length == 0)
                    {
                        fastConnectionParameters.ShowFieldError(FastConnectionParameters.FastConnectionField.ProfileName);
                        tabControl.SelectedIndex = 0;
                        return false;
                    }
                    if (fastConnectionParameters.APNName.Trim().Length == 0)
                    {
                        fastConnectionParameters.ShowFieldError(FastConnectionParameters.FastConnectionField.APNName);
                        tabControl.SelectedIndex = 0;
                        return false;
                    }
                    break;
                default:
                    if (wirelessConnectionPage.ProfileName.Trim().Length == 0 || wirelessConnectionPage.SsidName.Trim().Length == 0)
                    {
                        tabControl.SelectedIndex = 0;
                        return false;
                    }
                    SaveWirelessValues(profile as ConnectionProfileWirelessLan);
                    return true;
            }
            int port = 0;
            if (dnsProxyParameters.UseDNSServer && dnsProxyParameters.PrimaryDNS.Length == 0)
            {
                dnsProxyParameters.ShowFieldError(DnsProxyParameters.DnsField.PrimaryDns);
                tabControl.SelectedIndex = 1;
                return false;
            }
            if (dnsProxyParameters.UseHTTPProxy && dnsProxyParameters.ProxyAddress.Trim().Length == 0)
            {
                dnsProxyParameters.ShowFieldError(DnsProxyParameters.DnsField.ProxyAddress);
                tabControl.SelectedIndex = 1;
                return false;
            }
            if (dnsProxyParameters.UseHTTPProxy && !int.TryParse(dnsProxyParameters.ProxyPort, out port))
            {
                dnsProxyParameters.ShowFieldError(DnsProxyParameters.DnsField.ProxyPort);
                tabControl.SelectedIndex = 1;
                return false;
            }
            SaveMobileValues(profile as ConnectionProfileRas, port);
            return true;
        }

        private void SaveMobileValues(ConnectionProfileRas ras, int proxyPort)
        {
            ConnectionProfileGsm gsm = ras as ConnectionProfileGsm;
            ConnectionProfileUmtsEdgeGprs fast = ras as ConnectionProfileUmtsEdgeGprs;
            if (gsm != null)
            {
                gsm.Name = standardConnectionParameters.ProfileName.Trim();
                gsm.Login = standardConnectionParameters.Login;
                gsm.Password = standardConnectionParameters.PassWord;
                gsm.Domain = standardConnectionParameters.Domain;
                gsm.LocalPhoneNumber = standardConnectionParameters.PhoneNumber.Trim();
                gsm.Bearer = standardConnectionParameters.AnalogicConnection ? ConnectionProfileGsm.BearerType.Analog : ConnectionProfileGsm.BearerType.Digital;
            }
            if (fast != null)
            {
                fast.Name = fastConnectionParameters.ProfileName.Trim();
                fast.AccessPointName = fastConnectionParameters.APNName.Trim();
                fast.Login = fastConnectionParameters.Login;
                fast.Password = fastConnectionParameters.PassWord;
                fast.Domain = fastConnectionParameters.Domain;
                SaveQos(fast);
            }
            if (ras == null)
            {
                return;
            }
            ras.DnsAddress = dnsProxyParameters.UseDNSServer ? dnsProxyParameters.PrimaryDNS : "";
            ras.DnsAddressAlt = dnsProxyParameters.UseDNSServer ? dnsProxyParameters.SecondaryDNS : "";
            ras.ProxyHttp = dnsProxyParameters.UseHTTPProxy ? dnsProxyParameters.ProxyAddress.Trim() : "";
            ras.ProxyPortHttp = dnsProxyParameters.UseHTTPProxy ? proxyPort : 0;
            ras.IPHeaderCompression = extendedParameters.IPHeaderCompression;
            ras.SoftwareCompression = extendedParameters.SoftwareCompression;
            if (EnablePools && tabControl.TabPages.Contains(tabPage5))
            {
                parentForm.EditedConnectionProfile.Pools = poolSelectionControl.Pools;
            }
        }

        private void SaveQos(ConnectionProfileUmtsEdgeGprs fast)
        {
            QualityOfService requested = new QualityOfService();
            requested.Precedence = qosParameters.RequestedComboBoxPriority;
            requested.Delay = qosParameters.RequestedComboBoxLatency;
            requested.Reliability = qosParameters.RequestedComboBoxReliability;
            requested.Peak = qosParameters.RequestedComboBoxPeak;
            requested.Mean = qosParameters.RequestedComboBoxAverage;
            fast.RequestedQualityOfService = requested;
            QualityOfService minimum = new QualityOfService();
            minimum.Precedence = qosParameters.MinimumComboBoxPriority;
            minimum.Delay = qosParameters.MinimumComboBoxLatency;
            minimum.Reliability = qosParameters.MinimumComboBoxReliability;
            minimum.Peak = qosParameters.MinimumComboBoxPeak;
            minimum.Mean = qosParameters.MinimumComboBoxAverage;
            fast.MinimumQualityOfService = minimum;

            fast.RequestedQualityOfServiceR99 = new QualityOfServiceR99(
                r99QosParameters.RequestedComboBoxTrafficClass,
                ToNumber(r99QosParameters.RequestedTextBoxMaxUpload),
                ToNumber(r99QosParameters.RequestedTextBoxMaxDownload),
                ToNumber(r99QosParameters.RequestedTextBoxGuaranteedBitRateUpload),
                ToNumber(r99QosParameters.RequestedTextBoxGuaranteedBitRateDownload),
                r99QosParameters.RequestedComboBoxDeliveryOrder,
                ToNumber(r99QosParameters.RequestedTextBoxMaxSDUSize),
                r99QosParameters.RequestedSDUErrorRatio,
                r99QosParameters.RequestedResidualBER,
                r99QosParameters.RequestedComboBoxDeliveryofErr,
                ToNumber(r99QosParameters.RequestedTextBoxTransferDelay),
                r99QosParameters.RequestedComboBoxTrafficHandlingPriority);
            fast.MinimumQualityOfServiceR99 = new QualityOfServiceR99(
                r99QosParameters.MinimumComboBoxTrafficClass,
                ToNumber(r99QosParameters.MinimumTextBoxMaxUpload),
                ToNumber(r99QosParameters.MinimumTextBoxMaxDownload),
                ToNumber(r99QosParameters.MinimumTextBoxGuaranteedBitRateUpload),
                ToNumber(r99QosParameters.MinimumTextBoxGuaranteedBitRateDownload),
                r99QosParameters.MinimumComboBoxDeliveryOrder,
                ToNumber(r99QosParameters.MinimumTextBoxMaxSDUSize),
                r99QosParameters.MinimumSDUErrorRatio,
                r99QosParameters.MinimumResidualBER,
                r99QosParameters.MinimumComboBoxDeliveryofErr,
                ToNumber(r99QosParameters.MinimumTextBoxTransferDelay),
                r99QosParameters.MinimumComboBoxTrafficHandlingPriority);
        }

        /// <summary>
        /// The number typed in a box; 0 when the box holds no number.
        /// </summary>
        private static int ToNumber(string iText)
        {
            int value;
            return int.TryParse(iText, out value) ? value : 0;
        }

        private void SaveWirelessValues(ConnectionProfileWirelessLan wlan)
        {
            if (wlan == null)
            {
                return;
            }
            int port;
            wlan.Name = wirelessConnectionPage.ProfileName.Trim();
            wlan.Ssid = wirelessConnectionPage.SsidName.Trim();
            wlan.SecurityType = wirelessConnectionPage.SecurityType;
            wlan.DnsAddress = wirelessConnectionPage.UseDNSServer ? wirelessConnectionPage.PrimaryDNS : "";
            wlan.DnsAddressAlt = wirelessConnectionPage.UseDNSServer ? wirelessConnectionPage.SecondaryDNS : "";
            wlan.ProxyHttp = wirelessConnectionPage.UseHTTPProxy ? wirelessConnectionPage.ProxyAddress : "";
            wlan.ProxyPortHttp = wirelessConnectionPage.UseHTTPProxy && int.TryParse(wirelessConnectionPage.ProxyPort, out port) ? port : 0;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl = new ThemedTabControl();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.tabPage3 = new TabPage();
            this.tabPage4 = new TabPage();
            this.tabPage5 = new TabPage();
            this.tabPage6 = new TabPage();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Name = "bwm";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.TabIndex = 0;
            // 
            // tabPage1 .. tabPage6
            // 
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.UseVisualStyleBackColor = true;
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.UseVisualStyleBackColor = true;
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // SyncSettingsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "SyncSettingsPage";
            this.Size = new System.Drawing.Size(618, 384);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
