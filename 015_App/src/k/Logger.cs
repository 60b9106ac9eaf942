namespace k
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Static entry point of the engine's logging: hands out one O.Logger per category and writes
    /// the engine-wide messages through the default category.
    /// </summary>
    public class Logger
    {
        #region Fields

        /// <summary>
        /// Category of the messages written through the static methods.
        /// </summary>
        public const string DefaultCategory = "PhoneEngine";

        private static readonly Dictionary<string, O.Logger> loggers = new Dictionary<string, O.Logger>();

        /// <summary>
        /// Logger the static writers go through; the default category's until SetInstance(O.Logger) sets
        /// another.
        /// </summary>
        private static O.Logger current;

        #endregion

        #region Factory

        /// <summary>
        /// Returns the logger of a category, created on first use.
        /// </summary>
        public static O.Logger GetLogger(string iCategory)
        {
            string key = iCategory ?? "";
            lock (loggers)
            {
                O.Logger r;
                if (!loggers.TryGetValue(key, out r))
                {
                    r = new O.Logger(key);
                    loggers.Add(key, r);
                }
                return r;
            }
        }

        public static O.Logger GetChannel(string iCategory)
        {
            return GetLogger(iCategory);
        }

        public static O.Logger A(string iCategory)
        {
            return GetLogger(iCategory);
        }

        /// <summary>
        /// Logger the static writers go through: the default category's, or the one given to
        /// SetInstance.
        /// </summary>
        public static O.Logger GetInstance()
        {
            return current ?? GetLogger(DefaultCategory);
        }

        /// <summary>
        /// Makes iLogger the logger of the static writers (a tool switching to the log of the
        /// step it runs).
        /// </summary>
        public static void SetInstance(O.Logger iLogger)
        {
            current = iLogger;
        }

        #endregion

        #region Levels

        public static bool IsDebugEnabled()
        {
            return GetInstance().IsDebug;
        }

        public static bool IsVerbose()
        {
            return GetInstance().IsDebug;
        }

        public static bool A()
        {
            return GetInstance().IsDebug;
        }

        #endregion

        #region Writers

        /// <summary>
        /// Writes an information message and returns the default logger.
        /// </summary>
        public static O.Logger Log(string iStr)
        {
            O.Logger r = GetInstance();
            r.Info(iStr);
            return r;
        }

        public static void Log(string fmt, params object[] args)
        {
            GetInstance().Info(O.Logger.Format(fmt, args));
        }

        public static void Info(string iStr)
        {
            GetInstance().Info(iStr);
        }

        public static void A(string fmt, params object[] args)
        {
            GetInstance().Info(O.Logger.Format(fmt, args));
        }

        public static void log(string fmt, params object[] args)
        {
            GetInstance().Info(O.Logger.Format(fmt, args));
        }

        /// <summary>Writes the text as it is, with no format arguments.</summary>
        public static void logText(string iStr)
        {
            GetInstance().Info(iStr);
        }

        public static void Print(string iStr)
        {
            GetInstance().Info(iStr);
        }

        public static void Print(string fmt, params string[] args)
        {
            GetInstance().Info(O.Logger.Format(fmt, args));
        }

        public static void Debug(string iStr)
        {
            GetInstance().Debug(iStr);
        }

        public static void Trace(string iStr)
        {
            GetInstance().Debug(iStr);
        }

        public static void b(string iStr)
        {
            GetInstance().Debug(iStr);
        }

        public static void Warning(string iStr)
        {
            GetInstance().Warning(iStr);
        }

        public static void Warn(string iStr)
        {
            GetInstance().Warning(iStr);
        }

        public static void LogWarning(string fmt, params object[] args)
        {
            GetInstance().Warning(O.Logger.Format(fmt, args));
        }

        public static void a(string iStr)
        {
            GetInstance().Warning(iStr);
        }

        public static void a(string fmt, params object[] args)
        {
            GetInstance().Warning(O.Logger.Format(fmt, args));
        }

        public static void Error(string iStr)
        {
            GetInstance().Error(iStr);
        }

        public static void Error(string fmt, object[] args)
        {
            GetInstance().Error(O.Logger.Format(fmt, args));
        }

        public static void LogError(string iStr)
        {
            GetInstance().Error(iStr);
        }

        public static void LogError(string fmt, params object[] args)
        {
            GetInstance().Error(O.Logger.Format(fmt, args));
        }

        public static void logError(string fmt, params object[] args)
        {
            GetInstance().Error(O.Logger.Format(fmt, args));
        }

        public static void B(string iStr)
        {
            GetInstance().Error(iStr);
        }

        public static void B(string fmt, params object[] args)
        {
            GetInstance().Error(O.Logger.Format(fmt, args));
        }

        #endregion
    }
}
