/*
 * Packages a connection's state, name and last error description as an EventArgs payload for event
 * handlers. The constructor sets all three values once, and read-only properties expose them, so
 * handlers cannot change what they receive.
 */
using System;
namespace App.Contacts2
{
   
    internal class ConnectionStateEventArgs:EventArgs
    {
        #region Variables

        private readonly Quasato.Connection.ConnectionState _state;
        private readonly string _name;
        private readonly string _errorDescription;
        #endregion

        #region Constructor

        /// <summary>
        /// Stores each argument exactly as passed, with no null or empty checks, so Name and
        /// ErrorDescription return null if the caller passes null.
        /// </summary>
        public ConnectionStateEventArgs(Quasato.Connection.ConnectionState state, string name, string errorDescription)
        {
            _state = state;
            _name = name;
            _errorDescription = errorDescription;
        }

        #endregion

        #region Public Property

        /// <summary>
        /// The connection name
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// The connection state
        /// </summary>
        public Quasato.Connection.ConnectionState State
        {
            get
            {
                return _state;
            }
        }

        /// <summary>
        /// The last error on this connection
        /// </summary>
        public string ErrorDescription
        {
            get
            {
                return _errorDescription;
            }
        }

        #endregion


    }
}
