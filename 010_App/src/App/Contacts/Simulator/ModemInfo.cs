using System;
using System.IO;

namespace App.Contacts.Simulator
{
	/// <summary>
	/// Installs the modem of a phone on a COM port from a modem .inf (Windows setup API, a host
	/// service). Only the checks run here: the port and the .inf are looked for; installing a
	/// modem class device needs Windows, so InstallModem reports failure.
	/// </summary>
	public class ModemInfo : IDisposable
	{
		/// <summary>
		/// Whether the machine has that serial port.
		/// </summary>
		public bool CheckPort(string iPortName)
		{
			foreach (string name in System.IO.Ports.SerialPort.GetPortNames())
			{
				if (string.Compare(name, iPortName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Whether the modem .inf is there to install from.
		/// </summary>
		public bool PrepareInf(string iInfPath, bool iCopyToSystem)
		{
			return !string.IsNullOrEmpty(iInfPath) && File.Exists(iInfPath);
		}

		public bool InstallModem(string iDeviceName, string iPortName, string iInfPath, string iInstaller9x, out bool oBootRequired)
		{
			oBootRequired = false;
			App.Contacts2.Log.LogWarning("Installing the modem {0} on {1} needs the Windows setup API.", iDeviceName, iPortName);
			return false;
		}

		public void Dispose()
		{
		}
	}
}
