/*
 * Represents a Windows Mobile device with a single port object, created in the constructor and
 * identified by the given manufacturer, model, serial and SIM numbers.
 */
using System;
using System.Windows.Forms;

using App.Contacts;

namespace App.VCardMessaging
{
	internal partial class WindowsMobileDevice: DeviceCatalog.Device2
	{
		public WindowsMobileDevice(string iManufacturer, string iModel, string iSerialNumber, string iSimNumber)
		{
			PortCountValue = 1;
			UsedPortCountValue = 0;
			SerialNumberText = iSerialNumber;
			// A null or empty serial gives an Imei of 0. Any other serial must parse as a long, or
			// the constructor throws.
			ImeiValue = string.IsNullOrEmpty(iSerialNumber) ? 0 : long.Parse(iSerialNumber);
			SimNumberText = iSimNumber;
			ManufacturerText = iManufacturer;
			ModelText = iModel;
			rapiPort = new RapiPortInfo();
		}

		public override DeviceCatalog.Port[] Ports
		{
			get
			{
				// A new one-element array is built on each call, so callers cannot replace the
				// stored port.
				var portList = new DeviceCatalog.Port[1];
				portList[0] = rapiPort;
				return portList;
			}
		}

		/// <summary>
		/// Get port with specfied name.
		/// </summary>
		/// <param name="iName">Port name</param>
		/// <returns>Port interface.</returns>
		public override DeviceCatalog.Port FindPortByName(string iName)
		{
			if (rapiPort.Name == iName)
				return rapiPort;
			return null;
		}

		public override string ToString()
		{
			var res = PortCountValue + "," + UsedPortCountValue + "," + ManufacturerText + "," + ModelText + "," + SerialNumberText + "," + SimNumberText;
			foreach (var port in Ports)
			{
				res += Environment.NewLine + port;
			}
			return res;
		}

		/// <summary>
		/// Keyword used to differentiate MTP ImeiParser for GPCM driver matching.
		/// </summary>
		public override string ManufacturerExtensionForDriverSearch
		{
			// Always returns this fixed marker string.
			get { return "<WINDOWS-MOBILE>"; }
		}
	}
}
