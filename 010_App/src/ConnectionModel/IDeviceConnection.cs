namespace ConnectionModel {
    
    
    public interface IDeviceConnection {
        
        /// <summary>
        /// IsConnected
        /// </summary>
        bool IsConnected {
            get;
        }

        /// <summary>
        /// Returns nothing, so read IsConnected afterwards to learn the outcome.
        /// </summary>
        void Disconnect();
    }
}
