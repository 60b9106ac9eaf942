using System;
using System.Windows.Forms;
using App.CallLists;
using App.Logging;

namespace Calls
{
  public partial class ForwardingService
  {
    /// <summary>
    /// Receives the service's events (MonitoringEventArgs) on the windows' thread.
    /// </summary>
    public delegate void ProgressDelegate(object eventArgs);

    private ProgressDelegate progress;

    /// <summary>
    /// Reads the call forwardings of the phone again, from the unconditional one on; each answer
    /// (and each later event of the phone) goes to iProgress, which asks for the next.
    /// </summary>
    public void PerformUserAction(ProgressDelegate iProgress)
    {
      if (this.progress == null)
      {
        this.DialCenterEvent += new DialCenterEventHandler(this.OnServiceEvent);
      }
      this.progress = iProgress;
      this.GetCallForwarding(q.ForwardingReason.CallForwardingUnconditional, G.ForwardingClass.Voice);
    }

    private void OnServiceEvent(object sender, MonitoringEventArgs e)
    {
      ProgressDelegate handler = this.progress;
      if (handler == null)
      {
        return;
      }
      System.ComponentModel.ISynchronizeInvoke windows = Localizer2.AsyncEventList;
      if (windows != null && windows.InvokeRequired)
      {
        windows.BeginInvoke(handler, new object[] { e });
      }
      else
      {
        handler(e);
      }
    }

    /// <summary>
    /// The wait cursor shows while the service works for the user.
    /// </summary>
    public static void SetWaitCursor(ref ForwardingService iService)
    {
      if (iService != null)
      {
        Cursor.Current = Cursors.WaitCursor;
      }
    }
  }
}
