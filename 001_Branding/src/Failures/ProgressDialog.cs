using System;
using System.Drawing;
using System.Windows.Forms;

namespace Failures
{
    /// <summary>
    /// A small "please wait" window over a form, shown only when the wait lasts longer than a
    /// delay. One at a time: ShowDelayed(owner, ...) opens it, CloseCurrent closes it.
    /// </summary>
    public class ProgressDialog : Form
    {
        private static ProgressDialog current;

        private Timer delayTimer;

        private Form owner;

        protected ProgressDialog(Form iOwner, string iTitle, string iMessage, int iDelay)
        {
            owner = iOwner;
            Text = iTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 60);
            Label lLabel = new Label();
            lLabel.Dock = DockStyle.Fill;
            lLabel.TextAlign = ContentAlignment.MiddleCenter;
            lLabel.Text = iMessage;
            Controls.Add(lLabel);
            delayTimer = new Timer();
            delayTimer.Interval = Math.Max(1, iDelay);
            delayTimer.Tick += new EventHandler(OnDelayElapsed);
            delayTimer.Start();
        }

        private void OnDelayElapsed(object sender, EventArgs e)
        {
            delayTimer.Stop();
            if (owner != null && owner.IsHandleCreated && owner.Visible)
            {
                Show(owner);
            }
            else
            {
                Show();
            }
        }

        /// <summary>
        /// Opens the wait window over iOwner once iDelay ms have passed, unless CloseCurrent closes it
        /// first. The caller's thread must pump messages meanwhile.
        /// </summary>
        public static void ShowDelayed(Form iOwner, string iTitle, string iMessage, int iDelay)
        {
            CloseCurrent();
            current = new ProgressDialog(iOwner, iTitle, iMessage, iDelay);
        }

        /// <summary>
        /// Closes the wait window, shown or not.
        /// </summary>
        public static void CloseCurrent()
        {
            if (current != null)
            {
                current.delayTimer.Stop();
                current.delayTimer.Dispose();
                current.Close();
                current.Dispose();
                current = null;
            }
        }
    }
}
