/*
 * Carries one connection state change to event handlers: the state, a name and error text passed
 * in as given, plus a numeric type code the constructor derives from the profile's type. All
 * values are fixed at construction and exposed through read-only properties.
 */
using System;

namespace Quasato.Connection
{
    public class ConnectionManagerEventArgs : EventArgs
    {
        private readonly ConnectionState _connectionManagerState;
        private readonly string _name;
        private readonly UInt32 _type;
        private readonly string _errorDescription;

        public ConnectionManagerEventArgs(ConnectionState state, string name, string errorDescription, Type profileType)
        {
            _connectionManagerState = state;
            _name = name;
            _errorDescription = errorDescription;
            // Matching uses Type.Name, which has no namespace, so any class with that simple name
            // gets the same code; VPN gives 2, WirelessLan gives 4, any other gives 1, and a null
            // profileType throws.
            if (profileType.Name == "ConnectionProfileVPN")
            {
                _type = 2;
            }
            else if (profileType.Name == "ConnectionProfileWirelessLan")
            {
                _type = 4;
            }
            else
            {
                _type = 1;
            }
        }

        public string ErrorDescription
        {
            get { return _errorDescription; }
        }

        public string Name
        {
            get { return _name; }
        }

        public ConnectionState State
        {
            get { return _connectionManagerState; }
        }

        public UInt32 Type
        {
            get { return _type; }
        }
    }
}
