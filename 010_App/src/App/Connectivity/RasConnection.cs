using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;

using ConnectionModel;
using Quasato.Connection;

namespace App.Connectivity
{
    /// <summary>
    /// The dial-up link an MMS is sent over: the MMS connection profile of the SIM's operator,
    /// dialled through the program's connection manager, with the MMS centre it names.
    /// </summary>
    public class RasConnection
    {
        /// <summary>
        /// The connection manager of the program; MMS over dial-up needs it.
        /// </summary>
        public static ConnectionManager Manager;

        protected ConnectionProfileMmsc profile;

        protected RasConnection(ConnectionProfileMmsc iProfile)
        {
            profile = iProfile;
        }

        /// <summary>
        /// The MMS link of the operator whose country and network codes begin the IMSI, or null
        /// when there is no connection manager or no such profile.
        /// </summary>
        public static RasConnection ForSimNumber(string iImsi)
        {
            if (Manager == null || string.IsNullOrEmpty(iImsi))
            {
                return null;
            }
            foreach (ConnectionProfile one in Manager.ListProfiles())
            {
                ConnectionProfileMmsc mms = one as ConnectionProfileMmsc;
                if (mms != null && iImsi.StartsWith(mms.CountryNetworkCode + mms.OperatorNetworkCode, StringComparison.Ordinal))
                {
                    return new RasConnection(mms);
                }
            }
            return null;
        }

        public string MmscIp
        {
            get { return profile.MmscAddress; }
        }

        public int MmscPort
        {
            get { return profile.MmscPort; }
        }

        public string MmscUrl
        {
            get { return profile.MmscUrl; }
        }

        /// <summary>
        /// Dials the profile on the device and returns the local IP address of the link.
        /// </summary>
        public string Connect(IDeviceConnection iDevice)
        {
            Manager.AddProfile(profile, iDevice);
            Manager.Disconnect(profile);
            for (int wait = 0; wait < 600 && profile.SimplifiedState != ConnectionProfile.ConnectionState2.Connected; wait++)
            {
                Thread.Sleep(100);
            }
            if (profile.SimplifiedState != ConnectionProfile.ConnectionState2.Connected)
            {
                throw new StackException();
            }
            foreach (NetworkInterface card in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (card.NetworkInterfaceType != NetworkInterfaceType.Ppp || card.OperationalStatus != OperationalStatus.Up)
                {
                    continue;
                }
                foreach (UnicastIPAddressInformation address in card.GetIPProperties().UnicastAddresses)
                {
                    if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return address.Address.ToString();
                    }
                }
            }
            return IPAddress.Any.ToString();
        }

        /// <summary>
        /// Ends the dial-up link.
        /// </summary>
        public void Hangup()
        {
            Manager.ReleaseDevice(profile);
        }
    }
}
