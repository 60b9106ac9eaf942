namespace App.Dialogs
{
    using System;
    using App.Localization;
    using App.Logging;

    public partial class RequestPasswordForm
    {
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
