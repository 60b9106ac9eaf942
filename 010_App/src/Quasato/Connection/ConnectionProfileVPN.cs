using System;
using System.Xml.Serialization;

namespace Quasato.Connection
{
	/// <summary>
	/// Contains the properties of a VPN connection.
	/// </summary>
	[Serializable()]
	[XmlType("connection-profile-vpn")]
	[XmlRoot("connection-profile-vpn")]
	public class ConnectionProfileVPN : ConnectionProfileRas
	{
		/// <summary>Overriden. Creates a clone of this instance.</summary>
		/// <returns>A new instance of <see cref="ConnectionProfileVPN" />.</returns>
		public override object Clone()
		{
				// Clone returns a new instance that CopyTo fills. The strings are shared
				// references, which is harmless because strings are immutable.
				ConnectionProfileVPN newProfile = new ConnectionProfileVPN();
				return CopyTo(newProfile);
		}

		/// <summary>Copies all member variables of an instance of <see cref="ConnectionProfileVPN" /> to
		/// another instance of the same type and returns the newly modified instance.</summary>
		/// <param name="newProfile">The instance to copy to.</param>
		/// <returns>An instance of <see cref="ConnectionProfileVPN" /> that is a copy of this instance.</returns>
		protected override ConnectionProfile CopyTo(ConnectionProfile newProfile)
		{
			// The base class copies its own fields first; the VPN-specific fields are then copied
			// over them.
			base.CopyTo (newProfile);
			((ConnectionProfileVPN)newProfile).NetworkName = NetworkName;
			((ConnectionProfileVPN)newProfile).NetworkType = NetworkType;
			((ConnectionProfileVPN)newProfile).PreSharedKey = PreSharedKey;
			((ConnectionProfileVPN)newProfile).CreatedByUs = CreatedByUs;
			((ConnectionProfileVPN)newProfile).ApplicationPath = ApplicationPath;
			((ConnectionProfileVPN)newProfile).Arguments = Arguments;

			return newProfile;
		}

		/// <summary>Gets or sets the name of the connection.</summary>
		/// <value>The name of the connection.</value>
		[XmlElement("device-name")]
				public string NetworkName
		{
			get { return _NetworkName; }
			set { _NetworkName = value; }
		}

		/// <summary>Gets or sets the type of the VPN connection.</summary>
		/// <value>The type of the VPN connection.</value>
		[XmlElement("device-type")]
		public VpnNetworkEnum NetworkType
		{
			get { return _NetworkType; }
			set { _NetworkType = value; }
		}

		/// <summary>Gets or sets the pre shared key.</summary>
		/// <value>The pre shared key.</value>
		[XmlElement("pre-shared-key")]
		public string PreSharedKey
		{
			get { return _PreSharedKey; }
			set { _PreSharedKey = value; }
		}

		/// <summary>Gets or sets a value indicating whether the created the VPN in SmartClient.</summary>
		/// <value><c>true</c> if crested the VPN in SmartClient; otherwise, <c>false</c>.</value>
		[XmlElement("created-by-us")]
		public bool CreatedByUs
		{
			get { return _CreatedByUs; }
			set { _CreatedByUs = value; }
		}

		/// <summary>Gets or sets the Internet Explorer or other application's path when VPN connection is established.</summary>
		/// <value>The application path.</value>
		[XmlElement("application-path")]
		public string ApplicationPath
		{
			get { return _ApplicationPath; }
			set { _ApplicationPath = value; }
		}

		/// <summary>Gets or sets the Internet Explorer's arguments's path when VPN connection is established.</summary>
		/// <value>The arguments.</value>
		[XmlElement("arguments")]
		public string Arguments
		{
			get { return _Arguments; }
			set { _Arguments = value; }
		}

		/// <summary>
		/// The strings default to empty rather than null, so an unset profile serializes empty
		/// elements. The enum defaults to its zero value.
		/// </summary>
		private string _NetworkName = "";
		private VpnNetworkEnum _NetworkType;
		private string _PreSharedKey = "";
		private string _ApplicationPath = "";
		private string _Arguments = "";
		private bool _CreatedByUs;
	}
}
