using System;
using System.IO;

using SmartConnect;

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
				foreach (Type type in new Type[] { typeof(App.Modem.AtDriver), typeof(App.Modem.ModemDriver), typeof(App.Obex2.ObexDriver), typeof(Devices.PhoneFileDriver) })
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
	}
}
