namespace M
{
    /// <summary>
    /// What the phone windows share: the logger of the phone explorer.
    /// </summary>
    public static class AppGlobals
    {
        private const string Category = "PhoneExplorer";

        /// <summary>
        /// The category logger of the phone explorer (through the engine's k.Logger).
        /// </summary>
        public static O.Logger Logger
        {
            get { return k.Logger.GetLogger(Category); }
        }
    }
}
