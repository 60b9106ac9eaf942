/*
 * Opens OBEX sessions over a phone Channel and runs file, folder, capability and service
 * operations through them, tracking the current remote folder locally. ConnectWithTimeout and
 * ConnectInternal may first switch an AtChannel from AT to OBEX mode. They build an
 * ObexChannelStream and ObexClient, then store the session, transport, channel and a "/" folder in
 * fields that every later call reads. Those calls therefore need a successful Connect first.
 * Disconnect ends the OBEX session, tries to bring an AtChannel back to AT mode and clears
 * ObexSession. Most operations lock Channel.SyncRoot and set Transport.Timeout, using
 * TimeoutDefault whenever the argument is 0 or less.
 */
using System.Threading;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;
using System.Xml;
using System;

using SmartConnect;
using App.Configuration;
using App.Contacts;
using App.Contacts.Simulator;
using App.Contacts2;
using App.Modem;
using CountedFields;

namespace App.Storage
{
	public class SyncObex 
	{
		/// <summary>
		/// Keeps the driver's main configuration section, which ConnectInternal and Disconnect read
		/// on every call.
		/// </summary>
		public SyncObex( PhoneDriver iDriver )
		{
			Driver = iDriver;
			IniSection = Driver.IniFile.MainSection;
		}

		public string Info
		{
			get{ return infoText; }
		}

		// Lance la connexion Obex et récupère les infos sur le device
		public bool ReadDeviceInfo( Channel iChannel, IConfigStore iIniSection )
		{
			// Returns false only when the port has no OBEX capability; every other path returns
			// true, even if the device info could not be read.
			if( (iChannel.PortInfo.Caps & DeviceCatalog.PortCapabilities.Obex) == 0 )
				return false;

			// This is where TimeoutDefault is normally first set. Until then it stays 0, which the
			// stream's Timeout setter turns into 2000 ms.
			TimeoutDefault = iIniSection.GetIntOrDefault("OBEX_DEFAULT_TIMEOUT",10000);
			string[] r;

			lock( iChannel.SyncRoot )
			{
				try
				{
					infoText="";

					// OBEX_INFO_FILE must hold exactly two entries, a type and a name, for
					// GetCapabilities. Any other count skips the download, so infoText stays empty
					// and neither regex matches.
					r = iIniSection.GetStringArray("OBEX_INFO_FILE");
					if( r.Length==2 )
					{
						Connect( iChannel, iIniSection.GetStringOrDefault("OBEX_INFO_SERVER","IRMC-SYNC") );
						try
						{
							infoText = Encoding.ASCII.GetString( GetCapabilities(r[0],r[1]) );
						}
						finally
						{
							// Disconnects even when GetCapabilities throws, so the channel is not
							// left in OBEX mode.
							Disconnect();
						}

					}

					// The manufacturer and model come from named groups in regexes that the
					// configuration can override. When a group is not found, the previous
					// ManufacturerName or ModelName is kept.
					Match m = System.Text.RegularExpressions.Regex.Match(infoText,iIniSection.GetStringOrDefault("OBEX_INFO_MANUFACTURER","MANU:(?<manufacturer>[ \\w]+)"));
					if( m.Success )
						ManufacturerName = m.Groups["manufacturer"].Value;

					m = System.Text.RegularExpressions.Regex.Match(infoText,iIniSection.GetStringOrDefault("OBEX_INFO_MODEL","MOD:(?<model>[ \\w]+)"));
					if( m.Success )
						ModelName = m.Groups["model"].Value;
				}
				catch
				{
					// Infos Obex non récupérées
				}
			}
			return true;
		}

		/// <summary>
		/// Returns true only if both the connection to iService and the disconnect complete without
		/// throwing.
		/// </summary>
		public bool ProbeService( Channel iChannel, string iService )
		{
			try
			{
				Connect( iChannel, iService );
				Disconnect();
				return true;
			}
			catch
			{
				return false;
			}
		}

		// Retourne un tableau de bool indiquant les Services présents sur le device a partir d'une List de FileName (UUID)
		public bool[] CheckServiceUuids( Channel iChannel, string[] iServicesUUID )
		{
			// Each entry is false unless a matching UUID element is found, so a failed connect or
			// parse returns an array that is all false or only partly filled.
			bool[] iisSvc = new bool[iServicesUUID.Length];
			MemoryStream os = new MemoryStream(2000);
			try
			{
				// An empty target connects to the default OBEX service, whose capability object
				// lists the UUIDs.
				Connect( iChannel, "" );
				try
				{
					if( Obex.GetCapabilities(os) )
					{
						os.Flush();
						// Rewinds the buffer that was just filled so the XML reader starts at the
						// first byte.
						os.Seek(0,SeekOrigin.Begin);
						XmlTextReader reader = new XmlTextReader(os);
						// Stops the reader from fetching external DTDs or entities named in the
						// device's XML.
						reader.XmlResolver = null;
						while( reader.Read() )
						{
							if( reader.NodeType==XmlNodeType.Element && reader.Name=="UUID" )
							{
								string sUUID = (string)reader.ReadElementContentAs(typeof(string),null);
								for(int j=0; j<iServicesUUID.Length; j++)
								{
									// Exact, case-sensitive string comparison. Only the first
									// matching index is marked, so when a UUID is listed twice in
									// iServicesUUID, only its first slot is set.
									if( sUUID==iServicesUUID[j] )
									{
										iisSvc[j] = true;
										break;
									}
								}
							}
						}
					}
				}
				finally
				{
					Disconnect();
					os.Close();
				}
			}
			catch(Exception)
			{
			}
			return iisSvc;
		}

		/// <summary>
		/// A timeout of 0 makes ConnectInternal use TimeoutDefault.
		/// </summary>
		public void Connect( Channel iChannel, string iService )
		{
			ConnectWithTimeout( iChannel, iService, 0 );
		}

		public virtual void ConnectWithTimeout( Channel iChannel, string iService, int iTimeout )
		{
			ConnectInternal( iChannel, iService, iTimeout, true );
		}

		/// <summary>
		/// ibAutoCommut controls whether an AtChannel is switched to OBEX here with the configured
		/// AT commands. Subclasses that do their own switching pass false.
		/// </summary>
		protected void ConnectInternal( Channel iChannel, string iService, int iTimeout, bool ibAutoCommut )
		{
			lock( iChannel.SyncRoot )
			{
				if( iChannel is AtChannel )
				{
					if( ibAutoCommut )
					{
						if( IniSection.GetBoolOrDefault("OBEX_NEED_RESET_BEFORE_CONNECTION",false) )
						{
							if( Log.IsDebug )
								Log.LogDebug("OBEX_NEED_RESET_BEFORE_CONNECTION");
							((AtChannel)iChannel).ResetConnection(false);
							if( Log.IsDebug )
								Log.LogDebug("OBEX_NEED_RESET_BEFORE_CONNECTION done");
						}

						string sCmd = IniSection.GetRawString("AT2OBEX_CMD");
						if( !string.IsNullOrEmpty(sCmd) )
						{
							if( Log.IsDebug )
								Log.LogDebug("Sending "+sCmd);
							// The reply must match the AT2OBEX_REP regex, "OK" by default.
							// Otherwise the channel turns the reply into an exception and no OBEX
							// connect is tried.
							string sRep = ((AtChannel)iChannel).Query( sCmd );
							Match m = System.Text.RegularExpressions.Regex.Match(sRep,IniSection.GetStringOrDefault("AT2OBEX_REP","OK"));
							if( !m.Success )
								throw ((AtChannel)iChannel).CreateErrorFromReply(sRep);
							if( Log.IsDebug )
								Log.LogDebug("AT2OBEX_CMD Successful");
						}
					}
				}
				
				ObexChannelStream bObexStream = new ObexChannelStream(iChannel);
				bObexStream.ReadWriteDelay = IniSection.GetIntOrDefault("OBEX_READWRITE_DELAY",20);
				int maxMTU = IniSection.GetIntOrDefault("OBEX_MAX_MTU",4096);
				ObexClient bObex = new ObexClient(bObexStream,maxMTU);
				// The timeout is applied after the client is built but before Connect, so the
				// handshake itself uses it.
				bObexStream.Timeout = (iTimeout>0) ? iTimeout : TimeoutDefault;
				Thread.Sleep(20);
				if( bObex.Connect( iService, IniSection.GetIntOrDefault("OBEX_VERSION",0x10) ) )
				{
					try
					{
						if( !IniSection.GetBoolOrDefault("OBEX_CONNECTIONID_SUPPORT",true) )
							bObex.ResetConnection();

						// Session, transport, channel and folder are stored only after a
						// successful OBEX connect. Every other public method depends on these
						// fields.
						ObexSession = bObex;
						Transport = bObexStream;
						Channel = iChannel;
						CurrentDirectory = "/";

						// Lets the OBEX client poll the channel's Aborting flag during long
						// transfers.
						ObexSession.AbortingEvent += new ObexClient.AbortCheck(this.IsAborting);
					}
					catch(Exception e)
					{
						// When setup fails after the connect, the half-open session is closed and
						// the exception is rethrown to the caller.
						Log.LogWarning("SyncObex.Connect: Error " + e.ToString());
						bObex.Disconnect();
						if( Channel is AtChannel )
						{
							if( ibAutoCommut )
							{
								if( IniSection.GetBoolOrDefault("OBEX_NEED_RESET_AFTER_CONNECTION",false) )
								{
									((AtChannel)Channel).ResetAndInitialize();
								}
							}
						}
						throw;
					}
				}
				else
					throw new GsmErrorException(FileErrorCode.UNKNOWN, bObex.LastError, "SyncObex.SyncObex.Connect failed. " + bObex.LastErrorMsg);
			}
		}

		bool IsAborting()
		{
			// Returns false before any connection has stored a channel.
			if( Channel==null )
				return false;
			return Channel.Aborting;
		}

		public virtual void Disconnect()
		{
			lock( Channel.SyncRoot )
			{
				bool bResetAfterConnection = IniSection.GetBoolOrDefault("OBEX_NEED_RESET_AFTER_CONNECTION",false);
				try
				{
					// Restores the default timeout so a long timeout from the last transfer does
					// not apply to the disconnect.
					Transport.Timeout = TimeoutDefault;
					if( ObexSession.Disconnect() && Channel is AtChannel )
					{
						// After the OBEX disconnect, the phone is expected to send a reply
						// matching OBEX_END. Then a plain "AT" must answer OK to confirm that AT
						// mode is back. An empty OBEX_END skips both checks.
						string sEnd = IniSection.GetStringOrDefault("OBEX_END","OK");
						if( sEnd!=null && sEnd!="" )
						{
							string sRep = ((AtChannel)Channel).ReadDefaultReply();
							Match m = System.Text.RegularExpressions.Regex.Match(sRep,sEnd);
							if( !m.Success )
								throw ((AtChannel)Channel).CreateErrorFromReply(sRep);
							sRep = ((AtChannel)Channel).Query( "AT" );
							m = System.Text.RegularExpressions.Regex.Match(sRep,"OK");
							if( !m.Success )
								throw ((AtChannel)Channel).CreateErrorFromReply(sRep);
						}
						
						// Requires Driver to be an AtDriver whenever the channel is an AtChannel.
						// "{encoding}" is replaced by the driver's encoding name, for example a
						// template with {encoding} becomes one with that name.
						string sCmd = IniSection.GetStringOrDefault("BACKTOAT_CMD","").Replace("{encoding}",((AtDriver)Driver).EncodingName);
						if( !((AtChannel)Channel).SendInitCommands(sCmd) )
						{
							// Failed init commands force a full reset and re-initialization in the
							// finally block.
							bResetAfterConnection = true;
						}
					}
				}
				finally
				{
					// Only ObexSession is cleared. Transport, Channel and CurrentDirectory keep
					// their last values.
					ObexSession = null;
					if( Channel is AtChannel )
					{
						if( bResetAfterConnection )
						{
							((AtChannel)Channel).ResetAndInitialize();
						}
					}
				}
			}
		}

		public byte[] DownloadFile( string iPath )
		{
			return DownloadFileWithTimeout( iPath, 0 );
		}

		public byte[] DownloadFileWithTimeout( string iPath, int iTimeout )
		{
			// DownloadToStreamWithTimeout sets the same timeout again, so the value used is the
			// same.
			Transport.Timeout = (iTimeout>0) ? iTimeout : TimeoutDefault;
			System.IO.MemoryStream os = new MemoryStream();
			DownloadToStreamWithTimeout( iPath, os, iTimeout );
			return os.ToArray();
		}

		public void DownloadToStream( string iPath, System.IO.Stream oStream )
		{
			DownloadToStreamWithTimeout( iPath, oStream, 0 );
		}

		public void DownloadToStreamWithTimeout( string iPath, System.IO.Stream oStream, int iTimeout )
		{
			Transport.Timeout = (iTimeout>0) ? iTimeout : TimeoutDefault;
			lock( Channel.SyncRoot )
			{
				if( !ObexSession.Get(iPath,oStream) )
				{
					// An abort on the channel gives GsmOtherException, so callers can tell a
					// cancel from a device error.
					if( Channel.Aborting )
						throw new GsmOtherException();
					throw new GsmErrorException(FileErrorCode.UNKNOWN, ObexSession.LastError, "SyncObex.SyncObex.Get failed. " + ObexSession.LastErrorMsg);
				}
			}
		}

		/// <summary>
		/// Fetches a typed object by type and name, such as the info file named in OBEX_INFO_FILE,
		/// into memory under the default timeout.
		/// </summary>
		public byte[] GetCapabilities( string iType, string iName)
		{
			Transport.Timeout = TimeoutDefault;
			System.IO.MemoryStream os = new MemoryStream();
			lock( Channel.SyncRoot )
			{
				if( !ObexSession.GetTyped(iType,iName,os) )
				{
					if( Channel.Aborting )
						throw new GsmOtherException();
					throw new GsmErrorException(FileErrorCode.UNKNOWN, ObexSession.LastError, "SyncObex.SyncObex.GetCapabilities failed. " + ObexSession.LastErrorMsg);
				}
			}
			return os.ToArray();
		}

		public ObexClient.Header PutFile( string iPath, System.IO.Stream iStream, string iAlea )
		{
			return PutFileWithTimeout(iPath,iStream,iAlea,0);
		}

		// iAlea = null -> le contenu n'est pas chiffré sinon [\x00-\xff]{1,16}
		public ObexClient.Header PutFileWithTimeout( string iPath, System.IO.Stream iStream, string iAlea, int iTimeout )
		{
			ObexClient.Header cteData = new ObexClient.Header();
			// This Invalid, null-valued header is returned if the successful response has no
			// header at index 0.
			cteData.Id = ObexClient.HeaderId.Invalid;
			cteData.Value = null;

			lock( Channel.SyncRoot )
			{
				// Génération des cteData Optionnels
				byte[] cteOptionnelData = null;
				if( iAlea!=null )
				{
					byte[] cteOptionnelTmp = Encoding.ASCII.GetBytes(iAlea);
					// Layout: one header id byte, a two-byte big-endian total length, the type
					// byte, a one-byte text length, then the ASCII text. For an 8-character iAlea
					// the total is 13, so bytes 1 and 2 are 0 and 13, and byte 4 is 8.
					cteOptionnelData = new byte[5 + cteOptionnelTmp.Length];
					cteOptionnelData[0] = 0x4C;
					cteOptionnelData[1] = (byte)(cteOptionnelData.Length / 256);
					cteOptionnelData[2] = (byte)(cteOptionnelData.Length % 256);
					cteOptionnelData[3] = 0x11;						// Type_header = AlphaCBC_Description (17)
					cteOptionnelData[4] = (byte)cteOptionnelTmp.Length;
					Array.Copy(cteOptionnelTmp,0,cteOptionnelData,5,cteOptionnelTmp.Length);
				}

				Transport.Timeout = (iTimeout>0) ? iTimeout : TimeoutDefault;
				// A null response is treated as an aborted or broken transfer, while a response
				// that is not a success carries an OBEX result code.
				ObexClient.Response ciq = ObexSession.Put(iPath, iStream, cteOptionnelData);
				if( ciq==null )
				{
					throw new GsmOtherException();
				}
				if( ciq.Success )
				{
					// Only the first header of the reply is returned to the caller.
					ciq.TryGetHeader(0,out cteData);
				}
				else
				{
					throw new GsmErrorException(FileErrorCode.UNKNOWN, (int)ciq.Result, "SyncObex.SyncObex.Put failed. " + ObexClient.ErrorText((int)ciq.Result));
				}
			}

			return cteData;
		}

		public string CurPath
		{
			get { return CurrentDirectory; }
		}

		public bool ChangeDirectory( string iPath )
		{
			return ChangeDirectoryWithTimeout(iPath,0);
		}

		public bool ChangeDirectoryWithTimeout( string iPath, int iTimeout )
		{
			lock( Channel.SyncRoot )
			{
				// iPath must not be empty because its first character is read. A leading '/' marks
				// an absolute path.
				if( iPath[0]=='/' )
					return ChangeToAbsolutePath( iPath, iTimeout );
				else
				{
					int i;
					// Walks a relative path one part at a time and stops at the first failure. For
					// example, "a/b/c" changes to "a", then "b", then "c".
					while( (i=iPath.IndexOf("/"))>=0 )
					{
						if( !ChangeDirectorySegment( iPath.Substring(0,i), iTimeout ) )
							return false;
						iPath = iPath.Substring(i+1);
					}
					return ChangeDirectorySegment( iPath, iTimeout );
				}
			}
		}

		public bool ChangeDirectorySegment( string iPath )
		{
			return ChangeDirectorySegment( iPath, 0 );
		}

		bool ChangeDirectorySegment( string iPath, int iTimeout )
		{
			// CurrentDirectory is tracked locally and never read back from the device. It changes
			// only after a SetPath succeeds.
			if( iPath==CurrentDirectory )
				return true;
			// When absolute paths are allowed, a relative segment without ".." is turned into one
			// absolute SetPath from the current folder.
			if( AbsPathAllowed && iPath.IndexOf("..")<0 )
			{
				return ChangeToAbsolutePath(CurrentDirectory + "/" + iPath,iTimeout);
			}
			if( iPath.IndexOf('/')>=0 )
			{
				foreach( string sDir in iPath.Split('/') )
				{
					if( !ChangeDirectorySegment(sDir,iTimeout) )
						return false;
				}
				return true;
			}
			if( iPath=="..")
			{
				// The root has no parent, so ".." fails there.
				if( CurrentDirectory=="/" )
					return false;
				if( ParentLevelPathSupport )
				{
					if( SetPathSegment("..",iTimeout) )
					{
						// "Remontee" d'un niveau sur le telephone
						for(int i=CurrentDirectory.Length-1; i>=0; i--)
						{
							if( CurrentDirectory[i]=='/')
							{
								// Le curPath ou l'on se trouve existe forcément (puisque les FTP n'acceptent pas de remonter au dessus d'un niveau non existant)
								// Donc on met directement à jour le currPath
								// On evite donc un retour au niveau supérieur puis un rappel au niveau actuel
								CurrentDirectory = CurrentDirectory.Substring(0,Math.Max(i,1));
								return true;
							}
						}
					}
				}
				else
				{
					// "Remontee" d'un niveau sur le telephone
					string sNewPath = CurrentDirectory;
					for(int i=sNewPath.Length-1; i>=0; i--)
					{
						if( sNewPath[i]=='/')
						{
							// Le curPath ou l'on se trouve existe forcément (puisque les FTP n'acceptent pas de remonter au dessus d'un niveau non existant)
							// Donc on met directement à jour le currPath
							// On evite donc un retour au niveau supérieur puis un rappel au niveau actuel
							sNewPath = sNewPath.Substring(0,Math.Max(i,1));
							// Without ".." support on the device, the parent is reached by
							// navigating to its absolute path instead.
							return ChangeToAbsolutePath(sNewPath,iTimeout);
						}
					}
				}

				return false;
			}
			if( SetPathSegment(iPath,iTimeout) )
			{
				CurrentDirectory = CurrentDirectory + "/" + iPath;
				return true;
			}
			return false;
		}

		bool SetPathSegment( string iPath, int iTimeout )
		{
			Transport.Timeout = (iTimeout>0) ? iTimeout : TimeoutDefault;
			// Returns the client's success flag. The caller updates CurrentDirectory only when it
			// is true.
			return ObexSession.SetPath(iPath);
		}

		bool ChangeToAbsolutePath( string iPath, int iTimeout )
		{
			if( AbsPathAllowed )
			{
				if( SetPathSegment(iPath,iTimeout) )
				{
					CurrentDirectory = iPath;
					return true;
				}
			}
			else
			{
				if( ParentLevelPathSupport )
				{
					// Moves up with ".." until CurrentDirectory is a string prefix of the target,
					// then walks down through the rest of the path.
					while( iPath.IndexOf(CurrentDirectory)!=0 )
					{
						if( !ChangeDirectorySegment("..",iTimeout) )
							return false;
					}
					return ChangeDirectorySegment(iPath.Substring(CurrentDirectory.Length),iTimeout);
				}
				else
				{
					// Without absolute or parent support, every part of the path is entered in
					// order from the current folder.
					foreach( string sDir in iPath.Split('/') )
					{
						if( !ChangeDirectorySegment(sDir,iTimeout) )
							return false;
					}
					return true;
				}
			}
			return false;
		}

		public byte[] ListDirectory( string iPath )
		{
			return ListDirectoryWithTimeout( iPath, 0 );
		}

		public byte[] ListDirectoryWithTimeout( string iPath, int iTimeout )
		{
			lock( Channel.SyncRoot )
			{
				System.IO.MemoryStream os = new MemoryStream();
				// A failed folder change also reaches the throw below with the session's last
				// error. The folder stays wherever the change stopped.
				if( ChangeDirectoryWithTimeout( iPath, iTimeout ) )
				{
					Transport.Timeout = (iTimeout>0) ? iTimeout : TimeoutDefault;
					if( ObexSession.GetFolderListing(os) )
						return os.ToArray();
				}
				throw new GsmErrorException(FileErrorCode.UNKNOWN, ObexSession.LastError, "SyncObex.SyncObex.List failed. " + ObexSession.LastErrorMsg);
			}
		}

		public bool ParentLevelPathSupport
		{
			get { return ParentLevelPathAllowed; }
			set { ParentLevelPathAllowed = value; }
		}

		public bool AbsPathSupport
		{
			get { return AbsPathAllowed; }
			set { AbsPathAllowed = value; }
		}

		public int DefaultTimeout
		{
			get {return TimeoutDefault;}
			set
			{
				// Also updates the live transport, so the new value applies at once to a session
				// that is already open.
				TimeoutDefault = value;
				if( Transport!=null )
					Transport.Timeout = value;
			}
		}

		public string Manufacturer
		{
			get { return ManufacturerName; }
		}

		public string Model
		{
			get {return ModelName;}
		}

		public ObexClient Obex
		{
			get { return ObexSession; }
		}

		private string infoText;
		/// <summary>
		/// Starts at the root and is reset to "/" on every successful connect.
		/// </summary>
		protected string CurrentDirectory = "/";

		protected PhoneDriver Driver;
		protected IConfigStore IniSection;
		protected ObexClient ObexSession;
		protected ObexChannelStream Transport;
		protected Channel Channel;

		protected string ManufacturerName;
		protected string ModelName;

		protected bool AbsPathAllowed=false;// Permet chemins Absolus
		protected bool ParentLevelPathAllowed=true; // Permet chemins Relatifs adaptatifs
		/// <summary>
		/// Zero until ReadDeviceInfo or the DefaultTimeout setter assigns it.
		/// </summary>
		protected int TimeoutDefault;

		// Flux permettant l'implementation de la spec XP-0064 du Forum IrDA
		protected class ObexChannelStream : Stream
		{
			int readWriteDelay;
			/// <summary>
			/// Written by each Read and used by Write to keep a gap after incoming data.
			/// </summary>
			DateTime lastReadTime;
			protected Channel Channel;

			public int ReadWriteDelay
			{
				get { return readWriteDelay; }
				set { readWriteDelay = value; }
			}

			/// <summary>
			/// Read timeout in ms. The Timeout setter replaces it, and Write always uses a fixed
			/// 10000 ms.
			/// </summary>
			protected int ChannelReadTimeout=20000;

			public ObexChannelStream( Channel iChannel )
			{
				Channel = iChannel;
			}

			public override void Write( byte[] iData, int iPosition, int iLen)
			{
				// Sleeps only the part of readWriteDelay not yet used. With a 20 ms delay and a
				// last read 5 ms ago, it sleeps 15 ms.
				TimeSpan t = DateTime.Now.Subtract(lastReadTime);
				if( t.TotalMilliseconds<readWriteDelay )
				{
					Thread.Sleep(readWriteDelay - (int)t.TotalMilliseconds);
				}

				Channel.WriteBytes( iData, iPosition, iLen, 10000 );
			}

			public override int Read( byte[] oBuffer, int iPosition, int iCount)
			{
				byte[] id = Channel.ReadBytes( iCount, ChannelReadTimeout );
				lastReadTime = DateTime.Now;

				// A null read from the channel is reported as 0 bytes, which the stream contract
				// treats as end of stream.
				if( id==null )
					return 0;
				else
				{
					Array.Copy( id, 0, oBuffer, iPosition, id.Length );
					return id.Length;
				}
			}

			public override bool  CanRead { get { return true;} } // dummy
			public override bool  CanWrite {get { return true;} } // dummy
			public override bool  CanSeek { get { return false;} } // dummy
			public override long Length { get { throw new NotSupportedException();} }
			public override long Position { get { throw new NotSupportedException();} set { throw new NotSupportedException();} }
			public override void Flush() { ;} // dummy
			public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); } // dummy

			public override void SetLength(long value) { throw new NotSupportedException();  } // dummy

			public int Timeout
			{
				// Affects only reads. Zero or negative values become 2000 ms instead of 20000 ms.
				set{ ChannelReadTimeout = (value<=0) ? 2000 : value; }
			}
		}
	}
}
