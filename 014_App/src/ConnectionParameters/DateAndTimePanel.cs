using App.Localization;
using App.Logging;
using App.Sims;

namespace ConnectionParameters
{
    public partial class DateAndTimePanel
    {
        /// <summary>
        /// Texts in the user's language and the synchronisation of the date and time kept in the
        /// preferences (DateCheck, a DateSyncMode).
        /// </summary>
        private void LoadDateTimeSettings()
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            switch ((DateSyncMode)UserPreferences.DateCheck)
            {
                case DateSyncMode.ChangeMobileDateTime:
                    this.radioButtonChangeMobileDateTime.Checked = true;
                    break;
                case DateSyncMode.ChangeComputerDateTime:
                    this.radioButtonChangeComputerDateTime.Checked = true;
                    break;
                case DateSyncMode.AskSynchronize:
                    this.radioButtonAskForSync.Checked = true;
                    break;
                default:
                    this.radioButtonSyncDateNever.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// The synchronisation checked.
        /// </summary>
        public DateSyncMode SyncMode
        {
            get
            {
                return this.radioButtonChangeMobileDateTime.Checked ? DateSyncMode.ChangeMobileDateTime :
                    this.radioButtonChangeComputerDateTime.Checked ? DateSyncMode.ChangeComputerDateTime :
                    this.radioButtonAskForSync.Checked ? DateSyncMode.AskSynchronize : DateSyncMode.NeverSynchronize;
            }
        }
    }
}
