namespace f
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Moves or deletes a file when Windows restarts (MoveFileEx with MOVEFILE_DELAY_UNTIL_REBOOT).
    /// Where kernel32 is not there, the request is logged and the file stays.
    /// </summary>
    public class RebootFileOps
    {
        [DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);

        /// <summary>
        /// iNewPath null deletes the file at restart.
        /// </summary>
        public static bool MoveAtReboot(string iPath, string iNewPath, int iFlags)
        {
            try
            {
                return MoveFileEx(iPath, iNewPath, iFlags);
            }
            catch (Exception e)
            {
                k.Logger.LogWarning("RebootFileOps: {0} not scheduled: {1}", iPath, e.Message);
                return false;
            }
        }
    }
}
