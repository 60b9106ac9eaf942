using System;
using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
    public partial class DebugSettingsPanel
    {
        private bool initialATLogViewer;

        /// <summary>
        /// Texts in the user's language; the protocol and the AT log viewer shown are the starting
        /// states that a change is told against.
        /// </summary>
        private void DebugSettingsPanel_Load(object sender, EventArgs e)
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            if (this.cbxSync.SelectedIndex < 0 && this.cbxSync.Items.Count > 0)
            {
                this.cbxSync.SelectedIndex = (int)SyncProtocol.SyncAT;
            }
            this.m_protocol = (SyncProtocol)Math.Max(0, this.cbxSync.SelectedIndex);
            this.syncProtocolChanged = false;
            this.initialATLogViewer = this.cbSetATLogViewer.Checked;
            this.setATLogViewerChanged = false;
        }

        private void cbSetATLogViewer_CheckedChanged(object sender, EventArgs e)
        {
            this.setATLogViewerChanged = this.cbSetATLogViewer.Checked != this.initialATLogViewer;
        }
    }
}
