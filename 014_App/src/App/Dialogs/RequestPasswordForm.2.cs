namespace App.Dialogs
{
    using System;
    using App.Localization;
    using App.Logging;

    public partial class RequestPasswordForm
    {
        /// <summary>
        /// The password typed.
        /// </summary>
        public string Password
        {
            get { return this.passwordTextBox.Text; }
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            if (Localizer2.Localizer != null)
            {
                ControlLocalizer.Localize(Localizer2.Localizer, this);
            }
            this.passwordTextBox.Focus();
        }
    }
}
