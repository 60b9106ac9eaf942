using System;
using App.Localization;
using App.Logging;
using App.Sims;
using Quasato.Connection;

namespace ConnectionParameters
{
  public partial class TcpIpOptimisePanel
  {
    /// <summary>
    /// Texts in the user's language, the choice saved in the preferences (ask whether to optimise
    /// the TCP/IP settings, or do nothing), and the state of the backup and system settings. The
    /// backup is kept in the program's data folder.
    /// </summary>
    private void LoadOptions()
    {
      ControlLocalizer.Localize(Localizer2.Localizer, this);
      this.backupName = i.AppPaths.b();
      this.radioButtonAsk.Checked = UserPreferences.AskTcpIpOptimiseCheck;
      this.radioButtonNone.Checked = !UserPreferences.AskTcpIpOptimiseCheck;
      this.radioButtonAsk.CheckedChanged += new EventHandler(this.OnActionChanged);
      this.UpdateInfo();
    }

    private void OnActionChanged(object sender, EventArgs e)
    {
      UserPreferences.AskTcpIpOptimiseCheck = this.radioButtonAsk.Checked;
    }

    /// <summary>
    /// Writes back into the registry either the system's own settings or the last backup, then
    /// shows the new state. Without the rights to write, the user is told so.
    /// </summary>
    private void RestoreSystemSpecifiedTCPIPSettings(RestoreAction action)
    {
      bool needAdmin;
      bool result;
      if (action == RestoreAction.restoreOS)
      {
        result = TcpIpOptimiser.CheckSystemOptimised(out needAdmin);
      }
      else
      {
        needAdmin = false;
        result = this.backupSettings != null && TcpIpOptimiser.OptimiseTCPIP(this.backupSettings, out needAdmin);
      }
      if (!result)
      {
        new AppError(Localizer2.Translate(needAdmin ? "ER_ADMIN_RIGHTS_REQUIRED" : "ER_TCPIP_RESTORE_FAILED")).Show();
      }
      this.UpdateInfo();
    }
  }
}
