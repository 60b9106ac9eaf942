/*
 * Adds a modem error code to ErrorException and places it in front of the message. Constructors
 * that are given no modem code use PhoneFailure. Reading Message first prefixes the modem part,
 * then the base appends the file code. Each step is skipped once its marker text is present, so
 * repeated reads do not duplicate either part.
 */
using System;
using App.Contacts;
using App.SyncAt;
using CountedFields;

namespace App.Storage
{
    /// <summary>
    /// GsmErrorException is an ErrorException with a property GenericError
    /// holding the GSM or protocol error code.
    /// </summary>
	public class GsmErrorException : ErrorException
	{
        public GsmErrorException(FileErrorCode iError, string iMessage)
            : base(iError, iMessage)
        {
            this.gsmError = ModemErrorCode.PhoneFailure;
        }

        public GsmErrorException(FileErrorCode iError, ModemErrorCode gsmError, string iMessage)
            : base(iError, iMessage)
        {
            this.gsmError = gsmError;
        }

        public GsmErrorException(FileErrorCode iError, int gsmError, string iMessage)
            : base(iError, iMessage)
        {
            try
            {
                this.gsmError = (ModemErrorCode)gsmError;
            }
            catch (System.InvalidCastException)
            {
                this.gsmError = ModemErrorCode.PhoneFailure;
            }
        }

        public GsmErrorException(FileErrorCode iError)
            : base(iError, "")
        {
            this.gsmError = ModemErrorCode.PhoneFailure;
        }

        protected ModemErrorCode gsmError;
        public ModemErrorCode GenericError
        {
            get { return gsmError; }
        }

        public override string Message
        {
            get
            {
                AppendErrCode();
                return message;
            }
        }

        protected override void AppendErrCode()
        {
            // Append error description if not already
            if (!message.Contains("Gsm or Protocol ErrCode = "))
                this.message = "Gsm or Protocol ErrCode = " + this.GenericError + "; " + this.message;

            base.AppendErrCode();
        }
	}
}
