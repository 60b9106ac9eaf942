/*
 * Defines the exception type for the Wi-Fi module, pairing a numeric error code with a message
 * that WifiErrorLevel can supply from that code. Each public constructor writes its message and a
 * stack trace with file details to the console when the exception is created.
 */
using System;
using System.Runtime.Serialization;

namespace Quasato.WifiModule.Exception
{
    [Serializable()]
    public class WifiException : System.ApplicationException
    {
        /// <summary>
        /// Set once by each constructor: only the long overload stores a caller's value, and all
        /// others store WifiErrorLevel.Unknown.
        /// </summary>
        private long errCode;
        public long ErrorCode
        {
            get 
            {
                return errCode; 
            }
        }


        public WifiException() : base (WifiErrorLevel.GetErrorMessage(WifiErrorLevel.Unknown))
        {
            // The trace is captured where the exception object is built, before any throw.
            Console.WriteLine("Raise WifiException: " + new System.Diagnostics.StackTrace(true).ToString());
        	this.errCode = WifiErrorLevel.Unknown;
        }
        
        public WifiException(string message) : base(message)
        {
        	Console.WriteLine("Raise WifiException: " + message + " - " + new System.Diagnostics.StackTrace(true).ToString());
        	this.errCode = WifiErrorLevel.Unknown;
        }
        
        public WifiException(long errorCode) : base (WifiErrorLevel.GetErrorMessage(errorCode))
        {
        	Console.WriteLine("Raise WifiException: " + errorCode + " -" + new System.Diagnostics.StackTrace(true).ToString());        	
            this.errCode = errorCode;
        }
        
        public WifiException(string message, System.Exception innerException) : base (message, innerException)
        {
        	Console.WriteLine("Raise WifiException (from " + innerException.ToString() + " - " + message + " - " + new System.Diagnostics.StackTrace(true).ToString());
            this.errCode = WifiErrorLevel.Unknown;
        }
        
        protected WifiException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The code is not read back from info, because GetObjectData writes only the base
            // fields, so a deserialized instance reports Unknown.
            this.errCode = WifiErrorLevel.Unknown;
        }        
        
	    [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
	    public override void GetObjectData(SerializationInfo info, StreamingContext context)
	    {
	        base.GetObjectData(info, context);
	    }        
        
    }
}
