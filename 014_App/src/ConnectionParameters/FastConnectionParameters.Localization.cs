using System;
using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
    public partial class FastConnectionParameters
    {
        private void InitializeLocalization()
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
        }

        /// <summary>
        /// A name being typed again clears the error shown on the fields.
        /// </summary>
        private void OnConnectionNameChanged(object sender, EventArgs e)
        {
            this.errConnectionName.Clear();
        }
    }
}
