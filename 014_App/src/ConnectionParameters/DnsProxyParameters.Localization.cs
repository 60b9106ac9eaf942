using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
    public partial class DnsProxyParameters
    {
        /// <summary>
        /// Texts in the user's language.
        /// </summary>
        private void InitializeLocalization()
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
        }
    }
}
