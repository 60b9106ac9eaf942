// Stand-in for the events of the Updater Application Block's ApplicationUpdaterManager.
using System;

namespace Microsoft.ApplicationBlocks.Updater
{
    public class ManifestEventArgs : EventArgs
    {
        private readonly Manifest manifest;

        public ManifestEventArgs(Manifest iManifest)
        {
            manifest = iManifest;
        }

        public Manifest Manifest
        {
            get { return manifest; }
        }
    }

    public class ManifestErrorEventArgs : ManifestEventArgs
    {
        private readonly Exception exception;

        public ManifestErrorEventArgs(Manifest iManifest, Exception iException)
            : base(iManifest)
        {
            exception = iException;
        }

        public Exception Exception
        {
            get { return exception; }
        }
    }

    public class DownloadStartedEventArgs : ManifestEventArgs
    {
        public DownloadStartedEventArgs(Manifest iManifest)
            : base(iManifest)
        {
        }
    }

    /// <summary>
    /// How much of a manifest is downloaded.
    /// </summary>
    public class DownloadProgressEventArgs : ManifestEventArgs
    {
        public DownloadProgressEventArgs(Manifest iManifest, int iFilesTransferred, int iFilesTotal, long iBytesTransferred, long iBytesTotal)
            : base(iManifest)
        {
            FilesTransferred = iFilesTransferred;
            FilesTotal = iFilesTotal;
            BytesTransferred = iBytesTransferred;
            BytesTotal = iBytesTotal;
        }

        public int FilesTransferred { get; private set; }

        public int FilesTotal { get; private set; }

        public long BytesTransferred { get; private set; }

        public long BytesTotal { get; private set; }
    }

    public class DownloadSuspendedEventArgs : DownloadProgressEventArgs
    {
        public DownloadSuspendedEventArgs(Manifest iManifest, int iFilesTransferred, int iFilesTotal, long iBytesTransferred, long iBytesTotal)
            : base(iManifest, iFilesTransferred, iFilesTotal, iBytesTransferred, iBytesTotal)
        {
        }
    }

    public class ActivationCompleteEventArgs : ManifestEventArgs
    {
        public ActivationCompleteEventArgs(Manifest iManifest)
            : base(iManifest)
        {
        }
    }

    public delegate void DownloadStartedEventHandler(object sender, DownloadStartedEventArgs e);

    public delegate void DownloadProgressEventHandler(object sender, DownloadProgressEventArgs e);

    public delegate void DownloadSuspendedEventHandler(object sender, DownloadSuspendedEventArgs e);

    public delegate void DownloadCompletedEventHandler(object sender, ManifestEventArgs e);

    public delegate void DownloadErrorEventHandler(object sender, ManifestErrorEventArgs e);

    public delegate void ActivationInitializingEventHandler(object sender, ManifestEventArgs e);

    public delegate void ActivationStartedEventHandler(object sender, ManifestEventArgs e);

    public delegate void ActivationInitializationAbortedEventHandler(object sender, ManifestEventArgs e);

    public delegate void ActivationErrorEventHandler(object sender, ManifestErrorEventArgs e);

    public delegate void ActivationCompletedEventHandler(object sender, ActivationCompleteEventArgs e);
}

namespace Microsoft.ApplicationBlocks.Updater.Downloaders
{
    /// <summary>
    /// A download that failed.
    /// </summary>
    public class BitsDownloadErrorException : Exception
    {
        public BitsDownloadErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}

namespace Microsoft.ApplicationBlocks.Updater.ActivationProcessors
{
    /// <summary>
    /// Copies the downloaded files of a manifest into the application's folder.
    /// </summary>
    public class ApplicationDeployProcessor
    {
        /// <summary>
        /// Extension of a file written beside one that is in use; it replaces it at the next start.
        /// </summary>
        public const string PendingExtension = ".updtmp";

        /// <summary>
        /// Copies each file; false when a file was in use and was written as file + ".updtmp".
        /// </summary>
        public bool Execute(UpdaterTask iTask, string iTargetFolder)
        {
            bool complete = true;
            foreach (FileManifest file in iTask.Manifest.Files)
            {
                string source = System.IO.Path.Combine(iTask.DownloadFolder, file.Source);
                string target = System.IO.Path.Combine(iTargetFolder, file.Source);
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                try
                {
                    System.IO.File.Copy(source, target, true);
                }
                catch (System.IO.IOException)
                {
                    System.IO.File.Copy(source, target + PendingExtension, true);
                    complete = false;
                }
            }
            return complete;
        }
    }
}
