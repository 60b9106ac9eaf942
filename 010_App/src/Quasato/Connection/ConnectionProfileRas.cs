/*
 * Serves as the concrete RAS dial-up profile and the base of the GSM and UMTS/EDGE/GPRS profiles.
 * It adds dialing data, IP, DNS and WINS addresses, compression, logon data, encryption and the
 * accepted authentication protocols, each serialized as its own XML element. Clone creates a plain
 * ConnectionProfileRas, while subclasses override Clone and reach CopyTo here through base.CopyTo,
 * so each level's fields are copied in turn.
 */
using System;
using System.Xml.Serialization;

namespace Quasato.Connection
{

	/// <summary>
	/// Base class for all ras gsm gprs umts, edge, centrex profiles
	/// </summary>
	[XmlRoot("connection-profile-ras"),
	XmlType("connection-profile-ras")]
	[Serializable]
	public class ConnectionProfileRas : ConnectionProfile
	{
		private string		m_PhoneNumber="";
		/// <summary>
		/// CountryId and CountryCode default to 0 and the text fields to empty strings.
		/// XmlSerializer first builds the object with the parameterless constructor, so any element
		/// missing from a loaded file keeps these defaults.
		/// </summary>
		private int			m_CountryID = 0;
		private int			m_CountryCode = 0;
		private string		m_AreaCode = "";
		private string		m_IPAddress = "";
		private string		m_DnsAddress = "";
		private string		m_DnsAddress_alt = "";
		private string		m_WinsAddress = "";
		private string		m_WinsAddress_alt = "";
		private bool			m_IpHeaderComp = false;
		private bool			m_SwComp = false;
		private string		m_Login = "";
		private string		m_Password = "";
		private string		m_Domain = "";
		private bool			m_PromptLogon = false;
		private bool			m_CustomEncrypt = false;
		private bool			m_DataEncrypt = false;
		private EncryptionTypes m_EncryptionType = EncryptionTypes.Optional;
		/// <summary>
		/// A new profile, or a loaded one that lacks these elements, has PAP, SPAP, CHAP, MS-CHAP
		/// and MS-CHAP v2 set. It has EAP, encrypted password and W95 MS-CHAP cleared, and
		/// EncryptionType set to Optional.
		/// </summary>
		private bool			m_r_csEncrPW = false;
		private bool			m_r_csEAP = false;
		private bool			m_r_csPAP = true;
		private bool			m_r_csSPA = true;
		private bool			m_r_csCHAP = true;
		private bool			m_r_csMSCHAP = true;
		private bool			m_r_csMSCHAP2 = true;
		private bool			m_r_csW95MSCHAP = false;
		private bool			m_multilink = false;


		/// <LocalPhoneNumber is the phone number, which the profile(gsm) dials>
		[XmlElement("phone-number")]
		public string LocalPhoneNumber 
		{
			// The number is kept as a string, so leading zeros or a leading plus sign are
			// preserved, while CountryId and CountryCode are plain integers.
			get { return m_PhoneNumber; }
			set { m_PhoneNumber = value; }
		}

		/// <CountryID is the address-entry in TAPI's internal country directory>
		[XmlElement("country-id")]
		public int CountryId 
		{
			get { return m_CountryID; }
			set { m_CountryID = value; }
		}

		/// <CountryCode is a country-specific setting for the dialling device>
		[XmlElement("country-code")]
		public int CountryCode 
		{
			get { return m_CountryCode; }
			set { m_CountryCode = value; }
		}

		/// <AreaCode of mobile provider>
		[XmlElement("area-code")]
		public string AreaCode 
		{
			get { return m_AreaCode; }
			set { m_AreaCode = value; }
		}

		/// <IPAddress>
		[XmlElement("ip-address")]
		public string IPAddress 
		{
			// The setters perform no format check. Any text, including an empty string, is stored
			// and serialized as given, as with the DNS and WINS addresses below.
			get { return m_IPAddress; }
			set { m_IPAddress = value; }
		}

		/// <DnsAddress>
		[XmlElement("dns-address")]
		public string DnsAddress 
		{
			get { return m_DnsAddress; }
			set { m_DnsAddress = value; }
		}

		/// <DnsAddress_alt>
		[XmlElement("dns-address-alt")]
		public string DnsAddressAlt 
		{
			get { return m_DnsAddress_alt; }
			set { m_DnsAddress_alt = value; }
		}

		/// <WinsAddress>
		[XmlElement("wins-address")]
		public string WinsAddress 
		{
			get { return m_WinsAddress; }
			set { m_WinsAddress = value; }
		}

		/// <winsAddress_alt>
		[XmlElement("wins-address-alt")]
		public string WinsAddressAlt 
		{
			get { return m_WinsAddress_alt; }
			set { m_WinsAddress_alt = value; }
		}

		/// <use ip header compression?>
		[XmlElement("ip-header-compression")]
		public bool IPHeaderCompression
		{	get { return m_IpHeaderComp; }
			set { m_IpHeaderComp = value; }
		}

		/// <use software compression?>
		[XmlElement("software-compression")]
		public bool SoftwareCompression
		{	get { return m_SwComp; }
			set { m_SwComp = value; }
		}
		
		/// <Login>
		[XmlElement("login")]
		public string Login
		{
			// Login, Password and Domain default to empty strings and are each written as their
			// own element. PromptLogon is a separate flag that this class only stores.
			get { return m_Login; }
			set { m_Login = value; }
		}

		/// <Password>
		[XmlElement("password")]
		public string Password
		{
			get { return m_Password; }
			set { m_Password = value; }
		}

		/// <Domain>
		[XmlElement("domain")]
		public string Domain
		{
			get { return m_Domain; }
			set { m_Domain = value; }
		}

		[XmlElement("prompt-logon")]
		public bool PromptLogon
		{
			get { return m_PromptLogon; }
			set { m_PromptLogon = value; }
		}

		[XmlElement("custom-encryption")]
		public bool CustomEncryption
		{
			// The encryption settings are stored independently. This class enforces no combination
			// of CustomEncryption, RequireDataEncryption and EncryptionType.
			get { return m_CustomEncrypt; }
			set { m_CustomEncrypt = value; }
		}

		[XmlElement("require-data-encryption")]
		public bool RequireDataEncryption
		{
			get { return m_DataEncrypt; }
			set { m_DataEncrypt = value; }
		}

		[XmlElement("encryption-type")]
		public EncryptionTypes EncryptionType
		{
			get { return m_EncryptionType; }
			set { m_EncryptionType = value; }
		}

		[XmlElement("require-encrypted-password")]
		public bool RequireEncryptedPassword
		{
			get { return m_r_csEncrPW; }
			set { m_r_csEncrPW = value; }
		}

		[XmlElement("require-eap")]
		public bool RequireEap
		{
			get { return m_r_csEAP; }
			set { m_r_csEAP = value; }
		}

		[XmlElement("require-pap")]
		public bool RequirePap
		{
			// Each authentication flag is an independent boolean, and any mix of them, including
			// all cleared, is accepted and saved.
			get { return m_r_csPAP; }
			set { m_r_csPAP = value; }
		}

		[XmlElement("require-spap")]
		public bool RequireSpap
		{
			get { return m_r_csSPA; }
			set { m_r_csSPA = value; }
		}

		[XmlElement("require-chap")]
		public bool RequireChap
		{
			get { return m_r_csCHAP; }
			set { m_r_csCHAP = value; }
		}

		[XmlElement("require-ms-chap")]
		public bool RequireMSChap
		{
			get { return m_r_csMSCHAP; }
			set { m_r_csMSCHAP = value; }
		}

		[XmlElement("require-ms-chap2")]
		public bool RequireMSChap2
		{
			get { return m_r_csMSCHAP2; }
			set { m_r_csMSCHAP2 = value; }
		}

		[XmlElement("require-w95-ms-chap")]
		public bool RequireW95MSChap
		{
			get { return m_r_csW95MSCHAP; }
			set { m_r_csW95MSCHAP = value; }
		}

		[XmlElement("negotiate-multilink")]
		public bool NegotiateMultilink
		{
			// Multilink negotiation is off by default.
			get { return m_multilink; }
			set { m_multilink = value; }
		}

		public override object Clone()
		{
			// Clone runs only for an object that is exactly a ConnectionProfileRas. The GSM,
			// UMTS/EDGE/GPRS and MMSC profiles override Clone to create their own type.
			ConnectionProfileRas thisClone = new ConnectionProfileRas();
			return CopyTo(thisClone);
		}

		protected override ConnectionProfile CopyTo(ConnectionProfile newProfile)
		{
			// Base fields are copied first, then this level's fields. The casts require newProfile
			// to be a ConnectionProfileRas or a subclass, otherwise an InvalidCastException is
			// thrown.
			base.CopyTo(newProfile);

			((ConnectionProfileRas)newProfile).LocalPhoneNumber = LocalPhoneNumber;
			((ConnectionProfileRas)newProfile).CountryId = CountryId;
			((ConnectionProfileRas)newProfile).CountryCode = CountryCode;
			((ConnectionProfileRas)newProfile).AreaCode = AreaCode;
			((ConnectionProfileRas)newProfile).IPAddress = IPAddress;
			((ConnectionProfileRas)newProfile).DnsAddress = DnsAddress;
			((ConnectionProfileRas)newProfile).DnsAddressAlt = DnsAddressAlt;
			((ConnectionProfileRas)newProfile).WinsAddress = WinsAddress;
			((ConnectionProfileRas)newProfile).WinsAddressAlt = WinsAddressAlt;
			((ConnectionProfileRas)newProfile).IPHeaderCompression = IPHeaderCompression;
			((ConnectionProfileRas)newProfile).SoftwareCompression = SoftwareCompression;
			((ConnectionProfileRas)newProfile).Login = Login;
			((ConnectionProfileRas)newProfile).Password = Password;
			((ConnectionProfileRas)newProfile).Domain = Domain;
			((ConnectionProfileRas)newProfile).PromptLogon = PromptLogon;
			((ConnectionProfileRas)newProfile).CustomEncryption = CustomEncryption;
			((ConnectionProfileRas)newProfile).RequireDataEncryption = RequireDataEncryption;
			((ConnectionProfileRas)newProfile).EncryptionType = EncryptionType;
			((ConnectionProfileRas)newProfile).RequireEncryptedPassword = RequireEncryptedPassword;
			((ConnectionProfileRas)newProfile).RequireEap = RequireEap;
			((ConnectionProfileRas)newProfile).RequirePap = RequirePap;
			((ConnectionProfileRas)newProfile).RequireSpap = RequireSpap;
			((ConnectionProfileRas)newProfile).RequireChap = RequireChap;
			((ConnectionProfileRas)newProfile).RequireMSChap = RequireMSChap;
			((ConnectionProfileRas)newProfile).RequireMSChap2 = RequireMSChap2;
			((ConnectionProfileRas)newProfile).RequireW95MSChap = RequireW95MSChap;
			((ConnectionProfileRas)newProfile).NegotiateMultilink = NegotiateMultilink;
			// The method returns the same object it was given, so the subclass overrides can
			// ignore the result of base.CopyTo and keep working on newProfile.
			return newProfile;
		}
	}
}
