namespace ConnectionParameters
{
    public class StartupRegistry
    {
        /// <summary>
        /// Relative subkey path only; no registry hive is fixed here.
        /// </summary>
        private static readonly string _regRunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        public static readonly string BackgroundArgument = "/background";
    }
}
