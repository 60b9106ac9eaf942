using CountedFields;
using App.Contacts;

namespace App.Obex
{
    /// <summary>
    /// Represents IO error
    /// </summary>
    public class LowLevelException : ErrorException
    {
        /// <summary>
        /// This member evaluates low-level error 
        /// (i.e. Error code of last operation performed).
        /// </summary>
        protected int lowLevelCode;

        /// <summary>
        /// This member evaluates specific error message
        /// for object instance
        /// </summary>
        public override string Message
        {
            get
            {
                // Reading Message changes the stored message, so a later read returns the already
                // formatted text.
                AppendErrCode();
                return message;
            }
        }

        /// <summary>
        /// This member performs evaluation of specific error
        /// message for object instance
        /// </summary>
        protected override void AppendErrCode()
        {
            // The marker check keeps the prefix from being added twice, since every read of
            // Message calls this again and overwrites message in place.
            if (!message.Contains("LowLevel ErrCode = "))
            {
                // For codes 5, 995 and 996 the localized text replaces any message passed to the
                // constructor.
                switch (lowLevelCode)
                {
                    case 5:
                        message = App.Storage.Localizer.CurrentLocalizer.Translate("ER_ACCESS_DENIED");
                        break;
                    case 995:
                        message = App.Storage.Localizer.CurrentLocalizer.Translate("MG_SYNCHRONIZATION_ABORTED");
                        break;
                    case 996:
                        message = App.Storage.Localizer.CurrentLocalizer.Translate("ER_IO_ERROR");
                        break;
                }

                // A code outside the three cases keeps the caller's text, so for code 2 with text
                // "x" the result is "LowLevel ErrCode = 2; x".
                message = string.Format(
                    "LowLevel ErrCode = {0}; {1}",
                    lowLevelCode,
                    message
                    );
            }
            // The base step runs on every read, including reads after the prefix is already
            // present.
            base.AppendErrCode();
        }

        /// <summary>
        /// This member gets low-level error code
        /// </summary>
        public int LowLevelError
        {
            get
            {
                return lowLevelCode;
            }
        }

        /// <summary>
        /// Constructor. Creates instance of class LowLevelException.
        /// This constructor assumes that there is
        /// no specific error message. 
        /// </summary>
        /// <param name="iError">
        /// General error code
        /// </param>
        public LowLevelException(FileErrorCode iError) : base (iError, "") { }

        /// <summary>
        /// Constructor. Creates instance of class LowLevelException.
        /// </summary>
        /// <param name="error">
        /// General error code
        /// </param>
        /// <param name="message">
        /// Specific error message
        /// </param>
        public LowLevelException(FileErrorCode error, string message) : base(error, message) { }

        /// <summary>
        /// Constructor. Creates instance of class LowLevelException.
        /// </summary>
        /// <param name="error">
        /// General error code
        /// </param>
        /// <param name="lowLevelError">
        /// Low-level error code
        /// </param>
        /// <param name="message">
        /// Specific error message
        /// </param>
        public LowLevelException(FileErrorCode error, int lowLevelError, string message) : base(error, message)
        {
            // The constructors without a low-level code leave it at 0, which reads as "LowLevel
            // ErrCode = 0".
            lowLevelCode = lowLevelError;
        }
    }
}
