/*
 * A small modal dialog with a label and a progress bar for importing a list of files.
 * ShowImportDialog copies the caller's ImportedFile list into _tree, sets a localized title and
 * shows the form modally. Its Load handler then starts a background thread running ThreadExec. The
 * public setters let that work update the label, the bar and ImportationResultat. CloseWithResult
 * turns the stored result into the dialog's OK or Cancel. CLOSE restores the cursor and runs the
 * _delegateRefresh callback on the UI thread.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using JaldeVel;
using App.Logging;


namespace App.Gallery
{
	/// <summary>
	/// Description résumée de Importation.
	/// </summary>
	public partial class ImportForm2 : System.Windows.Forms.Form
	{
		public const int ResultSuccess = 1;
		public const int ResultFailed = 2;
		public const int ResultPending = 0;
		/// <summary>
		/// These share values 1 and 2 with ResultSuccess and ResultFailed, so a stored result
		/// cannot tell Completed from Success or Cancelled from Failed.
		/// </summary>
		public const int ResultCompleted = 1;
		public const int ResultCancelled = 2;
		public const int ResultSkipped = 3;
		public const int ResultDuplicate = 4;
		public const int ResultInvalid = 5;
		public const int ResultDenied = 6;
		public const int ResultTimedOut = 7;
		public const int ResultAborted = 8;
		private System.Windows.Forms.Label labeltext;
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Private copy of the entries passed to ShowImportDialog, so adding to or removing from
        /// the caller's list later does not change it.
        /// </summary>
        private System.Collections.ArrayList _tree = null;
		private int result = 0;
		private string filenametarget = null;

		private global::App.CallLists.PhoneBase keyPrincipal;

		private int i_ferme;
        private System.Collections.ArrayList _ImportedList;
        private Delegate _delegateRefresh = null;
		private ProgressBar progressBar;
		private global::M.PhoneDriver aMessageW;
		private string currentName;


		public ImportForm2()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
               
				}
              
			}

			base.Dispose( disposing );


		}


        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
		{
            this.labeltext = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // labeltext
            // 
            this.labeltext.Location = new System.Drawing.Point(12, 12);
            this.labeltext.Name = "labeltext";
            this.labeltext.Size = new System.Drawing.Size(300, 14);
            this.labeltext.TabIndex = 0;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(20, 50);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(292, 12);
            this.progressBar.TabIndex = 2;
            // 
            // ImportationForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(334, 86);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labeltext);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportationForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "_LB_IMPORTING___";
            this.Closed += new System.EventHandler(this.ImportationForm_Closed);
            this.Load += new System.EventHandler(this.ImportationForm_Load);
            this.ResumeLayout(false);

		}
        #endregion

		private void ImportationForm_Load(object sender, System.EventArgs e)
		{
			// The import runs off the UI thread so the dialog can still repaint, and as a
			// background thread it does not keep the process alive on exit.
			Thread thread = new Thread(new ThreadStart(ThreadExec));
			thread.IsBackground = true;
			thread.Name = "Import form";
			thread.Start();
			// The wait cursor stays until CLOSE sets it back to the default.
			Cursor = Cursors.WaitCursor;
		}

		private void ImportationForm_Closed(object sender, System.EventArgs e)
		{
			
		}


		public void ShowImportDialog(IWin32Window owner, ArrayList tree)
		{
			// An empty list never shows the dialog: the result becomes ResultTimedOut and CLOSE
			// runs the refresh callback. A null list throws here.
			if (tree.Count <= 0)
			{
				ImportationResultat = ResultTimedOut;

				CLOSE();
				return ;
			}

			_tree = new ArrayList();
			IEnumerator enumerator = tree.GetEnumerator();  

			while (enumerator.MoveNext())
			{
				// Any entry that is not a ProgressDialog.ImportedFile throws InvalidCastException
				// here, before the dialog opens.
				ProgressDialog.ImportedFile f = (ProgressDialog.ImportedFile) enumerator.Current;
				_tree.Add(f);
			}

			SetTitle(Localize("LB_IMPORT")); 

			// This blocks until the form closes, and the Load event it raises starts the worker
			// thread.
			ShowDialog(owner);

		}

		public void CloseWithResult()
		{
			// Any result other than ResultSuccess, including the initial ResultPending (0), closes
			// the form with Cancel.
			if (ImportationResultat != ResultSuccess)
				DialogResult = DialogResult.Cancel;
			else
				DialogResult = DialogResult.OK;
			Close();
		}


		public void ResetProgress()
		{
			// Value is zeroed first so it still lies within the 0..0 range set below.
			progressBar.Value = 0;
			progressBar.Minimum = 0;
			progressBar.Maximum = 0;
			progressBar.Step = 1;
		}

		public void SetProgressMaximum(int imax)
		{
			progressBar.Maximum = imax;
		}

		public void SetProgressValue(int progressValue )
		{
			// ProgressBar throws if the value is outside Minimum..Maximum, so SetProgressMaximum
			// must be called first.
			progressBar.Value = progressValue ;

		}

		public void SetTitle(string title)
		{
			Text = title;
		}


		public string Label
		{
			get { return labeltext.Text; }
			set { labeltext.Text = value; }
		}

		public int ImportationResultat
		{
			get { return result; }
			set {result = value;}
		}
        public System.Collections.ArrayList ImportedList
        {
            get { return _ImportedList; }
        }

		public string LastFileName 
		{
			get	
			{
				// The stored name is returned only for a result other than success: with result 2
				// it returns filenametarget, and with result 1 it returns null.
				if (result != ResultSuccess)
					return filenametarget; 
				else 
					return null;
			}
			set { filenametarget = value; }
		}

		/// <summary>
		/// Returns false without copying when the source is missing. Otherwise it overwrites any
		/// existing target and reports whether the target exists afterwards.
		/// </summary>
		private bool CopyVMimeFile(string fullFileName, string fileNameTarget)
		{
			bool bret=false;


			if (File.Exists(fullFileName))
			{
				File.Copy(fullFileName, fileNameTarget, true);
				bret = File.Exists(fileNameTarget);
				if (bret)
				{
					if ((File.GetAttributes(fileNameTarget) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						// Setting Normal clears ReadOnly together with every other attribute on
						// the copy.
						File.SetAttributes(fileNameTarget, FileAttributes.Normal);
					}
				}
			}

			return bret;

		}

		private void CLOSE()
		{
			Cursor = Cursors.Default;

			if (_delegateRefresh == null)
				return;
			// When already on the UI thread the callback is run directly, since waiting for a
			// BeginInvoke from that thread could block it.
			if (!InvokeRequired)
			{
				_delegateRefresh.DynamicInvoke();
				return;
			}
			IAsyncResult asyncres = BeginInvoke(_delegateRefresh);
			// The calling thread blocks until the UI thread has run the callback.
			asyncres.AsyncWaitHandle.WaitOne(); // wait for thread
			EndInvoke(asyncres); // end thread
		}

		public static string Localize(string iId)
		{
			return Localizer2.Localizer.Translate(iId); 

		}

        public struct ImportName
        {
            public string Name;
        }

        public struct ImportRecord
        {
            public string Path;
            public int Index;
        }
	}
}
