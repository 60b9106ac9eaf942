/*
 * A wizard page that shows photo backup progress: on load it localizes its controls, clears the
 * wizard's NextState flag and queues RunDownload on the thread pool. UpdateProgress maps file and
 * position counts onto the progress bar, OnDownloadCompleted moves the wizard to
 * DownloadCompleted, and closing the parent form cancels the backup engine if one exists.
 */
using System;
using System.Windows.Forms;
using App.Logging;
using App.SmartSyncUi;

namespace App.Localization
{
    public partial class DownloadProgressPage : System.Windows.Forms.UserControl
    {
        WizardContext wizard;
		PhotoBackupEngine backupEngine;

        public DownloadProgressPage(WizardContext parent)
        {
			InitializeComponent();
            wizard = parent;

			InitializePage();			
        }

        public void ClearState()
        {

        }


		/// <summary>
		/// With iFileMax zero the bar shows iPos against iMax directly; otherwise each file gets
		/// 1000 bar units and the current file's fraction fills its slot.
		/// </summary>
		void UpdateProgress(string iFileName, int iFilePos, int iFileMax, int iPos, int iMax, int target, int unit)
		{
			if (iFileMax == 0)
			{
				this.progressBar.Maximum = iMax;
				this.progressBar.Value = iPos;
			} else
            {

                string textCurrect = string.Format(Localizer2.GetString("LB_PHOTOS_BACKUP_DOWNLOADING_0"), iFileName);
                if (labelCurrentPicture.Text != textCurrect)
                {
                    labelCurrentPicture.Text = textCurrect;
                }
                // Example: file 2 of 4 at iPos 50 of iMax 200 gives maximum 4000 and value 1000 +
                // 250 = 1250.
                int maximum = iFileMax * 1000;
				int value = (iFilePos-1) * 1000;
                if (iMax > 0)
                {
                    value += (iPos * 1000) / iMax;
                }

				this.progressBar.Maximum = maximum;
				this.progressBar.Value = value;
			}
		}


		void OnDownloadCompleted(object iParam)
		{
			this.wizard.PageWizard = WizardPageState.DownloadCompleted;
		}


		void OnParentFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// backupEngine may still be null here, so Cancel is called only when an engine exists.
			if (backupEngine != null) 
				backupEngine.Cancel();
		}


        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

			ControlLocalizer.Localize(global::App.Logging.Localizer2.Localizer, this, null);
            this.wizard.NextState = false;


            System.Threading.ThreadPool.QueueUserWorkItem(RunDownload);
        }


		public string CurrentFile { 
			set { this.labelCurrentPicture.Text = value; } 
			get { return this.labelCurrentPicture.Text; }
		}

		public int CurrentPosition { 
			set { this.progressBar.Value = value;} 
			get { return this.progressBar.Value; }
		}

		public int MaxFiles { 
			set { this.progressBar.Maximum = value;} 
			get { return this.progressBar.Maximum; }
		}


    }
}
