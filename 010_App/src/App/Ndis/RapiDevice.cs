using App.Contacts2;
using App.Core;

namespace App.Ndis
{
    #region RapiDevice

    /// <summary>
    /// Provides access to a specific mobile device
    /// </summary>
    public class RapiDevice
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RapiDevice"/> class.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        internal RapiDevice(int deviceId)
        {
            DeviceId   = deviceId;
            CachedSession = null;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~RapiDevice()
        {
            CachedSession =  null;
        }

        /// <summary>
        /// Gets the session for a specified device.<br/>
        /// If no session was created yet, one will be created.
        /// </summary>
        public IChannelPort Session
        {
            get
            {

                // The session is created on first access only and then reused, so every caller of
                // this device shares one session object. Creating it does not open it; Open or
                // OpenWithTimeout must still be called.
                if (CachedSession == null) {
                	CachedSession = new RapiSession(this);
                }
                return CachedSession;
            }
        }

        /// <summary> device id for Rapi module </summary>
        protected int DeviceId;

        /// <summary>Rapi session to the device</summary>
        protected IChannelPort CachedSession = null;
    };
    #endregion //RapiDevice
}
