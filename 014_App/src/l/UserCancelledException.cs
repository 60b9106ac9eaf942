namespace l
{
    using System;

    /// <summary>
    /// Ends an operation of the phone explorer that the user cancelled; the operation's worker
    /// catches it and reports no error.
    /// </summary>
    public class UserCancelledException : Exception
    {
        public UserCancelledException()
            : base("The operation was cancelled")
        {
        }
    }
}
