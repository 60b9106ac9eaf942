/*
 * Read-only event payload pairing a ConnectionState2 value with the name of the profile it
 * describes.
 */
using System;
using App.Core;
using ConnectionState2 = Quasato.Connection.ConnectionProfile.ConnectionState2;

namespace ConnectionModel
{
    /// <summary>
    /// Carries a connection state change for a profile
    /// </summary>
    public class ConnectionStateEventArgs : EventArgs
    {
        #region Public Properties

        public ConnectionState2 ConnectionState
        {
            get
            {
                return _state;
            }
        }

        public string ProfileName
        {
            get
            {
                return _profileName;
            }
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Stores both values as given, without validation, so a null profile name is passed on
        /// unchanged.
        /// </summary>
        public ConnectionStateEventArgs(ConnectionState2 state, string profileName)
        {
            _state = state;
            _profileName = profileName;
        }

        #endregion Constructor

        #region Member Variables

        private ConnectionState2 _state;
        private string _profileName;

        #endregion Member Variables
    }
}
