/*
 * An ErrorException that carries a SIM state and optional pin try counts, always with code
 * UNKNOWN. Constructors that receive no state use SimState.SimPin, and those without tries leave
 * them null. All but the last constructor replace the message with the full type name. The last
 * keeps the caller's text.
 */
using DriveSwitching;
using App.Contacts;
using App.Contacts.Phone;
using CountedFields;

namespace App.Connectivity
{
    public class SimPinException : ErrorException
    {
        private SimState _pinState;
        /// <summary>
        /// Null unless a PinCodes was passed, so readers of PinTries must check.
        /// </summary>
        private PinCodes _pinTries;

        // Properties
        public PinCodes PinTries
        {
            get { return _pinTries; }
        }

        public SimState PinStatus
        {
            get { return _pinState; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SimPinException()
            : base(FileErrorCode.UNKNOWN, "")
        {
            _pinState = SimState.SimPin;
            _pinTries = null;
            // Message later appends the code, giving "App.Connectivity.SimPinExceptionExtErrCode =
            // UNKNOWN; ".
            message = this.GetType().ToString();
        }

        public SimPinException(PinCodes pinTries)
            : base(FileErrorCode.UNKNOWN, "")
        {
            _pinState = SimState.SimPin;
            _pinTries = pinTries;
            message = this.GetType().ToString();
        }

        public SimPinException(SimState pinState)
            : base(FileErrorCode.UNKNOWN, "")
        {
            _pinState = pinState;
            _pinTries = null;
            message = this.GetType().ToString();
        }

        public SimPinException(SimState pinState, PinCodes pinTries)
            : base(FileErrorCode.UNKNOWN, "")
        {
            _pinState = pinState;
            _pinTries = pinTries;
            message = this.GetType().ToString();
        }

        public SimPinException(SimState pinState, string message)
            : base(FileErrorCode.UNKNOWN, message)
        {
            _pinState = pinState;
            _pinTries = null;
        }
    }

}
