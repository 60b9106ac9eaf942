using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
    public partial class ConnectionSelector
    {
        /// <summary>
        /// The texts of the page in the user's language: the choices, and the explanation and
        /// title that the designer leaves as placeholders.
        /// </summary>
        private void InitializeTexts()
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            this.labelAddConnection.Text = Localizer2.GetString("LB_INFOS_ADD_CONNECTION");
            this.easyLine1.Caption = Localizer2.GetString("LB_ADD_CONNECTION");
        }
    }
}
