// Stand-in for the update tasks of the Updater Application Block: one manifest being downloaded and
// activated, with its state and the named values (FilesTransferred, BytesTransferred) kept with it.
using System;
using System.Collections.Generic;

namespace Microsoft.ApplicationBlocks.Updater
{
    public enum UpdaterTaskState
    {
        None,
        Downloading,
        Downloaded,
        DownloadError,
        Suspended,
        Cancelled,
        ActivationInitializing,
        ActivationInitializationAborted,
        Activating,
        Activated,
        ActivationError
    }

    public class UpdaterTask
    {
        private readonly Guid taskId = Guid.NewGuid();
        private readonly Manifest manifest;
        private readonly string folder;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal UpdaterTask(Manifest iManifest, string iFolder)
        {
            manifest = iManifest;
            folder = iFolder;
            State = UpdaterTaskState.None;
        }

        public Guid TaskId
        {
            get { return taskId; }
        }

        public Manifest Manifest
        {
            get { return manifest; }
        }

        public UpdaterTaskState State { get; internal set; }

        /// <summary>
        /// The folder the files are downloaded into.
        /// </summary>
        public string DownloadFolder
        {
            get { return folder; }
        }

        /// <summary>
        /// A value kept with the task, or null.
        /// </summary>
        public object this[string iName]
        {
            get
            {
                lock (values)
                {
                    object value;
                    return values.TryGetValue(iName, out value) ? value : null;
                }
            }
            set
            {
                lock (values)
                {
                    values[iName] = value;
                }
            }
        }

        internal volatile bool SuspendRequested;
    }
}
