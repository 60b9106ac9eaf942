using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Threading;
using App.Connectivity;
using App.Ndis;
using App.Phonebook;
using CellBroadcast;
using CiscoVpn;
using SmartConnect;
using Quasato.Connection;

namespace App.Contacts
{
	/// <summary>
	/// Provides VPN management through custom applications described by XML profiles.
	/// </summary>
	[FileIOPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
	internal class XmlVpnManager : IVpnManager, IDisposable
	{
		#region Constantes	
		/// <summary>
		/// VPN profile extension.
		/// </summary>
		private static readonly string ProfileExtension		= "xml";
		#endregion

		#region Variables
		/// <summary>
		/// Status of VPN Client object.
		/// </summary>
		private bool disposed				= false;
		/// <summary>
		/// Thread instance for connection processing.
		/// </summary>
		private Thread workerThread			= null;
		/// <summary>
		/// Process instance of VPN connection execution.
		/// </summary>
		private Process vpnProcess			= null;
		/// <summary>
		/// VPN client profiles folder.
		/// </summary>
		private string profilesPath;
		/// <summary>
		/// VPN client profiles.
		/// </summary>
		private IDictionary<string, ConnectionProfileVPN> profiles	= new Dictionary<string,ConnectionProfileVPN>();
		/// <summary>
		/// Profile in use.
		/// </summary>
		private ConnectionProfileVPN currentProfile		= null;
		/// <summary>
		/// Thread instance to check if the connection is alive.
		/// </summary>
		private Thread checkThread		= null;
		/// <summary>
		/// Time to wait in ms before the process is considered as dead.
		/// </summary>
		private int processWaitTimeout		= 1000;
		/// <summary>
		/// Indicates whether the VPN connection is established.
		/// </summary>
		private bool isConnected		= false;
		#endregion

		#region Constructeurs
		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="XmlVpnManager"/>.
		/// </summary>
		public XmlVpnManager()
		{
			// The default folder is created when it is missing, so a first run starts with no
			// profiles and does not throw.
			this.profilesPath = Path.Combine(AppDirectories.LocalApplicationDataDir, "Connect");
			if (!Directory.Exists(this.profilesPath))
			{
				Directory.CreateDirectory(this.profilesPath);
			}
			else
			{
				this.LoadProfiles();
			}
		}

		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="XmlVpnManager"/>.
		/// </summary>
		/// <param name="rootPath">Profiles path.</param>
		public XmlVpnManager(string rootPath)
		{
			this.profilesPath = rootPath;
			// No check is made that the folder exists, so this constructor throws
			// DirectoryNotFoundException for a missing folder.
			this.LoadProfiles();
		}

		/// <summary>
		/// Enumerates available VPN client connections.
		/// </summary>
		private void LoadProfiles()
		{
			string[] profileFiles = Directory.GetFiles(this.profilesPath, "*." + XmlVpnManager.ProfileExtension);
			if (profileFiles != null && profileFiles.Length != 0)
			{
				foreach (string profile in profileFiles)
				{
					ConnectionProfileVPN profileVPN = this.LoadProfileFile(profile);
					if (profileVPN != null)
					{
						// Add throws on a duplicate Name, which can happen because the name comes
						// from the file contents, not from the file name.
						profiles.Add(profileVPN.Name, profileVPN);
					}
				}
			}
		}
		#endregion

		#region Destructeur
		/// <summary>
		/// Allows an Object to attempt to free resources and perform other cleanup operations before the Object is reclaimed by garbage collection.
		/// </summary>
		~XmlVpnManager()
		{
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

		#region Evénements
		/// <summary>
		/// Occurs when the state of the VPN connection changes.
		/// </summary>
		protected event EventHandler<VpnEventArgs> VPNManagerEvent
		{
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
				profiles.Remove(profileToAdd.Name);
			}

			//Save Profile File
			bool bProfile = SaveProfileFile(profileToAdd);
		

			if (!bProfile)
			{
                throw new VpnException(VpnErrorCodes.FileAccessFailed);
			}
			
			// The entry was removed above, so Add cannot hit a duplicate key unless another thread
			// inserted the same name in the meantime.
			profiles.Add(profileToAdd.Name, profileToAdd);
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
				string fileToRemove = Path.Combine(this.profilesPath, profileNameToRemove) + "." + XmlVpnManager.ProfileExtension;
				if (File.Exists(fileToRemove))
				{
					File.Delete(fileToRemove);
				}
			}
			catch (Exception ex)
			{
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
			this.currentProfile = this.profiles[vpnProfileToConnec];
			if (this.currentProfile == null)
			{
				throw new VpnException(VpnErrorCodes.InvalidParameters);
			}
			
			this.vpnProcess = new Process();
			// The profile names an arbitrary program and arguments, and shell execute is on, so
			// the path may also be a document or a URL.
			vpnProcess.StartInfo.FileName = currentProfile.ApplicationPath;
			vpnProcess.StartInfo.Arguments = currentProfile.Arguments;
			vpnProcess.StartInfo.UseShellExecute = true;
			// vpnProcess is kept in a field because AsyncDisconnect and CheckProcess need the same
			// instance.
			this.workerThread = new Thread(new ThreadStart(this.AsyncConnect));
			this.workerThread.Name = "VPNCustomConnection";
			this.workerThread.Start();
		}

		/// <summary>
		/// Stops VPN connection.
		/// </summary>
		/// <param name="vpnProfileToConnec">VPN connection to use.</param>
		public void DisconnectVpn(string vpnProfileToConnec)
		{
			if (this.workerThread != null && this.workerThread.IsAlive)
			{
                if (VpnManager.Logger != null) VpnManager.Logger.Debug("VPN thread is alive.");
				this.workerThread.Join();
                if (VpnManager.Logger != null) VpnManager.Logger.Debug("VPN thread is terminated.");
			}

			this.workerThread = new Thread(new ThreadStart(this.AsyncDisconnect));
			this.workerThread.Name = "VPNCustomDisconnection";
			this.workerThread.Start();
		}
		#endregion
		
		#region Private methods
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
				string profilePath = Path.Combine(this.profilesPath, profileToAdd.Name) + "." + XmlVpnManager.ProfileExtension;
				if (File.Exists(profilePath))
				{
					File.Delete(profilePath);
				}
				profileToAdd.Save(profilePath);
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
			catch (DirectoryNotFoundException ex)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(ex.Message + ex.StackTrace);
				return false;
			}
			catch (PathTooLongException ex)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(ex.Message + ex.StackTrace);
				return false;
			}
			catch (System.IO.IOException ex)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(ex.Message + ex.StackTrace);
				return false;
			}
			catch (NotSupportedException ex)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(ex.Message + ex.StackTrace);
				return false;
			}
			catch (UnauthorizedAccessException ex)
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
                // The cast throws InvalidCastException for a non-VPN profile, and that exception
                // is not caught here.
                profileVPN = (ConnectionProfileVPN)Quasato.Connection.ConnectionProfile.LoadFromFile(profile);
			}
			catch (ApplicationException ex)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(ex.Message + ex.StackTrace);
				return null;
			}
			return profileVPN;
		}

		/// <summary>
		/// Asynchronous connection of VPN.
		/// </summary>
		private void AsyncConnect()
		{
            if (VpnManager.Logger != null) VpnManager.Logger.Debug(">>> AsyncConnect.");

			try
			{
				if (vpnManagerEventHandler != null)
				{
					// Handlers run on the worker thread, not on the UI thread.
					vpnManagerEventHandler(this, new VpnEventArgs(ConnectionState.OpeningCommunicationPort, 
						                                   this.currentProfile.Name, 
						                                   string.Empty));
				}
				vpnProcess.Start();
			}
			catch (Win32Exception)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(string.Format("Failed to execute {0} {1}", this.vpnProcess.StartInfo.FileName, this.vpnProcess.StartInfo.Arguments));
				if (vpnManagerEventHandler != null) vpnManagerEventHandler(this, new VpnEventArgs(ConnectionState.Failed, this.currentProfile.Name, string.Empty));
				this.isConnected = false;
				this.currentProfile = null;
				this.vpnProcess = null;
				return;
			}
			catch (ObjectDisposedException)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(string.Format("Failed to execute {0} {1}", this.vpnProcess.StartInfo.FileName, this.vpnProcess.StartInfo.Arguments));
				if (vpnManagerEventHandler != null) vpnManagerEventHandler(this, new VpnEventArgs(ConnectionState.Failed, this.currentProfile.Name, string.Empty));
				this.isConnected = false;
				this.currentProfile = null;
				this.vpnProcess = null;
				return;
			}
			catch (System.InvalidOperationException)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(string.Format("Failed to execute {0} {1}", this.vpnProcess.StartInfo.FileName, this.vpnProcess.StartInfo.Arguments));
				if (vpnManagerEventHandler != null) vpnManagerEventHandler(this, new VpnEventArgs(ConnectionState.Failed, this.currentProfile.Name, string.Empty));
				this.isConnected = false;
				this.currentProfile = null;
				this.vpnProcess = null;
				return;
			}

			if (vpnManagerEventHandler != null)
			{
				vpnManagerEventHandler(this, new VpnEventArgs(ConnectionState.Connected, 
														this.currentProfile.Name,
														string.Empty));
			}
			// A successful start of the program is reported as Connected; the tunnel itself is not
			// checked.
			isConnected = true;

			// Launch connection verification.
			this.checkThread = new Thread(new ThreadStart(this.CheckProcess));
			this.checkThread.Name = "VPNCheckProcessThread";
			this.checkThread.Start();
            if (VpnManager.Logger != null) VpnManager.Logger.Debug("<<< AsyncConnect.");
		}

		/// <summary>
		/// Asynchronous disconnection of VPN.
		/// </summary>
		private void AsyncDisconnect()
		{
            if (VpnManager.Logger != null) VpnManager.Logger.Debug(">>> AsyncDisconnect.");

			// CheckProcess clears these fields when the program exits, so they are read once here.
			Process process = this.vpnProcess;
			ConnectionProfileVPN profile = this.currentProfile;
			// With no program running (none started, a failed start, or one that already exited
			// and was cleared by CheckProcess) there is nothing to close.
			if (process == null || profile == null)
			{
				return;
			}

			try
			{
				if (vpnManagerEventHandler != null)
				{
					vpnManagerEventHandler(this, new VpnEventArgs(ConnectionState.Disconnecting, 
															profile.Name,
															string.Empty));
				}
				// CloseMainWindow only asks the program to close; a program with no main window
				// cannot be asked, so it is ended and the wait below returns.
				if (!process.CloseMainWindow())
				{
					process.Kill();
				}
			}
			catch (PlatformNotSupportedException)
			{
				if (VpnManager.Logger != null) VpnManager.Logger.Error(string.Format("Failed to execute {0} {1}", process.StartInfo.FileName, process.StartInfo.Arguments));
			}
			catch (System.InvalidOperationException)
			{
				// The program has already ended, so there is nothing to close.
			}
			
			process.WaitForExit();

			if (vpnManagerEventHandler != null)
			{
				vpnManagerEventHandler(this, new VpnEventArgs(ConnectionState.Disconnected, 
														profile.Name,
														string.Empty));
			}

			if (this.checkThread != null)
			{
				// The watcher gets two polling periods, 2000 ms with the default timeout, to end
				// on its own before it is aborted.
				if (!this.checkThread.Join(2*processWaitTimeout))
				{
					this.checkThread.Abort();
					// The short pause gives the aborted thread time to unwind before the shared
					// fields are cleared.
					Thread.Sleep(400);
				}
				this.checkThread = null;
			}

			isConnected = false;
			currentProfile = null;
			vpnProcess = null;
            if (VpnManager.Logger != null) VpnManager.Logger.Debug("<<< AsyncDisconnect.");
		}

		/// <summary>
		/// Check if the VPN process is alive.
		/// </summary>
		private void CheckProcess()
		{
			if (VpnManager.Logger != null) VpnManager.Logger.Debug(">>> CheckProcess.");
			bool exit = false;
			// The process is polled every processWaitTimeout ms, 1000 by default, so Abort can
			// stop the thread between waits.
			exit = vpnProcess.WaitForExit(processWaitTimeout);
			while (!exit)
			{
				exit = vpnProcess.WaitForExit(processWaitTimeout);
			}

			// After a normal disconnect this event can follow the one from AsyncDisconnect, so
			// handlers may see Disconnected twice.
			if (vpnManagerEventHandler != null)
			{
				vpnManagerEventHandler(this, new VpnEventArgs(ConnectionState.Disconnected, 
														this.currentProfile.Name,
														string.Empty));
			}

			isConnected = false;
			currentProfile = null;
			vpnProcess = null;
			if (VpnManager.Logger != null) VpnManager.Logger.Debug("<<< CheckProcess.");
		}
		#endregion
	}
}
