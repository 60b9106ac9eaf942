/*
 * Wraps an application-updater manager so a host can find, download and activate application
 * updates in the background and read one combined status. A background check thread polls for
 * pending or new manifests at a set interval and raises UpdateFoundEventHandler, while a thread
 * started by StartUpdateThread either resumes a pending update or downloads every new manifest.
 * Every updater event is routed into UpdateTask, which refreshes that manifest's ManifestTask in
 * m_UpdateTasks and then recomputes the global status in UpdateGlobalStatus; once all manifests
 * report downloaded, the download-completed handler starts activation. All reads and writes of
 * m_UpdateTasks are serialized on that dictionary, and m_UditStatus blocks new checks while a
 * download or activation runs. The static FinalizePendingFiles swaps staged .updtmp files into
 * place in the application folder, falling back to a replacement scheduled for the next reboot.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Microsoft.ApplicationBlocks.Updater;
using Microsoft.ApplicationBlocks.Updater.Downloaders;
using Microsoft.ApplicationBlocks.Updater.ActivationProcessors;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using App.Obex;
using App.Contacts2;
using App.Configuration;
using CiscoVpn;
using DriveSwitching;

namespace App
{
    namespace Contacts.Simulator
    {
        /// <summary>
        /// Usage order shown by the code: construct, set any pass-through properties such as Proxy
        /// or ApplicationToRestart and the web logger values, then call StartAutoCheck and/or
        /// StartUpdateThread; Dispose signals and joins the worker threads. The logger is static,
        /// so it is shared by every instance and cleared by any instance's Dispose.
        /// </summary>
        public class LiveUpdateComponent : IDisposable
        {
            #region Dummies
            [Obsolete("Do not use, this property exist only to force VS2K5 to copy references to ActivationProcessors & Downloaders")]
            public ApplicationDeployProcessor Dummy
            {
                get
                {
                    return m_dummy;
                }
            }

            [Obsolete("Do not use, this property exist only to force VS2K5 to copy references to ActivationProcessors & Downloaders")]
            public BitsDownloadErrorException Dummy2
            {
                get
                {
                    return m_dummy2;
                }
            }
            #endregion

            #region Private Members
            /// <summary>
            /// 1000 * 60 * 60 * 2 = 7,200,000 milliseconds between automatic checks. It is volatile
            /// because the AutoCheckUpdateInterval setter writes it on the caller's thread while
            /// the check thread reads it at every wait.
            /// </summary>
            private volatile int m_WaitTimeout = 1000 * 60 * 60 * 2; // 2 hours
            private const int m_Descriptor = 1;
            private const int m_MilestoneDescriptor = 4;
            private int m_ComponentId;
            private Version m_Version;
            private string m_ManifestsURI;
            private string m_WebLoggerURI;
            private string m_WebLoggerLog;
            /// <summary>
            /// Keyed by manifest id and rebuilt by each check, so it only holds the manifests of
            /// the latest check or pending set. The dictionary itself is the lock object for every
            /// read and write of the tasks and their counters.
            /// </summary>
            private Dictionary<Guid, ManifestTask> m_UpdateTasks = new Dictionary<Guid, ManifestTask>();
            /// <summary>
            /// Static, so one logger serves all instances; the first constructor creates it and
            /// Dispose sets it back to null.
            /// </summary>
            private static ILogger m_Logger;
            private static string m_LoggerCategory = "LiveUpdate";
            private static int m_LoggerIdentifier = 400;
            /// <summary>
            /// Every updater event reaches this class through the handlers the constructor
            /// subscribes on this manager.
            /// </summary>
            private ApplicationUpdaterManager m_ApplicationUpdaterManager;
            /// <summary>
            /// Aggregate status returned by Status. UpdateGlobalStatus derives it from the task
            /// counts, and the check, cancel and download-error paths also set it directly.
            /// </summary>
            private UpdateStatus m_Status;
            /// <summary>
            /// Current phase of an update run. Any value other than None makes CheckForUpdates and
            /// CheckPendingUpdates return false at once, so no new check replaces m_UpdateTasks
            /// mid-run.
            /// </summary>
            private UpdateOperation m_UditStatus;
            private ApplicationDeployProcessor m_dummy;
            private BitsDownloadErrorException m_dummy2;
            private System.Threading.Thread m_UpdatesThread;
            private System.Threading.Thread m_CheckForUpdatesThread;
            /// <summary>
            /// Signalled by StopAutoCheck and Dispose to end the check loop's wait early; as an
            /// AutoResetEvent it clears itself once a wait consumes the signal.
            /// </summary>
            private AutoResetEvent m_CheckForUpdatesEvent;
            /// <summary>
            /// Folder under the temp path that receives pending manifests superseded by a newer
            /// update; DoUpdates cancels whatever is there at the start of its next run.
            /// </summary>
            private string DeprecatedUpdatesDir = Path.Combine(Path.GetTempPath(), "Quasato\\LiveUpdate\\DeprecatedManifests");

            /// <summary>
            /// DoUpdates sets Downloading when it starts a download or resume, and
            /// UpdateGlobalStatus advances it to Activating and back to None.
            /// </summary>
            private enum UpdateOperation
            {
                None = 0,
                Downloading = 1,
                Activating = 2,
            }

            /// <summary>
            /// Progress snapshot of one manifest: the status copied from the updater, transferred
            /// counters fed by progress and suspend events, and totals computed from the manifest's
            /// file list.
            /// </summary>
            protected class ManifestTask
            {
                Manifest m_Manifest;
                UpdateStatus m_Status;
                int m_FilesTransferred;
                int m_FilesTotal;
                long m_BytesTransferred;
                long m_BytesTotal;
                /// <summary>
                /// Set by SuspendAllDownloads for a task that has not started yet, so UpdateTask
                /// can suspend it after it starts reporting Downloading.
                /// </summary>
                bool m_downloadSuspensionTriggered;

                /// <summary>
                /// Builds a task from one the updater reports as pending: its state is mapped and
                /// the transferred counters are read from the task's property bag, defaulting to 0
                /// when absent. The unboxing casts need the stored values to be exactly int and
                /// long; any other boxed type throws InvalidCastException.
                /// </summary>
                public ManifestTask(UpdaterTask task)
                    : this(task.Manifest, StatusToComponentStatus(task.State),
                            task["FilesTransferred"] != null ? (int)task["FilesTransferred"] : 0,
                            task["BytesTransferred"] != null ? (long)task["BytesTransferred"] : 0)
                {
                    // The chained constructor has already run CalculateTotals over every listed
                    // file, so excluded work is subtracted here. Example: 10 files totalling 5,000
                    // bytes with 2 files of 1,200 bytes excluded leaves FilesTotal 8 and
                    // BytesTotal 3,800.
                    if (task.Manifest.FilesExcluded > 0)
                    {
                        if (LiveUpdateComponent.Logger != null)
                            LiveUpdateComponent.Logger.Warning("Manifest " + m_Manifest.ManifestId + " Number of files excluded: " + task.Manifest.FilesExcluded);
                        m_FilesTotal -= task.Manifest.FilesExcluded;
                    }
                    if (task.Manifest.BytesExcluded > 0)
                    {
                        if (LiveUpdateComponent.Logger != null)
                            LiveUpdateComponent.Logger.Warning("Manifest " + m_Manifest.ManifestId + " Number of bytes excluded: " + task.Manifest.BytesExcluded);
                        m_BytesTotal -= task.Manifest.BytesExcluded;
                    }

                    if (LiveUpdateComponent.Logger != null)
                    {
                        LiveUpdateComponent.Logger.Warning("Manifest " + m_Manifest.ManifestId + " Number of files to download (after exclusion): " + m_FilesTotal);
                        LiveUpdateComponent.Logger.Warning("Manifest " + m_Manifest.ManifestId + " Number of bytes to download (after exclusion): " + m_BytesTotal);
                    }
                }

                /// <summary>
                /// A freshly found manifest starts at None with nothing transferred and no
                /// exclusions applied.
                /// </summary>
                public ManifestTask(Manifest manifest)
                    : this(manifest, UpdateStatus.None, 0, 0)
                {
                }


                /// <summary>
                ///  Initialize a new instance of the <see cref="ManifestTask"/> class with the specified <see cref="Manifest"/>
                ///  and <see cref="UpdateStatus"/> status.
                /// </summary>
                public ManifestTask(Microsoft.ApplicationBlocks.Updater.Manifest manifest, UpdateStatus status, int filesTransferred, long bytesTransferred)
                {
                    m_Manifest = manifest;
                    m_Status = status;
                    m_FilesTransferred = filesTransferred;
                    m_BytesTransferred = bytesTransferred;
                    m_downloadSuspensionTriggered = false;

                    // Totals depend only on the manifest, so they are computed once here; only the
                    // UpdaterTask overload subtracts excluded files and bytes afterwards.
                    CalculateTotals();

                    if (LiveUpdateComponent.Logger != null)
                    {
                        LiveUpdateComponent.Logger.Warning("Manifest " + m_Manifest.ManifestId + " Number of files transferred: " + m_FilesTransferred);
                        LiveUpdateComponent.Logger.Warning("Manifest " + m_Manifest.ManifestId + " Number of bytes transferred: " + m_BytesTransferred);
                    }
                }

                /// <summary>
                ///  Calculates the total number of files and total bytes size of downloaded files
                /// </summary>
                protected void CalculateTotals()
                {
                    // Both totals are reset first, then each file in the manifest adds one to the
                    // file count and its filesize attribute value to the byte count.
                    m_FilesTotal = 0;
                    m_BytesTotal = 0;

                    if (m_Manifest != null)
                    {
                        foreach (FileManifest file in m_Manifest.Files)
                        {
                            m_FilesTotal++;
                            foreach (System.Xml.XmlAttribute attribute in file.Attributes)
                            {
                                // The attribute name is compared ignoring case, so "FileSize" also
                                // counts, and a file without such an attribute adds 0 bytes.
                                // Convert.ToInt32 throws FormatException for a non-numeric value
                                // and OverflowException above int.MaxValue, and either escapes the
                                // constructor.
                                if (String.Compare("filesize", attribute.Name, true, CultureInfo.InvariantCulture) == 0)
                                {
                                    m_BytesTotal += Convert.ToInt32(attribute.Value);
                                }
                            }
                        }
                    }

                    if (LiveUpdateComponent.Logger != null)
                    {
                        LiveUpdateComponent.Logger.Warning("Manifest " + m_Manifest.ManifestId + " Number of files to download: " + m_FilesTotal);
                        LiveUpdateComponent.Logger.Warning("Manifest " + m_Manifest.ManifestId + " Number of bytes to download: " + m_BytesTotal);
                    }
                }
                public Manifest Manifest
                {
                    get { return m_Manifest; }
                }

                public bool DownloadSuspensionTriggered
                {
                    get
                    {
                        return m_downloadSuspensionTriggered;
                    }
                    set
                    {
                        m_downloadSuspensionTriggered = value;
                    }
                }
                public UpdateStatus Status
                {
                    get { return m_Status; }
                    set { m_Status = value; }
                }
                public int FilesTransferred
                {
                    get { return m_FilesTransferred; }
                    set { m_FilesTransferred = value; }
                }
                public int FilesTotal
                {
                    get { return m_FilesTotal; }
                }
                public long BytesTransferred
                {
                    get { return m_BytesTransferred; }
                    set { m_BytesTransferred = value; }
                }
                public long BytesTotal
                {
                    get { return m_BytesTotal; }
                }
            }
            #endregion

            #region Events
            /// <summary>
            /// Raised from AutoCheckUpdate, which runs on the background CheckUpdates thread, so
            /// handlers run on that thread and must marshal to the UI thread before touching
            /// controls. With no handler assigned nothing happens.
            /// </summary>
            protected internal virtual void OnUpdateFound(UpdateFoundEventArgs e)
            {
                if (UpdateFoundEventHandler != null)
                    UpdateFoundEventHandler(this, e);
            }
            protected event EventHandler<UpdateFoundEventArgs> UpdateFoundEvent;
            /// <summary>
            /// Exposes the delegate itself: assigning replaces every subscriber, and "+=" on this
            /// property works as a get, combine and set.
            /// </summary>
            public EventHandler<UpdateFoundEventArgs> UpdateFoundEventHandler
            {
                get { return this.UpdateFoundEvent; }
                set { this.UpdateFoundEvent = value; }
            }
            #endregion

            #region Privates Methods
            /// <summary>
            /// Makes sure the deprecated folder exists, then asks the manager to move the pending
            /// manifests there. Any failure is only logged at Debug level, so the caller still goes
            /// on to look for the newer update.
            /// </summary>
            private void MarkPendingUpdatesAsDeprecated()
            {
                try
                {
                    if (!Directory.Exists(DeprecatedUpdatesDir))
                    {
                        if (LiveUpdateComponent.Logger != null)
                            LiveUpdateComponent.Logger.Warning("Creating deprecated manifests directory in " + DeprecatedUpdatesDir);
                        Directory.CreateDirectory(DeprecatedUpdatesDir);
                    }

                    if (LiveUpdateComponent.Logger != null)
                        LiveUpdateComponent.Logger.Warning("Marking pending updates manifests as deprecated");

                    m_ApplicationUpdaterManager.MarkPendingUpdatesAsDeprecated(DeprecatedUpdatesDir);
                }
                catch (Exception e)
                {
                    if (LiveUpdateComponent.Logger != null)
                        LiveUpdateComponent.Logger.Debug("Error in MarkPendingUpdatesAsDeprecated: " + e);
                }
            }

            /// <summary>
            /// Calls the manager only when the deprecated folder exists and holds at least one
            /// subdirectory; a missing or empty folder means nothing to cancel. Errors are logged
            /// and swallowed.
            /// </summary>
            private void CancelDeprecatedPendingUpdates()
            {
                try
                {
                    if (Directory.Exists(DeprecatedUpdatesDir))
                    {
                        string[] deprecatedManifests = Directory.GetDirectories(DeprecatedUpdatesDir);
                        if (deprecatedManifests != null && deprecatedManifests.Length > 0)
                        {
                            if (LiveUpdateComponent.Logger != null)
                                LiveUpdateComponent.Logger.Warning("Cancelling manifests marked as deprecated");

                            m_ApplicationUpdaterManager.CancelDeprecatedPendingUpdates(DeprecatedUpdatesDir);
                        }
                    }
                }
                catch (Exception e)
                {
                    if (LiveUpdateComponent.Logger != null)
                        LiveUpdateComponent.Logger.Debug("Error in CancelDeprecatedPendingUpdates: " + e);
                }
            }

            /// <summary>
            /// Body of the DoUpdates thread; it does nothing while a restart is awaited.
            /// </summary>
            private void DoUpdates()
            {
                if (WaitingForRestart)
                    return;


                // Deprecated manifests are cancelled before looking for pending work so they are
                // not picked up again as pending updates.
                CancelDeprecatedPendingUpdates();

                // Setting the phase before BeginResumePendingUpdates makes later checks back off
                // and makes UpdateGlobalStatus read the coming events as part of a download. A
                // second run started meanwhile finds CheckPendingUpdates false and CheckForUpdates
                // false because the phase is no longer None, so it starts nothing.
                if (CheckPendingUpdates())
                {
                    // There's one, resume it
                    m_UditStatus = UpdateOperation.Downloading;

                    if (LiveUpdateComponent.Logger != null)
                    {
                        LiveUpdateComponent.Logger.Warning("Current Directory: " + System.IO.Directory.GetCurrentDirectory());
                        LiveUpdateComponent.Logger.Warning("BaseDomain: " + System.AppDomain.CurrentDomain.BaseDirectory);
                        LiveUpdateComponent.Logger.Warning("BeginResumePendingUpdates");
                    }
                    // SetCurrentDirectory changes the process-wide current directory, for every
                    // thread, to the executable's folder before work is handed to the manager.
                    Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
                    m_ApplicationUpdaterManager.BeginResumePendingUpdates();
                }
                else
                {
                    #region Send log to server
                    // Débit du log au serveur centrales
                    try
                    {
                        if (m_WebLoggerURI != null && m_WebLoggerURI.Length > 0)
                        {

                            string content = "VER=";

                            content += m_Version.ToString();
                            content += "&ID=";
                            content += m_ComponentId.ToString();

                            if (m_WebLoggerLog != null && m_WebLoggerLog.Length > 0)
                            {
                                content += "&LOG=";
                                string aTest = LogEncoder.Encode(m_WebLoggerLog);
                                aTest = aTest.Replace('+', '$');
                                content += aTest;
                            }

                            System.Net.HttpWebRequest hrw = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(m_WebLoggerURI);
                            hrw.Method = "POST";
                            hrw.ContentLength = content.Length;
                            hrw.ContentType = "application/x-www-form-urlencoded";
                            using (StreamWriter sw = new StreamWriter(hrw.GetRequestStream()))
                            {
                                sw.Write(content);
                            }
                            // The response body is not read; closing it releases the connection.
                            hrw.GetResponse().Close();
                        }
                    }
                    catch
                    {
                    }
                    #endregion

                    try
                    {
                        // Passing false bypasses the two-minute cache so the server is always
                        // queried here. Every manifest found is flagged Apply and all are handed
                        // to one BeginDownload call.
                        if (CheckForUpdates(false))
                        {
                            m_UditStatus = UpdateOperation.Downloading;
                            List<Manifest> manifests = new List<Manifest>();
                            // There is a new one
                            foreach (ManifestTask taskProperties in m_UpdateTasks.Values)
                            {
                                taskProperties.Manifest.Apply = true;
                                if (LiveUpdateComponent.Logger != null)
                                {
                                    LiveUpdateComponent.Logger.Warning("Current Directory: " + System.IO.Directory.GetCurrentDirectory());
                                    LiveUpdateComponent.Logger.Warning("BaseDomain: " + System.AppDomain.CurrentDomain.BaseDirectory);
                                    LiveUpdateComponent.Logger.Warning("BeginDownload for manifest " + taskProperties.Manifest.ManifestId);
                                }
                                manifests.Add(taskProperties.Manifest);
                            }
                            Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
                            m_ApplicationUpdaterManager.BeginDownload(manifests.ToArray());
                        }
                    }
                    catch (System.Net.WebException)
                    {
                        // CheckForUpdates rethrows web errors other than those whose message
                        // contains "404"; such an error ends this run with DownloadError and no
                        // download.
                        m_Status = UpdateStatus.DownloadError;
                    }
                }
            }

            /// <summary>
            /// Body of the check thread. Each pass first looks for a pending update, raising a
            /// Pending event with progress, and otherwise queries the server without the cache,
            /// raising a New event only when the state is New and at least one file is listed. Then
            /// it waits up to m_WaitTimeout: WaitOne returns false on timeout so another pass runs,
            /// and true when the event is set, which ends the loop. The interval is reread at each
            /// wait, so a change applies after the current wait. A web error skips only that pass.
            /// </summary>
            private void AutoCheckUpdate()
            {
                if (LiveUpdateComponent.Logger != null)
                    LiveUpdateComponent.Logger.Warning("AutoCheckUpdate");

                try
                {
                    // Wait for a given amount of time
                    do
                    {
                        try
                        {
                            if (CheckPendingUpdates())
                            {
                                // Example: a pending update with 12 files, 4 already transferred,
                                // raises Pending with FilesTotal 12 and FilesTransferred 4, plus
                                // the byte totals.
                                OnUpdateFound(new UpdateFoundEventArgs(MessageState.Pending, FilesTotal, BytesTotal, FilesTransferred, BytesTransferred));
                            }
                            else if (CheckForUpdates(false) && m_UpdateStatus == MessageState.New && FilesTotal > 0)
                            {
                                OnUpdateFound(new UpdateFoundEventArgs(MessageState.New, FilesTotal, BytesTotal));
                            }
                        }
                        catch (System.Net.WebException)
                        {
                            // Can't do anything here
                        }
                    } while (m_CheckForUpdatesEvent != null && m_CheckForUpdatesEvent.WaitOne(m_WaitTimeout, false) == false);
                }
                catch (System.ObjectDisposedException)
                {
                    // We're shutting down, do nothing
                }
            }

            /// <summary>
            /// Labels used only in log lines; a value not listed, such as a cast integer outside
            /// the enum, yields an empty string.
            /// </summary>
            private static string StatusToString(UpdateStatus status)
            {
                string result = "";

                switch (status)
                {
                    case UpdateStatus.Initializing: result = "Initializing"; break;
                    case UpdateStatus.Activated: result = "Activated"; break;
                    case UpdateStatus.Activating: result = "Activating"; break;
                    case UpdateStatus.ActivationError: result = "ActivationError"; break;
                    case UpdateStatus.ActivationInitializationAborted: result = "ActivationInitializationAborted"; break;
                    case UpdateStatus.ActivationInitializing: result = "ActivationInitializing"; break;
                    case UpdateStatus.Cancelled: result = "Cancelled"; break;
                    case UpdateStatus.Downloaded: result = "Downloaded"; break;
                    case UpdateStatus.DownloadError: result = "DownloadError"; break;
                    case UpdateStatus.Downloading: result = "Downloading"; break;
                    case UpdateStatus.None: result = "None"; break;
                    case UpdateStatus.Suspended: result = "Suspended"; break;
                }
                return result;
            }

            /// <summary>
            /// Maps each updater task state to the component status of the same name; any unlisted
            /// value maps to None.
            /// </summary>
            private static UpdateStatus StatusToComponentStatus(UpdaterTaskState state)
            {
                UpdateStatus result = UpdateStatus.None;
                switch (state)
                {
                    case UpdaterTaskState.Activated: result = UpdateStatus.Activated; break;
                    case UpdaterTaskState.Activating: result = UpdateStatus.Activating; break;
                    case UpdaterTaskState.ActivationError: result = UpdateStatus.ActivationError; break;
                    case UpdaterTaskState.ActivationInitializationAborted: result = UpdateStatus.ActivationInitializationAborted; break;
                    case UpdaterTaskState.ActivationInitializing: result = UpdateStatus.ActivationInitializing; break;
                    case UpdaterTaskState.Cancelled: result = UpdateStatus.Cancelled; break;
                    case UpdaterTaskState.Downloaded: result = UpdateStatus.Downloaded; break;
                    case UpdaterTaskState.DownloadError: result = UpdateStatus.DownloadError; break;
                    case UpdaterTaskState.Downloading: result = UpdateStatus.Downloading; break;
                    case UpdaterTaskState.None: result = UpdateStatus.None; break;
                    case UpdaterTaskState.Suspended: result = UpdateStatus.Suspended; break;
                }
                return result;
            }

            /// <summary>
            /// Stores the latest file count for a manifest under the task lock; an id not in
            /// m_UpdateTasks is ignored.
            /// </summary>
            private void UpdateFilesTransferred(Guid manifestId, int filesTransferred)
            {
                lock (m_UpdateTasks)
                {
                    if (m_UpdateTasks.ContainsKey(manifestId))
                    {
                        ManifestTask task = m_UpdateTasks[manifestId];
                        task.FilesTransferred = filesTransferred;
                        if (LiveUpdateComponent.Logger != null)
                        {
                            LiveUpdateComponent.Logger.Warning("Manifest " + manifestId + " updating Files Transferred to : " + filesTransferred);
                        }
                    }
                }
            }

            /// <summary>
            /// Same as UpdateFilesTransferred for the byte count; unknown ids are ignored.
            /// </summary>
            private void UpdateBytesTransferred(Guid manifestId, long bytesTransferred)
            {
                lock (m_UpdateTasks)
                {
                    if (m_UpdateTasks.ContainsKey(manifestId))
                    {
                        ManifestTask task = m_UpdateTasks[manifestId];
                        task.BytesTransferred = bytesTransferred;
                        if (LiveUpdateComponent.Logger != null)
                        {
                            LiveUpdateComponent.Logger.Warning("Manifest " + manifestId + " updating Bytes Transferred to : " + bytesTransferred);
                        }
                    }
                }
            }


            /// <summary>
            /// Counts tasks per status, leaving every count 0 when there are no tasks. Callers
            /// already hold the m_UpdateTasks lock, and Monitor locks are reentrant on the same
            /// thread, so the nested lock does not block. Initializing has no case because
            /// StatusToComponentStatus never produces it.
            /// </summary>
            private void GetStatusCount(
                out int none, out int downloading, out int downloaded, out int suspended,
                out int downloadError, out int cancelled, out int activating,
                out int activationInitializing, out int activationInitializationAborted,
                out int activated, out int activationError)
            {
                none = downloaded = downloading = suspended = downloadError = cancelled = 0;
                activating = activationInitializing = activationInitializationAborted = activated = activationError = 0;

                lock (m_UpdateTasks)
                {
                    foreach (ManifestTask task in m_UpdateTasks.Values)
                    {
                        switch (task.Status)
                        {
                            case UpdateStatus.None: none++; break;
                            case UpdateStatus.Downloading: downloading++; break;
                            case UpdateStatus.Downloaded: downloaded++; break;
                            case UpdateStatus.Suspended: suspended++; break;
                            case UpdateStatus.DownloadError: downloadError++; break;
                            case UpdateStatus.Cancelled: cancelled++; break;
                            case UpdateStatus.Activating: activating++; break;
                            case UpdateStatus.ActivationInitializing: activationInitializing++; break;
                            case UpdateStatus.ActivationInitializationAborted: activationInitializationAborted++; break;
                            case UpdateStatus.Activated: activated++; break;
                            case UpdateStatus.ActivationError: activationError++; break;
                        }
                    }
                }
            }

            /// <summary>
            /// Folds the per-task counts into m_Status and m_UditStatus. Only the Downloading and
            /// Activating phases change anything; in the None phase m_Status keeps whatever the
            /// last check or cancel set.
            /// </summary>
            private void UpdateGlobalStatus()
            {
                UpdateStatus previous = m_Status;
                int none, downloaded, downloading, suspended, downloadError, cancelled, activating, activationInitializing, activationInitializationAborted, activated, activationError;

                lock (m_UpdateTasks)
                {

                    GetStatusCount(out none, out downloading, out downloaded, out suspended, out downloadError, out cancelled,
                                out activating, out activationInitializing, out activationInitializationAborted, out activated, out activationError);

                    // Update Update global status
                    if (m_UditStatus == UpdateOperation.Downloading)
                    {
                        // Any task in an activation state moves the phase to Activating; because
                        // the next test reads the updated phase, the activation rules below apply
                        // within this same call.
                        if (activating >= 1 || activationInitializing >= 1 || activationInitializationAborted >= 1 || activationError >= 1 || activated >= 1)
                            m_UditStatus = UpdateOperation.Activating;
                    }
                    if (m_UditStatus == UpdateOperation.Downloading)
                    {
                        // After a download failure the run ends only once every task has settled
                        // as errored, cancelled, downloaded or suspended. Example with 3 tasks:
                        // DownloadError, Downloaded and Suspended sum to 3, so all updates are
                        // cancelled and DownloadError is reported; if the third were still
                        // Downloading the sum would be 2 and nothing changes this call. UpdateTask
                        // suspends the other downloads on the first error, which drives them to
                        // settle.
                        if (downloadError >= 1)
                        {
                            if (downloadError + cancelled + downloaded + suspended == m_UpdateTasks.Count)
                            {
                                m_UditStatus = UpdateOperation.None;
                                CancelPendingUpdate();
                                m_Status = UpdateStatus.DownloadError;
                            }
                        }
                        else if (downloading >= 1)
                        {
                            m_Status = UpdateStatus.Downloading;
                        }
                        else if (suspended >= 1)
                        {

                            // A suspension counts as final only when every task has settled; the
                            // phase then returns to None so a later DoUpdates run can resume the
                            // pending update.
                            if (downloadError + cancelled + downloaded + suspended == m_UpdateTasks.Count)
                            {
                                m_Status = UpdateStatus.Suspended;
                                m_UditStatus = UpdateOperation.None;
                            }
                        }
                        else if (cancelled >= 1)
                        {
                            m_Status = UpdateStatus.Cancelled;
                        }
                        else if (none + downloading == m_UpdateTasks.Count)
                        {
                            m_Status = UpdateStatus.Downloading;
                        }
                        else if (downloaded == m_UpdateTasks.Count)
                        {
                            m_Status = UpdateStatus.Downloaded;
                            m_UditStatus = UpdateOperation.Activating;
                        }
                        else // If nothing above, then initializing
                        {
                            m_Status = UpdateStatus.Initializing;
                        }
                    }
                    else if (m_UditStatus == UpdateOperation.Activating)
                    {
                        // An activation error is reported at once, but the phase stays Activating
                        // until every task has ended as aborted, activated or errored.
                        if (activationError >= 1)
                        {
                            m_Status = UpdateStatus.ActivationError;
                            if (activationInitializationAborted + activated + activationError == m_UpdateTasks.Count)
                            {
                                m_UditStatus = UpdateOperation.None;
                            }
                        }
                        else if (activating >= 1)
                        {
                            m_Status = UpdateStatus.Activating;
                        }
                        else if (activated == m_UpdateTasks.Count)
                        {
                            // Every task activated: the run is complete and the phase returns to
                            // None.
                            m_Status = UpdateStatus.Activated;
                            m_UditStatus = UpdateOperation.None;
                        }
                        else if (activated + activationInitializationAborted == m_UpdateTasks.Count)
                        {
                            m_waitingForRestart = true;
                            m_UditStatus = UpdateOperation.None;
                            m_Status = UpdateStatus.ActivationInitializationAborted;
                        }
                        else // If nothing above, then initializing
                        {
                            m_Status = UpdateStatus.ActivationInitializing;
                        }
                    }

                    if (LiveUpdateComponent.Logger != null)
                    {
                        LiveUpdateComponent.Logger.Warning("Updating global status from " + StatusToString(previous) + " to " + StatusToString(m_Status));
                    }
                }
            }

            /// <summary>
            /// Central handler for every updater event: it finds the manager's task with the same
            /// manifest id, copies its state into the local task, reacts to errors and deferred
            /// suspensions, then recomputes the global status.
            /// </summary>
            private void UpdateTask(Guid manifestId)
            {
                lock (m_UpdateTasks)
                {
                    if (m_UpdateTasks.ContainsKey(manifestId))
                    {
                        ManifestTask task = m_UpdateTasks[manifestId];

                        foreach (UpdaterTask tmpTask in ApplicationUpdaterManager.GetTasks())
                        {
                            if (tmpTask.Manifest.ManifestId == manifestId)
                            {
                                UpdateStatus previousStatus = task.Status;

                                task.Status = StatusToComponentStatus(tmpTask.State);

                                if (LiveUpdateComponent.Logger != null)
                                {
                                    LiveUpdateComponent.Logger.Warning("Manifest " + manifestId + " updating status from " + StatusToString(previousStatus) + " to " + StatusToString(task.Status));
                                }

                                // The first download error suspends all other downloads so the
                                // error rule in UpdateGlobalStatus can see every task settle.
                                if (task.Status == UpdateStatus.DownloadError)
                                {
                                    if (LiveUpdateComponent.Logger != null)
                                    {
                                        LiveUpdateComponent.Logger.Warning("A failed download has been detected. Suspending all downloads");
                                    }

                                    SuspendAllDownloads();
                                }

                                // A task flagged while still None is not suspended on the event
                                // where it first turns Downloading, since previousStatus is then
                                // None; it is suspended on its next event. Example:
                                // DownloadStarted moves it None to Downloading, then its first
                                // progress event finds previous Downloading with the flag set and
                                // calls SuspendDownload.
                                if (task.Status == UpdateStatus.Downloading && task.DownloadSuspensionTriggered && previousStatus != UpdateStatus.None)
                                {
                                    if (LiveUpdateComponent.Logger != null)
                                    {
                                        LiveUpdateComponent.Logger.Warning("A download suspension has been triggered. Suspending download for manifest " + manifestId);
                                    }
                                    lock (m_ApplicationUpdaterManager)
                                    {
                                        m_ApplicationUpdaterManager.SuspendDownload(task.Manifest);
                                    }
                                }

                                // A failed activation cancels every pending update;
                                // CancelPendingUpdate does nothing when a restart is awaited.
                                if (task.Status == UpdateStatus.ActivationError)
                                {
                                    if (LiveUpdateComponent.Logger != null)
                                    {
                                        LiveUpdateComponent.Logger.Warning("A failed activation has been detected. Cancelling all updates");
                                    }

                                    CancelPendingUpdate();
                                }

                                break;
                            }
                        }
                    }

                    // Runs even when the id is unknown, so the global status is always recomputed
                    // after any event.
                    UpdateGlobalStatus();
                }
                
            }

            /// <summary>
            /// Each handler below logs the event and forwards its manifest id to UpdateTask,
            /// running on whichever thread the manager raises the event on.
            /// </summary>
            private void manager_DownloadStarted(object sender, DownloadStartedEventArgs e)
            {
                if (LiveUpdateComponent.Logger != null)
                {
                    LiveUpdateComponent.Logger.Warning("Download started for manifest " + e.Manifest.ManifestId);
                }
                UpdateTask(e.Manifest.ManifestId);
            }

            private void manager_DownloadProgress(object sender, DownloadProgressEventArgs e)
            {
                if (LiveUpdateComponent.Logger != null)
                {
                    LiveUpdateComponent.Logger.Warning("Download progress for manifest(" + e.Manifest.ManifestId + "): " + e.FilesTransferred + "/" + e.FilesTotal + " (" + e.BytesTransferred + "/" + e.BytesTotal + ")");
                }
                // Counters are stored before UpdateTask so the recomputed status and any
                // UpdateFound readers see the current progress.
                UpdateFilesTransferred(e.Manifest.ManifestId, e.FilesTransferred);
                UpdateBytesTransferred(e.Manifest.ManifestId, e.BytesTransferred);
                UpdateTask(e.Manifest.ManifestId);
            }

            private void manager_DownloadSuspended(object sender, DownloadSuspendedEventArgs e)
            {
                if (LiveUpdateComponent.Logger != null)
                {
                    LiveUpdateComponent.Logger.Warning("Download suspended for manifest(" + e.Manifest.ManifestId + "): " + e.FilesTransferred + "/" + e.FilesTotal + " (" + e.BytesTransferred + "/" + e.BytesTotal + ")");
                }
                // A suspended download reports how far it got; storing it lets a later resume
                // report Pending progress from these values.
                UpdateFilesTransferred(e.Manifest.ManifestId, e.FilesTransferred);
                UpdateBytesTransferred(e.Manifest.ManifestId, e.BytesTransferred);
                UpdateTask(e.Manifest.ManifestId);
            }

            private void manager_DownloadError(object sender, ManifestErrorEventArgs e)
            {
                if (LiveUpdateComponent.Logger != null)
                {
                    LiveUpdateComponent.Logger.Debug("Download Error: " + e.Exception);
                }
                UpdateTask(e.Manifest.ManifestId);
            }

            /// <summary>
            /// Activation starts only from here: after UpdateTask records this manifest, m_Status
            /// is Downloaded only when every task is downloaded, and then all manifests are
            /// activated together through the updater obtained for the same id.
            /// </summary>
            private void manager_DownloadCompleted(object sender, ManifestEventArgs e)
            {
                if (LiveUpdateComponent.Logger != null)
                {
                    LiveUpdateComponent.Logger.Warning("Download completed for manifest " + e.Manifest.ManifestId);
                }
                UpdateTask(e.Manifest.ManifestId);
                if (m_Status == UpdateStatus.Downloaded)
                {
                    List<Manifest> manifests = new List<Manifest>();
                    foreach (ManifestTask task in m_UpdateTasks.Values)
                    {
                        manifests.Add(task.Manifest);

                        if (LiveUpdateComponent.Logger != null)
                        {
                            LiveUpdateComponent.Logger.Warning("Activating manifest " + task.Manifest.ManifestId);
                        }
                    }
                    ApplicationUpdaterManager m_ApplicationUpdaterManagerSync = ApplicationUpdaterManager.GetUpdater(m_ComponentId.ToString());
                    m_ApplicationUpdaterManagerSync.Activate(manifests.ToArray());
                }
            }
            private void manager_ActivationInitializing(object sender, ManifestEventArgs e)
            {
                if (LiveUpdateComponent.Logger != null)
                {
                    LiveUpdateComponent.Logger.Warning("Activation initializing for manifest " + e.Manifest.ManifestId);
                }
                UpdateTask(e.Manifest.ManifestId);
            }

            private void manager_ActivationStarted(object sender, ManifestEventArgs e)
            {
                if (LiveUpdateComponent.Logger != null)
                {
                    LiveUpdateComponent.Logger.Warning("Activation started for manifest " + e.Manifest.ManifestId);
                }
                UpdateTask(e.Manifest.ManifestId);
            }

            private void manager_ActivationInitializingAborted(object sender, ManifestEventArgs e)
            {
                if (LiveUpdateComponent.Logger != null)
                {
                    LiveUpdateComponent.Logger.Warning("Activation initializing aborted for manifest " + e.Manifest.ManifestId);
                }

                // An empty "liveupdate" marker file is created in the application folder when
                // activation is deferred; an existing file is left alone and creation errors are
                // ignored. FinalizePendingFiles deletes it.
                if (!File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "liveupdate")))
                {
                    try
                    {
                        using (new StreamWriter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "liveupdate")))
                        {
                        }
                    }
                    catch
                    {
                        // do nothing
                    }
                }
                UpdateTask(e.Manifest.ManifestId);
            }

            private void manager_ActivationError(object sender, ManifestErrorEventArgs e)
            {
                if (LiveUpdateComponent.Logger != null)
                {
                    LiveUpdateComponent.Logger.Warning("Activation error for manifest " + e.Manifest.ManifestId);
                }
                // Resetting the message state to Unknown keeps a later CheckForUpdates from being
                // blocked by a stale Pending state.
                m_UpdateStatus = MessageState.Unknown;
                UpdateTask(e.Manifest.ManifestId);
            }

            private void manager_ActivationCompleted(object sender, Microsoft.ApplicationBlocks.Updater.ActivationCompleteEventArgs e)
            {
                if (LiveUpdateComponent.Logger != null)
                {
                    LiveUpdateComponent.Logger.Warning("Activation completed for manifest " + e.Manifest.ManifestId);
                }
                UpdateTask(e.Manifest.ManifestId);
            }

            #endregion

            #region Public Methods
            /// <summary>
            /// Shares the static logger, gets the manager for the id, subscribes all ten updater
            /// events, stores the configuration and creates the signal event and both threads
            /// without starting them. m_Status and m_UditStatus start at their zero values, None.
            /// </summary>
            public LiveUpdateComponent(int updaterId, Version version, string manifestsURI)
            {
                // Initializing Log & Log Identifier
                if (m_Logger == null)
                {
                    m_Logger = Log.GetLogger(LoggerCategory);
                }

                if (LiveUpdateComponent.Logger != null)
                    LiveUpdateComponent.Logger.Warning("LiveUpdate component is initializing.");

                // Getting updater singleton
                m_ApplicationUpdaterManager = ApplicationUpdaterManager.GetUpdater(updaterId.ToString());
                // These ten subscriptions are the only route by which updater progress reaches
                // m_UpdateTasks.
                m_ApplicationUpdaterManager.DownloadStarted += new DownloadStartedEventHandler(manager_DownloadStarted);
                m_ApplicationUpdaterManager.DownloadProgress += new DownloadProgressEventHandler(manager_DownloadProgress);
                m_ApplicationUpdaterManager.DownloadCompleted += new DownloadCompletedEventHandler(manager_DownloadCompleted);
                m_ApplicationUpdaterManager.DownloadError += new DownloadErrorEventHandler(manager_DownloadError);
                m_ApplicationUpdaterManager.DownloadSuspended += new DownloadSuspendedEventHandler(manager_DownloadSuspended);
                m_ApplicationUpdaterManager.ActivationInitializing += new ActivationInitializingEventHandler(manager_ActivationInitializing);
                m_ApplicationUpdaterManager.ActivationStarted += new ActivationStartedEventHandler(manager_ActivationStarted);
                m_ApplicationUpdaterManager.ActivationInitializationAborted += new ActivationInitializationAbortedEventHandler(manager_ActivationInitializingAborted);
                m_ApplicationUpdaterManager.ActivationError += new ActivationErrorEventHandler(manager_ActivationError);
                m_ApplicationUpdaterManager.ActivationCompleted += new ActivationCompletedEventHandler(manager_ActivationCompleted);

                // Unknown means no check has produced a New or Pending result yet.
                m_UpdateStatus = MessageState.Unknown;

                m_ManifestsURI = manifestsURI;
                m_Version = version;
                m_ComponentId = updaterId;

                // Events initialization
                m_CheckForUpdatesEvent = new AutoResetEvent(false);

                // Checking for updates thread (but not started)
                m_CheckForUpdatesThread = new System.Threading.Thread(new ThreadStart(AutoCheckUpdate));
                // Background threads do not keep the process alive when the foreground threads
                // exit.
                m_CheckForUpdatesThread.IsBackground = true;
                m_CheckForUpdatesThread.Name = "CheckUpdates";

                // Checking for updates and download (but not started)
                m_UpdatesThread = new System.Threading.Thread(new ThreadStart(DoUpdates));
                // StartUpdateThread replaces this thread object with a new one before starting, so
                // this instance is only joined by Dispose.
                m_UpdatesThread.IsBackground = true;
                m_UpdatesThread.Name = "DoUpdates";
                
            }

            /// <summary>
            /// Dispose(false) does nothing, since the event and threads are managed objects the
            /// finalizer must not touch.
            /// </summary>
            ~LiveUpdateComponent()
            {
                // Calls the method to clean up.
                Dispose(false);
            }

            public void Dispose()
            {
                // Calls the method to clean up.
                Dispose(true);
                // Tells the Garbage Collector not to call the Finalize method.
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Only the disposing path cleans up: signal the check loop, join it for up to 5
            /// seconds and abort it if still alive, close the event, then join or abort the update
            /// thread the same way.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {

                if (disposing)
                {
                    // Cleaning
                    if (m_CheckForUpdatesEvent != null)
                    {
                        // Setting the event first lets the loop leave at its wait instead of
                        // running into the 5-second join limit; a pass stuck in a network call can
                        // still outlast it and be aborted.
                        m_CheckForUpdatesEvent.Set();
                    }
                    lock (m_CheckForUpdatesThread)
                    {
                        if (m_CheckForUpdatesThread != null && m_CheckForUpdatesThread.IsAlive)
                        {
                            m_CheckForUpdatesThread.Join(5000);
                            if (m_CheckForUpdatesThread.IsAlive)
                                m_CheckForUpdatesThread.Abort();
                        }
                    }
                    if (m_CheckForUpdatesEvent != null)
                    {
                        // After Close, any further wait throws ObjectDisposedException, which
                        // AutoCheckUpdate catches.
                        m_CheckForUpdatesEvent.Close();
                    }
                    if (m_UpdatesThread != null && m_UpdatesThread.IsAlive)
                    {
                        m_UpdatesThread.Join(5000);
                        if (m_UpdatesThread.IsAlive)
                            m_UpdatesThread.Abort();
                    }
                    if (m_Logger != null)
                    {
                        // m_Logger is static, so this silences logging for every instance until
                        // another constructor creates a logger.
                        m_Logger = null;
                    }
                }
            }
            /// <summary>
            /// Pass-through to the manager: returns -1 when there is no manager, and the setter is
            /// ignored in that case.
            /// </summary>
            public int WaitForApplicationExitPid
            {
                get
                {
                    if (m_ApplicationUpdaterManager != null)
                        return m_ApplicationUpdaterManager.WaitForApplicationExitPid;
                    return -1;
                }
                set
                {
                    if (m_ApplicationUpdaterManager != null)
                        m_ApplicationUpdaterManager.WaitForApplicationExitPid = value;
                }
            }

            /// <summary>
            /// Pass-through to the manager: returns an empty string when there is no manager, and
            /// the setter is ignored in that case.
            /// </summary>
            public string ApplicationToRestart
            {
                get
                {
                    if (m_ApplicationUpdaterManager != null)
                        return m_ApplicationUpdaterManager.ApplicationToRestart;
                    return "";
                }
                set
                {
                    if (m_ApplicationUpdaterManager != null)
                        m_ApplicationUpdaterManager.ApplicationToRestart = value;
                }
            }

            /// <summary>
            /// Pass-through to the manager's proxy setting, with the same empty-string fallback and
            /// ignored setter.
            /// </summary>
            public string Proxy
            {
                get
                {
                    if (m_ApplicationUpdaterManager != null)
                        return m_ApplicationUpdaterManager.Proxy;
                    return "";
                }
                set
                {
                    if (m_ApplicationUpdaterManager != null)
                        m_ApplicationUpdaterManager.Proxy = value;
                }
            }

            
            /// <summary>
            /// Reinitializes the manager, resets the message state and clears the cache flag, so
            /// the next CheckForUpdate queries the server instead of answering from cache.
            /// </summary>
            public void ReinitializeUpdater()
            {
                if (m_ApplicationUpdaterManager != null)
                    m_ApplicationUpdaterManager.ReInitialize();

                m_UpdateStatus = MessageState.Unknown;
                m_DownloadWasPerformed = false;
            }
            public string WebLoggerURI
            {
                get
                {
                    return m_WebLoggerURI;
                }
                set
                {
                    m_WebLoggerURI = value;
                }
            }
            public string WebLoggerLog
            {
                get
                {
                    return m_WebLoggerLog;
                }
                set
                {
                    m_WebLoggerLog = value;
                }
            }
            public bool WaitingForRestart
            {
                // Set by UpdateGlobalStatus when activation needs a restart; nothing shown clears
                // it.
                get { return m_waitingForRestart; }
                set { m_waitingForRestart = true; }
            }
            /// <summary>
            ///  Checks for completed operation waiting to be applied.
            /// </summary>
            public static void FinalizePendingFiles(out bool rebootRequired)
            {
                // The flag becomes true only when a file move or the marker deletion had to be
                // deferred to the next reboot.
                rebootRequired = false;
                // Hack...
                // Wait for the post-exit activation process to end before replacing files
                int loopCount = 0;
                bool all = true;
                // Up to 30 passes; a pass that finds no process named
                // PostApplicationExitActivationProcess, or its .vshost variant, ends the loop.
                // Each pass that does find one sleeps 100 ms, so the wait is about 3 seconds at
                // most. Example: the process is gone by the third pass, giving two sleeps, about
                // 200 ms.
                for (loopCount = 0; loopCount < 30 && all != false; loopCount++)
                {
                    all = false;
                    try
                    {
                        foreach (Process p in Process.GetProcesses())
                        {
                            if (String.Equals(p.ProcessName, "PostApplicationExitActivationProcess", StringComparison.OrdinalIgnoreCase) ||
                                String.Equals(p.ProcessName, "PostApplicationExitActivationProcess.vshost", StringComparison.OrdinalIgnoreCase))
                            {
                                all = true;
                            }
                        }
                    }
                    catch (Exception e) when (e is Win32Exception || e is InvalidOperationException)
                    {
                        // When a process's name cannot be read, or the process ended while the
                        // list was read, the pass is abandoned without sleeping and tried again.
                        // It still counts as one of the 30 passes.
                        all = true;
                        continue;
                    }
                    // The sleep runs only after a complete pass that still found the process.
                    Thread.Sleep(100);
                }
                // end of Hack...

                const string updateExtension = ".updtmp";
                // Each staged file "name.updtmp" replaces "name": for "App.dll.updtmp" the
                // 7-character extension is cut, leaving "App.dll". Directory.GetFiles without a
                // SearchOption looks only in the top application folder.
                foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*" + updateExtension))
                {
                    string destFile = file.Substring(0, file.Length - updateExtension.Length);

                    try
                    {
                        // The target is deleted first because File.Move throws when the
                        // destination exists; File.Delete does not throw when the file is absent.
                        File.Delete(destFile);
                        File.Move(file, destFile);
                    }
                    catch
                    {
                        // Can't delete or move, flag for pending file move on reboot 
                        MoveFileEx(file, destFile,
                            MOVEFILE_DELAY_UNTIL_REBOOT |
                            MOVEFILE_REPLACE_EXISTING);
                        // When the delete or move fails, for example because the file is in use,
                        // MoveFileEx with delay-until-reboot and replace-existing registers the
                        // rename for the next boot, and the caller is told a reboot is required.
                        rebootRequired = true;
                    }
                }
                // The marker is removed last; if that fails, MoveFileEx with a null new name and
                // delay-until-reboot schedules the file's deletion at the next boot.
                try
                {
                    if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "liveupdate")))
                    {
                        File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "liveupdate"));
                    }
                }
                catch
                {
                    // Can't delete, flag for pending file deletion on reboot 
                    MoveFileEx(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "liveupdate"), null,
                        MOVEFILE_DELAY_UNTIL_REBOOT);
                    rebootRequired = true;
                }
            }

            /// <summary>
            /// Stores the new interval and starts the check thread if it is not running; a running
            /// loop picks up the interval after its current wait.
            /// </summary>
            public void ChangeAutoCheckInterval(int interval)
            {
                AutoCheckUpdateInterval = interval;

                StartAutoCheck();
            }

            /// <summary>
            /// Guarded by a lock on the thread object; the thread is started only when it is not
            /// already alive.
            /// </summary>
            public void StartAutoCheck()
            {
                lock (m_CheckForUpdatesThread)
                {
                    if (m_CheckForUpdatesThread != null && m_CheckForUpdatesEvent != null && !m_CheckForUpdatesThread.IsAlive)
                    {
                        if (LiveUpdateComponent.Logger != null)
                            LiveUpdateComponent.Logger.Warning("Automatic Check for update started, interval:" + m_WaitTimeout);
                        m_CheckForUpdatesThread.Start();
                    }
                }
            }

            /// <summary>
            /// Signals the loop, waits up to 5 seconds, aborts if needed, then builds a fresh
            /// unstarted thread, since a Thread object cannot be started twice; StartAutoCheck can
            /// then start checking again.
            /// </summary>
            public void StopAutoCheck()
            {
                lock (m_CheckForUpdatesThread)
                {
                    if (m_CheckForUpdatesThread != null && m_CheckForUpdatesEvent != null && m_CheckForUpdatesThread.IsAlive)
                    {
                        if (LiveUpdateComponent.Logger != null)
                            LiveUpdateComponent.Logger.Warning("Automatic Check for update stopped");
                        m_CheckForUpdatesEvent.Set();
                        m_CheckForUpdatesThread.Join(5000);
                        if (m_CheckForUpdatesThread.IsAlive)
                        {
                            try
                            {
                                m_CheckForUpdatesThread.Abort();
                            }
                            catch
                            {
                                // Catch and ignore exception when unable to abort thread.
                            }
                        }
                        m_CheckForUpdatesThread = new System.Threading.Thread(new ThreadStart(AutoCheckUpdate));
                        m_CheckForUpdatesThread.Name = "CheckUpdates";
                        m_CheckForUpdatesThread.IsBackground = true;
                    }
                }
            }

            /// <summary>
            /// Returns false while a run is active and true while a restart is awaited, without
            /// touching the tasks. Otherwise it asks the manager for pending tasks; if some exist
            /// but the server has newer manifests, the pending ones are marked deprecated and false
            /// is returned so the caller downloads the new ones, else the pending tasks fill
            /// m_UpdateTasks and the result is whether they list any files.
            /// </summary>
            public bool CheckPendingUpdates()
            {
                if (m_UditStatus != UpdateOperation.None)
                {
                    if (LiveUpdateComponent.Logger != null)
                        LiveUpdateComponent.Logger.Warning("Checking for pending update operation aborted because an update is running.");

                    return false;
                }

                if (WaitingForRestart)
                {
                    return true;
                }

                if (LiveUpdateComponent.Logger != null)
                    LiveUpdateComponent.Logger.Warning("Checking for pending update");

                // The manager is queried with the current directory set to the executable's
                // folder, as on every other updater call.
                Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
                UpdaterTask[] pendingTasks = null;
                try
                {
                    pendingTasks = m_ApplicationUpdaterManager.CheckForPendingUpdates();
                }
                catch (TypeInitializationException)
                {
                    // Type initialization exception can be raised
                    // when ReInitialize() is called right after an Activate (see the updater documentation)
                }

                // A TypeInitializationException left pendingTasks null, which is handled here the
                // same as no pending update.
                if (pendingTasks != null && pendingTasks.Length > 0)
                {
                    // There are pending updates

                    // Check whether a newer update is available before resuming the pending one
                    lock (m_UpdateTasks)
                    {
                        // The old tasks are cleared before the server is queried for newer
                        // manifests.
                        m_UpdateTasks.Clear();
                    }

                    Manifest[] newUpdateTasks = null;
                    try
                    {
                        // Any error from this query is ignored and treated as no newer update, so
                        // the pending update is kept.
                        newUpdateTasks = m_ApplicationUpdaterManager.CheckForUpdates(new Uri(m_ManifestsURI), m_Version);
                    }
                    catch { }

                    foreach (UpdaterTask task in pendingTasks)
                    {
                        if (LiveUpdateComponent.Logger != null)
                            LiveUpdateComponent.Logger.Warning("Pending update found for manifest " + task.Manifest.ManifestId + " (task: " + task.TaskId + ")");
                    }
                    if (newUpdateTasks != null && newUpdateTasks.Length > 0)
                    {
                        // The deprecated manifests are cancelled at the start of the next
                        // DoUpdates run; returning false here sends the current caller on to
                        // CheckForUpdates.
                        MarkPendingUpdatesAsDeprecated();
                        return false;
                    }


                    // No new manifest are found, fill m_UpdateTasks with existing tasks 
                    lock (m_UpdateTasks)
                    {
                        m_UpdateTasks.Clear();

                        foreach (UpdaterTask task in pendingTasks)
                        {
                            // Dictionary.Add throws ArgumentException if two tasks share a
                            // manifest id.
                            m_UpdateTasks.Add(task.Manifest.ManifestId, new ManifestTask(task));
                        }
                    }

                    // The Pending state makes CheckForUpdates return false until
                    // CancelPendingUpdate, an activation error or ReinitializeUpdater resets it.
                    // Example: pending tasks whose files were all excluded give FilesTotal 0, so
                    // false is returned while the state stays Pending.
                    m_Status = UpdateStatus.Suspended;
                    m_UpdateStatus = MessageState.Pending;
                    return (FilesTotal > 0);
                }

                if (LiveUpdateComponent.Logger != null)
                    LiveUpdateComponent.Logger.Warning("No pending update found");

                return false;
            }

            /// <summary>
            /// Public check that may answer from the two-minute cache.
            /// </summary>
            public bool CheckForUpdate()
            {
                return CheckForUpdates(true);
            }

            /// <summary>
            /// Each call creates and starts a new DoUpdates thread at AboveNormal priority and
            /// replaces the stored reference; the guards inside DoUpdates keep overlapping runs
            /// from starting a second download.
            /// </summary>
            public void StartUpdateThread()
            {
                // New update, launch another thread

                m_UpdatesThread = new System.Threading.Thread(new ThreadStart(DoUpdates));
                m_UpdatesThread.Priority = System.Threading.ThreadPriority.AboveNormal;
                m_UpdatesThread.Name = "DoUpdates";
                m_UpdatesThread.IsBackground = true;
                m_UpdatesThread.Start();
            }

            public void SuspendAllDownloads()
            {
                // Nothing is suspended once a restart is awaited.
                if (WaitingForRestart)
                    return;

                lock (m_UpdateTasks)
                {
                    foreach (ManifestTask task in m_UpdateTasks.Values)
                    {
                        // Tasks that have not started cannot be suspended yet, so they are flagged
                        // and UpdateTask suspends them after they report Downloading; tasks in any
                        // other state than None or Downloading are left alone.
                        if (task.Status == UpdateStatus.None)
                        {
                            task.DownloadSuspensionTriggered = true;
                        }

                        if (task.Status == UpdateStatus.Downloading)
                        {
                            if (LiveUpdateComponent.Logger != null)
                            {
                                LiveUpdateComponent.Logger.Warning("SuspendDownload for manifest " + task.Manifest.ManifestId);
                            }

                            m_ApplicationUpdaterManager.SuspendDownload(task.Manifest);
                        }
                    }
                }
            }

            public void CancelPendingUpdate()
            {
                // Cancelling is skipped once a restart is awaited, so activation already under way
                // is not undone.
                if (WaitingForRestart)
                    return;

                if (LiveUpdateComponent.Logger != null)
                {
                    LiveUpdateComponent.Logger.Warning("CancelPendingUpdate");
                }

                Environment.CurrentDirectory = Path.GetDirectoryName(Application.ExecutablePath);
                // After the manager cancels, the message state returns to Unknown so the next
                // check can report a New update, and Cancelled becomes the global status.
                m_ApplicationUpdaterManager.CancelPendingUpdates();
                m_UpdateStatus = MessageState.Unknown;
                m_Status = UpdateStatus.Cancelled;
            }

            private bool m_waitingForRestart = false;
            /// <summary>
            /// True once a server query has finished, even a failed one; it enables the two-minute
            /// cache in CheckForUpdates.
            /// </summary>
            private bool m_DownloadWasPerformed;
            /// <summary>
            /// Unknown, New or Pending, as returned by Type; Pending blocks new checks.
            /// </summary>
            private MessageState m_UpdateStatus;

            /// <summary>
            /// Returns false while a run is active, a restart is awaited or a pending update is
            /// unhandled. Otherwise it answers from cache when allowed, or clears the tasks,
            /// queries the server and fills m_UpdateTasks with one ManifestTask per new manifest,
            /// returning whether they list any files.
            /// </summary>
            protected bool CheckForUpdates(bool useCache)
            {
                if (m_UditStatus != UpdateOperation.None)
                {
                    if (LiveUpdateComponent.Logger != null)
                        LiveUpdateComponent.Logger.Warning("Checking for update operation aborted because an update is running.");

                    return false;
                }

                if (m_waitingForRestart)
                {
                    return false;
                }

                // Pending update not handled
                if (m_UpdateStatus == MessageState.Pending)
                {
                    return false;
                }

                // Age of the manager's last check, measured in UTC.
                TimeSpan lastCheck = DateTime.UtcNow - m_ApplicationUpdaterManager.LastCheck;

                if (m_DownloadWasPerformed)
                {
                    // Example: with useCache true and the last check 90 seconds ago the answer is
                    // FilesTotal > 0 from the current tasks, with no network call; after 3 minutes
                    // the server is queried again.
                    if (useCache && lastCheck.TotalMinutes < 2)
                    {
                        if (LiveUpdateComponent.Logger != null)
                            LiveUpdateComponent.Logger.Warning("Checking for new update [USING CACHE]");

                        return FilesTotal > 0;
                    }
                }

                m_DownloadWasPerformed = false;

                if (LiveUpdateComponent.Logger != null)
                    LiveUpdateComponent.Logger.Warning("Checking for new update");

                Manifest[] newUpdates = null;
                lock (m_UpdateTasks)
                {
                    // Tasks are cleared before the query, so after a failed query every total
                    // reads 0.
                    m_UpdateTasks.Clear();
                }
                try
                {
                    Environment.CurrentDirectory = Path.GetDirectoryName(Application.ExecutablePath);

                    newUpdates = m_ApplicationUpdaterManager.CheckForUpdates(new Uri(m_ManifestsURI), m_Version);

                }
                catch (System.Net.WebException e)
                {
                    if (LiveUpdateComponent.Logger != null)
                        LiveUpdateComponent.Logger.Error("WebException :" + e.Message);

                    // A WebException whose message contains "404" is treated as no update; any
                    // other is rethrown, so AutoCheckUpdate skips that pass, DoUpdates records
                    // DownloadError and CheckForUpdate passes it to its caller.
                    if (e.Message.IndexOf("404") == -1)
                    {
                        throw e;
                    }
                }
                catch (System.IO.IOException e)
                {
                    if (LiveUpdateComponent.Logger != null)
                        LiveUpdateComponent.Logger.Error("IOException :" + e.Message);
                }
                catch (System.UriFormatException e)
                {
                    if (LiveUpdateComponent.Logger != null)
                        LiveUpdateComponent.Logger.Error("UriFormatException :" + e.Message);
                }
                catch (System.Xml.XmlException e)
                {
                    if (LiveUpdateComponent.Logger != null)
                        LiveUpdateComponent.Logger.Error("XmlException :" + e.Message);
                }
                catch (TypeInitializationException e)
                {
                    if (LiveUpdateComponent.Logger != null)
                        LiveUpdateComponent.Logger.Error("XmlException :" + e.Message);
                }
                // Marked even after a swallowed failure, so for the next two minutes a cached
                // check answers false.
                m_DownloadWasPerformed = true;
                // Any updates ?
                if (m_UpdateStatus != MessageState.Pending && newUpdates != null && newUpdates.Length > 0)
                {
                    if (LiveUpdateComponent.Logger != null)
                    {
                        foreach (Manifest newUpdate in newUpdates)
                        {
                            LiveUpdateComponent.Logger.Warning("New update found for manifest " + newUpdate.ManifestId);
                        }
                    }

                    lock (m_UpdateTasks)
                    {
                        m_UpdateTasks.Clear();

                        foreach (Manifest manifest in newUpdates)
                        {
                            // Dictionary.Add throws ArgumentException if the server lists the same
                            // manifest id twice.
                            m_UpdateTasks.Add(manifest.ManifestId, new ManifestTask(manifest));
                        }
                    }
                    // Example: a new manifest with no file entries sets New but returns false,
                    // since FilesTotal is 0.
                    m_UpdateStatus = MessageState.New;
                    return (FilesTotal > 0);
                }
                else
                {
                    if (LiveUpdateComponent.Logger != null)
                        LiveUpdateComponent.Logger.Warning("No new update found");
                }

                return false;
            }

            #endregion
            #region Properties

            /// <summary>
            /// Sum over all tasks under the task lock, 0 when there are none; two manifests with 3
            /// and 5 files transferred give 8.
            /// </summary>
            public int FilesTransferred
            {
                get
                {
                    int result = 0;
                    lock (m_UpdateTasks)
                    {
                        foreach (ManifestTask task in m_UpdateTasks.Values)
                        {
                            result += task.FilesTransferred;
                        }
                    }
                    return result;
                }
            }

            /// <summary>
            /// Sum of the per-task totals, which already exclude files the updater skipped for
            /// pending tasks.
            /// </summary>
            public int FilesTotal
            {
                get
                {
                    int result = 0;
                    lock (m_UpdateTasks)
                    {
                        foreach (ManifestTask task in m_UpdateTasks.Values)
                        {
                            result += task.FilesTotal;
                        }
                    }
                    return result;
                }
            }

            /// <summary>
            /// Sum of the bytes transferred across all tasks, read under the task lock.
            /// </summary>
            public long BytesTransferred
            {
                get
                {
                    long result = 0;
                    lock (m_UpdateTasks)
                    {
                        foreach (ManifestTask task in m_UpdateTasks.Values)
                        {
                            result += task.BytesTransferred;
                        }
                    }
                    return result;
                }
            }

            /// <summary>
            /// Sum of the per-task byte totals taken from the filesize attributes, less any
            /// excluded bytes.
            /// </summary>
            public long BytesTotal
            {
                get
                {
                    long result = 0;
                    lock (m_UpdateTasks)
                    {
                        foreach (ManifestTask task in m_UpdateTasks.Values)
                        {
                            result += task.BytesTotal;
                        }
                    }
                    return result;
                }
            }

            public UpdateStatus Status
            {
                get { return m_Status; }
            }

            /// <summary>
            /// Unknown, New or Pending, telling a caller whether the last result was a fresh or a
            /// resumed update.
            /// </summary>
            public MessageState Type
            {
                get { return m_UpdateStatus; }
            }

            public string ManifestsURI
            {
                get { return m_ManifestsURI; }
                set { m_ManifestsURI = value; }
            }

            /// <summary>
            /// Milliseconds, passed to WaitOne on each wait: -1 waits forever, and any other
            /// negative value makes WaitOne throw ArgumentOutOfRangeException.
            /// </summary>
            public int AutoCheckUpdateInterval
            {
                get { return m_WaitTimeout; }
                set
                {
                    if (LiveUpdateComponent.Logger != null)
                        LiveUpdateComponent.Logger.Warning("New interval for automatic check update features : " + value);
                    m_WaitTimeout = value;
                }
            }

            /// <summary>
            /// Null before the first construction and after any Dispose, which is why every log
            /// call checks it first.
            /// </summary>
            public static ILogger Logger
            {
                get
                {
                    return m_Logger;
                }
            }

            public static string LoggerCategory
            {
                get
                {
                    return m_LoggerCategory;
                }
            }

            public static int LoggerIdentifier
            {
                get
                {
                    return m_LoggerIdentifier;
                }
            }

            #endregion
            #region MoveFileEx PInvoke defs

            /// <summary>
            /// Standard Win32 flag values for MoveFileEx: replace an existing destination, and
            /// defer the operation until the next reboot.
            /// </summary>
            private const int MOVEFILE_REPLACE_EXISTING = 0x1;
            private const int MOVEFILE_DELAY_UNTIL_REBOOT = 0x4;

            /// <summary>
            /// Unicode P/Invoke into kernel32 MoveFileEx, used only to schedule file moves and
            /// deletions for the next reboot.
            /// </summary>
            [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
            static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);

            #endregion
        }
    }
}
