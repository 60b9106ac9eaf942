using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using App.Configuration;
using App.Ndis;
using App.Phonebook;
using CellBroadcast;
using SmartConnect;
using Quasato.Connection;

namespace CiscoVpn
{
	/// <summary>
	/// Provides the internal mean of VPN management.
	/// </summary>
	[FileIOPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
	internal class CiscoVpnManager: IVpnManager, IDisposable
	{
		#region Constantes	
		/// <summary>
		/// Return values from the vpnclient utility.
		/// </summary>
		private enum VpnCommandResult
		{
			/// <summary>
			/// Exit code the vpnclient tool returns when a connect command succeeded; AsyncConnect
			/// treats every other exit code as a failure.
			/// </summary>
			SuccessStart	= 200,
			SuccessStop		= 201,
			ErrUnknown		= 1,
			ErrMissingCommand	= 2,
			ErrBadCommand		= 3,
			ErrMissingParams	= 4,
			ErrBadParams		= 5,
			ErrTooManyParams	= 6,
			ErrNoParamsNeeded	= 7,
			ErrAttachFailed		= 8,
			ErrBAD_3RD_PARTY_DIAL = 34
		}

		/// <summary>
		/// VPN client profiles folder name.
		/// </summary>
		private static readonly string ProfilesFolder	= "profiles";
		/// <summary>
		/// VPN client profile file extension.
		/// </summary>
		private static readonly string ProfileExtension	= "pcf";

		/// <summary>
		/// VPN client executable name.
		/// </summary>
		private static readonly string ClientExecutable	= "vpnclient.exe";

		/// <summary>
		/// Connection file (.pcf) template.
		/// </summary>
		private static readonly string ProfileTemplate	= "[main]\r\nDescription=${description}\r\nHost=${host}\r\nAuthType=1\r\nGroupName=${login}\r\nGroupPwd=${password}\r\nenc_GroupPwd=\r\nEnableISPConnect=0\r\nISPConnectType=0\r\nISPConnect=IPSec\r\nISPPhonebook=C:\\\x0044ocuments\x0020and\x0020Settings\\All\x0020Users\\Application\x0020Data\\Microsoft\\Network\\Connections\\Pbk\\rasphone.pbk\r\nISPCommand=\r\nUsername=\r\nSaveUserPassword=0\r\nUserPassword=\r\nenc_UserPassword=\r\nNTDomain=\r\nEnableBackup=0\r\nBackupServer=\r\nEnableMSLogon=1\r\nMSLogonType=0\r\nEnableNat=1\r\nTunnelingMode=0\r\nTcpTunnelingPort=10000\r\nCertStore=0\r\nCertName=\r\nCertPath=\r\nCertSubjectName=\r\nCertSerialHash=00000000000000000000000000000000\r\nSendCertChain=0\r\nPeerTimeout=90\r\nEnableLocalLAN=1";
		#endregion

		#region Variables
		/// <summary>
		/// Status of VPN Client object.
		/// </summary>
		private bool disposed			= false;

		/// <summary>
		/// VPN client install path.
		/// </summary>
		private string installPath;
		/// <summary>
		/// VPN client profiles path.
		/// </summary>
		private string profilesPath;
		/// <summary>
		/// Thread instance for connection processing.
		/// </summary>
		private Thread workerThread		= null;
		/// <summary>
		/// Profile in use.
		/// </summary>
		private ConnectionProfileVPN currentProfile= null;
		/// <summary>
		/// Indicates whether the VPN connection is established.
		/// </summary>
		private bool isConnected			= false;
		/// <summary>
		/// VPN client profiles.
		/// </summary>
		private IDictionary<string, ConnectionProfileVPN> profiles			= new Dictionary<string,ConnectionProfileVPN>();
		#endregion

		#region Constructeurs
		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="CiscoVpnManager"/>.
		/// </summary>
		public CiscoVpnManager()
		{
			// Check if VPN client is installed
			string registryPath = @"SOFTWARE\Cisco Systems\VPN Client";
			// The client is detected through the local machine registry; without the key the
			// manager stays empty, with no install path and no profiles.
			RegistryKey registryKeyLm = Registry.LocalMachine;
			RegistryKey registryKey = registryKeyLm.OpenSubKey(registryPath);
			if (registryKey != null)
			{
				// Get VPN Client install path
				this.installPath = (string)registryKey.GetValue("InstallPath", null);
				// When the InstallPath value is missing, profilesPath stays null and no profiles
				// are loaded, but the instance is still built.
				if (this.installPath != null)
				{
					this.profilesPath = System.IO.Path.Combine(this.installPath, CiscoVpnManager.ProfilesFolder);
					// GetFiles throws if the profiles folder does not exist, so a broken install
					// makes the constructor fail.
					string[] profileFiles = System.IO.Directory.GetFiles(this.profilesPath, "*." + CiscoVpnManager.ProfileExtension);
					if (profileFiles != null && profileFiles.Length != 0)
					{
						foreach (string profile in profileFiles)
						{
							ConnectionProfileVPN profileVPN = this.LoadProfileFile(profile);
							if (profileVPN != null)
							{
								// Add throws on a duplicate name; names come from file names in
								// one folder, so they are unique unless the file system compares
								// names with different case as distinct.
								profiles.Add(profileVPN.Name, profileVPN);
							}
						}
					}
				}
				registryKey.Close();
			}
		}
		#endregion

		#region Destructeur
		/// <summary>
		/// Allows an Object to attempt to free resources and perform other cleanup operations before the Object is reclaimed by garbage collection.
		/// </summary>
		~CiscoVpnManager()
		{
			// The finalizer runs without managed state, so only unmanaged cleanup is allowed on
			// this path.
			this.ReleaseResources(false);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Méthodes publiques de l'interface IDisposable
		/// <summary>
		/// Releases all resources (managed and unmanaged) used by this instance.
		/// </summary>
		public void Dispose()
		{
			this.ReleaseResources(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Méthodes protégées
		/// <summary>
		/// Dispose backing.
		/// </summary>
		/// <param name="calledByUser">Indicates the user has called Dispose</param>
		protected virtual void ReleaseResources(bool calledByUser)
		{
			// The disposed flag makes a second call a no-op, so Dispose and the finalizer can both
			// run without harm.
			if (!this.disposed)
			{
				if (calledByUser)
				{
					// Indicates that the dispose method was called from the user code
					// Release managed resources

				}
				// Release unmanaged resources

				// Indicates if the object has been disposed
				this.disposed = true;
			}
		}
		#endregion
        #region Evenements
        /// <summary>
		/// Occurs when the state of the VPN connection changes.
		/// </summary>
		protected event EventHandler<VpnEventArgs> VPNManagerEvent
		{
			// Synchronized locks on the instance, so concurrent add and remove calls cannot lose a
			// handler.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				vpnManagerEventHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				vpnManagerEventHandler -= value;
			}
		}


		private EventHandler<VpnEventArgs> vpnManagerEventHandler;
		/// <summary>
		/// This setter replaces the whole delegate and bypasses the synchronized accessors,
		/// dropping any handler that was added before.
		/// </summary>
		public EventHandler<VpnEventArgs> VPNManagerEventHandler
		{
			get
			{
				return vpnManagerEventHandler;
			}
			set
			{
				vpnManagerEventHandler = value;
			}
		}
		#endregion

		#region Propriétés de l'interface IVPNManager
		/// <summary>
		/// Gets a value indicating whether this instance is connected.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is connected; otherwise, <c>false</c>.
		/// </value>
		public bool IsConnected
		{
			get
			{
				return isConnected;
			}
		}


        public IConnectionManager ConnectMgr
        {
            set { return; }
        }
        #endregion


        #region Public methods of interface IVPNManager
        /// <summary>
        /// Modifies the VPN client profile.
        /// </summary>
        /// <param name="profileToAdd">A <see cref="ConnectionProfileVPN"/> profile.</param>
        public void AddVpnProfile(ConnectionProfileVPN profileToAdd)
		{
			//Update VPN information in the dictionnary.
			if (profiles.ContainsKey(profileToAdd.Name))
			{
				// The old entry is removed before the file is written, so if saving fails the
				// profile is gone from the dictionary even though its old file may still exist.
				profiles.Remove(profileToAdd.Name);
			}

			//Save Profile File
			bool bProfile = SaveProfileFile(profileToAdd);

			if (!bProfile)
			{
                throw new VpnException(VpnErrorCodes.FileAccessFailed);
			}

			// After the removal above the key is normally absent, so this branch only matters if
			// another thread added the name in between.
			if (profiles.ContainsKey(profileToAdd.Name))
			{
				profiles[profileToAdd.Name] = profileToAdd;
			}
			else
			{
				profiles.Add(profileToAdd.Name, profileToAdd);
			}
		}
		
		/// <summary>
		/// Removes a VPN client profile.
		/// </summary>
		/// <param name="profileNameToRemove">The profile name to remove.</param>
		public void RemoveVpnProfile(string profileNameToRemove)
		{
			try
			{
				//Remove VPN information from the dictionnary.
				if (profiles.ContainsKey(profileNameToRemove))
				{
					profiles.Remove(profileNameToRemove);
				}

				//Remove profile file.
				string fileToRemove = string.Concat(System.IO.Path.Combine(this.profilesPath, profileNameToRemove), ".", CiscoVpnManager.ProfileExtension);
				if (System.IO.File.Exists(fileToRemove))
				{
					System.IO.File.Delete(fileToRemove);
				}
			}
			catch (Exception ex)
			{
				// Any failure, including a null name, is logged and rethrown as FileAccessFailed,
				// so callers only ever see VpnException here.
				if (VpnManager.Logger != null) VpnManager.Logger.Error(ex.Message + ex.StackTrace);
                throw new VpnException(VpnErrorCodes.FileAccessFailed);
			}
		}
		
		/// <summary>
		/// Finds a VPN client profile.
		/// </summary>
		/// <param name="profileToFind">The profile name to find.</param>
		/// <returns>The found profile.</returns>
		public ConnectionProfileVPN FindVpnProfile(string profileToFind)
		{
			// A null name makes ContainsKey throw ArgumentNullException; an unknown name returns
			// null.
			if (profiles.ContainsKey(profileToFind))
			{
				return profiles[profileToFind];
			}
			return null;
		}
		
		/// <summary>
		/// Enumerates VPN profiles.
		/// </summary>
		/// <returns>VPN profile list.</returns>
		public List<ConnectionProfileVPN> GetVpnProfiles()
		{
			// The list is a snapshot; later changes to the dictionary do not affect it.
			List<ConnectionProfileVPN> profileList = new List<ConnectionProfileVPN>(profiles.Count);
			foreach (string key in profiles.Keys)
			{
				profileList.Add(profiles[key]);
			}
			return profileList;
		}

		/// <summary>
		/// Starts VPN connection.
		/// </summary>
		/// <param name="vpnProfileToConnec">VPN connection to use.</param>
		public void ConnectVpn(string vpnProfileToConnec)
		{
			if (!this.profiles.ContainsKey(vpnProfileToConnec))
			{
				throw new VpnException(VpnErrorCodes.InvalidParameters);
			}
			// A key can map to a null value, so this second check is still needed after
			// ContainsKey.
			this.currentProfile = this.profiles[vpnProfileToConnec];
			if (this.currentProfile == null)
			{
                throw new VpnException(VpnErrorCodes.InvalidParameters);
			}

			Process vpnProcess = new Process();
			vpnProcess.StartInfo.FileName = Path.Combine(installPath, CiscoVpnManager.ClientExecutable);
			StringBuilder argBuilder = new StringBuilder("connect ");
			// Every value is quoted, so names and credentials that contain spaces reach vpnclient
			// as one argument each.
			argBuilder.Append(QuoteArgument(currentProfile.Name));
			if (!string.IsNullOrEmpty(currentProfile.Login))
			{
				argBuilder.AppendFormat(" user {0}", QuoteArgument(currentProfile.Login));
			}
			if (!string.IsNullOrEmpty(currentProfile.Password))
			{
				argBuilder.AppendFormat(" pwd {0}", QuoteArgument(currentProfile.Password));
			}
			// cliauth makes vpnclient take the credentials from the command line instead of asking
			// for them.
			argBuilder.Append(" cliauth");
			vpnProcess.StartInfo.Arguments = argBuilder.ToString();
			// UseShellExecute must be false, otherwise the output streams cannot be redirected.
			vpnProcess.StartInfo.UseShellExecute = false;
			vpnProcess.StartInfo.RedirectStandardOutput = true;
			vpnProcess.StartInfo.RedirectStandardError = true;
			vpnProcess.StartInfo.CreateNoWindow = true;
			
			// The tool runs on a worker thread so the caller is not blocked; the result is
			// reported only through the state event.
			this.workerThread = new Thread(new ParameterizedThreadStart(this.AsyncConnect));
			this.workerThread.Name = "VPNCiscoConnection";
			this.workerThread.Start(vpnProcess);
		}

		/// <summary>
		/// Stops VPN connection.
		/// </summary>
		/// <param name="vpnProfileToConnec">VPN connection to use.</param>
		public void DisconnectVpn(string vpnProfileToConnec)
		{
			// A running connect is waited for, with no timeout, before the disconnect starts, so
			// the two commands never overlap.
			if (this.workerThread != null && this.workerThread.IsAlive)
			{
                if (VpnManager.Logger != null) VpnManager.Logger.Debug("VPN thread is alive.");
				this.workerThread.Join();
                if (VpnManager.Logger != null) VpnManager.Logger.Debug("VPN thread is terminated.");
			}

			Process disconnectProcess = new Process();
			disconnectProcess.StartInfo.FileName = Path.Combine(installPath, CiscoVpnManager.ClientExecutable);
			disconnectProcess.StartInfo.Arguments = "disconnect";
			disconnectProcess.StartInfo.UseShellExecute = false;
			disconnectProcess.StartInfo.RedirectStandardOutput = true;
			disconnectProcess.StartInfo.RedirectStandardError = true;
			disconnectProcess.StartInfo.CreateNoWindow = true;
			
			this.workerThread = new Thread(new ParameterizedThreadStart(this.AsyncDisconnect));
			this.workerThread.Name = "VPNCiscoDisconnection";
			this.workerThread.Start(disconnectProcess);
		}
		#endregion
		
		#region Private methods
		/// <summary>
		/// Quotes a value passed on the vpnclient command line.
		/// </summary>
		/// <param name="value">The value to quote.</param>
		/// <returns>The quoted value.</returns>
		private static string QuoteArgument(string value)
		{
			// Embedded quotes are escaped with a backslash; for example a"b becomes "a\"b".
			return "\"" + value.Replace("\"", "\\\"") + "\"";
		}

		/// <summary>
		/// Modify vpn client profile.
		/// </summary>
		/// <param name="profileToAdd">A <see cref="ConnectionProfileVPN"/> profile.</param>
		/// <returns>Success of operation.</returns>
		private bool SaveProfileFile(ConnectionProfileVPN profileToAdd)
		{
			try
			{
				//Remove file if exists.
				string profilePath = string.Concat(System.IO.Path.Combine(this.profilesPath, profileToAdd.Name), ".", CiscoVpnManager.ProfileExtension);
				if (System.IO.File.Exists(profilePath))
				{
					System.IO.File.Delete(profilePath);
				}

				//Write template to profile.
				System.IO.StreamWriter writer = System.IO.File.CreateText(profilePath);
				// Each placeholder is replaced as plain text; a null value throws
				// ArgumentNullException, which is caught and reported as failure.
				string profileContent = CiscoVpnManager.ProfileTemplate.Replace("${description}", profileToAdd.Comment);
				// The LocalPhoneNumber field holds the VPN host name.
				profileContent = profileContent.Replace("${host}", profileToAdd.LocalPhoneNumber);
				profileContent = profileContent.Replace("${login}", profileToAdd.Login);
				profileContent = profileContent.Replace("${password}", profileToAdd.Password);
				// The writer is not closed if WriteLine throws, and IO errors are not caught here,
				// so they reach the caller of AddVpnProfile.
				writer.WriteLine(profileContent);
				writer.Close();
			}
			catch (ArgumentNullException ex)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(ex.Message + ex.StackTrace);
				return false;
			}
			catch (ArgumentException ex)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(ex.Message + ex.StackTrace);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Retrieves a VPN client profile.
		/// </summary>
		/// <param name="profile">Profile file path.</param>
		/// <returns>A VPN client profile.</returns>
		private ConnectionProfileVPN LoadProfileFile(string profile)
		{
			ConnectionProfileVPN profileVPN = null;
			try
			{
				IniFile pcf = new IniFile(); 
				pcf.Load(profile);
				profileVPN = new ConnectionProfileVPN();
				// The profile name comes from the file name, not from the file contents, so
				// renaming a .pcf file renames the profile.
				profileVPN.Name = Path.GetFileNameWithoutExtension(profile);
				profileVPN.Comment = pcf.GetSection("main").GetValue("Description");
				profileVPN.LocalPhoneNumber = pcf.GetSection("main").GetValue("Host");
				profileVPN.Login = pcf.GetSection("main").GetValue("GroupName");
				// GroupPwd is read as plain text; a file that only holds enc_GroupPwd gives
				// whatever the INI reader returns for a missing or empty value.
				profileVPN.Password = pcf.GetSection("main").GetValue("GroupPwd");
			}
			catch (OutOfMemoryException ex)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(ex.Message + ex.StackTrace);
				return null;
			}
			catch (ArgumentNullException ex)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(ex.Message + ex.StackTrace);
				return null;
			}
			catch (ArgumentException ex)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(ex.Message + ex.StackTrace);
				return null;
			}
			return profileVPN;
		}

		/// <summary>
		/// Asynchronous connection of VPN.
		/// </summary>
		/// <param name="param">Execution parameter.</param>
		private void AsyncConnect(object param)
		{
            if (VpnManager.Logger != null) VpnManager.Logger.Debug(">>> AsyncConnect.");
			Process vpnProcess = param as Process;
			// Only a null argument is handled here; a non-Process argument would make the later
			// calls throw.
			if (param == null)
			{
				return;
			}

			bool started = false;
			try
			{
				// Handlers run on the worker thread, so a Windows Forms handler has to marshal to
				// the UI thread itself.
				if (vpnManagerEventHandler != null)
				{
					vpnManagerEventHandler(this, new VpnEventArgs(ConnectionState.OpeningCommunicationPort, 
						                                   this.currentProfile.Name,
						                                   string.Empty));
				}
				started = vpnProcess.Start();
				// The error output is never used, so it is drained in the background to keep the
				// tool from blocking on a full pipe.
				vpnProcess.BeginErrorReadLine();
			}
			catch (ObjectDisposedException ex)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(string.Format("Failed to execute {0} - {1}.", vpnProcess.StartInfo.FileName, ex.Message));
			}
			catch (Win32Exception ex)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(string.Format("Failed to execute {0} - {1}.", vpnProcess.StartInfo.FileName, ex.Message));
			}
			catch (System.InvalidOperationException ex)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(string.Format("Failed to execute {0} - {1}.", vpnProcess.StartInfo.FileName, ex.Message));
			}
			// The output is read to its end before the wait, so a large output cannot fill the pipe
			// and block the tool before it exits; only its first line is logged. When Start failed
			// there is nothing to read or wait for, and the failure is reported below.
			string outputLine = null;
			if (started)
			{
				outputLine = vpnProcess.StandardOutput.ReadLine();
				vpnProcess.StandardOutput.ReadToEnd();
				vpnProcess.WaitForExit();
			}

            if (VpnManager.Logger != null) VpnManager.Logger.Debug(string.Format("AsyncConnect: {0}.", outputLine));
			if (started && vpnProcess.ExitCode == (int)VpnCommandResult.SuccessStart)
			{
				isConnected = true;
				if (vpnManagerEventHandler != null)
				{
					vpnManagerEventHandler(this, new VpnEventArgs(ConnectionState.Connected, 
															this.currentProfile.Name,
															string.Empty));
				}
			}
			else
			{
				if (vpnManagerEventHandler != null)
				{
					vpnManagerEventHandler(this, new VpnEventArgs(ConnectionState.Failed, 
															this.currentProfile.Name,
															string.Empty));
				}
				isConnected = false;
				currentProfile = null;
			}
            if (VpnManager.Logger != null) VpnManager.Logger.Debug("<<< AsyncConnect.");
		}

		/// <summary>
		/// Asynchronous disconnection of VPN.
		/// </summary>
		/// <param name="param">Execution parameter.</param>
		private void AsyncDisconnect(object param)
		{
            if (VpnManager.Logger != null) VpnManager.Logger.Debug(">>> AsyncDisconnect.");
			Process vpnProcess = param as Process;
			if (param == null)
			{
				return;
			}
			// With no connection made before (none asked, or a failed one) there is no profile to name.
			string profileName = (this.currentProfile != null) ? this.currentProfile.Name : string.Empty;

			bool started = false;
			try
			{
				if (vpnManagerEventHandler != null)
				{
					vpnManagerEventHandler(this, new VpnEventArgs(ConnectionState.Disconnecting, 
															profileName,
															string.Empty));
				}
				started = vpnProcess.Start();
				vpnProcess.BeginErrorReadLine();
			}
			catch (Win32Exception ex)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(string.Format("Failed to execute {0} {1} - {2}.", vpnProcess.StartInfo.FileName, vpnProcess.StartInfo.Arguments, ex.Message));
			}
			// As for the connect command, the output is read to its end before the wait.
			string outputLine = null;
			if (started)
			{
				outputLine = vpnProcess.StandardOutput.ReadLine();
				vpnProcess.StandardOutput.ReadToEnd();
				vpnProcess.WaitForExit();
			}

			if (VpnManager.Logger != null) VpnManager.Logger.Debug(string.Format("AsyncDisconnect: {0}.", outputLine));
			if (vpnManagerEventHandler != null)
			{
				vpnManagerEventHandler(this, new VpnEventArgs(ConnectionState.Disconnected, 
														profileName,
														string.Empty));
			}
			// The state is reset whatever the exit code of the disconnect command.
			isConnected = false;
			currentProfile = null;
            if (VpnManager.Logger != null) VpnManager.Logger.Debug("<<< AsyncDisconnect.");
		}
		#endregion
	}
}
