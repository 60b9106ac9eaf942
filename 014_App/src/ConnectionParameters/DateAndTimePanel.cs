using App.CallHistory;
using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
    public partial class DateAndTimePanel
    {
        /// <summary>
        /// Texts in the user's language; the computer's clock is set from the phone when the
        /// product says so, else the user is asked.
        /// </summary>
        private void LoadDateTimeSettings()
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            if (ProductSettings.ChangeComputerDateTime)
            {
                this.radioButtonChangeComputerDateTime.Checked = true;
            }
            else
            {
                this.radioButtonAskForSync.Checked = true;
            }
        }
    }
}
