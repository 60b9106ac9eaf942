using System.Drawing;
using System.Windows.Forms;
using App.CallLists;

namespace ConnectionParameters
{
    /// <summary>
    /// The settings page of the call forwardings: the settings' forwarding panel of the phone.
    /// While the panel talks to the phone the settings cannot be closed.
    /// </summary>
    public class ucCallForwardingSetting : UserControl
    {
        private SettingsForm settings;
        private Panel panelForwarding;
        private CallForwardingPanel callForwardingPanel;

        public ucCallForwardingSetting(SettingsForm iSettings, CallForwardingPanel iPanel, PhoneBase iPhone)
        {
            this.settings = iSettings;
            this.callForwardingPanel = iPanel;
            InitializeComponent();
            this.callForwardingPanel.CurrentDevice = iPhone;
        }

        /// <summary>
        /// True once the panel is done with the phone: the settings can be closed again.
        /// </summary>
        public void ActionState(bool iEnabled)
        {
            if (this.settings != null)
            {
                this.settings.SetNavigationEnabled(iEnabled);
            }
        }

        private void InitializeComponent()
        {
            this.panelForwarding = new Panel();
            this.panelForwarding.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelForwarding
            // 
            this.panelForwarding.Controls.Add(this.callForwardingPanel);
            this.panelForwarding.Dock = DockStyle.Fill;
            this.panelForwarding.Name = "panelForwarding";
            this.panelForwarding.TabIndex = 0;
            // 
            // ucCallForwardingSetting
            // 
            this.Controls.Add(this.panelForwarding);
            this.Name = "ucCallForwardingSetting";
            this.Size = new Size(440, 300);
            this.panelForwarding.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
