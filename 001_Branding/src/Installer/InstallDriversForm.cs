using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Installer
{
    /// <summary>
    /// Progress window of a driver installation: a text and a progress bar, driven by an updater
    /// that runs on a worker thread from the moment the window shows; the window closes when the
    /// updater returns.
    /// </summary>
    public class InstallDriversForm : Form
    {
        /// <summary>
        /// The work shown by the window; its result is kept in Result.
        /// </summary>
        public delegate object ProgressUpdater(object[] Params);

        private Label textLabel;

        private ProgressBar progressBar;

        private Button cancelButton;

        private ProgressUpdater updater;

        private object[] updaterParams;

        private object result;

        public InstallDriversForm(string iTitle, string iText, ProgressBarStyle iStyle, bool iCanCancel, ProgressUpdater iUpdater, object[] iParams)
        {
            updater = iUpdater;
            updaterParams = iParams;

            Text = iTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, iCanCancel ? 110 : 80);

            textLabel = new Label();
            textLabel.Location = new Point(12, 12);
            textLabel.Size = new Size(336, 26);
            textLabel.Text = iText;

            progressBar = new ProgressBar();
            progressBar.Location = new Point(12, 44);
            progressBar.Size = new Size(336, 20);
            progressBar.Style = iStyle;

            Controls.Add(textLabel);
            Controls.Add(progressBar);

            if (iCanCancel)
            {
                cancelButton = new Button();
                cancelButton.Text = "Cancel";
                cancelButton.Location = new Point(273, 76);
                cancelButton.DialogResult = DialogResult.Cancel;
                Controls.Add(cancelButton);
                CancelButton = cancelButton;
            }

            Shown += new EventHandler(OnShown);
        }

        /// <summary>
        /// What the updater returned.
        /// </summary>
        public object Result
        {
            get { return result; }
        }

        private void OnShown(object sender, EventArgs e)
        {
            if (updater == null)
            {
                return;
            }
            Thread lWorker = new Thread(delegate()
            {
                try
                {
                    result = updater(updaterParams);
                }
                finally
                {
                    if (IsHandleCreated && !IsDisposed)
                    {
                        BeginInvoke(new MethodInvoker(Close));
                    }
                }
            });
            lWorker.IsBackground = true;
            lWorker.Start();
        }

        /// <summary>
        /// Shows the window without an owner until the work ends.
        /// </summary>
        public void ShowModal()
        {
            ShowDialog();
        }

        /// <summary>
        /// Changes the text; callable from any thread.
        /// </summary>
        public void SetText(string iText)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(SetText), iText);
                return;
            }
            textLabel.Text = iText;
        }

        /// <summary>
        /// Sets the progress in percent (0-100); callable from any thread.
        /// </summary>
        public void SetProgress(int iPercent)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(SetProgress), iPercent);
                return;
            }
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, iPercent));
        }
    }
}
