using System;
using Microsoft.Win32;

namespace Channels
{
	/// <summary>
	/// <c>VpnManagerFactory</c> builds instances of the interface <see cref="App.Phonebook.IVpnManager"/>.
	/// </summary>
	/// <seealso cref="App.Phonebook.IVpnManager"/>
    internal sealed class VpnManagerFactory
	{
		/// <summary>
		/// <c>CreateManager</c> method allows the creation of a <see cref="App.Phonebook.IVpnManager"/>.
		/// </summary>
		/// <returns>An initialised <see cref="App.Phonebook.IVpnManager"/> instance or <b>**Null**</b> if failed.</returns>
		/// <seealso cref="App.Phonebook.IVpnManager"/>
        public App.Phonebook.IVpnManager CreateManager()
		{
			// The Cisco client is preferred, and it counts as installed only if its registry key
			// has at least one subkey.
			if (IsCiscoClientInstalled())
			{		
				return new CiscoVpn.CiscoVpnManager();
			}
			else if (CanUseRasVpn())
			{
				return new App.Obex.RasVpnModule();
			}
			// Null means no VPN backend is usable, so callers must check the result.
			return null;
		}

		/// <summary>
		/// Checks for a client installation.
		/// </summary>
		/// <returns>The result.</returns>
		private bool IsCiscoClientInstalled()
		{
			// Check if VPN client is installed
			string registryPath = @"SOFTWARE\Cisco Systems\VPN Client";
			RegistryKey registryKeyLm = Registry.LocalMachine;
			RegistryKey registryKey = registryKeyLm.OpenSubKey(registryPath);
			// The key handle is closed on every path where it was opened.
			if (registryKey == null)
			{
				return false;
			}
			string[] profiles = registryKey.GetSubKeyNames();
			if (profiles.Length == 0)
			{
				registryKey.Close();
				return false;
			}
			registryKey.Close();
			return true;
		}

		/// <summary>
		/// Checks conditions to use RAS VPN.
		/// </summary>
		/// <returns>The result.</returns>
		private bool CanUseRasVpn()
		{
			// RAS VPN requires at least Windows 2000
            if ((Environment.OSVersion.Platform == PlatformID.Win32NT) && (Environment.OSVersion.Version.Major >= 5))
            {
				return true;
			}
			return false;
		}
	}
}
