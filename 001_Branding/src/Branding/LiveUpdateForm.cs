/*
 * Shows a dialog that checks for an application update and, on request, downloads and activates it
 * while reporting progress. On load, two checks run one after the other on worker threads while
 * the UI thread keeps pumping messages. The second check, for pending updates, runs only if the
 * first finds nothing. If an update is found, the dialog shows its size and file count. Otherwise
 * it reports the outcome and closes itself. The Start button launches the download and a 500 ms
 * timer that copies the LiveUpdateComponent's status and counters into the labels. After the
 * dialog closes, the caller reads ExitApplication and UpdateCompleted.
 */
using System;
using System.Net;
using System.IO;
using System.Drawing;
using System.Security.Cryptography;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Security.AccessControl;
using Microsoft.Win32;
using App.CallHistory;
using App.Contacts.Simulator;
using App.Obex2;

namespace Branding
{
	public class LiveUpdateForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shared with the caller, which reads WaitingForRestart on it after the dialog closes, so
		/// every status shown here comes from this one instance.
		/// </summary>
		private LiveUpdateComponent _liveUpdate;
		/// <summary>
		/// Byte count seen at the previous timer tick; the remaining-time estimate is recomputed
		/// only when the current count differs from it.
		/// </summary>
		private long _lastBytesTransferred;
		/// <summary>
		/// Set only when the user accepts the restart prompt; RunLiveUpdate turns it into its
		/// exitApp result.
		/// </summary>
		private bool _exitApplication;
		private bool _updateCompleted;
		/// <summary>
		/// Set when Start is pressed; it is the base for the transfer rate in UpdateTimer_Tick.
		/// </summary>
		private DateTime _downloadStart;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pictureIcon;
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.GroupBox _infoGroup;
		private System.Windows.Forms.Label _filesLabel;
		private System.Windows.Forms.Label _sizeLabel;
		private System.Windows.Forms.Label _updateFiles;
		private System.Windows.Forms.Label _updateSize;
		private System.Windows.Forms.GroupBox _transferGroup;
		private System.Windows.Forms.Label _statusLabel;
		private System.Windows.Forms.Label _updateStatus;
		private System.Windows.Forms.Label _updateTime;
		private System.Windows.Forms.Label _timeLabel;
		private System.Windows.Forms.ProgressBar _updateProgress;
		private System.Windows.Forms.Button _startButton;
		private System.Windows.Forms.Button _closeButton;
		private System.Windows.Forms.Timer _updateTimer;
		
		/// <summary>
		/// The updater is reinitialized before any check runs. LocalizeForm must come after
		/// InitializeComponent because it works on the controls that call creates.
		/// </summary>
		public LiveUpdateForm(LiveUpdateComponent liveUpdate)
		{
			this._liveUpdate = liveUpdate;
			_liveUpdate.ReinitializeUpdater();

			InitializeComponent();

			SmartConnect.FormLocalizer.LocalizeForm(AdminTool.AdminHelper.Localizer, this);
		}
		
		/// <summary>
		/// Result holder for one check thread; each thread gets its own instance, which the UI
		/// thread reads only after that thread ends. A fresh instance holds NotFound, the enum's
		/// zero value, so a check that never ran reads as NotFound.
		/// </summary>
		private class CheckState
		{
			public enum CheckOutcome
			{
				NotFound,
				Found,
				InternetBroken,
			}
			
			private LiveUpdateForm.CheckState.CheckOutcome _result;
			
			public LiveUpdateForm.CheckState.CheckOutcome Result
			{
				get
				{
					return _result;
				}
				set
				{
					_result = value;
				}
			}
		}

		/// <summary>
		/// Maps the updater's boolean to Found or NotFound; a WebException becomes InternetBroken.
		/// Any other exception is not caught here.
		/// </summary>
		private void CheckUpdate(Object res)
		{
			try
			{
				((CheckState)res).Result = _liveUpdate.CheckForUpdate() ? CheckState.CheckOutcome.Found : CheckState.CheckOutcome.NotFound;
			}
			catch (System.Net.WebException)
			{
				((CheckState)res).Result = CheckState.CheckOutcome.InternetBroken;
			}
		}

		/// <summary>
		/// Same mapping as CheckUpdate, but asks the updater about pending updates; Load starts it
		/// only when CheckUpdate found nothing.
		/// </summary>
		private void CheckUpdateAlternate(Object res)
		{
			try
			{
				((CheckState)res).Result = _liveUpdate.CheckPendingUpdates() ? CheckState.CheckOutcome.Found : CheckState.CheckOutcome.NotFound;
			}
			catch (System.Net.WebException)
			{
				((CheckState)res).Result = CheckState.CheckOutcome.InternetBroken;
			}
		}

		private void LiveUpdateForm_Load(Object sender, EventArgs e)
		{
			AdminTool.AdminHelper.CurSkin.ApplyTheme(this, PlatformInfo.IsThemeActive);

			pictureIcon.BackgroundImage = AppIcons.GetApplicationIcon().ToBitmap();

			this.Icon = AppIcons.GetApplicationIcon();
			this.Text = AdminTool.AdminHelper.Localizer.Translate("LB_APP");
			// Every outcome branch below closes this progress dialog with CloseCurrent.
			Failures.ProgressDialog.ShowDelayed(this, AdminTool.AdminHelper.Localizer.Translate("LB_APP"), AdminTool.AdminHelper.Localizer.Translate("MG_UPDATE_WAITING"), 1500);

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			CheckState r = new CheckState();
			CheckState res = new CheckState();
			Thread checkThread = new Thread(this.CheckUpdate);
			Thread cuid = new Thread(this.CheckUpdateAlternate);

			// Polls every 10 ms and calls DoEvents between polls, so the form stays responsive
			// while the blocking check runs on its own thread.
			checkThread.Start(r);
			while (checkThread.IsAlive)
			{
				System.Windows.Forms.Application.DoEvents();
				Thread.Sleep(10);
			}

			if (r.Result == CheckState.CheckOutcome.NotFound)
			{
				cuid.Start(res);
				while (cuid.IsAlive)
				{
					System.Windows.Forms.Application.DoEvents();
					Thread.Sleep(10);
				}
			}

			// Every combination of the two results reaches one branch. For example, if the first
			// check is InternetBroken, the second never runs and keeps its default NotFound, so
			// neither of the first two conditions holds and the failure branch is chosen.
			if (r.Result == CheckState.CheckOutcome.Found || res.Result == CheckState.CheckOutcome.Found)
			{
				Failures.ProgressDialog.CloseCurrent();
				
				int files = _liveUpdate.FilesTotal;
				long size = _liveUpdate.BytesTotal;
				
				string messsage = "";
				if (_liveUpdate.Type == MessageState.Pending)
				{
					messsage = AdminTool.AdminHelper.Localizer.Translate("MG_UPDATE_PENDING");
					
					_startButton.Text = AdminTool.AdminHelper.Localizer.Translate("BT_UPDATE_RESUME");
					this.ShowUpdateSize(size);
					ShowUpdateFiles(files);
					// Fills the status, time and progress fields once from the resumed state
					// without starting the timer.
					this.UpdateTimer_Tick(null, null);
				}
				else
				{
					messsage = AdminTool.AdminHelper.Localizer.Translate("MG_UPDATE_FOUND");
					this.ShowUpdateSize(size);
					ShowUpdateFiles(files);
				}
				titleLabel.Text = messsage;
				
				if (_liveUpdate.WaitingForRestart)
				{
					// Runs after the title is set and overrides the Start and Close button texts
					// with the restart choices.
					ShowRestartPrompt();
				}
			}
			else if (r.Result == CheckState.CheckOutcome.NotFound && res.Result == CheckState.CheckOutcome.NotFound)
			{
				Failures.ProgressDialog.CloseCurrent();
				
				string message = "";
				message += AdminTool.AdminHelper.Localizer.Translate("MG_UPDATE_NOTFOUND");
				Animation.CustomMessageBox.ShowMessage(this, AppIcons.GetInformationIcon(), AdminTool.AdminHelper.Localizer.Translate("LB_APP"), message, new string[] { AdminTool.AdminHelper.Localizer.Translate("LB_OK") }, true);
				// The layout lines after this branch still run after Close is called.
				Close();
			}
			else if (r.Result == CheckState.CheckOutcome.InternetBroken || res.Result == CheckState.CheckOutcome.InternetBroken)
			{
				Failures.ProgressDialog.CloseCurrent();
				
				string message = "";
				message += AdminTool.AdminHelper.Localizer.Translate("MG_UPDATE_CHECK_FAILED");
				Animation.CustomMessageBox.ShowMessage(this, AppIcons.GetErrorIcon(), AdminTool.AdminHelper.Localizer.Translate("LB_APP"), message, new string[] { AdminTool.AdminHelper.Localizer.Translate("LB_OK") }, true);
				Close();
			}
				
			// Each value label is moved to the right edge of its caption. The captions are
			// AutoSize and were already localized in the constructor, so their widths are known by
			// now.
			_updateSize.Left = _sizeLabel.Right;
			_updateFiles.Left = _filesLabel.Right;
			
			this._updateStatus.Left = this._statusLabel.Right;
			_updateTime.Left = _timeLabel.Right;
			
			Failures.ControlLayout.FitAndAlignRight(new System.Windows.Forms.Control[] { _startButton, _closeButton });
		}
		
		/// <summary>
		/// On Windows Vista or later, the *_MANUAL text keys are used; RunLiveUpdate also gives the
		/// updater no application to restart on those systems. Both buttons are re-enabled so the
		/// user can choose now or later.
		/// </summary>
		private void ShowRestartPrompt()
		{
			if (_liveUpdate.WaitingForRestart)
			{
				string title = PlatformInfo.IsWinVistaOrAbove ? AdminTool.AdminHelper.Localizer.Translate("LB_UPDATE_ACTIVATION_INITIALIZATIONABORTED_MANUAL") : AdminTool.AdminHelper.Localizer.Translate("LB_UPDATE_ACTIVATION_INITIALIZATIONABORTED");
				
				_updateStatus.Text = title;
				_startButton.Enabled = true;
				_closeButton.Enabled = true;
				
				_startButton.Text = PlatformInfo.IsWinVistaOrAbove ? AdminTool.AdminHelper.Localizer.Translate("BT_UPDATE_RESTART_NOW_MANUAL") : AdminTool.AdminHelper.Localizer.Translate("BT_UPDATE_RESTART_NOW");
				_closeButton.Text = PlatformInfo.IsWinVistaOrAbove ? AdminTool.AdminHelper.Localizer.Translate("BT_UPDATE_RESTART_LATER_MANUAL") : AdminTool.AdminHelper.Localizer.Translate("BT_UPDATE_RESTART_LATER");
				
				_startButton.Focus();
			}
		}
		
		/// <summary>
		/// Only positive sizes replace the label text, so an unknown size leaves the "-"
		/// placeholder; ShowUpdateFiles applies the same rule to file counts.
		/// </summary>
		private void ShowUpdateSize(long size)
		{
			if (size > 0)
			{
				_updateSize.Text = AdminTool.SizeFormatter.FormatSize(size, AdminTool.AdminHelper.Localizer.Translate("LB_STATS_BYTES"), AdminTool.AdminHelper.Localizer.Translate("LB_STATS_KILOBYTES"), AdminTool.AdminHelper.Localizer.Translate("LB_STATS_MEGABYTES"));
			}
		}

		private void ShowUpdateFiles(int files)
		{
			if (files > 0)
			{
				_updateFiles.Text = files.ToString();
			}
		}

		private void StartButton_Click(Object sender, EventArgs e)
		{
			// During the restart prompt, Start means "restart now": the dialog closes and the
			// caller sees ExitApplication set to true.
			if (_liveUpdate.WaitingForRestart)
			{
				_exitApplication = true;
				Close();
				return;
			}
			
			_downloadStart = DateTime.Now;
			_updateTimer.Start();
			// Start stays disabled for the rest of the download; only ShowRestartPrompt enables it
			// again.
			_startButton.Enabled = false;
			
			_liveUpdate.StartUpdateThread();
		}

		private void UpdateTimer_Tick(Object sender, EventArgs e)
		{
			// message holds a localization key until it is translated near the end of this method;
			// "-" is shown when no case matches.
			string message = "-";
			string time = "-";
			
			App.Telephony.StyleEntry color = AdminTool.AdminHelper.CurSkin.GetStyle("label");
			Color textColor = (color != null ? color.Color : System.Drawing.SystemColors.ControlText);
			
			// Close stays disabled while the status is None or Initializing.
			_closeButton.Enabled = !(_liveUpdate.Status == UpdateStatus.Initializing || _liveUpdate.Status == UpdateStatus.None);
			
			switch (_liveUpdate.Status)
			{
				case UpdateStatus.Initializing:
					message = "LB_UPDATE_DOWNLOAD_INITIALIZING";
					break;
				case UpdateStatus.Suspended:
					message = "LB_UPDATE_DOWNLOAD_SUSPENDED";
					break;
				case UpdateStatus.Downloading:
					message = "LB_UPDATE_DOWNLOAD_PROGRESS";

					// The estimate uses bytes per millisecond since Start and divides the
					// remaining bytes by that rate. Example: 2,000,000 of 10,000,000 bytes after
					// 4,000 ms gives a rate of 500 and 8,000,000 / 500 = 16,000, which goes to
					// FormatDuration. While nothing new has arrived (for example, 0 and 0 on the
					// first ticks), the old text is kept and no zero rate is divided by.
					if (_lastBytesTransferred != _liveUpdate.BytesTransferred)
					{
						TimeSpan elapsed = DateTime.Now - _downloadStart;
						float bps = _liveUpdate.BytesTransferred / (float)elapsed.TotalMilliseconds;
						int deltaSeconds = (int)((_liveUpdate.BytesTotal - _liveUpdate.BytesTransferred) / bps);

						time = AdminTool.SizeFormatter.FormatDuration(deltaSeconds);
					}
					else
					{
						time = _updateTime.Text;
					}
					break;
				case UpdateStatus.Downloaded:
					message = "LB_UPDATE_DOWNLOAD_COMPLETED";
					break;
				case UpdateStatus.DownloadError:
					textColor = System.Drawing.Color.Red;
					message = "LB_UPDATE_DOWNLOAD_ERROR";
					break;
				case UpdateStatus.ActivationInitializing:
					message = "LB_UPDATE_ACTIVATION_INITIALIZING";
					break;
				case UpdateStatus.Activating:
					message = "LB_UPDATE_ACTIVATION_STARTED";
					break;
				case UpdateStatus.ActivationError:
					textColor = System.Drawing.Color.Red;
					message = "LB_UPDATE_ACTIVATION_ERROR";
					break;
				case UpdateStatus.Activated:
					message = "LB_UPDATE_ACTIVATION_COMPLETED";
					_closeButton.Text = AdminTool.AdminHelper.Localizer.Translate("BT_UPDATE_CLOSE");
					_updateCompleted = true;
					break;
				case UpdateStatus.ActivationInitializationAborted:
					message = PlatformInfo.IsWinVistaOrAbove ? AdminTool.AdminHelper.Localizer.Translate("LB_UPDATE_ACTIVATION_INITIALIZATIONABORTED_MANUAL") : AdminTool.AdminHelper.Localizer.Translate("LB_UPDATE_ACTIVATION_INITIALIZATIONABORTED");
					
					ShowRestartPrompt();
					
					// Writes an install marker file beside the executable only if one is not
					// already there. Write errors are ignored.
					if (!File.Exists(System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\install"))
					{
						try
						{
							using (TextWriter tw = new StreamWriter(System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\install"))
							{
								tw.WriteLine("[General]");
								tw.WriteLine("Restart=1");
								tw.WriteLine("LiveUpdate=1");
							}
						}
						catch (Exception)
						{
						}
					}

					// A marker file is created only when UpdateSeamlessKeyPartition is positive.
					// The current user gets full control over it. Failures are ignored.
					if (ProductSettings.UpdateSeamlessKeyPartition > 0 && !File.Exists(System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\UpdateSKContent"))
					{
						try
						{
							string systemPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\UpdateSKContent";
							File.Create(systemPath).Dispose();

							System.IO.FileInfo fileInfo = new System.IO.FileInfo(systemPath);
							FileSecurity fs = fileInfo.GetAccessControl();
							fs.AddAccessRule(new FileSystemAccessRule(Environment.UserDomainName + "\\" + Environment.UserName, FileSystemRights.FullControl, AccessControlType.Allow));
							fileInfo.SetAccessControl(fs);
						}
						catch (Exception)
						{
						}
					}

					// This tick is the last for this status, so the marker files and the restart
					// prompt are handled once.
					_updateTimer.Stop();
					break;
			}
			_updateTime.Text = time;
			
			string bytesTotal = AdminTool.SizeFormatter.FormatSize(_liveUpdate.BytesTotal, AdminTool.AdminHelper.Localizer.Translate("LB_STATS_BYTES"), AdminTool.AdminHelper.Localizer.Translate("LB_STATS_KILOBYTES"), AdminTool.AdminHelper.Localizer.Translate("LB_STATS_MEGABYTES"));
			string bytesTransferred = AdminTool.SizeFormatter.FormatSize(_liveUpdate.BytesTransferred, AdminTool.AdminHelper.Localizer.Translate("LB_STATS_BYTES"), AdminTool.AdminHelper.Localizer.Translate("LB_STATS_KILOBYTES"), AdminTool.AdminHelper.Localizer.Translate("LB_STATS_MEGABYTES"));
			
			message = AdminTool.AdminHelper.Localizer.Translate(message);
			// The translated text may hold {bytesTotal}, {bytesTransferred}, {filesTotal} and
			// {filesTransferred} placeholders, which are filled from the current counters.
			message = message.Replace("{bytesTotal}", bytesTotal);
			message = message.Replace("{bytesTransferred}", bytesTransferred);
			message = message.Replace("{filesTotal}", _liveUpdate.FilesTotal.ToString());
			message = message.Replace("{filesTransferred}", _liveUpdate.FilesTransferred.ToString());

			this.ShowUpdateFiles(_liveUpdate.FilesTotal);
			this.ShowUpdateSize(_liveUpdate.BytesTotal);
			
			_updateStatus.ForeColor = textColor;
			_updateStatus.Text = message;
			_statusLabel.ForeColor = textColor;

			// Guards against division by zero. Example: 2,500,000 of 10,000,000 bytes gives 0.25 *
			// 100 = 25.
			if (_liveUpdate.BytesTotal > 0)
			{
				_updateProgress.Value = (int)(((float)_liveUpdate.BytesTransferred / (float)_liveUpdate.BytesTotal) * 100.0f);
			}
			
			// Stored for the next tick's comparison in the Downloading case.
			_lastBytesTransferred = _liveUpdate.BytesTransferred;
		}
		
		private void CloseButton_Click(Object sender, EventArgs e)
		{
			Close();
		}
		
		/// <summary>
		/// Closing the dialog suspends downloads so they can be resumed later as a pending update.
		/// When a restart is awaited, nothing is suspended.
		/// </summary>
		private void LiveUpdateForm_FormClosed(Object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			if (!_liveUpdate.WaitingForRestart)
			{
				_liveUpdate.SuspendAllDownloads();
			}
		}

		public bool ExitApplication
		{
			get
			{
				return _exitApplication;
			}
		}

		public bool UpdateCompleted
		{
			get
			{
				return _updateCompleted;
			}
		}
		
    	protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			
			base.Dispose(disposing);
		}
	
		/// <summary>
		/// The Close button is also the form's CancelButton, so Escape closes the dialog. The
		/// timer's 500 ms interval sets how often the status is refreshed.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pictureIcon = new System.Windows.Forms.PictureBox();
			this.titleLabel = new System.Windows.Forms.Label();
			this._infoGroup = new System.Windows.Forms.GroupBox();
			this._updateFiles = new System.Windows.Forms.Label();
			this._updateSize = new System.Windows.Forms.Label();
			this._filesLabel = new System.Windows.Forms.Label();
			this._sizeLabel = new System.Windows.Forms.Label();
			this._transferGroup = new System.Windows.Forms.GroupBox();
			this._updateProgress = new System.Windows.Forms.ProgressBar();
			this._updateTime = new System.Windows.Forms.Label();
			this._timeLabel = new System.Windows.Forms.Label();
			this._updateStatus = new System.Windows.Forms.Label();
			this._statusLabel = new System.Windows.Forms.Label();
			this._startButton = new System.Windows.Forms.Button();
			this._closeButton = new System.Windows.Forms.Button();
			this._updateTimer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureIcon)).BeginInit();
			this._infoGroup.SuspendLayout();
			this._transferGroup.SuspendLayout();
			this.SuspendLayout();
			
			// 
			// pictureIcon
			// 
			this.pictureIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pictureIcon.Location = new System.Drawing.Point(12, 12);
			this.pictureIcon.Name = "pictureIcon";
			this.pictureIcon.Size = new System.Drawing.Size(34, 32);
			this.pictureIcon.TabIndex = 17;
			this.pictureIcon.TabStop = false;
			this.pictureIcon.WaitOnLoad = true;

			// 
			// titleLabel
			// 
			this.titleLabel.Location = new System.Drawing.Point(52, 12);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new System.Drawing.Size(375, 32);
			this.titleLabel.TabIndex = 18;
			this.titleLabel.Text = "_MG_UPDATE_FOUND";
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			
			// 
			// _infoGroup
			// 
			this._infoGroup.Controls.Add(this._updateFiles);
			this._infoGroup.Controls.Add(this._updateSize);
			this._infoGroup.Controls.Add(this._filesLabel);
			this._infoGroup.Controls.Add(this._sizeLabel);
			this._infoGroup.Location = new System.Drawing.Point(12, 59);
			this._infoGroup.Name = "_infoGroup";
			this._infoGroup.Size = new System.Drawing.Size(455, 66);
			this._infoGroup.TabIndex = 20;
			this._infoGroup.TabStop = false;
			this._infoGroup.Text = "_LB_UPDATE_INFO";
			
			// _updateFiles
			// 
			this._updateFiles.AutoSize = true;
			this._updateFiles.Location = new System.Drawing.Point(343, 27);
			this._updateFiles.Name = "_updateFiles";
			this._updateFiles.Size = new System.Drawing.Size(10, 13);
			this._updateFiles.TabIndex = 3;
			this._updateFiles.Text = "-";
			
			// _updateSize
			// 
			this._updateSize.AutoSize = true;
			this._updateSize.Location = new System.Drawing.Point(122, 27);
			this._updateSize.Name = "_updateSize";
			this._updateSize.Size = new System.Drawing.Size(10, 13);
			this._updateSize.TabIndex = 2;
			this._updateSize.Text = "-";
			
			// _filesLabel
			// 
			this._filesLabel.AutoSize = true;
			this._filesLabel.Location = new System.Drawing.Point(223, 27);
			this._filesLabel.Name = "_filesLabel";
			this._filesLabel.Size = new System.Drawing.Size(111, 13);
			this._filesLabel.TabIndex = 1;
			this._filesLabel.Text = "_LB_UPDATE_FILES";
			
			// _sizeLabel
			// 
			this._sizeLabel.AutoSize = true;
			this._sizeLabel.Location = new System.Drawing.Point(6, 27);
			this._sizeLabel.Name = "_sizeLabel";
			this._sizeLabel.Size = new System.Drawing.Size(106, 13);
			this._sizeLabel.TabIndex = 0;
			this._sizeLabel.Text = "_LB_UPDATE_SIZE";
			
			// 
			// _transferGroup
			// 
			this._transferGroup.Controls.Add(this._updateProgress);
			this._transferGroup.Controls.Add(this._updateTime);
			this._transferGroup.Controls.Add(this._timeLabel);
			this._transferGroup.Controls.Add(this._updateStatus);
			this._transferGroup.Controls.Add(this._statusLabel);
			this._transferGroup.Location = new System.Drawing.Point(12, 132);
			this._transferGroup.Name = "_transferGroup";
			this._transferGroup.Size = new System.Drawing.Size(455, 104);
			this._transferGroup.TabIndex = 21;
			this._transferGroup.TabStop = false;
			this._transferGroup.Text = "_LB_UPDATE_TRANSFER";
			
			// _updateProgress
			// 
			this._updateProgress.Location = new System.Drawing.Point(7, 74);
			this._updateProgress.Name = "_updateProgress";
			this._updateProgress.Size = new System.Drawing.Size(438, 16);
			this._updateProgress.TabIndex = 6;
			
			// _updateTime
			// 
			this._updateTime.AutoSize = true;
			this._updateTime.Location = new System.Drawing.Point(137, 48);
			this._updateTime.Name = "_updateTime";
			this._updateTime.Size = new System.Drawing.Size(10, 13);
			this._updateTime.TabIndex = 5;
			this._updateTime.Text = "-";
			
			// _timeLabel
			// 
			this._timeLabel.AutoSize = true;
			this._timeLabel.Location = new System.Drawing.Point(6, 48);
			this._timeLabel.Name = "_timeLabel";
			this._timeLabel.Size = new System.Drawing.Size(108, 13);
			this._timeLabel.TabIndex = 4;
			this._timeLabel.Text = "_LB_UPDATE_TIME";
			
			// _updateStatus
			// 
			this._updateStatus.AutoSize = true;
			this._updateStatus.Location = new System.Drawing.Point(137, 26);
			this._updateStatus.Name = "_updateStatus";
			this._updateStatus.Size = new System.Drawing.Size(10, 13);
			this._updateStatus.TabIndex = 3;
			this._updateStatus.Text = "-";
			
			// _statusLabel
			// 
			this._statusLabel.AutoSize = true;
			this._statusLabel.Location = new System.Drawing.Point(6, 26);
			this._statusLabel.Name = "_statusLabel";
			this._statusLabel.Size = new System.Drawing.Size(125, 13);
			this._statusLabel.TabIndex = 0;
			this._statusLabel.Text = "_LB_UPDATE_STATUS";
			
			// 
			// _startButton
			// 
			this._startButton.Location = new System.Drawing.Point(311, 242);
			this._startButton.Name = "_startButton";
			this._startButton.Size = new System.Drawing.Size(75, 23);
			this._startButton.TabIndex = 22;
			this._startButton.Text = "_BT_UPDATE_START";
			this._startButton.UseVisualStyleBackColor = true;
			this._startButton.Click += new System.EventHandler(this.StartButton_Click);

			this._closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._closeButton.Location = new System.Drawing.Point(392, 242);
			this._closeButton.Name = "_closeButton";
			this._closeButton.Size = new System.Drawing.Size(75, 23);
			this._closeButton.TabIndex = 23;
			this._closeButton.Text = "_BT_UPDATE_CLOSE_LATER";
			this._closeButton.UseVisualStyleBackColor = true;
			this._closeButton.Click += new System.EventHandler(this.CloseButton_Click);
			
			this._updateTimer.Interval = 500;
			this._updateTimer.Tick += new System.EventHandler(this.UpdateTimer_Tick);
			
			// 
			// LiveUpdateForm
			// 
			this.AcceptButton = this._startButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._closeButton;
			this.ClientSize = new System.Drawing.Size(479, 273);
			this.Controls.Add(this._closeButton);
			this.Controls.Add(this._startButton);
			this.Controls.Add(this._transferGroup);
			this.Controls.Add(this._infoGroup);
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.pictureIcon);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LiveUpdateForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "LiveUpdateForm";
			
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LiveUpdateForm_FormClosed);
			this.Load += new System.EventHandler(this.LiveUpdateForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureIcon)).EndInit();
			this._infoGroup.ResumeLayout(false);
			this._infoGroup.PerformLayout();
			this._transferGroup.ResumeLayout(false);
			this._transferGroup.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
