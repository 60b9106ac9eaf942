using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

using DORRITIX.Software.SystemTools.Time;

namespace DORRITIX.Software.SystemTools.Log
{
    /// <summary>
    /// Writes log items to a text file, one line each. When the file reaches
    /// <see cref="MaximumSize"/> or <see cref="MaximumAge"/>, it is archived under its name
    /// followed by the date and time (e.g. "App.20240131-235959-000.log") and a new file is
    /// started; with <see cref="AutoRemove"/>, archives beyond <see cref="MaximumArchiveFiles"/>
    /// or older than <see cref="MaximumArchiveAge"/> are deleted.
    /// </summary>
    public class SimpleTextFileWriter : SimpleTextWriter, IDisposable
    {
        private const string archiveDateFormat = "yyyyMMdd-HHmmss-fff";

        private readonly string filePathName;
        private bool append;
        private StreamWriter streamWriter;
        private DateTime fileCreated;
        private int timeoutIOException = 1000;
        private bool autoRemove;
        private long maximumSize;
        private TimeSpan maximumAge = TimeSpan.MaxValue;
        private int maximumArchiveFiles = int.MaxValue;
        private TimeSpan maximumArchiveAge = TimeSpan.MaxValue;

        /// <summary>
        /// Initializes a writer to the given file. The file is opened at the first item.
        /// </summary>
        /// <param name="filePathName">The log file's path.</param>
        /// <param name="append">Whether the items are added to an existing file, rather than replace it.</param>
        public SimpleTextFileWriter(string filePathName, bool append)
        {
            this.filePathName = filePathName;
            this.append = append;
        }

        /// <summary>
        /// The log file's path.
        /// </summary>
        public string FilePathName
        {
            get { return filePathName; }
        }

        /// <summary>
        /// How long, in milliseconds, a write retries while the file can't be opened or written.
        /// </summary>
        public int TimeoutIOException
        {
            get { lock (this) return timeoutIOException; }
            set { lock (this) timeoutIOException = value; }
        }

        /// <summary>
        /// Whether archives beyond <see cref="MaximumArchiveFiles"/> or older than <see cref="MaximumArchiveAge"/> are deleted.
        /// </summary>
        public bool AutoRemove
        {
            get { lock (this) return autoRemove; }
            set { lock (this) autoRemove = value; }
        }

        /// <summary>
        /// The size, in bytes, at which the file is archived. 0 sets no limit.
        /// </summary>
        public long MaximumSize
        {
            get { lock (this) return maximumSize; }
            set { lock (this) maximumSize = value; }
        }

        /// <summary>
        /// The age at which the file is archived. <see cref="TimeSpan.MaxValue"/> sets no limit.
        /// </summary>
        public TimeSpan MaximumAge
        {
            get { lock (this) return maximumAge; }
            set { lock (this) maximumAge = value; }
        }

        /// <summary>
        /// The number of archives kept when <see cref="AutoRemove"/> is set.
        /// </summary>
        public int MaximumArchiveFiles
        {
            get { lock (this) return maximumArchiveFiles; }
            set { lock (this) maximumArchiveFiles = value; }
        }

        /// <summary>
        /// The age past which archives are deleted when <see cref="AutoRemove"/> is set.
        /// </summary>
        public TimeSpan MaximumArchiveAge
        {
            get { lock (this) return maximumArchiveAge; }
            set { lock (this) maximumArchiveAge = value; }
        }

        /// <summary>
        /// Writes the log item to the file.
        /// </summary>
        protected internal override void Write(ref LogItem logItem)
        {
            try
            {
                if (this.ShouldWrite(ref logItem))
                    this.WriteLine(this.LogItemToString(ref logItem));
            }
            catch (LogWriterException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High,
                    "Error writting the log item to the file " + filePathName, ex);
            }
        }

        /// <summary>
        /// Writes one line to the file, archiving it first when it is due, and retrying for
        /// <see cref="TimeoutIOException"/> milliseconds while the file can't be written.
        /// </summary>
        protected void WriteLine(string line)
        {
            lock (this)
            {
                Chrono duration = new Chrono();
                while (true)
                {
                    try
                    {
                        if (streamWriter != null && MustArchive())
                        {
                            Close();
                            Archive();
                        }
                        if (streamWriter == null)
                            Open();
                        streamWriter.WriteLine(line);
                        return;
                    }
                    catch (IOException)
                    {
                        Close();
                        if (duration.TotalMilliseconds >= (uint)timeoutIOException)
                            throw;
                        Thread.Sleep(100);
                    }
                }
            }
        }

        /// <summary>
        /// Closes the file.
        /// </summary>
        public void Dispose()
        {
            lock (this)
                Close();
        }

        private void Open()
        {
            bool exists = File.Exists(filePathName);
            streamWriter = new StreamWriter(new FileStream(filePathName, append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.ReadWrite), Encoding.UTF8);
            streamWriter.AutoFlush = true;
            fileCreated = append && exists ? File.GetCreationTime(filePathName) : DateTime.Now;
            // Only the first opening may replace an existing file; later ones add to it.
            append = true;
        }

        private void Close()
        {
            if (streamWriter != null)
            {
                streamWriter.Dispose();
                streamWriter = null;
            }
        }

        private bool MustArchive()
        {
            return (maximumSize > 0 && streamWriter.BaseStream.Length >= maximumSize) ||
                (maximumAge != TimeSpan.MaxValue && DateTime.Now - fileCreated >= maximumAge);
        }

        private void Archive()
        {
            string directory = Path.GetDirectoryName(Path.GetFullPath(filePathName));
            string name = Path.GetFileNameWithoutExtension(filePathName);
            string extension = Path.GetExtension(filePathName);
            File.Move(filePathName, Path.Combine(directory, string.Format(CultureInfo.InvariantCulture,
                "{0}.{1}{2}", name, DateTime.Now.ToString(archiveDateFormat, CultureInfo.InvariantCulture), extension)));

            if (autoRemove)
            {
                // The date in the names sorts the archives from the oldest.
                string[] archives = Directory.GetFiles(directory, name + "." + new string('?', archiveDateFormat.Length) + extension);
                Array.Sort(archives, StringComparer.Ordinal);
                for (int i = 0; i < archives.Length; i++)
                    if (archives.Length - i > maximumArchiveFiles ||
                        (maximumArchiveAge != TimeSpan.MaxValue && DateTime.Now - File.GetLastWriteTime(archives[i]) > maximumArchiveAge))
                        File.Delete(archives[i]);
            }
        }
    }
}
