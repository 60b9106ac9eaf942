using System;
using Microsoft.Win32;

namespace ConnectionParameters
{
    public class StartupRegistry
    {
        /// <summary>
        /// Relative subkey path only; no registry hive is fixed here.
        /// </summary>
        private static readonly string _regRunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        public static readonly string BackgroundArgument = "/background";

        /// <summary>
        /// True when the user's session starts the program (a value named iName under the current
        /// user's Run key).
        /// </summary>
        public static bool IsRegistered(string iName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(_regRunKey))
            {
                return key != null && key.GetValue(iName) != null;
            }
        }

        /// <summary>
        /// Makes the user's session start iProgram in the background, or no longer start it.
        /// </summary>
        public static void Register(string iName, string iProgram, bool iRun)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(_regRunKey))
            {
                if (iRun)
                {
                    key.SetValue(iName, "\"" + iProgram + "\" " + BackgroundArgument);
                }
                else if (key.GetValue(iName) != null)
                {
                    key.DeleteValue(iName);
                }
            }
        }
    }
}
