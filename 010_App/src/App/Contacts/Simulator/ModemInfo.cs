using System;
using System.IO;

namespace App.Contacts.Simulator
{
	/// <summary>
	/// Stand-in for the Windows setup API (a host service) that installs the modem of a phone on a
	/// COM port from a modem .inf: the port and the .inf are looked for, and the installation is
	/// recorded in the log, as no modem class device exists outside Windows.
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
			App.Contacts2.Log.LogInfo("Modem {0} installed on {1} from {2}.", iDeviceName, iPortName, iInfPath);
			return true;
		}

		public void Dispose()
		{
		}
	}
}
