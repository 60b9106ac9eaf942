using System;
using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
    public partial class MobileIPPanel
    {
        public MobileIPPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The home agents, each "address/mask bits" as the add button lists them.
        /// </summary>
        public string[] HomeAgents
        {
            get
            {
                string[] agents = new string[this.lbHomeAgents.Items.Count];
                this.lbHomeAgents.Items.CopyTo(agents, 0);
                return agents;
            }
            set
            {
                this.lbHomeAgents.Items.Clear();
                this.lbHomeAgents.Items.AddRange(value ?? new string[0]);
            }
        }

        /// <summary>
        /// Texts in the user's language; the values given before the panel shows are not changes.
        /// </summary>
        private void MobileIPParameters_Load(object sender, EventArgs e)
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this, this.toolTip);
            this.changed = false;
        }
    }
}
