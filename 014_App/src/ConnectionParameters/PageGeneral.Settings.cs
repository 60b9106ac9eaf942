using System;
using System.IO;
using System.Windows.Forms;
using App.Localization;
using App.Logging;
using App.Sims;
using RadioAction = App.Logging.GeneralSettings.RadioAction;

namespace ConnectionParameters
{
    public partial class GeneralPage
    {
        /// <summary>
        /// Name of the program's value under the user's Run key.
        /// </summary>
        private static string StartupName
        {
            get
            {
                return Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            }
        }

        /// <summary>
        /// Shows the settings of the preferences: the start with the session, the live content,
        /// and what opens when a phone connects (one choice per action, the saved one checked).
        /// </summary>
        private void LoadSettings()
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            checkBoxRunMelrarexAtStartup.Checked = StartupRegistry.IsRegistered(StartupName);
            cbShowLiveContent.Checked = !UserPreferences.HideLiveContentForm;
            checkBoxAlwaysAsk.Checked = UserPreferences.AskUserWhenPhoneDiscovered;

            int top = pictureBoxAction.Top;
            AddRadioButton(RadioAction.None, Localizer2.GetString("LB_DO_NOTHING"), labelLanguage.Left, ref top);
            AddRadioButton(RadioAction.PhoneExplorer, Localizer2.GetString("LB_PHONE_EXPLORER"), labelLanguage.Left, ref top);
            AddRadioButton(RadioAction.SmartSync, Localizer2.GetString("LB_SMARTSYNC"), labelLanguage.Left, ref top);
            AddRadioButton(RadioAction.Dialer, Localizer2.GetString("LB_DIALER"), labelLanguage.Left, ref top);
            _eActionOnConnection = (RadioAction)UserPreferences.ActionWhenPhoneDiscovered;
            RadioButton checkedButton = GetRB(_eActionOnConnection) ?? GetRB(RadioAction.None);
            checkedButton.Checked = true;
        }

        /// <summary>
        /// Keeps the settings of the page in the preferences and the user's Run key.
        /// </summary>
        public void SaveSettings()
        {
            StartupRegistry.Register(StartupName, Application.ExecutablePath, checkBoxRunMelrarexAtStartup.Checked);
            UserPreferences.HideLiveContentForm = !cbShowLiveContent.Checked;
            foreach (RadioButton button in _lstRB)
            {
                if (button.Checked)
                {
                    UserPreferences.ActionWhenPhoneDiscovered = (int)(RadioAction)button.Tag;
                }
            }
        }
    }
}
