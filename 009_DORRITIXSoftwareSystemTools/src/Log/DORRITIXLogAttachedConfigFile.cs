using System;
using System.IO;

namespace DORRITIX.Software.SystemTools.Log
{
    /// <summary>
    /// The context info of a log item that attaches a configuration file: the machine and path
    /// of the file, its last write time and its contents.
    /// </summary>
    [Serializable]
    public class DORRITIXLogAttachedConfigFile
    {
        /// <summary>
        /// Initializes an empty attachment (for the serializers).
        /// </summary>
        public DORRITIXLogAttachedConfigFile()
        {
        }

        /// <summary>
        /// Reads the file's attributes and contents through <paramref name="localPathFileName"/>.
        /// </summary>
        /// <param name="machineName">Machine name where the file resides. If null or empty, the local machine name is used.</param>
        /// <param name="localPathFileName">Full name and path by which this machine reads the file.</param>
        /// <param name="remotePathFileName">Full name and path on the remote machine, recorded as the file name when <paramref name="machineName"/> is another machine.</param>
        public DORRITIXLogAttachedConfigFile(string machineName, string localPathFileName, string remotePathFileName)
        {
            bool local = string.IsNullOrEmpty(machineName) || string.Compare(machineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase) == 0;
            MachineName = local ? Environment.MachineName : machineName;
            FileName = local ? localPathFileName : remotePathFileName;
            LastWriteTime = File.GetLastWriteTime(localPathFileName);
            Contents = File.ReadAllText(localPathFileName);
        }

        /// <summary>The machine where the file resides.</summary>
        public string MachineName { get; set; }

        /// <summary>The file's full name and path on that machine.</summary>
        public string FileName { get; set; }

        /// <summary>The file's last write time.</summary>
        public DateTime LastWriteTime { get; set; }

        /// <summary>The file's contents.</summary>
        public string Contents { get; set; }
    }
}
