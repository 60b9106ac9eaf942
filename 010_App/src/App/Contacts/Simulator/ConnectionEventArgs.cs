namespace App.Contacts.Simulator
{

    /// <summary>
    /// Defines a specific type of EventArgs used for connection state
    /// event notification.
    /// </summary>
    public class ConnectionEventArgs : System.EventArgs
    {
        private readonly Quasato.Connection.ConnectionState state;
        /// <summary>
        /// Accessor to connection state
        /// </summary>
        public Quasato.Connection.ConnectionState State
        {
            get { return state; }
        }

        private readonly string name;
        /// <summary>
        /// Accessor to Access point information
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// The constructor stores null as given.
        /// </summary>
        private readonly string errorDescription;
        /// <summary>
        /// Accessor to error description
        /// </summary>
        public string ErrorDescription
        {
            get { return this.errorDescription; }
        }

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ConnectionEventArgs(Quasato.Connection.ConnectionState state, string name, string errorDescription)
        {
            this.state = state;
            this.name = name;
            this.errorDescription = errorDescription;
        }

        #endregion
    }
}
