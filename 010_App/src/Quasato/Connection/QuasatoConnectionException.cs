using System;
using System.Runtime.Serialization;

namespace Quasato.Connection
{
    /// <summary>
    /// Base class of the errors raised by the connection manager and its profiles.
    /// </summary>
    [Serializable()]
    public class QuasatoConnectionException : ApplicationException
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public QuasatoConnectionException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="message">Exception message</param>
        public QuasatoConnectionException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="inner">Inner exception</param>
        public QuasatoConnectionException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Exception serialization constructor.
        /// </summary>
        /// <param name="info">Serialization infomation object</param>
        /// <param name="context">String context object</param>
        protected QuasatoConnectionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Error raised when an operation is not available for the kind of profile given.
    /// </summary>
    [Serializable()]
    public class NotImplementedException : QuasatoConnectionException
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public NotImplementedException() : base()
        {
        }
    }

    /// <summary>
    /// Error raised when an operation is not allowed in the current state of a profile.
    /// </summary>
    [Serializable()]
    public class InvalidOperationException : QuasatoConnectionException
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public InvalidOperationException() : base()
        {
        }
    }

    /// <summary>
    /// Error raised when there is no current profiles book or that book has no default profile.
    /// </summary>
    [Serializable()]
    public class NoSpecifiedDefaultException : QuasatoConnectionException
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public NoSpecifiedDefaultException() : base()
        {
        }
    }

    /// <summary>
    /// Error raised when a name contains characters not allowed in a file name.
    /// </summary>
    [Serializable()]
    public class InvalidCharsException : QuasatoConnectionException
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public InvalidCharsException() : base()
        {
        }
    }

    /// <summary>
    /// Error raised when the profile to use is not known to the system.
    /// </summary>
    [Serializable()]
    public class NotExistingException : QuasatoConnectionException
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public NotExistingException() : base()
        {
        }
    }

    /// <summary>
    /// Error raised when a profile names no device.
    /// </summary>
    [Serializable()]
    public class DeviceNotSpecifiedException : QuasatoConnectionException
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public DeviceNotSpecifiedException() : base()
        {
        }
    }

    /// <summary>
    /// Error raised when the device of a profile is not one of the system's devices.
    /// </summary>
    [Serializable()]
    public class InvalidDeviceException : QuasatoConnectionException
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public InvalidDeviceException() : base()
        {
        }
    }

    /// <summary>
    /// Error raised when a profile was changed outside the program since it was read.
    /// </summary>
    [Serializable()]
    public class ProfileModifiedException : QuasatoConnectionException
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public ProfileModifiedException() : base()
        {
        }
    }

    /// <summary>
    /// Error raised when a profiles book can't be read or written.
    /// </summary>
    [Serializable()]
    public class IOException : QuasatoConnectionException
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public IOException() : base()
        {
        }
    }
}
