namespace SmartConnect
{
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// Every public constructor writes a line and a full stack trace to the console, so
    /// constructing one always has output cost.
    /// </summary>
    [Serializable]
    public class VpnException : ApplicationException
    {
        /// <summary>
        /// Holds -1 unless the long constructor was used, so -1 here cannot be told apart from a
        /// real code of -1.
        /// </summary>
        private long errorCode;
        private string message;
        private string stackTrace;

        //
        // Summary:
        //     Gets the ErrorCode.
        //
        // Returns:
        //     The error code.
        public long ErrorCode { get { return errorCode; } }
        
        //
        // Summary:
        //     Initializes a new instance of the SmartConnect.VpnException class.
        public VpnException() : base(CiscoVpn.VpnErrorCodes.GetErrorMessage(-1L))
        {
            Console.WriteLine("Raise VPNException: " + new StackTrace(true).ToString());
            // The stack is captured when the exception is constructed, not where it is thrown, so
            // it also holds for an instance created and never thrown.
            this.stackTrace = new StackTrace(true).ToString();
            errorCode = -1L;
        }

        //
        // Summary:
        //     Initializes a new instance of the SmartConnect.VpnException class.
        //
        // Parameters:
        //   message:
        //     Detail about the exception condition.
        public VpnException(string message): base(message)
        {
            Console.WriteLine("Raise VPNException: " + message + " - " + new StackTrace(true).ToString());
            this.stackTrace = new StackTrace(true).ToString();
            errorCode = -1L;
        }

        //
        // Summary:
        //     Initializes a new instance of the SmartConnect.VpnException class.
        //
        // Parameters:
        //   errorCode:
        //     Value of the error code.
        public VpnException(long errorCode): base (CiscoVpn.VpnErrorCodes.GetErrorMessage(errorCode))
        {
            // The code is logged as given; its message comes from
            // CiscoVpn.VpnErrorCodes.GetErrorMessage in the base call.
            Console.WriteLine("Raise VPNException: " + errorCode + " -" + new StackTrace(true).ToString());
            this.stackTrace = new StackTrace(true).ToString();
            this.errorCode = errorCode;
        }

        //
        // Summary:
        //     Initializes a new instance of the SmartConnect.VpnException class.
        //
        // Parameters:
        //   message:
        //     Detail about the exception condition.
        //
        //   innerException:
        //     Inner exception.
        public VpnException(string message,
                 Exception innerException): base(message, innerException)
        {
            // innerException is dereferenced here, so passing null throws NullReferenceException
            // from inside this constructor instead of building the VpnException.
            Console.WriteLine("Raise VPNException (from " + innerException.ToString() + " - " + message + " - " + new StackTrace(true).ToString());
            this.message = message;
            this.stackTrace = new StackTrace(true).ToString();
            errorCode = -1L;
        }

        //
        // Summary:
        //     Initializes a new instance of the SmartConnect.VpnException class.
        //
        // Parameters:
        //   info:
        //     A System.Runtime.Serialization.SerializationInfo object containing the serialized
        //     object data about the exception being thrown.
        //
        //   context:
        //     A System.Runtime.Serialization.StreamingContext object containing the contextual
        //     information about the source or destination.
        protected VpnException(SerializationInfo info,
                    StreamingContext context): base(info, context)
        {
            // Rebuilding from SerializationInfo restores only what the base class stored, so
            // errorCode comes back as -1 and stackTrace holds the deserializing thread's stack,
            // not the thrower's.
            this.stackTrace = new StackTrace(true).ToString();
            errorCode = -1L;
        }

        //
        // Summary:
        //     Sets a System.Runtime.Serialization.SerializationInfo object with the parameter
        //     name and additional exception information.
        //
        // Parameters:
        //   info:
        //     A System.Runtime.Serialization.SerializationInfo object containing the serialized
        //     object data about the exception being thrown.
        //
        //   context:
        //     A System.Runtime.Serialization.StreamingContext object containing the contextual
        //     information about the source or destination.
        //
        // Exceptions:
        //   System.ArgumentNullException:
        //     The info is a null reference (Nothing in Visual Basic).
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info,
                                           StreamingContext context)
        {
            // Only base state is written; errorCode, message and stackTrace are not added to info,
            // so a serialized round trip loses them.
            base.GetObjectData(info, context);
        }
    }
}
