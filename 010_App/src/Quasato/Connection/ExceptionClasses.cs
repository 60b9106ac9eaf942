using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Quasato.Connection
{
    /// <summary>
    /// Error raised when a profile name already exists.
    /// </summary>
    [Serializable()]
    public class NameExistsException : QuasatoConnectionException
    {
        /// <summary>
        /// The name is marked NonSerialized, so after serialization and deserialization Name is
        /// empty or null.
        /// </summary>
        [NonSerialized()]
        private string name = "";

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public NameExistsException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public NameExistsException(string name)
            : base()
        {
            // This constructor does not set a message; only the name is kept.
            this.name = name;
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="inner">Inner exception</param>
        public NameExistsException(string message, Exception inner)
            : base(message, inner)
        {

        }

        /// <summary>
        /// Exception serialization constructor.
        /// <para>All exception must have self-defined serialization constructor.</para>
        /// </summary>
        /// <param name="info">Serialization infomation object</param>
        /// <param name="context">String context object</param>
        protected NameExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        /// <summary>
        /// Get the profile-name (name, that already exists)
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }
    }

    /// <summary>
    /// Error raised when a profile name is rejected.
    /// </summary>
    [Serializable()]
    public class InvalidNameException : QuasatoConnectionException
    {
        /// <summary>
        /// The name is not serialized either, so Name does not survive serialization and
        /// deserialization.
        /// </summary>
        [NonSerialized()]
        private string name = "";

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public InvalidNameException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public InvalidNameException(string name)
            : base()
        {
            // Only the name is stored; no message is set.
            this.name = name;
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="inner">Inner exception</param>
        public InvalidNameException(string message, Exception inner)
            : base(message, inner)
        {

        }

        /// <summary>
        /// Exception serialization constructor.
        /// <para>All exception must have self-defined serialization constructor.</para>
        /// </summary>
        /// <param name="info">Serialization infomation object</param>
        /// <param name="context">String context object</param>
        protected InvalidNameException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        /// <summary>
        /// Get the profile-name (the invalid name)
        /// </summary>
        [XmlIgnore()]
        public string Name
        {
            get { return this.name; }
        }
    }
}

namespace App.Contacts.Phone
{
    using App.Storage;

    /// <summary>
    /// Carries a RAS connection handle, its state and error code. All values are fixed at
    /// construction.
    /// </summary>
    internal class RasConnectionStateEventArgs : EventArgs
    {
        private readonly RasApiBase.RasConnectionState mConnectionState;
        private readonly IntPtr mRasConnectionHandle;
        private readonly Int32 mErrorCode;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="hRasConn">IntPtr to RAS connection</param>
        /// <param name="state">Current state of RAS connection</param>
        /// <param name="errorCode">error code from RAS</param>
        public RasConnectionStateEventArgs(IntPtr hRasConn, RasApiBase.RasConnectionState state, Int32 errorCode)
        {
            this.mConnectionState = state;
            this.mRasConnectionHandle = hRasConn;
            this.mErrorCode = errorCode;
        }

        /// <summary>
        /// Connection state.
        /// </summary>
        public RasApiBase.RasConnectionState State
        {
            get
            {
                return this.mConnectionState;
            }
        }

        /// <summary>
        /// Ras Connection Handle.
        /// </summary>
        public IntPtr RasConnHandle
        {
            get
            {
                return this.mRasConnectionHandle;
            }
        }

        /// <summary>
        /// Error code reported by ras calls.
        /// </summary>
        public Int32 ErrorCode
        {
            get { return this.mErrorCode; }
        }
    }

}
