/*
 * Represents an MMS profile: a UMTS/EDGE/GPRS profile that inherits the Gprs|Edge|Umts approved
 * networks from its base constructor. It adds the MMSC address, port and URL. Clone creates an
 * instance of this type, and CopyTo sets the three MMSC fields after the base levels have copied
 * theirs.
 */
using System;
using System.Xml.Serialization;

namespace Quasato.Connection
{

	/// <summary>
	/// GPRS/UMTS connection to multimedia messaging server
	/// </summary>
	[XmlRoot("connection-profile-mmsc"),
	XmlType("connection-profile-mmsc"),
	Serializable]
	public class ConnectionProfileMmsc : ConnectionProfileUmtsEdgeGprs
	{

		/// <summary>
		/// These fields have no initializer, so a new profile has a null address and URL and port
		/// 0.
		/// </summary>
		private string mmscAddress;
		private int mmscPort;
		private string mmscUrl;

		public ConnectionProfileMmsc() : base()
		{
		}


		[XmlElement("mmsc-address")]
		public string MmscAddress
		{	get { return mmscAddress; }
			set { mmscAddress = value; }
		}

		[XmlElement("mmsc-port")]
		public int MmscPort
		{	get { return mmscPort; }
			set { mmscPort = value; }
		}

		[XmlElement("mmsc-url")]
		public string MmscUrl
		{	get { return mmscUrl; }
			set { mmscUrl = value; }
		}


		public override object Clone()
		{	ConnectionProfileMmsc thisClone = new ConnectionProfileMmsc();
			return CopyTo(thisClone);
		}

		protected override ConnectionProfile CopyTo(ConnectionProfile newProfile)
		{	base.CopyTo(newProfile);

			((ConnectionProfileMmsc)newProfile).MmscAddress = MmscAddress;
			((ConnectionProfileMmsc)newProfile).MmscPort = MmscPort;
			((ConnectionProfileMmsc)newProfile).MmscUrl = MmscUrl;
			return newProfile;
		}

	}
}
