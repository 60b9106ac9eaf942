using System;
using System.Diagnostics;
using System.IO;

namespace Installer
{
    /// <summary>
    /// Versions of installed programs as one comparable number.
    /// </summary>
    public class VersionParser
    {
        /// <summary>
        /// The file version of iPath packed 16 bits per part (major, minor, build, private), with
        /// bit 62 set; 0 when the file is missing or has no version.
        /// </summary>
        public static long getVersionFromFile(string iPath)
        {
            if (String.IsNullOrEmpty(iPath) || !File.Exists(iPath))
            {
                return 0;
            }
            FileVersionInfo lInfo = FileVersionInfo.GetVersionInfo(iPath);
            if (lInfo.FileMajorPart == 0 && lInfo.FileMinorPart == 0 && lInfo.FileBuildPart == 0 && lInfo.FilePrivatePart == 0)
            {
                return 0;
            }
            long lValue = lInfo.FileMajorPart;
            lValue = (lValue << 16) + lInfo.FileMinorPart;
            lValue = (lValue << 16) + lInfo.FileBuildPart;
            lValue = (lValue << 16) + lInfo.FilePrivatePart;
            return lValue | 0x4000000000000000L;
        }
    }
}
