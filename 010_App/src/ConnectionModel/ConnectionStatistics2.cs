/*
 * Plain mutable holder for three connection counters. This class applies no units, range checks or
 * thread safety, and a new instance holds 0 in each counter.
 */
namespace ConnectionModel
{
    /// <summary>
    /// Information about the connection in convenient form
    /// </summary>
    public class ConnectionStatistics2
    {
        #region Public Part

        #region Public Properties

        public int ConnectDuration
        {
            get
            {
                return _cd;
            }
            set
            {
                _cd = value;
            }
        }

        public int BytesReceived
        {
            get
            {
                return _br;
            }
            set
            {
                _br = value;
            }
        }

        public int BytesTransmitted
        {
            get
            {
                return _bt;
            }
            set
            {
                _bt = value;
            }
        }

        #endregion Public Properties

        #region Constructor

        public ConnectionStatistics2()
        {
        }
        #endregion Constructor

        #region Member Variables

        /// <summary>
        /// Backing fields, in order, for ConnectDuration, BytesReceived and BytesTransmitted.
        /// </summary>
        private int _cd;
        private int _br;
        private int _bt;

        #endregion Member Variables

        #endregion Public Part

    }
}
