/*
 * Builds and refreshes a catalog device from native device info, keeping its ports in an id-keyed
 * map that is rebuilt from a binary port list. FindOrCreate updates a device with a matching Imei
 * from the given array; otherwise the constructor runs. Both paths go through ApplyDeviceInfo,
 * which calls LoadPorts, so ports are loaded before the constructor reads driver-file limits.
 * After construction, every read and write of the port map happens under a lock on the map itself,
 * and readers get copies through Ports.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace App.Contacts
{
	/// <summary>
	/// Base device implementation.
	/// </summary>
	public partial class DeviceCatalog
	{

		/// <summary>
		/// MarshallBy reference for DeviceImpl.
		/// </summary>
		protected partial class DeviceImpl:Device2
		{
			/// <summary>
			/// Ports of the device by id, filled by LoadPorts.
			/// </summary>
			protected Dictionary<int, Port> portsById;

			/// <summary>
			/// Creates a device implementation using or not an existing array of devices.
			/// </summary>
			public static Device2 FindOrCreate(DeviceInfo deviceData, Device2[] devicesList)
			{
				// A null array skips matching. The first device whose Imei equals the info's Imei2
				// is updated in place and returned instead of a new one.
				if (devicesList != null)
				{
					foreach (Device2 device in devicesList)
					{
						if (device.Imei == deviceData.Imei2)
						{
							((DeviceImpl)device).ApplyDeviceInfo(deviceData);
							return device;
						}
					}
				}
				return new DeviceImpl(deviceData);
			}
			/// <summary>
			/// Initializes this instance from received data. 
			/// </summary>
			/// <param name="deviceData">Device data from GPCM.</param>
			protected DeviceImpl(DeviceInfo deviceData)
			{
				// The map must exist before ApplyDeviceInfo, because LoadPorts locks on it and
				// fills it.
				portsById = new Dictionary<int, Port>();
				global::App.Contacts2.Log.LogInfo("DeviceImpl: Imei:{0}.", deviceData.Imei2);
				ImeiValue = deviceData.Imei2;
				SerialNumberText = ImeiValue.ToString();
				// This must run before the driver file lookup, which uses the manufacturer and
				// model it sets, and before the loop over Ports.
				this.ApplyDeviceInfo(deviceData);
				global::App.Configuration.IniFile sectionDescriptor = global::SmartConnect.PhoneDriver.FindDriverFile(ManufacturerText, ModelText, SerialNumberText);
				if (sectionDescriptor != null)
				{
					MinPortCountValue = sectionDescriptor.MainSection.ReadInt("MIN_PORTS", 1);

					global::App.Contacts2.Log.LogInfo("DeviceImpl: MinPortCount:{0}.", MinPortCountValue);
					// The minimum ends as the largest of MIN_PORTS and each loaded port's
					// per-transport key, each defaulting to 1. For example, MIN_PORTS 2 and a
					// transport key of 4 give 4.
					foreach (Port port in Ports)
					{
						int minPortCount = sectionDescriptor.MainSection.ReadInt(
							"MIN_PORTS_FOR_TRANSPORT_" + ((int) port.Transport).ToString("d"), 1);
						if (minPortCount > MinPortCountValue)
						{
							MinPortCountValue = minPortCount;
						}
					}
					int iDelay = sectionDescriptor.MainSection.ReadInt("MIN_PORTS_TO", 10000);
					// Zero or less means no deadline; otherwise the deadline is now plus that many
					// milliseconds. Without a driver file, neither minimum is set.
					if (iDelay <= 0)
						MinPortTimeoutValue = DateTime.MaxValue;
					else
						MinPortTimeoutValue = DateTime.Now.AddMilliseconds(iDelay);
				}
			}

			/// <summary>
			/// Initializes this device implementation.
			/// </summary>
			protected void ApplyDeviceInfo(DeviceInfo deviceData)
			{
				SimNumberText = deviceData.DeviceId.ToString();
				ManufacturerText = deviceData.DevicePath;
				ModelText = deviceData.DeviceDescription;
				// LoadPorts replaces this count with the number of loaded ports, unless the native
				// listing returns 0.
				PortCountValue = (int) deviceData.PortMask;
				UsedPortCountValue = 0;
				this.LoadPorts();
			}

			/// <summary>
			/// Gets a list of ports.
			/// </summary>
			public override Port[] Ports
			{
				get
				{
					Port[] list;
					lock (portsById)
					{
						// The values are copied under the lock, so callers can iterate while
						// LoadPorts changes the map.
						list = new Port[portsById.Count];
						portsById.Values.CopyTo(list, 0);
					}
					return list;
				}
			}

			/// <summary>
			/// Fill a new data stream with current ports.
			/// </summary>
			public void LoadPorts()
			{
				byte[] iBuffer = new byte[8096];
				// A return of 0 empties the map. Otherwise the buffer holds a one-byte count
				// followed by the port records.
				if (DeviceCatalog.DiscoveryListDevicePorts2w(ImeiValue, iBuffer, iBuffer.Length) == 0)
				{
					lock (portsById)
					{
						portsById.Clear();
					}
				}
				else
				{
					MemoryStream ms = new MemoryStream(iBuffer);
					BinaryReader input = new BinaryReader(ms);
					byte iCount = (byte) input.ReadByte();
					Port[] lst = new Port[iCount];
					lock (portsById)
					{
						for (int i = 0; i < iCount; i++)
						{
							// Each id is four bytes, most significant first: 00 00 01 02 gives
							// 258.
							int iId = (input.ReadByte() & 0xff);
							iId = (iId << 8) + (input.ReadByte() & 0xff);
							iId = (iId << 8) + (input.ReadByte() & 0xff);
							iId = (iId << 8) + (input.ReadByte() & 0xff);
							Port port;
							// A known id keeps its port object and rereads it from the stream; a
							// new id builds a port that reads its own record. Each port must
							// consume exactly its record for the next id to line up.
							if (portsById.TryGetValue(iId, out port))
							{
								SerializedPort handler = port as SerializedPort;
								if (handler != null)
								{
									handler.Deserialize(input);
								}
							}
							else
							{
								port = new SerializedPort(iId, input);
								portsById.Add(iId, port);
							}
							lst[i] = port;
						}
						// When the map still holds ids missing from this listing, it is rebuilt
						// from the listing alone.
						if (portsById.Count > lst.Length)
						{
							portsById.Clear();
							foreach (SerializedPort port in lst)
								portsById.Add(port.Id, port);
						}
						PortCountValue = portsById.Count;
					}
				}
			}

			public override Port FindPortByName(string iName)
			{
				foreach (Port port in Ports)
				{
					if (port.Name == iName)
						return port;
				}
				return null;
			}
			public override string ToString()
			{
				StringBuilder sb = new StringBuilder(128);
				foreach (Port local in Ports)
				{
					sb.AppendFormat("{0}{1}", Environment.NewLine, local.ToString());
				}
				return string.Format("{0}, {1}, {2}, {3}, {4}, {5}, [{6}]", PortCountValue, UsedPortCountValue, ManufacturerText, ModelText, SerialNumberText, SimNumberText,
				                     sb.ToString());
			}
		}
	}
}
