/*
 * Abstract base for NDIS connection handlers. Subclasses prepare, connect and disconnect a
 * UMTS/EDGE/GPRS profile on a port and release their resources, while this base holds the driver,
 * its configuration section and two shared helpers for port matching and channel waiting.
 */
using System;
using App.Configuration;
using App.Connectivity;
using App.Contacts;
using App.Contacts2;
using App.Ndis;
using SmartConnect;
using Quasato.Connection;

namespace ConnectionModel
{
    public abstract class NdisConnectionBase
    {
        #region Protected Part

        #region Private [Member] variables

        /// <summary>
        /// Reference to device driver
        /// </summary>
        protected NdisDriver Driver;

        protected IConfigStore Configuration;

        #endregion Private [Member] variables

        #endregion Protected Part

        #region Public Part

        #region Public Methods

        public abstract bool PrepareProfile(DeviceCatalog.Port ndisPort, ConnectionProfileUmtsEdgeGprs profile);

        public abstract bool ConnectProfile(ConnectionProfileUmtsEdgeGprs profile);

        public abstract bool DisconnectProfile(ConnectionProfileUmtsEdgeGprs profile);

        public abstract bool Release();

        public abstract bool Released
        {
            get;
        }

        public NdisConnectionBase(NdisDriver iDriver)
        {
            this.Driver = iDriver;
            // The driver must also be a PhoneDriver, or this cast throws; the "NDIS" section of
            // its ini file becomes the configuration.
            this.Configuration = ((PhoneDriver)this.Driver).IniFile.GetSection("NDIS");
        }

        public NdisConnectionBase(NdisDriver iDriver, IConfigStore iCfg)
        {
            this.Driver = iDriver;
            this.Configuration = iCfg;
        }

        /// <summary>
        /// Takes and at once releases the port's SyncRoot lock, so it only waits until any current
        /// holder lets go, then always returns true. The channel must be a RawPort.
        /// </summary>
        public bool LockChannel(Channel iChannel)
        {
            RawPort port = (RawPort)iChannel;
            lock (port.SyncRoot)
            {
            }
            return true;
        }

        public virtual bool MatchesPort(int iPortId, string iNetworkInterfaceName)
        {
            // Case-insensitive substring test: a device description "modem" matches the interface
            // name "USB Modem 2".
            return iNetworkInterfaceName.IndexOf(DeviceCatalog.Port.GetDeviceDescription(iPortId), StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        #endregion Public Methods

        #endregion Public Part
    }
}
