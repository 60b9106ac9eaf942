using System;
using System.Windows.Forms;
using App.Logging;

namespace App.Dialogs
{
    public partial class TcpIpOptimiserForm
    {
        /// <summary>
        /// The texts the designer leaves as placeholders (title, explanation) and the buttons that
        /// Enter and Esc press.
        /// </summary>
        private void InitializeControls()
        {
            this.Text = Localizer2.GetString("LB_TCPIP_OPTIMAL_SETTINGS2");
            this.labelTcpIp.Text = Localizer2.GetString("MG_TCPIP_OPTIMAL_SETTINGS");
            this.AcceptButton = this.f_OkBtn;
            this.CancelButton = this.f_CancelBtn;
        }
    }
}
