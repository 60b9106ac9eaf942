using System;
using System.Net;

namespace App.Contacts
{
    /// <summary>
    /// The MMS centre answered a connect with a redirect: EndPoint is where to connect instead.
    /// </summary>
    [Serializable]
    public class RedirectException : ApplicationException
    {
        protected IPEndPoint endPoint;

        /// <summary>
        /// iAddress holds the bytes of the new IPv4 address.
        /// </summary>
        public RedirectException(byte[] iAddress, int iPort)
            : base("Redirected to " + new IPAddress(iAddress) + ":" + iPort)
        {
            endPoint = new IPEndPoint(new IPAddress(iAddress), iPort);
        }

        public IPEndPoint EndPoint
        {
            get { return endPoint; }
        }
    }
}
