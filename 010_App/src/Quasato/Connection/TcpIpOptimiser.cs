using System;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;

using App.Contacts2;
using App.Connectivity;
using App.Ndis;
using App.Configuration;
using App.Storage;
using App.Obex;
using App.Obex2;

namespace Quasato.Connection
{
    /// <summary>
    /// Class for setting TCP/IP related registry values for optimal performance 
    /// of the RAS client (StarConnect)
    /// </summary>
    public class TcpIpOptimiser
    {
	#region Static methods

	/// <summary>
	/// Checks whether TCP/IP params in registry match the recommended settings for the current system.
	/// </summary>
	/// <returns>True if the settings match or no recommendation applies to the system</returns>
	public static bool IsSystemOptimised()
	{
	    // The current values are read before the version is checked, so an unsupported version
	    // still pays for one registry read.
	    TcpIpSettings currentSettings    =       ReadCurrentSettings();
	    TcpIpSettings settingsToBeSet         =       null;
	    bool res;

	    if (PlatformInfo.IsWin2000)
	    {
		// On Windows 2000, only service pack 4 or later gets a recommendation. Earlier service
		// packs fall through with null and are reported as optimised.
		if (PlatformInfo.ServicePack > 3)
		    settingsToBeSet         =       recommended2000Settings;
								
	    }
	    else if (PlatformInfo.IsWinXP)
	    {
		settingsToBeSet         =       recommendedXpSettings;
	    }
	    else if (PlatformInfo.IsWinVista)
	    {
		settingsToBeSet         =       recommendedVistaSettings;
	    }
	    else
		return true;

	    if (settingsToBeSet != null)
	    {
		// All the recommended sets hold -1 for every field. A match therefore means that none of
		// the five values exists as a DWORD in the registry.
		res = CompareSettings(currentSettings, settingsToBeSet);
		if (!res)
		    return false;
	    }

	    return true;
	}


	/// <summary>
	/// Compare two TCP/IP settings from registry.
	/// </summary>
	/// <param name="settings1">First set.</param>
	/// <param name="settings2">Second set.</param>
	/// <returns>True if the same, false in other cases.</returns>
	public static bool CompareSettings(TcpIpSettings settings1, TcpIpSettings settings2)
	{
	    // Null on either side compares as different, not equal. -1 is compared like any other
	    // value, so "absent" only matches "absent".
	    return ((settings1                 !=      null)               && 
	    (settings2                 !=      null)               && 
	    (settings1.DefaultTTL              ==       settings2.DefaultTTL)           && 
	    (settings1.EnablePMTUBHDetect      ==       settings2.EnablePMTUBHDetect)   && 
	    (settings1.EnablePMTUDiscovery     ==       settings2.EnablePMTUDiscovery)   && 
	    (settings1.GlobalMaxTcpWindowSize  ==       settings2.GlobalMaxTcpWindowSize) && 
	    (settings1.TcpWindowSize           ==       settings2.TcpWindowSize));
	}

	/// <summary>
	/// Do the optimisation. Can happen only with needed privileges.
	/// </summary>
	/// <example>
	/// <code>
	/// bool needAdmin;
	/// bool res = TcpIpOptimiser.CheckSystemOptimised(out needAdmin);
	/// 
	/// if (res) {
	/// 		...successful optimisation
	///
	/// }
	/// else {
	/// 		if (needAdmin) {
	/// 			...ask user for admin
	/// 		}
	/// 		else {
	/// 			...do something else...
	/// 		}
	/// }
	/// </code>
	/// </example>
	/// <param name="needAdmin">Flag that signalizes whether is needed administration rights to do the optimisation.</param>
	/// <returns>True if optimisation is successful</returns>
	public static bool CheckSystemOptimised (out bool needAdmin)
	{
	    // Vista is checked first here, while IsSystemOptimised checks 2000 first. Unlike
	    // IsSystemOptimised, this path applies to Windows 2000 at any service pack.
	    if (PlatformInfo.IsWinVista)
	    {
		return OptimiseTCPIP(recommendedVistaSettings, out needAdmin);
	    }
	    else if (PlatformInfo.IsWinXP)
	    {
		return OptimiseTCPIP(recommendedXpSettings, out needAdmin);

	    }
	    else if (PlatformInfo.IsWin2000)
	    {
		return OptimiseTCPIP(recommended2000Settings, out needAdmin);
	    }
			
		// Unsupported versions report failure without needing admin. IsSystemOptimised reports the
		// same systems as already optimised.
		needAdmin = false;
		return false;
		
	}
        /// <summary>
        /// Make backup of current TCP/IP settings
        /// </summary>
        /// <param name="folderPath">Path to folder, where files for backup are created</param>
        public static void BackupCurrentSettings (string folderPath)
	{
	    // Whatever is in the registry now overwrites the previous backup, even if the key could
	    // not be read and every field is -1.
	    BackupTCPIP(folderPath, ReadCurrentSettings());
	}


	/// <summary>
	/// Do the optimisation with current settings from registry. 
	/// Can happen only with needed privileges.
	/// </summary>
	/// <param name="settings">Settings to be set.</param>
	/// <param name="needAdmin">Flag that signalizes whether is needed administration rights to do the optimisation.</param>
	/// <returns>True if optimisation is successful</returns>
	public static bool OptimiseTCPIP(TcpIpSettings settings, out bool needAdmin)
	{
	    // needAdmin is set only when access is denied and the process lacks admin rights. An admin
	    // who is still denied gets false with needAdmin false.
	    needAdmin = false;
	    RegistryKey hkm = Registry.LocalMachine;

	    try
	    {
		// Opened writable, so a non-elevated process fails here with a security or access
		// exception rather than at the first SetValue.
		using (RegistryKey tcpipKey = hkm.OpenSubKey (tcpipKeyPath, true))
		{
		    // A missing key returns true without writing anything.
		    if (tcpipKey != null)
		    {
			// -1 means "value must be absent". The existence check is needed because DeleteValue
			// throws when the value does not exist.
			if (settings.TcpWindowSize == -1 && RegistryValueExist(tcpipKey, TCP_WINDOW_SIZE_PARAM))
			{
			    tcpipKey.DeleteValue(TCP_WINDOW_SIZE_PARAM);
			}
			else if (settings.TcpWindowSize != -1)
			{
			    // The value is stored as an int, which the registry writes as a DWORD, so
			    // ReadCurrentSettings will read it back as int.
			    tcpipKey.SetValue(TCP_WINDOW_SIZE_PARAM, settings.TcpWindowSize);
			}

			if (settings.GlobalMaxTcpWindowSize == -1 && RegistryValueExist(tcpipKey, GLOBAL_MAX_TCP_WINDOW_SIZE_PARAM))
			{
			    tcpipKey.DeleteValue(GLOBAL_MAX_TCP_WINDOW_SIZE_PARAM);
			}
			else if (settings.GlobalMaxTcpWindowSize != -1)
			{
			    tcpipKey.SetValue(GLOBAL_MAX_TCP_WINDOW_SIZE_PARAM, settings.GlobalMaxTcpWindowSize);
			}

			if (settings.EnablePMTUDiscovery == -1 && RegistryValueExist(tcpipKey, ENABLE_PMTU_DISCOVERY_PARAM))
			{
			    tcpipKey.DeleteValue(ENABLE_PMTU_DISCOVERY_PARAM);
			}
			else if (settings.EnablePMTUDiscovery != -1)
			{
			    tcpipKey.SetValue(ENABLE_PMTU_DISCOVERY_PARAM, settings.EnablePMTUDiscovery);
			}

			if (settings.EnablePMTUBHDetect == -1 && RegistryValueExist(tcpipKey, ENABLE_PMTU_BH_DETECT_PARAM))
			{
			    tcpipKey.DeleteValue(ENABLE_PMTU_BH_DETECT_PARAM);
			}
			else if (settings.EnablePMTUBHDetect != -1)
			{
			    tcpipKey.SetValue(ENABLE_PMTU_BH_DETECT_PARAM, settings.EnablePMTUBHDetect);
			}

			if (settings.DefaultTTL == -1 && RegistryValueExist(tcpipKey, DEFAULT_TTL_PARAM))
			{
			    tcpipKey.DeleteValue(DEFAULT_TTL_PARAM);
			}
			else if (settings.DefaultTTL != -1)
			{
			    tcpipKey.SetValue(DEFAULT_TTL_PARAM, settings.DefaultTTL);
			}    
		    }
        }
	    }
	    catch (UnauthorizedAccessException ex)
	    {
		// Exceptions other than these two, such as IO errors, are not caught here and propagate to
		// the caller.
		if (!PlatformInfo.HasAdministrationPrivileges)
		    needAdmin = true;

		if (logger != null)
		{
		    logger.Debug("TcpIpOptimiser changing registry values: Need administration rights " + ex.ToString());
		}
		return false;
	    }
	    catch (System.Security.SecurityException ex)
	    {
		if (!PlatformInfo.HasAdministrationPrivileges)
		    needAdmin = true;

		if (logger != null)
		{
		    logger.Debug("TcpIpOptimiser changing registry values: Need administration rights " + ex.ToString());
		}
		return false;
	    }


	    return true;
	}
	
	/// <summary>
	/// Get settings from registry
	/// </summary>
	/// <returns>Current settings (TCP/IP params) from registry</returns>
	public static TcpIpSettings ReadCurrentSettings()
	{
	    RegistryKey     hkm             =       Registry.LocalMachine; 
	    TcpIpSettings  result          =       new TcpIpSettings();
	    // Every field starts at -1. If the key is missing or access is denied, the result reads as
	    // "all values absent".
	    result.DefaultTTL = -1;
	    result.EnablePMTUBHDetect = -1;
	    result.EnablePMTUDiscovery = -1;
	    result.GlobalMaxTcpWindowSize = -1;
	    result.TcpWindowSize = -1;

	    try
	    {
		using (RegistryKey tcpipKey =  hkm.OpenSubKey (tcpipKeyPath))
		{
		    if (tcpipKey != null)
		    {
			object tcpWindowSizeValue = null;
			object globalMaxTcpWindowSize = null;
			object enablePMTUDiscovery = null;
			object enablePMTUBHDetect = null;
			object defaultTTL = null;

			tcpWindowSizeValue = tcpipKey.GetValue(TCP_WINDOW_SIZE_PARAM);
			globalMaxTcpWindowSize = tcpipKey.GetValue(GLOBAL_MAX_TCP_WINDOW_SIZE_PARAM);
			enablePMTUDiscovery = tcpipKey.GetValue(ENABLE_PMTU_DISCOVERY_PARAM);
			enablePMTUBHDetect = tcpipKey.GetValue(ENABLE_PMTU_BH_DETECT_PARAM);
			defaultTTL = tcpipKey.GetValue(DEFAULT_TTL_PARAM);

			// A value of another registry type, such as a string, is treated the same as a missing
			// value and becomes -1. A stored DWORD of 0xFFFFFFFF also reads back as -1.
			if (globalMaxTcpWindowSize != null && globalMaxTcpWindowSize.GetType() == typeof(int))
			{
			    result.GlobalMaxTcpWindowSize = (int) globalMaxTcpWindowSize;
			}
			else
			{
			    result.GlobalMaxTcpWindowSize = -1;
			}

			if (tcpWindowSizeValue != null && tcpWindowSizeValue.GetType() == typeof (int))
			{
			    result.TcpWindowSize = (int) tcpWindowSizeValue;
			}
			else
			{
			    result.TcpWindowSize = -1;
			}

			if (enablePMTUDiscovery != null && enablePMTUDiscovery.GetType() == typeof(int))
			{
			    result.EnablePMTUDiscovery = (int) enablePMTUDiscovery;
			}
			else
			{
			    result.EnablePMTUDiscovery = -1;
			}

			if (enablePMTUBHDetect != null && enablePMTUBHDetect.GetType() == typeof(int))
			{
			    result.EnablePMTUBHDetect = (int) enablePMTUBHDetect;
			}
			else
			{
			    result.EnablePMTUBHDetect = -1;
			}

			if (defaultTTL != null && defaultTTL.GetType() == typeof(int))
			{
			    result.DefaultTTL = (int) defaultTTL;
			}
			else
			{
			    result.DefaultTTL = -1;
			}
		    }
	    }
	    }
	    catch (UnauthorizedAccessException)
	    {
	    }
	    catch (System.Security.SecurityException)
	    {
	    }

	    return result;
	}



	/// <summary>
	/// Returns true if registry contains value 
	/// </summary>
	/// <param name="key">Registry key containing the value.</param>
	/// <param name="value">Value we are looking for.</param>
	/// <returns>True if found, false if not found.</returns>
	private static bool RegistryValueExist(RegistryKey key, string value)
	{
	    object result = null;

	    if (key != null)
	    {
		try
		{
		    // Any exception other than the two access exceptions propagates to the caller.
		    result = key.GetValue(value);
		}
		catch (UnauthorizedAccessException)
		{
		}
		catch (System.Security.SecurityException)
		{
		}
	    }

	    return result != null;
	}

	#endregion

	#region Backup and restore methods

		#region Privates

	/// <summary>
	/// Both restore and backup use this single name in the given folder, so each backup replaces
	/// the last one.
	/// </summary>
	private static string BACKUP_FILE_NAME = "tcpIpBackup.bkp"; 
	/// <summary>
	/// Tries to open connection to backup file
	/// </summary>
	/// <param name="folderPath"></param>
	/// <returns></returns>
	private static BlockFile TryOpenSettingsFile(string folderPath)
	{
	    if (folderPath == null)
		return null;
		    
	    string settingsFile = Path.Combine(folderPath, BACKUP_FILE_NAME);

	    // Opening for read also creates an empty file if none exists. A restore from a folder with
	    // no backup leaves a new empty file behind.
	    if (!File.Exists(settingsFile))
		BlockFile.CreateFile(settingsFile);

	    BlockFile settings = new BlockFile();

	    try
	    {
		// Any failure to open is logged and turned into null, so callers only check for null.
		settings.Open(settingsFile, FileAccess.ReadWrite);
	    }
	    catch (Exception ex)
	    {
		if (logger != null)
		    logger.Debug("TcpIpOptimiser encounters problem during opening settings file " + ex.ToString());

		return null;
	    }

	    return settings;
	}

	/// <summary>
	/// Closes backup file.
	/// </summary>
	/// <param name="settings">Connection we want to close.</param>
	private static void CloseSettingsFile(BlockFile settings)
	{
	    if (settings != null)
		settings.Close();
	}

		#endregion

	/// <summary>
	/// Read backup from file.
	/// </summary>
	/// <param name="folderPath">Path to folder, from which we will read the backup.</param>
	/// <param name="tcpIpSettings"></param>
	/// <param name="timeOfBackup">Time when the backup was saved.</param>
	/// <returns>True if data was properly read, false if not.</returns>
	public static bool RestoreTCPIP(string folderPath, out TcpIpSettings tcpIpSettings, out DateTime timeOfBackup) 
	{
	    bool result = false;
	    tcpIpSettings = null;
	    timeOfBackup = DateTime.MinValue;

	    if (folderPath == null)
		return result;

	    BlockFile settings = TryOpenSettingsFile(folderPath);

	    if (settings != null)
	    {
		try
		{
		    byte[] buffer; 
		    
		    // Every block is decoded and only the last one is kept in the out values. An empty
		    // file reads no block and still returns true with tcpIpSettings null.
		    foreach (int id in settings.Ids)
		    {
			buffer = settings.ReadBlock(id);

			// ReadSettings reports a failed decode by returning false, not by throwing. That
			// result is ignored here, so a truncated block still yields true with partly filled
			// settings.
			ReadSettings(new MemoryStream(buffer), out tcpIpSettings, out timeOfBackup);
		    }
		    
		    
		    result = true;
		}
		catch (Exception ex)
		{		    
		    if (logger != null)
			logger.Debug("TcpIpOptimiser encounters problem during reading settings file " + ex.ToString());

		}
		finally
		{
		    CloseSettingsFile(settings);
		}
	    }
	    
	    return result;
	}

	/// <summary>
	/// Store TCP/IP settings from registry to file in folderPath.
	/// </summary>
	/// <param name="folderPath">Path we want to store the settings.</param>
	/// <param name="tcpIpSettings">TCP/IP settings we want to store.</param>
	public static void BackupTCPIP(string folderPath, TcpIpSettings tcpIpSettings)
	{
	    // Null settings leave any existing backup file untouched.
	    if (tcpIpSettings == null)
		return;
	    
	    MemoryStream stream;
	    BlockFile settings = TryOpenSettingsFile(folderPath);

	    try
	    {
		if (settings != null)
		{
		    // Recreate empties the file before the write, so an IO error after this point can
		    // leave no backup at all.
		    settings.Recreate();
		    stream = new MemoryStream();
		    WriteSettings(stream, tcpIpSettings, DateTime.Now);
		    settings.WriteBlock(settings.UniqueId, stream.ToArray());

		    settings.Flush();
		}
	    }
	    catch (IOException ex)
	    {
		if (logger != null)
		    logger.Debug("TcpIpOptimiser encounters problem during writing settings file " + ex.ToString());
	    }
	    finally
	    {
		CloseSettingsFile(settings);
	    }
	}
        
	#region reading and writing

	/// <summary>
	/// Private - reads stream
	/// </summary>
	/// <param name="iStream">Stream to be read from.</param>
	/// <param name="tcpIpSettings">TCP/IP settings that were in the stream.</param>
	/// <param name="timeOfBackup">Time when the backup was made.</param>
	/// <returns>True if SUCCESS</returns>
	private static bool ReadSettings (Stream iStream, out TcpIpSettings tcpIpSettings, out DateTime timeOfBackup)
	{
	    bool result = false;
	    tcpIpSettings = new TcpIpSettings();
	    timeOfBackup = DateTime.MinValue;
	    CeBinaryReader reader = new CeBinaryReader(iStream);
	    
	    try
	    {
		// The field order must match WriteSettings exactly: GlobalMax, TcpWindow, PMTUDiscovery,
		// PMTUBHDetect, TTL, then the time. The written block is 5 × 4 + 8 = 28 bytes.
		tcpIpSettings.GlobalMaxTcpWindowSize = reader.ReadInt32();
		tcpIpSettings.TcpWindowSize = reader.ReadInt32();
		tcpIpSettings.EnablePMTUDiscovery = reader.ReadInt32();
		tcpIpSettings.EnablePMTUBHDetect = reader.ReadInt32();
		tcpIpSettings.DefaultTTL = reader.ReadInt32();
		// The time is stored with ToBinary and read back with FromBinary, which keeps its
		// DateTimeKind.
		timeOfBackup = DateTime.FromBinary(reader.ReadInt64());
		result = true;
	    }
	    catch(SystemException)
	    {
		result = false;
	    }
	    
	    return result;
	}

	/// <summary>
	/// Storess tcp/ip settings to a file;
	/// </summary>
	/// <param name="oStream">Stream to be written to.</param>
	/// <param name="settings">Settings to be written.</param>
	/// <param name="timeOfBackup">Time of backup.</param>
	private static void WriteSettings(Stream oStream, TcpIpSettings settings, DateTime timeOfBackup)
	{
	    // This writer must produce the same layout that CeBinaryReader in ReadSettings expects.
	    BinaryStreamWriter writer = new BinaryStreamWriter(oStream);

	    writer.Write(settings.GlobalMaxTcpWindowSize);
	    writer.Write(settings.TcpWindowSize);
	    writer.Write(settings.EnablePMTUDiscovery);
	    writer.Write(settings.EnablePMTUBHDetect);
	    writer.Write(settings.DefaultTTL);
	    writer.Write(timeOfBackup.ToBinary());
	    writer.Flush();
	}

	#endregion

		#region Privates

	/// <summary>
	/// The path is relative to HKEY_LOCAL_MACHINE. Writing to it needs rights that standard users
	/// lack, which is where needAdmin comes from.
	/// </summary>
	private static readonly string tcpipKeyPath                   =           "SYSTEM\\CurrentControlSet\\Services\\Tcpip\\Parameters";
	private static readonly string TCP_WINDOW_SIZE_PARAM          =           "TcpWindowSize";
	private static readonly string GLOBAL_MAX_TCP_WINDOW_SIZE_PARAM =           "GlobalMaxTcpWindowSize";
	private static readonly string ENABLE_PMTU_DISCOVERY_PARAM    =           "EnablePMTUDiscovery";
	private static readonly string ENABLE_PMTU_BH_DETECT_PARAM    =           "EnablePMTUBHDetect";
	private static readonly string DEFAULT_TTL_PARAM              =           "DefaultTTL";

		#endregion

	#endregion

        #region Ready-made settings 

	/// <summary>
	/// Ready-made settings for WinVista, will be set back to original state
	/// </summary>
	public static TcpIpSettings recommendedVistaSettings = new TcpIpSettings(-1, -1, -1, -1, -1);
	/// <summary>
	/// Ready-made settings for WinXP, will be set back to original state
	/// </summary>
	public static TcpIpSettings recommendedXpSettings = new TcpIpSettings(-1, -1, -1, -1, -1);
	/// <summary>
	/// Ready-made settings for Win2K, will be set back to original state
	/// </summary>
	public static TcpIpSettings recommended2000Settings = new TcpIpSettings(-1, -1, -1, -1, -1);

	#endregion

	private static ILogger logger = Log.GetLogger("TcpIpOptimise");

	#region Inner class
	/// <summary>
	/// Class representing TCP/IP parameters that can be changed for optimisation
	/// </summary>
	public class TcpIpSettings 
	{
	    /// <summary>
	    /// Give a settings parameters
	    /// </summary>
	    /// <param name="tcpWindowSize">Tells the size of the receive window that TCP/IP should use on outgoing TCP/IP connections.</param>
	    /// <param name="globalMaxTcpWindowSize">Specifies the largest possible size, in bytes, to which Tcp1323Opts can increase the receive window.</param>
	    /// <param name="enablePMTUDiscovery">Indicates whether the stack uses path MTU discovery or uses a default MTU value of 576 bytes.</param>
	    /// <param name="enablePMTUBHDetect">Indicates whether the stack uses black hole detection for path MTU discovery.</param>
	    /// <param name="defaultTTL">Configures the default time-to-live that is used in the header of outgoing Internet Protocol datagrams sent to remote hosts.</param>
	    public TcpIpSettings (int tcpWindowSize, int globalMaxTcpWindowSize, int enablePMTUDiscovery, int        enablePMTUBHDetect, int defaultTTL)
	    {
		this.tcpWindowSize = tcpWindowSize;
		this.globalMaxTcpWindowSize = globalMaxTcpWindowSize;
		this.enablePMTUDiscovery = enablePMTUDiscovery;
		this.enablePMTUBHDetect = enablePMTUBHDetect;
		this.defaultTTL = defaultTTL;
	    }

	    /// <summary>
	    /// Parametless constructor (sets all to -1)
	    /// </summary>
	    public TcpIpSettings()
	    {
		
	    }
	    
	    public int TcpWindowSize{ get { return tcpWindowSize; } set { tcpWindowSize = value; } }

	    public int GlobalMaxTcpWindowSize{ get { return globalMaxTcpWindowSize; } set { globalMaxTcpWindowSize = value; } }

	    public int EnablePMTUDiscovery{ get { return enablePMTUDiscovery; } set { enablePMTUDiscovery = value; } }

	    public int EnablePMTUBHDetect{ get { return enablePMTUBHDetect; } set { enablePMTUBHDetect = value; } }

	    public int DefaultTTL{ get { return defaultTTL; } set { defaultTTL = value; } }
	    
	    /// <summary>
	    /// These -1 initialisers are what make the parameterless constructor produce "all absent".
	    /// </summary>
	    int tcpWindowSize =       -1;
	    int globalMaxTcpWindowSize = -1;
	    int enablePMTUDiscovery =       -1;
	    int enablePMTUBHDetect =       -1;
	    int defaultTTL =         -1;
	}
	#endregion
    }

}
