namespace M
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sets the system clock (SetLocalTime). Where kernel32 is not there (Mono on Linux), the
    /// request is logged and the clock stays as it is.
    /// </summary>
    public class FileAcl
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct SystemTime
        {
            public ushort Year;
            public ushort Month;
            public ushort DayOfWeek;
            public ushort Day;
            public ushort Hour;
            public ushort Minute;
            public ushort Second;
            public ushort Milliseconds;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetLocalTime(ref SystemTime iTime);

        /// <summary>
        /// Sets the local date and time; a refused change throws.
        /// </summary>
        public static void A(DateTime iLocalTime)
        {
            SystemTime lTime = new SystemTime();
            lTime.Year = (ushort)iLocalTime.Year;
            lTime.Month = (ushort)iLocalTime.Month;
            lTime.DayOfWeek = (ushort)iLocalTime.DayOfWeek;
            lTime.Day = (ushort)iLocalTime.Day;
            lTime.Hour = (ushort)iLocalTime.Hour;
            lTime.Minute = (ushort)iLocalTime.Minute;
            lTime.Second = (ushort)iLocalTime.Second;
            lTime.Milliseconds = (ushort)iLocalTime.Millisecond;
            bool lDone;
            try
            {
                lDone = SetLocalTime(ref lTime);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                k.Logger.Warning(string.Format("FileAcl: no system clock to set here, local time stays; requested {0:yyyy-MM-dd HH:mm:ss}", iLocalTime));
                return;
            }
            if (!lDone)
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
        }
    }
}
