using System;

using Quasato.WifiModule;

namespace Quasato.Connection 
{
    /// <summary>
    /// Represents an access point
    /// </summary>
    public class AccessPointInformation
    {
        #region Private member variables

        /// <summary>
        /// Hexadecimal personal address of the access point
        /// </summary>
        private string macAddress;

        /// <summary>
        /// Service Set IDentifier of this access point
        /// </summary>
        private string ssid;

        /// <summary>
        /// Indicates of this access point is protected.
        /// </summary>
        private bool privacy;

        /// <summary>
        /// Indicates of this access point is hidden.
        /// </summary>
        private bool hidden;

        /// <summary>
        /// AP's mode, independant or infrastructure AP (WiFi) or Master AP (Wimax).
        /// </summary>
        private int infra;

        /// <summary>
        /// String representation of this access point's signal strength.
        /// </summary>
        private string signalStrength;

        /// <summary>
        /// Raw signal value exposed as Rssi, kept apart from the display string in signalStrength.
        /// </summary>
        private long power;

        /// <summary>
        /// Security mode of this access point
        /// </summary>
        private string securityMode;

        /// <summary>
        /// The network interface used to communicate with this access point
        /// </summary>
        private NetworkInterfaceInformation networkInterface;
        #endregion

        #region Public properties

        /// <summary>
        /// Gets the Service Set IDentifier of the access point
        /// </summary>
        public string Ssid
        {
            get { return ssid; }
        }

        /// <summary>
        /// Gets the Basic Service Set Identifier of the access point
        /// </summary>
        public string Bssid
        {
            get { return macAddress; }
        }

        /// <summary>
        /// Gets a value indicating whether the access point is hidden
        /// </summary>
        public bool Hidden
        {
            get { return hidden; }
        }

        /// <summary>
        /// Gets a value indicating whether the access point's privacy is enabled
        /// </summary>
        public bool Privacy
        {
            get { return privacy; }
        }

        /// <summary>
        /// Gets the AP's mode, independant or infrastructure AP (WiFi) or Master AP (Wimax). 
        /// </summary>
        public int Infra
        {
            get { return infra; }
        }

        /// <summary>
        /// Gets the signal strength
        /// </summary>
        public string SignalStrength
        {
            get { return signalStrength; }
        }

        /// <summary>
        /// Returns the raw value given as rssi, not the SignalStrength text.
        /// </summary>
        public long Rssi
        {
            get { return power; }
        }

        /// <summary>
        /// Gets the security mode of the access point
        /// </summary>
        public string Encryption
        {
            get { return securityMode; }
        }

        /// <summary>
        /// Gets of sets the network interface used to connect to the access point.
        /// </summary>
        public NetworkInterfaceInformation NetworkInterface
        {
            get { return networkInterface; }
            // No check is made, so null may be stored and read back.
            set { networkInterface = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Creates an AccessPointInformation instance
        /// </summary>
        public AccessPointInformation(string ssid, string bssid, bool privacy, bool hidden, string securityMode, int infra, long rssi, string signalStrength)
        {
            this.ssid = ssid;
            this.macAddress = bssid;
            this.privacy = privacy;
            this.hidden = hidden;
            // A hidden access point is shown under its hardware address, so Ssid and ToString
            // return the BSSID instead of the name passed in.
            if (hidden == true)
            {
                this.ssid = bssid;
            }
            this.infra = infra;            
            this.securityMode = securityMode;
            this.signalStrength = signalStrength;
            this.power = rssi;
        }

        /// <summary>
        /// Copies every value, including the shared network interface reference; the copy and the
        /// source point at the same NetworkInterfaceInformation.
        /// </summary>
        public AccessPointInformation(AccessPointInformation ap)
        {
            this.ssid = ap.Ssid;
            this.macAddress = ap.Bssid;
            this.privacy = ap.Privacy;
            this.hidden = ap.Hidden;
            // Reads the field just assigned from ap.Hidden, so a hidden source keeps showing its
            // BSSID as the name in the copy.
            if (hidden == true)
            {
                this.ssid = macAddress;
            }
            this.infra = ap.Infra;
            this.securityMode = ap.Encryption;
            this.signalStrength = ap.SignalStrength;
            this.power = ap.Rssi;
            // The constructor taking separate values leaves this null; only the copy constructor
            // or the setter fills it.
            this.networkInterface = ap.NetworkInterface;
        }

       
        #endregion


        /// <summary>
        /// Lists show the SSID, or the BSSID for a hidden access point.
        /// </summary>
        public override string ToString()
        {
            return this.ssid;
        }
    }
}
