/*
 * Defines the abstract base of all connection profiles: a flat set of settings that XmlSerializer
 * writes to and reads from .psc files. These settings cover name, approved networks, merit,
 * proxies, mail servers and network codes. The XmlInclude list lets one serializer, built for the
 * base type, write and read each listed subclass, which it tags with that subclass's XmlType name
 * on the connection-profile root. LoadByName builds a file path and hands it to LoadFromFile,
 * which turns every load failure into a null result; Save writes the same format back. Copying
 * runs as a chain: each subclass overrides Clone to create its own type, then CopyTo has every
 * level copy its fields after its base level.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.Net;


namespace Quasato.Connection
{

	/// <summary>
	/// ConnectionProfile is the base class for all dial-up-profiles 
	/// or any kind of connection-offers. 
	/// Each profile can report a priority value, whereby system will 
	/// prefer profiles with highest priority.
	/// </summary>
     
	[XmlRoot("connection-profile"),
	XmlInclude(typeof(ConnectionProfileRas)),
	XmlInclude(typeof(ConnectionProfileGsm)),
	XmlInclude(typeof(ConnectionProfileUmtsEdgeGprs)),
	XmlInclude(typeof(ConnectionProfileMmsc)),
	XmlInclude(typeof(ConnectionProfileWirelessLan)),
	XmlInclude(typeof(ConnectionProfileVPN))]
	[Serializable]
	public abstract class ConnectionProfile : ICloneable
	{
		/// <summary>
		/// The extension carries no dot, because LoadByName adds one. The field is not readonly, so
		/// assigning it changes the file names that every later LoadByName call looks for.
		/// </summary>
		internal static string ProfileExtension = "psc";
		private string		m_strProfileName="";	/// <Name of profile>
		private ConnectionTypes m_ConnectionTypes;	/// <Connection-mode (Gsm,Gprs,Edge,Umts)>
		private int m_Merit=0;					/// <merit of profile (0=lowest)>
		/// <summary>
		/// This is a runtime-only value. SimplifiedState is XmlIgnore, so a freshly loaded profile
		/// starts at Disconnected whatever state it had when it was saved.
		/// </summary>
		private ConnectionProfile.ConnectionState2 m_SimplifiedState = ConnectionState2.Disconnected;
		/// <summary>
		/// ConnectionProfileId is also XmlIgnore, so every loaded profile starts with id 0 until a
		/// caller assigns one.
		/// </summary>
		private int				m_nConnectionProfileId=0;	/// <connection profile instance's id (runtime only)>
		private string			m_Comment="";
		private string			m_CustomCmd="";
		private string			m_FallbackName="";
		private string			m_ProxyHttp="";
		private int				m_ProxyPortHttp=0;
		private string			m_ProxyHttps="";
		private int				m_ProxyPortHttps=0;
		private string			m_ProxyFtp="";
		private int				m_ProxyPortFtp=0;
		private string			m_ProxyGopher="";
		private int				m_ProxyPortGopher=0;
		private string			m_ProxySocks="";
		private int				m_ProxyPortSocks=0;
		private string			m_SmtpAddress="";
		private int				m_SmtpPort=0;
		private string			m_PopAddress="";
		private int				m_PopPort=0;
		private bool			m_ReadOnly=false;
		/// <summary>
		/// Unlike the other string fields, these two have no initializer and stay null until they
		/// are set or loaded. ConnectionProfileIdx.BuildKey concatenates them, and a null adds
		/// nothing to the key.
		/// </summary>
		private string			m_CountryNetworkCode;
		private string			m_OperatorNetworkCode;

		[XmlType(Namespace = "Quasato.Connection.ConnectionProfile")]
		public enum ConnectionState2
		{	Connecting, 
			Connected,
			Disconnecting,
			Disconnected,
			Opening,
			/// <summary>
			/// The state of a profile whose outcome the module has still to report: the connection
			/// manager takes the module's events for it, as it does while Disconnecting.
			/// </summary>
			Undefined = Connecting
		};

		/// <ApprovedNetworks is what modes the dialing device can exchange with the server>
		[XmlElement("approved-networks")]
		public ConnectionTypes ApprovedNetworks 
		{
			// The value is a combination of flags: UMTS/EDGE/GPRS profiles start with
			// Gprs|Edge|Umts, and GSM profiles start with Gsm alone.
			get { return m_ConnectionTypes; }
			set { m_ConnectionTypes = value; }
		}
  
		[XmlElement("name")]
		public string Name 
		{
			get { return m_strProfileName; }
			set { m_strProfileName = value; }
		}

		/// <Optional comment>
		[XmlElement("comment")]
		public string Comment 
		{
			get { return m_Comment; }
			set { m_Comment = value; }
		}

		[XmlElement("custom-cmd")]
		public string CustomCmd
		{
			get { return m_CustomCmd; }
			set { m_CustomCmd = value; }
		}

		[XmlElement("fallback-name")]
		public string FallbackName
		{
			get { return m_FallbackName; }
			set { m_FallbackName = value; }
		}

		[XmlElement("proxy-http")]
		public string ProxyHttp
		{
			get { return m_ProxyHttp; }
			set { m_ProxyHttp = value; }
		}

		[XmlElement("proxy-port-http")]
		public int ProxyPortHttp
		{
			get { return m_ProxyPortHttp; }
			set { m_ProxyPortHttp = value; }
		}

		[XmlElement("proxy-https")]
		public string ProxyHttps
		{
			get { return m_ProxyHttps; }
			set { m_ProxyHttps = value; }
		}

		[XmlElement("proxy-port-https")]
		public int ProxyPortHttps
		{
			get { return m_ProxyPortHttps; }
			set { m_ProxyPortHttps = value; }
		}

		[XmlElement("proxy-ftp")]
		public string ProxyFtp
		{
			get { return m_ProxyFtp; }
			set { m_ProxyFtp = value; }
		}

		[XmlElement("proxy-port-ftp")]
		public int ProxyPortFtp
		{
			get { return m_ProxyPortFtp; }
			set { m_ProxyPortFtp = value; }
		}

		[XmlElement("proxy-gopher")]
		public string ProxyGopher
		{
			get { return m_ProxyGopher; }
			set { m_ProxyGopher = value; }
		}

		[XmlElement("proxy-port-gopher")]
		public int ProxyPortGopher
		{
			get { return m_ProxyPortGopher; }
			set { m_ProxyPortGopher = value; }
		}

		[XmlElement("proxy-socks")]
		public string ProxySocks
		{
			get { return m_ProxySocks; }
			set { m_ProxySocks = value; }
		}

		[XmlElement("proxy-port-socks")]
		public int ProxyPortSocks
		{
			get { return m_ProxyPortSocks; }
			set { m_ProxyPortSocks = value; }
		}
		
		[XmlElement("read-only")]
		public bool ReadOnly 
		{
			// This is only a stored and serialized flag; nothing in this class blocks the setters
			// or Save when it is true.
			get { return m_ReadOnly; }
			set { m_ReadOnly = value; }
		}

		[XmlElement("country-network-code")]
		public string CountryNetworkCode
		{
			get { return m_CountryNetworkCode; }
			set { m_CountryNetworkCode = value; }
		}

		[XmlElement("operator-network-code")]
		public string OperatorNetworkCode
		{
			get { return m_OperatorNetworkCode; }
			set { m_OperatorNetworkCode = value; }
		}

		[XmlElement("merit")]
		public int Merit
		{	get { return m_Merit; }
			set { m_Merit = value; }
		}

		/// <internal use: for grouping-algorithm in connection-preferences>
		[XmlIgnore()]
		public ConnectionState2 SimplifiedState
		{	get { return m_SimplifiedState; }
			set { m_SimplifiedState = value; }
		}
		
		/// <internal use only: Id refers to current instance of this profile>
		[XmlIgnore()]
		public int ConnectionProfileId
		{	get { return m_nConnectionProfileId; }
			set { m_nConnectionProfileId = value; }
		}

		[XmlElement("smtp-address")]
		public string SmtpAddress
		{	get { return m_SmtpAddress; }
			set { m_SmtpAddress = value; }
		}

		[XmlElement("smtp-port")]
		public int SmtpPort
		{	get { return m_SmtpPort; }
			set { m_SmtpPort = value; }
		}

		[XmlElement("pop-address")]
		public string PopAddress
		{	get { return m_PopAddress; }
			set { m_PopAddress = value; }
		}

		[XmlElement("pop-port")]
		public int PopPort
		{	get { return m_PopPort; }
			set { m_PopPort = value; }
		}

		public static ConnectionProfile LoadByName(string profileFolder, string name)
		{
			// A backslash always goes between folder and name, and ".psc" is appended: folder
			// "profiles" and name "home" give "profiles\home.psc". A missing file yields null from
			// LoadFromFile.
			return LoadFromFile(profileFolder+@"\"+name+"."+ProfileExtension);
		}

		/// <summary>
		/// Returns unserialized profile from specified file
		/// </summary>
		/// <param name="profileFile">full path and filename of profilefile</param>
		/// <returns></returns>
		public static ConnectionProfile LoadFromFile(string profileFile)
		{	ConnectionProfile oProfile=null;
			// When the file does not exist, the try block never runs and the initial null is
			// returned, with nothing logged.
			if (System.IO.File.Exists(profileFile))
			{	XmlSerializer xsC = new XmlSerializer(typeof(ConnectionProfile));
				Stream oFileStream=null;
				XmlReader oXMLReader = null;
				try
				{	oFileStream = new FileStream(profileFile, FileMode.Open, FileAccess.Read);
					// The file is read through App.SyncAt.EncodedStream rather than directly, and
					// the XmlTextReader parses whatever that stream yields.
					App.SyncAt.EncodedStream encodedStream = new App.SyncAt.EncodedStream( oFileStream );
					XmlTextReader textReader = new XmlTextReader(encodedStream);
					// A null XmlResolver means the reader resolves no external entities or DTDs
					// referenced from the profile file.
					textReader.XmlResolver = null;
					oXMLReader = textReader;
					// Deserialize reports malformed or unexpected XML as
					// InvalidOperationException, and the matching catch below turns that into a
					// null result.
					oProfile = (ConnectionProfile)xsC.Deserialize( oXMLReader );
				}
				catch (CellBroadcast.LoadFailureException exc)
				{	/// all exceptions from ConnectionProfile are catched 
					/// because loading just returns no profile
					if (ConnectionManager.Logger!=null) ConnectionManager.Logger.Debug("LoadProfile: " +exc.Message);	
					return null;
				}
				catch (DirectoryNotFoundException exc)
				{	if (ConnectionManager.Logger!=null) ConnectionManager.Logger.Debug("LoadProfile: "+exc.Message);
					return null;
				}
				catch (WebException exc)
				{	if (ConnectionManager.Logger!=null) ConnectionManager.Logger.Debug("LoadProfile: "+exc.Message);
					return null;
				}
				catch (InvalidOperationException exc)
				{	if (ConnectionManager.Logger!=null) ConnectionManager.Logger.Debug("LoadProfile: "+exc.Message);
					return null;
				}
				catch (UriFormatException exc)
				{	if (ConnectionManager.Logger!=null) ConnectionManager.Logger.Debug("LoadProfile: "+exc.Message);
					return null;
				}
				catch (IOException exc)
				{	if (ConnectionManager.Logger!=null) ConnectionManager.Logger.Debug("LoadProfile: "+exc.Message);
					return null;
				}
				catch (OutOfMemoryException exc)
				{	if (ConnectionManager.Logger!=null) ConnectionManager.Logger.Debug("LoadProfile: "+exc.Message);
					return null;
				}
				catch (Exception exc)
				{	if (ConnectionManager.Logger!=null) ConnectionManager.Logger.Debug("LoadProfile: "+exc.Message);
					// This catch takes anything the catches above did not match. As a result, no
					// exception thrown inside the try block leaves this method; each one ends as a
					// debug log line and a null result.
					return null;
				}
				finally
				{	if (oXMLReader!=null) oXMLReader.Close();
					if (oFileStream!=null) { oFileStream.Dispose(); oFileStream=null; }
				}
			}
			// The result is null if the file is absent, otherwise the deserialized profile of its
			// recorded subclass.
			return oProfile;
		}

		/// <summary>
		/// Serializes profile to specified file
		/// </summary>
		/// <param name="profileFile">full path and filename of profilefile</param>
		public void Save(string profileFile)
		{
			// This message is logged at Warning level, unlike the Debug messages of LoadFromFile.
			// A null path is shown as "(null)" and then makes the StreamWriter constructor throw.
			if (ConnectionManager.Logger!=null) ConnectionManager.Logger.Warning("Saving profile: "+Name+" to "+((profileFile==null)?"(null)":profileFile));
			// The StreamWriter overwrites any existing file and writes directly, without
			// EncodedStream. Exceptions from opening or serializing are not caught here and reach
			// the caller.
			TextWriter writer = new StreamWriter(profileFile);
			XmlSerializer xsC = new XmlSerializer(typeof(ConnectionProfile));
			// The base-type serializer writes the concrete subclass with its type tag, so
			// LoadFromFile can rebuild the same subclass. SimplifiedState and ConnectionProfileId
			// are not written.
			xsC.Serialize(writer, this);
			writer.Close();
			writer.Dispose();
			writer=null;
		}

		public override string ToString()
		{
			// This returns Name, which is an empty string for a profile whose name was never set.
			return Name;
		}

		/// <summary>
		/// This method gets overriden by derived classes 
		/// and creates a new instance and copies own properties to that instance
		/// </summary>
		public virtual object Clone()
		{
			// The base returns null, so only an override produces a copy. Each subclass override
			// creates an instance of its own type and passes it to CopyTo.
			return null;
		}

		/// <summary>
		/// callback for derived classes, to assign properties to the clone
		/// </summary>
		/// <param name="newProfile"></param>
		/// <returns></returns>
		protected virtual ConnectionProfile CopyTo(ConnectionProfile newProfile)
		{
			// Overrides call this first and then cast newProfile to their own type, so newProfile
			// must be at least as derived as the profile being copied. The runtime-only
			// SimplifiedState and ConnectionProfileId are copied too, so a clone keeps them,
			// whereas a save and load resets them.
			newProfile.ApprovedNetworks = ApprovedNetworks;
			newProfile.Name = Name;
			newProfile.Comment = Comment;
			newProfile.CustomCmd = CustomCmd;
			newProfile.FallbackName = FallbackName;
			newProfile.ProxyHttp = ProxyHttp;
			newProfile.ProxyPortHttp = ProxyPortHttp;
			newProfile.ProxyHttps = ProxyHttps;
			newProfile.ProxyPortHttps = ProxyPortHttps;
			newProfile.ProxyFtp = ProxyFtp;
			newProfile.ProxyPortFtp = ProxyPortFtp;
			newProfile.ProxyGopher = ProxyGopher;
			newProfile.ProxyPortGopher = ProxyPortGopher;
			newProfile.ProxySocks = ProxySocks;
			newProfile.ProxyPortSocks = ProxyPortSocks;
			newProfile.ReadOnly = ReadOnly;
			newProfile.CountryNetworkCode = CountryNetworkCode;
			newProfile.OperatorNetworkCode = OperatorNetworkCode;
			newProfile.Merit = Merit;
			newProfile.SimplifiedState = SimplifiedState;
			newProfile.ConnectionProfileId = ConnectionProfileId;
			newProfile.SmtpAddress = SmtpAddress;
			newProfile.SmtpPort = SmtpPort;
			newProfile.PopAddress = PopAddress;
			newProfile.PopPort = PopPort;
			return newProfile;
		}
	}
}
