// Stand-in for the Updater Application Block's ApplicationUpdaterManager: finds the updates newer than
// the running version in a manifests document (see Manifest.cs), downloads their files over HTTP or from
// file: URIs into a folder per task under the temp folder (instead of BITS), and activates them by
// copying the files into the application's folder. Tasks live as long as the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml;
using Microsoft.ApplicationBlocks.Updater.ActivationProcessors;
using Microsoft.ApplicationBlocks.Updater.Downloaders;

namespace Microsoft.ApplicationBlocks.Updater
{
    public class ApplicationUpdaterManager
    {
        private static readonly Dictionary<string, ApplicationUpdaterManager> updaters = new Dictionary<string, ApplicationUpdaterManager>();
        private static readonly List<UpdaterTask> tasks = new List<UpdaterTask>();

        private readonly string applicationId;

        public event DownloadStartedEventHandler DownloadStarted;
        public event DownloadProgressEventHandler DownloadProgress;
        public event DownloadCompletedEventHandler DownloadCompleted;
        public event DownloadErrorEventHandler DownloadError;
        public event DownloadSuspendedEventHandler DownloadSuspended;
        public event ActivationInitializingEventHandler ActivationInitializing;
        public event ActivationStartedEventHandler ActivationStarted;
        public event ActivationInitializationAbortedEventHandler ActivationInitializationAborted;
        public event ActivationErrorEventHandler ActivationError;
        public event ActivationCompletedEventHandler ActivationCompleted;

        private ApplicationUpdaterManager(string iApplicationId)
        {
            applicationId = iApplicationId;
            WaitForApplicationExitPid = -1;
            ApplicationToRestart = "";
            Proxy = "";
        }

        /// <summary>
        /// The updater of an application, one per id.
        /// </summary>
        public static ApplicationUpdaterManager GetUpdater(string iApplicationId)
        {
            lock (updaters)
            {
                ApplicationUpdaterManager updater;
                if (!updaters.TryGetValue(iApplicationId, out updater))
                {
                    updater = new ApplicationUpdaterManager(iApplicationId);
                    updaters.Add(iApplicationId, updater);
                }
                return updater;
            }
        }

        /// <summary>
        /// The tasks of every updater.
        /// </summary>
        public static UpdaterTask[] GetTasks()
        {
            lock (tasks)
            {
                return tasks.ToArray();
            }
        }

        public int WaitForApplicationExitPid { get; set; }

        public string ApplicationToRestart { get; set; }

        /// <summary>
        /// Address of the web proxy, or empty for none.
        /// </summary>
        public string Proxy { get; set; }

        /// <summary>
        /// When CheckForUpdates last ran, in UTC.
        /// </summary>
        public DateTime LastCheck { get; private set; }

        /// <summary>
        /// The folder that holds the downloads of this application's tasks.
        /// </summary>
        private string TasksFolder
        {
            get { return Path.Combine(Path.Combine(Path.GetTempPath(), "UpdaterTasks"), applicationId); }
        }

        /// <summary>
        /// The manifests of iManifestsUri whose version is above iVersion and that no task of this
        /// process holds yet.
        /// </summary>
        public Manifest[] CheckForUpdates(Uri iManifestsUri, Version iVersion)
        {
            LastCheck = DateTime.UtcNow;
            XmlDocument document = new XmlDocument();
            using (WebClient client = CreateClient())
            {
                document.LoadXml(client.DownloadString(iManifestsUri));
            }
            List<Manifest> found = new List<Manifest>();
            foreach (XmlElement element in document.DocumentElement.GetElementsByTagName("manifest"))
            {
                Manifest manifest = new Manifest(element, iManifestsUri);
                if (manifest.Version > iVersion && FindTask(manifest.ManifestId) == null)
                {
                    found.Add(manifest);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// This application's tasks that are neither activated nor cancelled.
        /// </summary>
        public UpdaterTask[] CheckForPendingUpdates()
        {
            List<UpdaterTask> pending = new List<UpdaterTask>();
            foreach (UpdaterTask task in OwnTasks())
            {
                if (task.State != UpdaterTaskState.Activated && task.State != UpdaterTaskState.Cancelled)
                {
                    pending.Add(task);
                }
            }
            return pending.ToArray();
        }

        /// <summary>
        /// Starts downloading the manifests, each on its own thread.
        /// </summary>
        public void BeginDownload(Manifest[] iManifests)
        {
            foreach (Manifest manifest in iManifests)
            {
                UpdaterTask task = new UpdaterTask(manifest, Path.Combine(TasksFolder, manifest.ManifestId.ToString()));
                lock (tasks)
                {
                    tasks.Add(task);
                }
                StartDownload(task);
            }
        }

        /// <summary>
        /// Goes on with the pending tasks that are not downloaded yet.
        /// </summary>
        public void BeginResumePendingUpdates()
        {
            foreach (UpdaterTask task in CheckForPendingUpdates())
            {
                if (task.State == UpdaterTaskState.None || task.State == UpdaterTaskState.Suspended || task.State == UpdaterTaskState.DownloadError)
                {
                    StartDownload(task);
                }
            }
        }

        /// <summary>
        /// Stops the download of a manifest after the file being fetched.
        /// </summary>
        public void SuspendDownload(Manifest iManifest)
        {
            UpdaterTask task = FindTask(iManifest.ManifestId);
            if (task != null)
            {
                task.SuspendRequested = true;
            }
        }

        /// <summary>
        /// Copies the files of the downloaded manifests into the application's folder. A manifest
        /// with a file in use is left for the next start (ActivationInitializationAborted).
        /// </summary>
        public void Activate(Manifest[] iManifests)
        {
            foreach (Manifest manifest in iManifests)
            {
                UpdaterTask task = FindTask(manifest.ManifestId);
                if (task == null || task.State != UpdaterTaskState.Downloaded)
                {
                    continue;
                }
                try
                {
                    task.State = UpdaterTaskState.ActivationInitializing;
                    if (ActivationInitializing != null)
                        ActivationInitializing(this, new ManifestEventArgs(manifest));
                    task.State = UpdaterTaskState.Activating;
                    if (ActivationStarted != null)
                        ActivationStarted(this, new ManifestEventArgs(manifest));
                    if (new ApplicationDeployProcessor().Execute(task, AppDomain.CurrentDomain.BaseDirectory))
                    {
                        task.State = UpdaterTaskState.Activated;
                        if (ActivationCompleted != null)
                            ActivationCompleted(this, new ActivationCompleteEventArgs(manifest));
                    }
                    else
                    {
                        task.State = UpdaterTaskState.ActivationInitializationAborted;
                        if (ActivationInitializationAborted != null)
                            ActivationInitializationAborted(this, new ManifestEventArgs(manifest));
                    }
                }
                catch (Exception e)
                {
                    task.State = UpdaterTaskState.ActivationError;
                    if (ActivationError != null)
                        ActivationError(this, new ManifestErrorEventArgs(manifest, e));
                }
            }
        }

        /// <summary>
        /// Cancels this application's pending tasks and removes their downloads.
        /// </summary>
        public void CancelPendingUpdates()
        {
            foreach (UpdaterTask task in CheckForPendingUpdates())
            {
                task.SuspendRequested = true;
                task.State = UpdaterTaskState.Cancelled;
                DeleteFolder(task.DownloadFolder);
            }
        }

        /// <summary>
        /// Moves the downloads of the pending tasks into iFolder (one sub-folder per manifest) and
        /// stops offering them as pending.
        /// </summary>
        public void MarkPendingUpdatesAsDeprecated(string iFolder)
        {
            foreach (UpdaterTask task in CheckForPendingUpdates())
            {
                task.SuspendRequested = true;
                string target = Path.Combine(iFolder, task.Manifest.ManifestId.ToString());
                DeleteFolder(target);
                if (Directory.Exists(task.DownloadFolder))
                {
                    Directory.Move(task.DownloadFolder, target);
                }
                else
                {
                    Directory.CreateDirectory(target);
                }
                task.State = UpdaterTaskState.Cancelled;
                lock (tasks)
                {
                    tasks.Remove(task);
                }
            }
        }

        /// <summary>
        /// Removes the deprecated downloads of iFolder.
        /// </summary>
        public void CancelDeprecatedPendingUpdates(string iFolder)
        {
            foreach (string folder in Directory.GetDirectories(iFolder))
            {
                DeleteFolder(folder);
            }
        }

        /// <summary>
        /// Forgets this application's finished tasks, so that their manifests are offered again.
        /// </summary>
        public void ReInitialize()
        {
            lock (tasks)
            {
                tasks.RemoveAll(delegate(UpdaterTask t)
                {
                    return t.DownloadFolder.StartsWith(TasksFolder, StringComparison.Ordinal)
                        && (t.State == UpdaterTaskState.Activated || t.State == UpdaterTaskState.Cancelled);
                });
            }
            LastCheck = DateTime.MinValue;
        }

        private List<UpdaterTask> OwnTasks()
        {
            lock (tasks)
            {
                return tasks.FindAll(delegate(UpdaterTask t) { return t.DownloadFolder.StartsWith(TasksFolder, StringComparison.Ordinal); });
            }
        }

        private UpdaterTask FindTask(Guid iManifestId)
        {
            foreach (UpdaterTask task in OwnTasks())
            {
                if (task.Manifest.ManifestId == iManifestId)
                {
                    return task;
                }
            }
            return null;
        }

        private WebClient CreateClient()
        {
            WebClient client = new WebClient();
            if (!string.IsNullOrEmpty(Proxy))
            {
                client.Proxy = new WebProxy(Proxy);
            }
            return client;
        }

        private void StartDownload(UpdaterTask iTask)
        {
            iTask.SuspendRequested = false;
            Thread thread = new Thread(delegate() { Download(iTask); });
            thread.IsBackground = true;
            thread.Name = "UpdaterDownload";
            thread.Start();
        }

        /// <summary>
        /// Fetches the files that are not in the task's folder yet, reporting each one.
        /// </summary>
        private void Download(UpdaterTask iTask)
        {
            Manifest manifest = iTask.Manifest;
            int filesTotal = manifest.Files.Count;
            long bytesTotal = 0;
            foreach (FileManifest file in manifest.Files)
            {
                long size;
                XmlAttribute sizeAttribute = file.Attributes["filesize"];
                if (sizeAttribute != null && long.TryParse(sizeAttribute.Value, out size))
                {
                    bytesTotal += size;
                }
            }
            int filesTransferred = 0;
            long bytesTransferred = 0;
            try
            {
                iTask.State = UpdaterTaskState.Downloading;
                if (DownloadStarted != null)
                    DownloadStarted(this, new DownloadStartedEventArgs(manifest));
                Directory.CreateDirectory(iTask.DownloadFolder);
                using (WebClient client = CreateClient())
                {
                    foreach (FileManifest file in manifest.Files)
                    {
                        if (iTask.SuspendRequested)
                        {
                            if (iTask.State == UpdaterTaskState.Downloading)
                            {
                                iTask.State = UpdaterTaskState.Suspended;
                                if (DownloadSuspended != null)
                                    DownloadSuspended(this, new DownloadSuspendedEventArgs(manifest, filesTransferred, filesTotal, bytesTransferred, bytesTotal));
                            }
                            return;
                        }
                        string target = Path.Combine(iTask.DownloadFolder, file.Source);
                        if (!File.Exists(target))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(target));
                            client.DownloadFile(new Uri(manifest.BaseUri, file.Source), target + ".part");
                            File.Move(target + ".part", target);
                        }
                        filesTransferred++;
                        bytesTransferred += new FileInfo(target).Length;
                        iTask["FilesTransferred"] = filesTransferred;
                        iTask["BytesTransferred"] = bytesTransferred;
                        if (DownloadProgress != null)
                            DownloadProgress(this, new DownloadProgressEventArgs(manifest, filesTransferred, filesTotal, bytesTransferred, bytesTotal));
                    }
                }
                iTask.State = UpdaterTaskState.Downloaded;
                if (DownloadCompleted != null)
                    DownloadCompleted(this, new ManifestEventArgs(manifest));
            }
            catch (Exception e)
            {
                iTask.State = UpdaterTaskState.DownloadError;
                if (DownloadError != null)
                    DownloadError(this, new ManifestErrorEventArgs(manifest, new BitsDownloadErrorException("Download of manifest " + manifest.ManifestId + " failed", e)));
            }
        }

        private static void DeleteFolder(string iFolder)
        {
            if (Directory.Exists(iFolder))
            {
                Directory.Delete(iFolder, true);
            }
        }
    }
}
