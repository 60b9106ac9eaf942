namespace App.Obex {
    /// <summary>
    /// Every level has a plain and a Format method; check IsDebug before building costly arguments
    /// for Debug or DebugFormat.
    /// </summary>
    public interface ILogger {
        /// <summary>
        /// Severity
        /// </summary>
        global::App.Ndis.LogLevel2 Severity
        {
            get;
        }
        
        /// <summary>
        /// IsDebug
        /// </summary>
        bool IsDebug
        {
            get;
        }
        
        void Info(string iStr);
        
        void InfoFormat(string fmt, params object[] args);
        
        void Warning(string iStr);
        
        void WarningFormat(string fmt, params object[] args);
        
        void Error(string iStr);
        
        void ErrorFormat(string fmt, params object[] args);
        
        void Debug(string iStr);
        
        void DebugFormat(string fmt, params object[] args);
    }
}
