namespace P
{
    using System;

    /// <summary>
    /// The SIM is locked to another network or blocked, so no code can open it from here.
    /// </summary>
    public class SimLockedException : Exception
    {
        public SimLockedException()
        {
        }

        public SimLockedException(string iMessage)
            : base(iMessage)
        {
        }

        public SimLockedException(string iMessage, Exception iInner)
            : base(iMessage, iInner)
        {
        }
    }
}
