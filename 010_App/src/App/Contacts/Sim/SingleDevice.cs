/*
 * Describes a device with exactly one mass storage port, created together with the device, and
 * with no minimum-port deadline.
 */
using System;

using App.Contacts;
using SmartConnect;

namespace App.Contacts.Sim
{
	/// <summary>
	/// USB device implementation.
	/// </summary>
	public partial class SingleDevice : DeviceCatalog.Device2
	{
		public SingleDevice(string strVID, string strPID, long imei)
		{
			ImeiValue = imei;
			ManufacturerText = strVID;
			ModelText = strPID;
			SerialNumberText = ImeiValue.ToString("D");
			SimNumberText = "";
			PortCountValue = 1;
			UsedPortCountValue = 0;
			MinPortCountValue = 1;
			MinPortTimeoutValue = DateTime.MaxValue;
			ports = new MassStoragePort[1];
			ports[0] = new MassStoragePort();
		}

		public override DeviceCatalog.Port[] Ports
		{
			get { return ports; }
		}

		/// <summary>
		/// The name is ignored, and the single port is always returned.
		/// </summary>
		public override DeviceCatalog.Port FindPortByName(string iName)
		{
			return ports[0];
		}
	}
}
