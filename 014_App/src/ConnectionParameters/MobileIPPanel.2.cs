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
        /// Texts in the user's language; the values given before the panel shows are not changes.
        /// </summary>
        private void MobileIPParameters_Load(object sender, EventArgs e)
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this, this.toolTip);
            this.changed = false;
        }
    }
}
