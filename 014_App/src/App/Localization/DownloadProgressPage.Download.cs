using System;
using App.Logging;

namespace App.Localization
{
    public partial class DownloadProgressPage
    {
        /// <summary>
        /// Closing the wizard's window cancels the download.
        /// </summary>
        void InitializePage()
        {
            this.Load += delegate
            {
                if (this.ParentForm != null)
                {
                    this.ParentForm.FormClosed += this.OnParentFormClosed;
                }
            };
        }

        /// <summary>
        /// Runs on a pool thread: downloads the phone's pictures into the wizard's target folder,
        /// shows the progress and the end on the page's thread. A failed or cancelled download is
        /// logged and ends the page too, unless its window is closed.
        /// </summary>
        void RunDownload(object iUnused)
        {
            try
            {
                backupEngine = new PhotoBackupEngine(wizard.Phone, wizard.TargetDir);
                backupEngine.Run(delegate(string iFileName, int iFilePos, int iFileMax, int iPos, int iMax, int target, int unit)
                {
                    this.BeginInvoke(new PhotoBackupEngine.ProgressHandler(this.UpdateProgress), iFileName, iFilePos, iFileMax, iPos, iMax, target, unit);
                });
            }
            catch (Exception ex)
            {
                global::k.Logger.a("Picture download ended: " + ex.Message);
            }
            try
            {
                this.BeginInvoke(new System.Threading.WaitCallback(this.OnDownloadCompleted), new object[] { null });
            }
            catch (InvalidOperationException)
            {
                // The wizard's window was closed meanwhile (which cancelled the download).
            }
        }
    }
}
