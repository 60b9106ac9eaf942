namespace O
{
    using System;
    using App.Obex;

    /// <summary>
    /// Category logger handed out by k.Logger. It writes through the App.Obex.ILogger that the
    /// program's log factory (App.Contacts2.Log.LogFactory) gives for the category, so nothing is
    /// written while no factory is registered. The target is asked for again as long as only the
    /// no-op logger was given, so a factory registered later is still used.
    /// </summary>
    public class Logger
    {
        #region Fields

        private ILogger target;

        private readonly string category;

        #endregion

        #region Constructor

        public Logger(string iCategory)
        {
            category = iCategory ?? "";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Category given when the logger was created.
        /// </summary>
        public string Category
        {
            get { return category; }
        }

        /// <summary>
        /// The 010 logger this one writes through; the no-op logger while no factory is registered.
        /// </summary>
        public ILogger Target
        {
            get
            {
                if (target == null || target is App.Contacts.Simulator.NullLogger)
                {
                    target = App.Contacts2.Log.GetLogger(category);
                }
                return target;
            }
        }

        #endregion

        #region Levels

        /// <summary>
        /// Current level of the category.
        /// </summary>
        public j.LogLevel GetLevel()
        {
            ILogger t = Target;
            return t == null ? j.LogLevel.ERROR : (j.LogLevel)t.Severity;
        }

        public bool IsDebug
        {
            get
            {
                ILogger t = Target;
                return t != null && t.IsDebug;
            }
        }

        #endregion

        #region Writers

        public void Debug(string iStr)
        {
            ILogger t = Target;
            if (t != null)
            {
                t.Debug(iStr);
            }
        }

        public void Info(string iStr)
        {
            ILogger t = Target;
            if (t != null)
            {
                t.Info(iStr);
            }
        }

        public void Warning(string iStr)
        {
            ILogger t = Target;
            if (t != null)
            {
                t.Warning(iStr);
            }
        }

        public void Warn(string iStr)
        {
            Warning(iStr);
        }

        public void Error(string iStr)
        {
            ILogger t = Target;
            if (t != null)
            {
                t.Error(iStr);
            }
        }

        /// <summary>
        /// Detailed trace, written at debug level.
        /// </summary>
        public void Verbose(string iStr)
        {
            Debug(iStr);
        }

        public void Detail(string iStr)
        {
            Debug(iStr);
        }

        /// <summary>Debug message.</summary>
        public void B(string iStr)
        {
            Debug(iStr);
        }

        /// <summary>Information message.</summary>
        public void C(string iStr)
        {
            Info(iStr);
        }

        /// <summary>Formatted information message.</summary>
        public void InfoFormat(string fmt, params object[] args)
        {
            Info(Format(fmt, args));
        }

        /// <summary>Error message.</summary>
        public void D(string iStr)
        {
            Error(iStr);
        }

        /// <summary>Formatted error message.</summary>
        public void ErrorFormat(string fmt, params object[] args)
        {
            Error(Format(fmt, args));
        }

        /// <summary>Warning message.</summary>
        public void E(string iStr)
        {
            Warning(iStr);
        }

        /// <summary>Formatted warning message.</summary>
        public void WarningFormat(string fmt, params object[] args)
        {
            Warning(Format(fmt, args));
        }

        /// <summary>
        /// Formats like String.Format, but a format that does not match its arguments is written
        /// as it is rather than lost.
        /// </summary>
        internal static string Format(string fmt, object[] args)
        {
            if (fmt == null)
            {
                return "";
            }
            if (args == null || args.Length == 0)
            {
                return fmt;
            }
            try
            {
                return String.Format(fmt, args);
            }
            catch (FormatException)
            {
                return fmt + " " + String.Join(" ", Array.ConvertAll(args, a => Convert.ToString(a)));
            }
        }

        #endregion
    }
}
