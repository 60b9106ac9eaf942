using System;
using Quasato.Connection;

namespace CellBroadcast
{
    /// <summary>
    /// A state change of a VPN connection: the new state, the VPN profile and the error text.
    /// </summary>
    public class VpnEventArgs : EventArgs
    {
        private readonly ConnectionState state;
        private readonly string name;
        private readonly string errorDescription;

        public VpnEventArgs(ConnectionState iState, string iName, string iErrorDescription)
        {
            state = iState;
            name = iName;
            errorDescription = iErrorDescription;
        }

        public ConnectionState State
        {
            get { return state; }
        }

        public string Name
        {
            get { return name; }
        }

        public string ErrorDescription
        {
            get { return errorDescription; }
        }
    }
}
