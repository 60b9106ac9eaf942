/*
 * Runs one diagnostic session on a worker thread, using a single DiagnosticManager created lazily
 * under a lock. Assigning Handle sets up a SimpleMapi object on that shared instance and builds
 * the result dialog; Launch then starts DiagnostiocProcess, which runs MachineSetup, marks itself
 * Running and polls waitToFinalize every second until Terminate sets it. The worker then prepares
 * log files, shows PresentLog's dialog, runs CleanupMachine and writes Stopped. WaitForShutdown
 * joins in two-second slices until it reads Stopped, so the state field, written by the worker and
 * read by callers, is the hand-off between threads alongside the event.
 */
namespace Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Permissions;
    using System.Threading;
    using System.Windows.Forms;
    using App.Logging;
    using Microsoft.Win32;
    using App.Dialogs;

    using ICSharpCode.SharpZipLib.Checksum;
    using ICSharpCode.SharpZipLib.Zip;

    /// <summary>
    /// Diagnostic Launcher.
    /// </summary>
    public class DiagnosticManagerProvider
    {
        #region Fields
        // Singleton instance
        private static DiagnosticManager instance;
        #endregion

        #region Constructors
        public DiagnosticManagerProvider()
        {
        }
        #endregion

        #region LM2 Methods
        /// <summary>
        /// Returns the single instance of the DiagnosticManager class.
        /// </summary>
        /// <returns> The single instance of the DiagnosticManager. </returns>
        public static DiagnosticManager GetInstance()
        {
            // Locking on the type object serialises the first construction, so two threads cannot
            // each create a manager and overwrite instance.
            lock (typeof(DiagnosticManagerProvider))
            {

                // If there is no instance available create new one.
                if (instance == null)
                {
                    // After any of the three caught exceptions instance stays null and null is
                    // returned, so a later call retries construction; other exception types reach
                    // the caller.
                    try
                    {
                        instance = new DiagnosticManager();
                    }
                    catch (NullReferenceException nrExc)
                    {
                        Trace.WriteLine(nrExc.Message + nrExc.StackTrace);
                        return null;
                    }
                    catch (System.IO.FileLoadException floadExc)
                    {
                        Trace.WriteLine(floadExc.Message + floadExc.StackTrace);
                        return null;
                    }
                    catch (OutOfMemoryException outofMemExc)
                    {
                        Trace.WriteLine(outofMemExc.Message + outofMemExc.StackTrace);
                        return null;
                    }
                }
            }
            return instance;
        }
        #endregion
    }

    /// <summary>
    /// Diagnostic Manager
    /// </summary>
    public partial class DiagnosticManager
    {
        #region Fields

        // Logger.
        private O.Logger _logger;

        // Mapi instance
        private q.SimpleMapi _MapiInstance;

        // Current launcher state.
        private DiagnosticState state;

        // Thread
        private Thread _thread;

        // Handle of main frame
        private IntPtr _hWnd;

        // Result dialog
        private DiagnosticResultForm _diagnosticPresentation;

        // ESI key for debugging
        private List<KeyValuePair<string, string>> m_esiDebuggingConfig;

        // .NET keys for debugging
        private List<KeyValuePair<string, string>> m_dotNetDebuggingConfig;

        /// <summary>
        /// ResultFile.
        /// </summary>
        private string _resultFile;

        /// <summary>
        /// EmailSubject.
        /// </summary>
        private string _emailSubject;

        private string _logDirectory;

        /// <summary>
        /// Message title.
        /// </summary>
        private string _confirmationBoxTitle;

        /// <summary>
        /// Indicates that diagnostic process must be finalized
        /// </summary>
        private ManualResetEvent waitToFinalize;

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets Mapi object instance.
        /// </summary>
        public q.SimpleMapi MapiInstance
        {
            get { return this._MapiInstance; }
            set { this._MapiInstance = value; }
        }

        /// <summary>
        /// Returns the same path that PresentLog hands the dialog as PathResultFile.
        /// </summary>
        public string LogFilePath
        {
            get { return this._resultFile; }
        }

        /// <summary>
        /// Write-only: each assignment stores the window handle, performs a fresh MAPI logon and
        /// replaces the result dialog; if it is never assigned, PresentLog finds no dialog and
        /// falls back to opening the log directory.
        /// </summary>
        public IntPtr Handle
        {
            set
            {
                this._hWnd = value;

                // Init Mapi instance
                this._logger.B("Diagnostic mode: Initialize MAPI32.");

                // Captured before any MAPI call so the finally block can restore it on every path,
                // exception or not.
                string lastDir = Environment.CurrentDirectory;

                try
                {
                    // The MAPI object is stored through the singleton rather than this, so it
                    // reaches this object's _MapiInstance, which PresentLog checks, only when this
                    // is the singleton instance.
                    DiagnosticManagerProvider.GetInstance().MapiInstance = new q.SimpleMapi();
                    // A failed Logon raises nothing: GetLastError's text is passed to _logger and
                    // the object cleared, and the dialog below is still built.
                    bool bInit = DiagnosticManagerProvider.GetInstance().MapiInstance.Logon(this._hWnd);
                    if (!bInit)
                    {
                        this._logger.E(string.Format(
                            "Diagnostic mode: Failed to set mapi: {0}.",
                            DiagnosticManagerProvider.GetInstance().MapiInstance.GetLastError()));
                        DiagnosticManagerProvider.GetInstance().MapiInstance = null;
                    }

                    // Created inside the try, so an exception raised earlier in the block leaves
                    // the dialog unset.
                    this._diagnosticPresentation = new DiagnosticResultForm();
                    this._diagnosticPresentation.ToolName = global::App.Logging.Localizer2.Localizer.Translate("LB_DIAGNOSTIC");
                    this._confirmationBoxTitle = "Diagnostic files of " + Localizer2.Localizer.Translate("LB_APP");
                }
                catch (COMException comExc)
                {
                    this._logger.E(comExc.Message + comExc.StackTrace);
                    DiagnosticManagerProvider.GetInstance().MapiInstance = null;
                }
                catch (IndexOutOfRangeException iorExc)
                {
                    this._logger.E(iorExc.Message + iorExc.StackTrace);
                    DiagnosticManagerProvider.GetInstance().MapiInstance = null;
                }
                catch (Exception exc)
                {
                    this._logger.E(exc.Message + exc.StackTrace);
                    DiagnosticManagerProvider.GetInstance().MapiInstance = null;
                }
                finally
                {
                    // mapi32.dll can update current directory.
                    Directory.SetCurrentDirectory(lastDir);

                    this._logger.B("Diagnostic mode: MAPI32 initialized.");
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Launches the diagnostic gathering process.
        /// </summary>
        /// <param name="param"> </param>
        public void Launch(object param)
        {
            this._logger.C("DiagnosticMgr.Launch.");

            try
            {
                // A new thread is created per Launch and Start hands param to DiagnostiocProcess;
                // being a foreground thread by default, it keeps the process alive until it ends.
                this._thread = new Thread(new ParameterizedThreadStart(this.DiagnostiocProcess));
                this._thread.Name = "WP2Diagnostic";

                // State is set before Start so that Terminate, called at once after Launch, finds
                // Initializing and signals the event rather than dropping the thread.
                this.state = DiagnosticState.Initializing;
                this._logger.B("DiagnosticMgr.State: " + this.state.ToString());
                this._thread.Start(param);
            }
            catch (ThreadStateException exc)
            {
                this._logger.E(exc.Message + exc.StackTrace);
            }
            catch (InvalidOperationException invalidExc)
            {
                this._logger.E(invalidExc.Message + invalidExc.StackTrace);
            }
            catch (OutOfMemoryException outOfMemoryEx)
            {
                this._logger.E(outOfMemoryEx.Message + outOfMemoryEx.StackTrace);
            }
        }

        /// <summary>
        /// Terminate the ulterior process to stop this instance.
        /// </summary>
        public void Terminate()
        {
            this._logger.C("DiagnosticMgr.Terminate.");
            this._logger.B("DiagnosticMgr.Terminate: current state:" + this.state.ToString());

            // A live worker that has not failed or stopped is signalled to finish; otherwise the
            // thread reference is dropped, and WaitForShutdown then returns without joining.
            if (this._thread != null && this._thread.IsAlive)
            {
                if (this.state != DiagnosticState.Error && this.state != DiagnosticState.Stopped)
                {
                    // Setting the event during Initializing is fine: a ManualResetEvent stays set,
                    // so the worker passes its wait loop as soon as MachineSetup succeeds.
                    this.waitToFinalize.Set();
                }

                else
                {
                    this._thread = null;
                }
            }

            else
            {
                this._thread = null;
            }
        }

        /// <summary>
        /// Joins thread to wait (if needed) for sub process ending.
        /// </summary>
        public void WaitForShutdown()
        {
            try
            {
                // Join(2000) gives up after two seconds each time; the exit test is the state
                // value rather than Join's result, so the loop ends only once the worker has
                // written Stopped.
                if (this._thread != null)
                {
                    do
                    {
                        this._thread.Join(2000);
                    }
                    while (this.state != DiagnosticState.Stopped);
                }
            }
            catch (ArgumentOutOfRangeException aExc)
            {
                this._logger.E(aExc.Message + aExc.StackTrace);
            }
            catch (ThreadStateException tsExc)
            {
                this._logger.E(tsExc.Message + tsExc.StackTrace);
            }
        }
        #endregion

        #region Private Methods
        // Main thread method
        private void DiagnostiocProcess(object param)
        {
            this._logger.C("DiagnosticMgr.DiagnostiocProcess.");

            // The wait-cursor scope spans the whole session, including the idle wait for
            // Terminate.
            using (new WaitCursorScope(Cursors.WaitCursor))
            {
                try
                {
                    // If setup fails the state becomes Error and the method returns without
                    // gathering logs or running CleanupMachine.
                    if (!this.MachineSetup())
                    {
                        this.state = DiagnosticState.Error;
                        this._logger.B("DiagnosticMgr.State: " + this.state.ToString());
                        return;
                    }

                    // All configuration is done.
                    this.state = DiagnosticState.Running;
                    this._logger.B("DiagnosticMgr.State: " + this.state.ToString());

                    // Waits the finalize indication.
                    do
                    {
                    }
                    while (!this.waitToFinalize.WaitOne(1000, false));

                    // Reached only after the event is set; the one-second WaitOne timeout only
                    // makes the loop above poll.
                    this.state = DiagnosticState.Gathering;
                    this._logger.B("DiagnosticMgr.State: " + this.state.ToString());

                    // Prepare the new log files
                    bool logsPrepared = this.PrepareLogFiles();

                    // Present log to the user.
                    if (logsPrepared)
                    {
                        // PresentLog shows a modal dialog on this worker thread, so cleanup and
                        // the Stopped state wait until the user closes it; it is skipped when
                        // PrepareLogFiles returns false.
                        this.PresentLog();
                    }

                    // Clean all config

                    this.state = DiagnosticState.Uninitializing;
                    this._logger.B("DiagnosticMgr.State: " + this.state.ToString());
                    // Cleanup runs whether or not logs were presented; an exception caught below
                    // skips it and leaves state at its last value instead of Stopped.
                    this.CleanupMachine();

                    this.state = DiagnosticState.Stopped;
                    this._logger.B("DiagnosticMgr.State: " + this.state.ToString());
                }
                catch (ObjectDisposedException odExc)
                {
                    this._logger.E(odExc.Message + odExc.StackTrace);
                }
                catch (InvalidOperationException invalidOp)
                {
                    this._logger.E(invalidOp.Message + invalidOp.StackTrace);
                }
                catch (System.Threading.AbandonedMutexException mutexExc)
                {
                    this._logger.E(mutexExc.Message + mutexExc.StackTrace);
                }
            }
        }

        #region ESI Debugging Config
        /// <summary>
        /// For each pair, opens the HKEY_CURRENT_USER subkey named by Value and deletes the value
        /// named by Key; a missing subkey is skipped, and a failure on one pair is passed to
        /// _logger while the loop goes on.
        /// </summary>
        private void ResetESIDebugConfig()
        {
            this._logger.C("ResetESIDebugConfig.");
            // Disable debug key for .NET
            foreach (var kvpair in this.m_dotNetDebuggingConfig)
            {
                try
                {
                    RegistryKey debugKeySubKey = Registry.CurrentUser;
                    // The subkey is opened writable because DeleteValue needs write access; if the
                    // value is already absent DeleteValue throws ArgumentException, caught below.
                    debugKeySubKey = debugKeySubKey.OpenSubKey(kvpair.Value, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    if (debugKeySubKey != null)
                    {
                        this._logger.C(String.Format("ResetESIDebugConfig: Delete key {0}/{1}.", kvpair.Value, kvpair.Key));
                        debugKeySubKey.DeleteValue(kvpair.Key);
                        debugKeySubKey.Close();
                    }
                }
                catch (UnauthorizedAccessException unauthExc)
                {
                    this._logger.E(unauthExc.Message + unauthExc.StackTrace);
                }
                catch (ArgumentNullException argNullExc)
                {
                    this._logger.E(argNullExc.Message + argNullExc.StackTrace);
                }
                catch (ArgumentException argExc)
                {
                    this._logger.E(argExc.Message + argExc.StackTrace);
                }
                catch (ObjectDisposedException odExc)
                {
                    this._logger.E(odExc.Message + odExc.StackTrace);
                }
                catch (SecurityException secExc)
                {
                    this._logger.E(secExc.Message + secExc.StackTrace);
                }
            }
        }
        #endregion

        #region ESI Files Processing
        /// <summary>
        /// Walks path depth-first, adding every file under subdirectories before the directory's
        /// own files; a missing path only produces a _logger call. Entries are named by file name
        /// alone, so the zip keeps no folder structure.
        /// </summary>
        private void ProcessEsiFiles(string path, ref ZipOutputStream s)
        {
            if (Directory.Exists(path))
            {
                // Processes the sub-directories in the directory (recursive call).
                foreach (string dir in Directory.GetDirectories(path))
                {
                    this.ProcessEsiFiles(dir, ref s);
                }

                // Copy ESI log files to another filer
                foreach (string filePath in Directory.GetFiles(path))
                {
                    this._logger.C("DiagnosticMgr.ProcessEsiFiles: compressing " + filePath);
                    FileStream fs = null;
                    byte[] buffer = null;
                    ZipEntry entry = null;
                    try
                    {
                        // The whole file is read into one buffer of its length and written as a
                        // single entry after PutNextEntry opens it; a failure on one file goes to
                        // _logger and the next file follows.
                        fs = File.OpenRead(filePath);
                        buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, buffer.Length);
                        entry = new ZipEntry(Path.GetFileName(filePath));

                        s.PutNextEntry(entry);
                        s.Write(buffer, 0, buffer.Length);

                        fs.Close();
                    }
                    catch (IOException ioExc)
                    {
                        this._logger.E(ioExc.Message + ioExc.StackTrace);
                    }
                    catch (UnauthorizedAccessException unaccExc)
                    {
                        this._logger.E(unaccExc.Message + unaccExc.StackTrace);
                    }
                    catch (NotSupportedException notsupExc)
                    {
                        this._logger.E(notsupExc.Message + notsupExc.StackTrace);
                    }
                    catch (ArgumentNullException argNullExc)
                    {
                        this._logger.E(argNullExc.Message + argNullExc.StackTrace);
                    }
                    catch (ArgumentException argExc)
                    {
                        this._logger.E(argExc.Message + argExc.StackTrace);
                    }
                    catch (ObjectDisposedException odExc)
                    {
                        this._logger.E(odExc.Message + odExc.StackTrace);
                    }
                    catch (SecurityException secExc)
                    {
                        this._logger.E(secExc.Message + secExc.StackTrace);
                    }
                }
            }
            else
            {
                this._logger.C("DiagnosticMgr.ProcessEsiFiles: directory doesn't exist " + path);
            }
        }
        #endregion

        #region Log Presentation
        /// <summary>
        /// Prior interation.
        /// Presents log to the user.
        /// The user may decide email them or save them. 
        /// </summary>
        /// <returns> True on success </returns>
        public bool PresentLog()
        {
            // Gives the dialog MAPI availability and the result file path, then acts on the user's
            // choice; only one option is acted on, checked in the order DoNothing, PrepareEmail,
            // OpenLogDirectory, and DoNothing counts as success.
            this._logger.C("DiagnosticMgr.LogPresentation.");

            // Starts false, so a dialog closed with anything but OK, or OK with no option set,
            // returns false; with false as the start value each |= acts as a plain assignment.
            bool logPresented = false;
            try
            {
                this._diagnosticPresentation.IsMapiInitialized = this._MapiInstance != null;
                this._diagnosticPresentation.PathResultFile = this._resultFile;
                if (this._diagnosticPresentation.ShowDialog() == DialogResult.OK)
                {
                    if (this._diagnosticPresentation.DoNothing)
                    {
                        logPresented = true;
                    }
                    else if (this._diagnosticPresentation.PrepareEmail)
                    {
                        logPresented |= this.PrepEmail();
                    }
                    else if (this._diagnosticPresentation.OpenLogDirectory)
                    {
                        logPresented |= this.OpenLogDir();
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure, including a null dialog when Handle was never set, falls back to
                // opening the log directory.
                this._logger.E(exc.Message + exc.StackTrace);
                logPresented |= this.OpenLogDir();
            }

            return logPresented;
        }
        #endregion
        #endregion

        #region Private Enum
        /// <summary>
        /// The worker moves through Initializing, Running, Gathering, Uninitializing and Stopped in
        /// that order; Error is written only when MachineSetup fails, and Terminate treats Error
        /// and Stopped alike as finished.
        /// </summary>
        private enum DiagnosticState
        {
            Initializing = 0,
            Running = 1,
            Gathering = 2,
            Uninitializing = 3,
            Stopped = 4,
            Error = 5
        }
        #endregion
    }
}
