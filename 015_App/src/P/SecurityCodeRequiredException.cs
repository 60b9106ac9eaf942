namespace P
{
    using System;
    using App.Contacts.Phone;

    /// <summary>
    /// The SIM waits for a code (PIN, PUK...) before the phone can be used.
    /// </summary>
    public class SecurityCodeRequiredException : Exception
    {
        private readonly SecurityStatusCode status;

        private readonly PinTriesInfo pinTries;

        public SecurityCodeRequiredException(SecurityStatusCode iStatus, PinTriesInfo iPinTries, Exception iInner)
            : base("Security code required: " + iStatus, iInner)
        {
            status = iStatus;
            pinTries = iPinTries;
        }

        public SecurityStatusCode GetStatus()
        {
            return status;
        }

        public PinTriesInfo GetPinTries()
        {
            return pinTries;
        }

        /// <summary>
        /// The code a SIM state of 010 waits for.
        /// </summary>
        public static SecurityStatusCode FromSimState(SimState iState)
        {
            switch (iState)
            {
                case SimState.SimReady:
                    return SecurityStatusCode.None;
                case SimState.SimPin:
                    return SecurityStatusCode.PinRequested;
                case SimState.SimPuk:
                    return SecurityStatusCode.PukRequested;
                case SimState.SimPin2:
                    return SecurityStatusCode.Pin2Requested;
                case SimState.SimPuk2:
                    return SecurityStatusCode.Puk2Requested;
                case SimState.PhSimPin:
                case SimState.PhFSimPin:
                case SimState.PhFSimPuk:
                    return SecurityStatusCode.PhoneLockRequested;
                case SimState.SimBlocked:
                    return SecurityStatusCode.Blocked;
                case SimState.SimUnknow:
                    return SecurityStatusCode.Unknown;
                default:
                    return SecurityStatusCode.NetworkLockRequested;
            }
        }
    }
}
