/*
 * Drives phones reached over USB mass storage: ports of that transport get a PortChannel, and
 * initializing such a channel mounts a MassStorageDevice file system configured from the driver
 * file's main section, exposed through FileSystemApi. When a PortChannel opens the file system is
 * unmounted, and when it closes it is synchronized; other channels fall through to PhoneDriver.
 */
namespace App.SyncAt
{
	using App.Configuration;
	using App.Contacts;
	using App.Contacts2;
	using App.Core;
	using App.Obex2;
	using SmartConnect;
	using System.Reflection;
	using System.Management;

	/// <summary> 
	/// A base class for drivers of UsbMassStorage transported modems.
	/// </summary> 
	public class MassStorageDriver : PhoneDriver
	{
		/// <summary> 
		/// Creates driver instance. 
		/// </summary> 
		public static PhoneDriver CreateDefault()
		{
			return new MassStorageDriver (null);
		}

		protected IFileSystem fileSystem;

		/// <summary> 
		/// Constructor. 
		/// </summary> 
		/// <param name="iDrvFile">The driver ini file.</param> 
		public MassStorageDriver (IniFile iDrvFile) : base (iDrvFile) { }

		protected override Channel CreateChannel (DeviceCatalog.Port iPortInfo)
		{
			if (iPortInfo.Transport == DeviceCatalog.TransportKind.UsbMassStorage)
				return new PortChannel (this, iPortInfo);
			return base.CreateChannel (iPortInfo);
		}

		protected override void InitChannel (Channel iChannel)
		{
			// PortChannel and its subclasses pass this test, while OnChannelOpened and
			// OnChannelClosed act only on the exact PortChannel type.
			if (!typeof (PortChannel).IsAssignableFrom (iChannel.GetType ()))
				return;

			// The model and manufacturer known so far are kept in deviceModel and
			// deviceManufacturer before being replaced with the driver file's OVERRIDE_ values.
			deviceModel = model;
			deviceManufacturer = manufacturer;

			model = iniFile.MainSection.GetRawString ("OVERRIDE_MODEL");
			manufacturer = iniFile.MainSection.GetRawString ("OVERRIDE_MANUFACTURER");

			// A failed mount or any exception leaves fileSystem null, so FileSystemApi then
			// returns null.
			try
			{
				fileSystem = new MassStorageDevice (this, iniFile.MainSection);
				if (!fileSystem.Mount (iChannel))
					fileSystem = null;
			}
			catch
			{ fileSystem = null; }
		}

		public override bool HasGsmSupport
		{ get { return false; } }

		public override bool IsMassStorageDevice
		{ get { return true; } }

		public override bool HasAutomaticSwitch
		{
			get
			{
				// With no MODE_SWITCHING section the driver reports no automatic switch.
				IConfigStore sect = IniFile.GetSection ("MODE_SWITCHING");
				if (sect == null)
					return false;
				return sect.GetBoolOrDefault ("AUTOMATIC", false);
			}
		}

		public override bool SupportWindowsFileExplorer
		{ get { return IniFile.MainSection.GetBoolOrDefault ("SUPPORT_WINDOWS_FILE_EXPLORER", false); } }

		public override IFileSystem FileSystemApi
		{ get { return fileSystem; } }

		public override void OnChannelOpened (Channel iChannel)
		{
			if (iChannel.GetType () == typeof (PortChannel))
			{
				if (fileSystem != null)
					fileSystem.Unmount (iChannel);
				return;
			}
			base.OnChannelOpened (iChannel);
		}


		public override void OnChannelClosed (Channel iChannel)
		{
			if (iChannel.GetType () == typeof (PortChannel))
			{
				if (fileSystem != null)
					fileSystem.Synchronize (iChannel);
				return;
			}
			base.OnChannelClosed (iChannel);
		}
	}

}
