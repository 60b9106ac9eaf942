using System;

namespace App.Localization
{
    public partial class TargetFolderPage
    {
        /// <summary>
        /// Shows the wizard's target folder and sets Next for it.
        /// </summary>
        private void UpdateDisplay()
        {
            textBoxTarget.Text = m_Parent.TargetDir ?? "";
            OnTextChanged(textBoxTarget, EventArgs.Empty);
        }
    }
}
