using App.Localization;
using App.Logging;
using App.Sims;
using JaldeVel;

namespace ConnectionParameters
{
    public partial class ContactsPage
    {
        /// <summary>
        /// Texts in the user's language and the update mode of the contacts in the preferences.
        /// </summary>
        private void LoadSettings()
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            this.UpdateMode = UpdateModePanel.ToConfirmationMode(UserPreferences.ContactSyncMode);
        }

        /// <summary>
        /// Apply keeps the update mode of the contacts in the preferences.
        /// </summary>
        private void ApplyContactSyncMode()
        {
            UserPreferences.ContactSyncMode = UpdateModePanel.ToSyncMode(this.UpdateMode);
        }
    }
}
