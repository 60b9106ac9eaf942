/*
 * Extends an AT-command phone driver with NDIS support: it builds channels for raw and switchable
 * AT ports, adds the Ndis feature to ports whose capabilities include it, and while initializing
 * channels creates the protocol-specific NDIS API that NdisDevice uses to match adapters and
 * connect profiles. Initialization succeeds if either the base channel setup or an NDIS-owned
 * channel initializes; otherwise it throws StackException.
 */
using System.Windows.Forms;
using ConnectionModel;
using Quasato.Connection;
using App.Modem;
using App.Core;
using SmartConnect;
using App.Connectivity;
using App.Contacts2;
using App.Contacts;
using App.Device;
using Quasato;
using Devices;
using Port = App.Contacts.DeviceCatalog.Port;
using PortFeatures = App.Contacts.DeviceCatalog.PortFeatures;
using PortCapabilities = App.Contacts.DeviceCatalog.PortCapabilities;
using ProtocolKind = App.Contacts.DeviceCatalog.ProtocolKind;
using TransportKind = App.Contacts.DeviceCatalog.TransportKind;

namespace App.Ndis
{
    public class NdisDriver : AtDriver
    {
        /// <summary>
        /// Built with no driver file and initialized at once, so a StackException from
        /// InitializeChannels leaves the factory.
        /// </summary>
        public static PhoneDriver CreateNdisDriver() 
        {
            NdisDriver drv = new NdisDriver(null);
            drv.InitializeChannels();
            return drv;
        }

        protected NdisDriver(App.Configuration.IniFile iDrvFile)
            : base(iDrvFile)
        {
        }

        protected override Channel CreateChannel(Port iPortInfo)
        {
            if (iPortInfo.Transport == TransportKind.Raw)
                return new RawPort(this, iPortInfo);
            if (iPortInfo.Protocol == ProtocolKind.IceraATSwitchable)
                return new AtChannel(this, iPortInfo);
            return base.CreateChannel(iPortInfo);
        }

        /// <summary>
        /// The usage argument is ignored; other protocols fall back to the single-argument overload
        /// and from there to the base driver.
        /// </summary>
        protected override Channel CreateChannel(Port iPortInfo, PortFeatures iUsage)
        {
            if (iPortInfo.Transport == TransportKind.Raw)
                return new RawPort(this, iPortInfo);
            if (iPortInfo.Protocol == ProtocolKind.IceraATSwitchable)
                return new AtChannel(this, iPortInfo);
            else
                return CreateChannel(iPortInfo);
        }

        /// <summary>
        /// Keeps whatever features the base discovered and only adds Ndis when the port's
        /// capabilities include it.
        /// </summary>
        public override void DiscoverFeatures(Port iPortInfo)
        {
            base.DiscoverFeatures(iPortInfo);

            PortFeatures portFeatures = iPortInfo.Features;

            if ((iPortInfo.Caps & PortCapabilities.Ndis) != 0)
                portFeatures |= PortFeatures.Ndis;

            iPortInfo.Features = portFeatures;
        }

        /// <summary>
        /// Either success suffices. The NDIS attempt swallows every exception, including failure to
        /// open a channel, and the channel is closed in finally even when InitChannel throws.
        /// </summary>
        public override void InitializeChannels()
        {
            bool foundOne = false;
            try
            {
                
                base.InitializeChannels();
                foundOne = true;
            }
            catch (StackException)
            {
            }

            try
            {
                Channel chan = OpenChannelForOwner(PortFeatures.Ndis, "init");
                try
                {
                    InitChannel(chan);
                    PhoneDriver.LogInfo("[DISCOVERY] Init Ndis channel SUCCEEDED");
                    foundOne = true;
                }
                finally
                {
                    chan.Close();
                }
            }
            catch
            {
            }

            if (!foundOne)
                throw new StackException();
        }

        /// <summary>
        /// AT initialization runs only for AT channels. The API is created only when the driver
        /// file sets HAS_NDIS_API, and protocols other than the two checked leave ndisApi
        /// unchanged.
        /// </summary>
        protected override void InitChannel(Channel iChannel)
        {
            if (iChannel is AtChannel)
                base.InitChannel(iChannel);

            if (IniFile.MainSection.ReadFlag("HAS_NDIS_API"))
            {
                if (Log.IsDebug)
                    Log.LogDebug("INITDRIVER: NdisApi init");
                if (iChannel.PortInfo.Protocol == ProtocolKind.QualcommNdis)
                    ndisApi = new NdisQualcommApi(this);
                if (iChannel.PortInfo.Protocol == ProtocolKind.IceraATSwitchable)
                    ndisApi = new Devices.NdisIceraApi(this);
            }
        }

        protected NdisConnectionBase ndisApi = null;

        public virtual NdisConnectionBase NdisApi { get { return ndisApi; } }

        /// <summary>
        /// True once InitChannel has created an NDIS API.
        /// </summary>
        public override bool HasNdisSupport { get { return NdisApi != null; } }
    }
}
