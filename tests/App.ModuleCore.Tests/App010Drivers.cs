using System;
using System.IO;
using System.Threading;

using App.Contacts;

using SmartConnect;
using Xunit;

namespace App.ModuleCore.Tests
{
	/// <summary>
	/// The phone driver classes and the driver files beside the assembly, registered as the phone
	/// engine's start (WirelessManager.LoadDrivers) registers them.
	/// </summary>
	internal static class App010Drivers
	{
		private static bool registered;

		public static void Register()
		{
			lock (typeof(App010Drivers))
			{
				if (registered)
				{
					return;
				}
				foreach (Type type in new Type[] { typeof(App.Modem.AtDriver), typeof(App.Modem.ModemDriver), typeof(App.Obex2.ObexDriver), typeof(Devices.PhoneFileDriver), typeof(App.Core.SyncClientDriver) })
				{
					try
					{
						PhoneDriver.RegisterClass(type.Name, type);
					}
					catch (ArgumentException)
					{
					}
				}
				try
				{
					PhoneDriver.RegisterClass("Driver", typeof(App.Modem.AtDriver));
				}
				catch (ArgumentException)
				{
				}
				PhoneDriver.SetDriversFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Drivers"));
				registered = true;
			}
		}
		/// <summary>
		/// The driver of the stand-in phone iImei, created from its driver file once the device
		/// catalog has found the phone and its ports.
		/// </summary>
		public static PhoneDriver CreateDriver(string iImei)
		{
			Register();
			DeviceCatalog.Start(50, false, DeviceCatalog.DiscoveryConfiguration.DiscoveryConfiguration_All);
			DeviceCatalog.Device2 device = null;
			for (int i = 0; i < 100 && (device == null || device.Ports.Length == 0); i++)
			{
				Thread.Sleep(50);
				device = DeviceCatalog.FindDevice(iImei);
			}
			Assert.NotNull(device);
			return PhoneDriver.CreateDriver(device.Manufacturer, device.Model, device.SerialNumber);
		}
	}
}
