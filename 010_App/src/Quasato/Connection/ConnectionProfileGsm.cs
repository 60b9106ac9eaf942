/*
 * Represents a GSM dial-up profile: it adds an analog or digital bearer to the RAS settings and
 * sets approved networks to GSM only. Clone and CopyTo extend the base copy chain with Bearer.
 */
using System;
using System.Xml.Serialization;
namespace Quasato.Connection
{
	/// <summary>
	/// GSM-Profile for dialing providers
	/// </summary>
	[XmlRoot("connection-profile-gsm"),
	XmlType("connection-profile-gsm"),
	Serializable]
  public class ConnectionProfileGsm : ConnectionProfileRas
  {
		[XmlType(Namespace = "Quasato.Connection.ConnectionProfileGsm")]
		public enum BearerType
		{	Analog,
			Digital
		};

  	public ConnectionProfileGsm() : base()
  	{	ApprovedNetworks = ConnectionTypes.Gsm;
    }

	[XmlElement("bearer")]
	public BearerType Bearer
	{	get { return m_bearProt; }
		set { m_bearProt = value; }
	}

    public override object Clone()
    {	ConnectionProfileGsm thisClone = new ConnectionProfileGsm();
		return CopyTo(thisClone);
	}

	protected override ConnectionProfile CopyTo(ConnectionProfile newProfile)
	{	base.CopyTo(newProfile);

		((ConnectionProfileGsm)newProfile).Bearer = Bearer;
		return newProfile;
	}


    /// <summary>
    /// This field has no initializer, so a new or loaded profile without a bearer element has the
    /// first value, Analog.
    /// </summary>
    private BearerType m_bearProt;
  }
}
