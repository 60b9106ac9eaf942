namespace Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Security;
    using System.Threading;
    using App.Logging;
    using App.Sims;
    using DORRITIX.Software.SystemTools.Log;
    using ICSharpCode.SharpZipLib.Zip;

    /// <summary>
    /// The diagnostic mode: from Launch until Terminate, everything the program and the engine
    /// log is also written, at every level, into the diagnostic folder of the user's data; on
    /// Terminate that folder is packed into a zip archive (the result file) that the user may
    /// mail or find in its folder.
    /// </summary>
    public partial class DiagnosticManager
    {
        private const string LogFileName = "Diagnostic.log";

        private SimpleTextFileWriter _logWriter;

        public DiagnosticManager()
        {
            this._logger = k.Logger.GetLogger("Diagnostic");
            this.state = DiagnosticState.Stopped;
            this.waitToFinalize = new ManualResetEvent(false);
            this.m_esiDebuggingConfig = new List<KeyValuePair<string, string>>();
            this.m_dotNetDebuggingConfig = new List<KeyValuePair<string, string>>();
            this._logDirectory = Path.Combine(i.AppPaths.GetDataFolder(), "Diagnostic");
            this._emailSubject = "Diagnostic files of " + Localizer2.Localizer.Translate("LB_APP");
        }

        /// <summary>
        /// True from Launch until the diagnostic thread has stopped.
        /// </summary>
        public bool IsRunning
        {
            get { return this._thread != null && this._thread.IsAlive; }
        }

        /// <summary>
        /// Starts a fresh diagnostic log: the folder is emptied and the log writer added.
        /// </summary>
        private bool MachineSetup()
        {
            this._logger.C("DiagnosticMgr.MachineSetup.");
            try
            {
                if (Directory.Exists(this._logDirectory))
                {
                    foreach (string file in Directory.GetFiles(this._logDirectory))
                    {
                        File.Delete(file);
                    }
                }
                else
                {
                    Directory.CreateDirectory(this._logDirectory);
                }
                this.waitToFinalize.Reset();
                this._logWriter = new SimpleTextFileWriter(Path.Combine(this._logDirectory, LogFileName), true);
                this._logWriter.MinimalSeverity = SeverityLevel.DebugError;
                Logger.AddWriter(this._logWriter);
                UserPreferences.DiagnosticMode = true;
                this._logger.B("DiagnosticMgr.MachineSetup: logging into " + this._logDirectory);
                return true;
            }
            catch (IOException ioExc)
            {
                this._logger.E(ioExc.Message + ioExc.StackTrace);
            }
            catch (UnauthorizedAccessException unauthExc)
            {
                this._logger.E(unauthExc.Message + unauthExc.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Closes the diagnostic log and packs the diagnostic folder into the result file, beside
        /// the folder.
        /// </summary>
        private bool PrepareLogFiles()
        {
            this._logger.C("DiagnosticMgr.PrepareLogFiles.");
            this.CloseLogWriter();
            try
            {
                this._resultFile = Path.Combine(Path.GetDirectoryName(this._logDirectory), "Diagnostic-" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".zip");
                using (FileStream file = File.Create(this._resultFile))
                {
                    ZipOutputStream s = new ZipOutputStream(file);
                    s.SetLevel(9);
                    this.ProcessEsiFiles(this._logDirectory, ref s);
                    s.Finish();
                    s.Close();
                }
                return true;
            }
            catch (IOException ioExc)
            {
                this._logger.E(ioExc.Message + ioExc.StackTrace);
            }
            catch (UnauthorizedAccessException unauthExc)
            {
                this._logger.E(unauthExc.Message + unauthExc.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Ends the diagnostic mode: the log writer and the debugging keys are removed.
        /// </summary>
        private void CleanupMachine()
        {
            this._logger.C("DiagnosticMgr.CleanupMachine.");
            this.CloseLogWriter();
            this.ResetESIDebugConfig();
            UserPreferences.DiagnosticMode = false;
        }

        /// <summary>
        /// Opens a message of the user's mail program with the result file attached.
        /// </summary>
        private bool PrepEmail()
        {
            this._logger.C("DiagnosticMgr.PrepEmail.");
            if (this._MapiInstance == null)
            {
                return false;
            }
            bool sent = this._MapiInstance.SendMail(this._emailSubject, this._confirmationBoxTitle, this._resultFile);
            if (!sent)
            {
                this._logger.E("DiagnosticMgr.PrepEmail: " + this._MapiInstance.GetLastError());
            }
            return sent;
        }

        /// <summary>
        /// Opens the folder of the result file in the desktop's file manager.
        /// </summary>
        private bool OpenLogDir()
        {
            this._logger.C("DiagnosticMgr.OpenLogDir.");
            try
            {
                Process.Start(Path.GetDirectoryName(this._resultFile ?? this._logDirectory));
                return true;
            }
            catch (System.ComponentModel.Win32Exception winExc)
            {
                this._logger.E(winExc.Message);
            }
            catch (InvalidOperationException invalidExc)
            {
                this._logger.E(invalidExc.Message);
            }
            catch (FileNotFoundException notFoundExc)
            {
                this._logger.E(notFoundExc.Message);
            }
            return false;
        }

        private void CloseLogWriter()
        {
            if (this._logWriter != null)
            {
                Logger.Flush(1000);
                Logger.RemoveWriter(this._logWriter);
                this._logWriter.Dispose();
                this._logWriter = null;
            }
        }
    }
}
