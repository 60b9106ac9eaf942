using System;
using System.Xml.Serialization;
using Quasato.WifiModule;

namespace Quasato.Connection
{
	/// <summary>
	/// Contains the properties of a wireless LAN connection.
	/// </summary>
	[Serializable()]
	[XmlType("connection-profile-wireless-lan")]
	[XmlRoot("connection-profile-wireless-lan")]
	public class ConnectionProfileWirelessLan : ConnectionProfileRas
	{
		/// <summary>Initializes a new instance of the ConnectionProfileWirelessLan class.</summary>
		public ConnectionProfileWirelessLan()
		{
			// Both constructors mark the profile as approved only for wireless LAN. Statistics
			// take their Type from this field.
			ApprovedNetworks = ConnectionTypes.WirelessLan;
		}

		/// <summary>Initializes a new instance of the ConnectionProfileWirelessLan class.</summary>
		/// <param name="apDescription">The description.</param>
		public ConnectionProfileWirelessLan(AccessPointInformation apDescription)
		{
			ApprovedNetworks = ConnectionTypes.WirelessLan;

			if (apDescription != null) {
                // apDescription.NetworkInterface must not be null; only apDescription itself is
                // checked.
                Device = apDescription.NetworkInterface.Name;
				Infra = apDescription.Infra;
				Ssid = apDescription.Ssid;
				Bssid = apDescription.Bssid;
				Hidden = apDescription.Hidden;
				Dhcp = true;
				// A profile built from an access point is named after its SSID. Two access points
				// with the same SSID therefore give profiles with the same name, and the book
				// lookup cannot tell them apart.
				Name = apDescription.Ssid;
				Comment = "Wifi profile created dynamically.";
			}
		}

		/// <summary>Overriden. Creates a clone of this instance.</summary>
		/// <returns>A new instance of <see cref="ConnectionProfileWirelessLan" />.</returns>
		public override object Clone()
		{
				ConnectionProfileWirelessLan newProfile = new ConnectionProfileWirelessLan();
				return CopyTo(newProfile);
		}

		/// <summary>Copies all member variables of an instance of <see cref="ConnectionProfileWirelessLan" /> to
		/// another instance of the same type and returns the newly modified instance.</summary>
		/// <param name="newProfile">The instance to copy to.</param>
		/// <returns>An instance of <see cref="ConnectionProfileWirelessLan" /> that is a copy of this instance.</returns>
		protected override ConnectionProfile CopyTo(ConnectionProfile newProfile)
		{
			// Type and WpaPskPassPhraseFormat are copied along with the other members.
			base.CopyTo (newProfile);
			((ConnectionProfileWirelessLan)newProfile).Device = Device;
			((ConnectionProfileWirelessLan)newProfile).Ssid = Ssid;
			((ConnectionProfileWirelessLan)newProfile).Bssid = Bssid;
			((ConnectionProfileWirelessLan)newProfile).Infra = Infra;
			((ConnectionProfileWirelessLan)newProfile).Hidden = Hidden;
			((ConnectionProfileWirelessLan)newProfile).Dhcp = Dhcp;
			((ConnectionProfileWirelessLan)newProfile).Type = Type;
			((ConnectionProfileWirelessLan)newProfile).WpaPskPassPhraseFormat = WpaPskPassPhraseFormat;
			((ConnectionProfileWirelessLan)newProfile).SecurityType = SecurityType;
			((ConnectionProfileWirelessLan)newProfile).HiddenPassword = HiddenPassword;
			((ConnectionProfileWirelessLan)newProfile).WepKeyLength = WepKeyLength;
			((ConnectionProfileWirelessLan)newProfile).WepKeyToTransmit = WepKeyToTransmit;
			((ConnectionProfileWirelessLan)newProfile).WepKey = WepKey;
			((ConnectionProfileWirelessLan)newProfile).WpaPskPassPhrase = WpaPskPassPhrase;
			((ConnectionProfileWirelessLan)newProfile).Thumbprint = Thumbprint;
			((ConnectionProfileWirelessLan)newProfile).Identity = Identity;
			((ConnectionProfileWirelessLan)newProfile).WpaProtocol = WpaProtocol;
			((ConnectionProfileWirelessLan)newProfile).WifiPassword = WifiPassword;
			((ConnectionProfileWirelessLan)newProfile).EapSim = EapSim;
			((ConnectionProfileWirelessLan)newProfile).WisprUrl = WisprUrl;

			return newProfile;
		}

		/// <summary>Gets or sets the name of the wireless device.</summary>
		/// <value>Device' name.</value>
		[XmlElement("device-name")]
		public string Device
		{
			get { return _Device; }
			set { _Device = value; }
		}

		/// <summary>Gets or sets the service set identifier.</summary>
		/// <value>The SSID.</value>
		[XmlElement("ssid")]
		public string Ssid
		{
			get { return _Ssid; }
			set { _Ssid = value; }
		}

		/// <summary>Gets or sets the basic service set identifier.</summary>
		/// <value>The BSSID</value>
		[XmlElement("bssid")]
		public string Bssid
		{
			get { return _Bssid; }
			set { _Bssid = value; }
		}

		/// <summary>Gets or sets the wireless network type.</summary>
		/// <value>The network type.</value>
		[XmlElement("infra")]
		public int Infra
		{
			get { return _Infra; }
			set { _Infra = value; }
		}

		///<summary>Gets or sets a boolean value indicating whether the access point broadcasts its SSID.</summary>
		///<value>
		///	<c>true</c> if hidden; otherwise, <c>false</c>.
		///</value>
		[XmlElement("hidden")]
		public bool Hidden
		{
			get { return _Hidden; }
			set { _Hidden = value; }
		}

		/// <summary>Gets or sets a value indicating whether DHCP is used to request the IP address.</summary>
		/// <value><c>true</c> if DHCP is used; otherwise, <c>false</c>.</value>
		[XmlElement("use-dhcp")]
		public bool Dhcp
		{
			get { return _Dhcp; }
			set { _Dhcp = value; }
		}

		/// <summary>Gets or sets the roaming type.</summary>
		/// <value>The roaming type.</value>
		[XmlElement("type")]
		public bool Type
		{
			get { return _Type; }
			set { _Type = value; }
		}

		/// <summary>Gets or sets the authentication type.</summary>
		/// <value>The authentication type.</value>
		[XmlElement("security-type")]
		public int SecurityType
		{
			get { return _SecurityType; }
			set { _SecurityType = value; }
		}

		/// <summary>Gets or sets the string to display in case an access point uses a hidden Ssid.</summary>
		/// <value>The string which defines the hidden Password.</value>
		[XmlElement("hidden-password")]
		public string HiddenPassword
		{
			get { return _HiddenPassword; }
			set { _HiddenPassword = value; }
		}

		/// <summary>Gets or sets the length of the WEP key.</summary>
		/// <value>The length of the key.</value>
		[XmlElement("wep-key-length")]
		public int WepKeyLength
		{
			get { return _WepKeyLength; }
			set { _WepKeyLength = value; }
		}

		/// <summary>Gets or sets the key index to transmit.</summary>
		/// <value>The index of the key to transmit.</value>
		[XmlElement("wep-key-to-transmit")]
		public int WepKeyToTransmit
		{
			get { return _WepKeyToTransmit; }
			set { _WepKeyToTransmit = value; }
		}

		///<summary>Gets or sets the WEP keys.</summary>
		///<value>The WEP keys.</value>
		[XmlArray]
		public byte [] WepKey
		{
			// The byte arrays are copied by reference in CopyTo, so a clone and its source share
			// one key buffer.
			get { return _WepKey; }
			set { _WepKey = value; }
		}

		///<summary>Gets or sets the WPA-PSK pass phrase.</summary>
		///<value>The WPA-PSK the pass phrase.</value>
		[XmlArray]
		public byte [] WpaPskPassPhrase
		{
			get { return _WpaPskPassPhrase; }
			set { _WpaPskPassPhrase = value; }
		}

		/// <summary>Gets or sets the WPA-PSK pass phrase format.</summary>
		/// <value>The WPA-PSK pass phrase format.</value>
		[XmlElement("wpa-psk-pass-phrase-format")]
		public bool WpaPskPassPhraseFormat
		{
			get { return _WpaPskPassPhraseFormat; }
			set { _WpaPskPassPhraseFormat = value; }
		}

		/// <summary>Gets or sets the WPA protocol type.</summary>
		/// <value>The type of the wpa protocol.</value>
		[XmlElement("WpaProtocol")]
		public int WpaProtocol
		{
			get { return (int)_WpaProtocol; }
			// Any int is accepted and cast to the enum without validation, so undefined values
			// round-trip unchanged.
			set { _WpaProtocol = (WpaProtocolEnum)value; }
		}

		/// <summary>Gets or sets the thumbprint.</summary>
		/// <value>The thumbprint.</value>
		[XmlElement("Thumbprint")]
		public string Thumbprint
		{
			get { return _Thumbprint; }
			set { _Thumbprint = value; }
		}

		/// <summary>Gets or sets the identity.</summary>
		/// <value>The identity.</value>
		[XmlElement("Identity")]
		public string Identity
		{
			get { return _Identity; }
			set { _Identity = value; }
		}

		/// <summary>Gets or sets the Wi-Fi password.</summary>
		/// <value>The Wi-Fi password.</value>
		[XmlElement("WifiPassword")]
		public string WifiPassword
		{
			get { return _WifiPassword; }
			set { _WifiPassword = value; }
		}

		/// <summary>Gets or sets the EAP SIM.</summary>
		/// <value>The EAP SIM.</value>
		[XmlElement("EapSim")]
		public string EapSim
		{
			get { return _EapSim; }
			set { _EapSim = value; }
		}

		/// <summary>Gets or sets the WISPr URL.</summary>
		/// <value>The URL of the WISPr redirect.</value>
		[XmlElement("WisprUrl")]
		public string WisprUrl
		{
			get { return _WisprUrl; }
			set { _WisprUrl = value; }
		}

		private string _Device ;
		private string _Ssid ;
		private string _Bssid ;
		private int _Infra ;
		private bool _Hidden ;
		private bool _Dhcp ;
		private bool _Type ;
		private int _SecurityType ;
		private string _HiddenPassword ;
		private int _WepKeyLength ;
		private int _WepKeyToTransmit ;
		private byte[] _WepKey ;
		private byte[] _WpaPskPassPhrase ;
		private bool _WpaPskPassPhraseFormat ;
		private string _Thumbprint ;
		private string _Identity ;
		private string _WifiPassword ;
		private string _EapSim ;
		private string _WisprUrl ;
		private WpaProtocolEnum _WpaProtocol;
	}
}
