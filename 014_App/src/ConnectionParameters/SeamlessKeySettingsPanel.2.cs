using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
    public partial class SeamlessKeySettingsPanel
    {
        private void SetText()
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
        }
    }
}
