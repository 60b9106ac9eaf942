using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using App.Contacts;
using App.Contacts.Simulator;
using App.Core;
using App.Modem;
using App.Storage;
using SmartConnect;
using Xunit;

namespace App.ModuleCore.Tests
{
	/// <summary>
	/// The device jobs of 010 on the stand-in phones of stubs/serialportLib (standin-phone.txt):
	/// discovery and port locking, an AT exchange and an OBEX exchange. The tests of the
	/// StandinPhone collection share the discovery thread and the phones, so they run one after
	/// the other.
	/// </summary>
	[Collection("StandinPhone")]
	public class DeviceTests : IDisposable
	{
		private const string UnlockedPhone = "356938035643809";
		private const string LockedPhone = "356938035643817";
		private const string FolderBrowsing = "F9EC7BC4953C11D2984E525400DC9E09";

		public DeviceTests()
		{
			App010Drivers.Register();
			DeviceCatalog.Start(50, false, DeviceCatalog.DiscoveryConfiguration.DiscoveryConfiguration_All);
		}

		public void Dispose()
		{
			DeviceCatalog.Stop();
		}

		private static DeviceCatalog.Device2 WaitForDevice(string iImei)
		{
			for (int i = 0; i < 100; i++)
			{
				DeviceCatalog.Device2 device = DeviceCatalog.FindDevice(iImei);
				// The list keeps the last test's phones until the new discovery thread runs.
				if (DeviceCatalog.IsStarted && device != null && device.Ports.Length > 0)
				{
					return device;
				}
				Thread.Sleep(50);
			}
			throw new TimeoutException("The stand-in phone " + iImei + " was not discovered.");
		}

		private static DeviceCatalog.Port FindPort(DeviceCatalog.Device2 iDevice, DeviceCatalog.ProtocolKind iProtocol)
		{
			foreach (DeviceCatalog.Port port in iDevice.Ports)
			{
				if (port.Protocol == iProtocol)
				{
					return port;
				}
			}
			throw new InvalidOperationException("No port for " + iProtocol);
		}

		private static AtDriver CreateDriver(string iImei)
		{
			DeviceCatalog.Device2 device = WaitForDevice(iImei);
			return (AtDriver)PhoneDriver.CreateDriver(device.Manufacturer, device.Model, device.SerialNumber);
		}

		[Fact]
		public void DiscoveryListsThePhoneAndLocksEachPortOnce()
		{
			DeviceCatalog.Device2 phone = WaitForDevice(UnlockedPhone);
			Assert.Equal("Standin", phone.Manufacturer);
			Assert.Equal("GSM100", phone.Model);
			Assert.Equal(2, phone.PortCount);

			string first = DeviceCatalog.LockDevice(UnlockedPhone, DeviceCatalog.PortFeatures.None, false, "DeviceTests");
			string second = DeviceCatalog.LockDevice(UnlockedPhone, DeviceCatalog.PortFeatures.None, false, "DeviceTests");
			try
			{
				Assert.NotNull(first);
				Assert.NotNull(second);
				Assert.NotEqual(first, second);
				// Both ports are held: a third exclusive lock gets none.
				Assert.Null(DeviceCatalog.LockDevice(UnlockedPhone, DeviceCatalog.PortFeatures.None, false, "DeviceTests"));

				// The owner shows on the port once the discovery thread has reloaded the ports.
				DeviceCatalog.Port locked = null;
				for (int i = 0; i < 100 && (locked == null || locked.OwnerProcessId == 0); i++)
				{
					Thread.Sleep(50);
					locked = DeviceCatalog.FindPort(first);
				}
				Assert.Equal(System.Diagnostics.Process.GetCurrentProcess().Id, locked.OwnerProcessId);
				Assert.Equal("DeviceTests", locked.OwnerName);
			}
			finally
			{
				DeviceCatalog.ReleasePort(first);
				DeviceCatalog.ReleasePort(second);
			}
			// A released port can be locked again.
			string again = DeviceCatalog.LockDevice(UnlockedPhone, DeviceCatalog.PortFeatures.None, false, "DeviceTests");
			Assert.NotNull(again);
			DeviceCatalog.ReleasePort(again);
		}

		[Fact]
		public void AtChannelQueriesThePhoneAndWritesItsPhonebook()
		{
			AtDriver driver = CreateDriver(UnlockedPhone);
			AtChannel channel = new AtChannel(driver, FindPort(WaitForDevice(UnlockedPhone), DeviceCatalog.ProtocolKind.AT));
			channel.OpenWithUsage(DeviceCatalog.PortFeatures.ATCmds, "DeviceTests");
			try
			{
				Assert.Equal(UnlockedPhone, channel.GetSerialNumber());
				Assert.Equal("GSM100", channel.QueryProperty("CGMM"));

				Assert.Equal("OK", channel.Query("AT+CPBS=\"ME\""));
				string written = channel.Query("AT+CPBW=,\"+33123456789\",145,\"Test Entry\"");
				Assert.StartsWith("+CPBW: ", written);
				channel.CheckOk();
				string index = written.Substring("+CPBW: ".Length);
				Assert.Equal("+CPBR: " + index + ",\"+33123456789\",145,\"Test Entry\"", channel.Query("AT+CPBR=" + index));
				channel.CheckOk();

				Assert.Equal("OK", channel.Query("AT+CPBW=" + index));

				// An index beyond the phone book ends in the error code the driver reads.
				int error;
				Assert.True(channel.TryParseError(channel.Query("AT+CPBR=9999"), out error));
				Assert.Equal(21, error);
			}
			finally
			{
				channel.Close();
			}
		}

		[Fact]
		public void NonMultiplexAtPortKeepsAtWhenNoOtherPortHasIt()
		{
			AtDriver driver = CreateDriver(UnlockedPhone);
			// The phone's second port speaks OBEX only, so its one AT port keeps the AT commands.
			driver.IniFile.MainSection.SetStringValue("", ((int)DeviceCatalog.PortFeatures.ATCmds).ToString());
			try
			{
				driver.OpenChannelForOwner(DeviceCatalog.PortFeatures.ATCmds, "DeviceTests").Close();
			}
			finally
			{
				driver.IniFile.MainSection.SetStringValue("", "0");
			}
		}

		[Fact]
		public void LockedSimRefusesAWrongPinAndOpensWithTheRightOne()
		{
			AtDriver driver = CreateDriver(LockedPhone);
			DeviceCatalog.Port port = FindPort(WaitForDevice(LockedPhone), DeviceCatalog.ProtocolKind.AT);

			driver.SecurityCode = "0000";
			AtChannel channel = new AtChannel(driver, port);
			Assert.Throws<App.Connectivity.SimPinException>(() => channel.OpenWithUsage(DeviceCatalog.PortFeatures.ATCmds, "DeviceTests"));
			Assert.True(driver.SecurityCodeFailed);

			driver.SecurityCode = "1234";
			channel = new AtChannel(driver, port);
			channel.OpenWithUsage(DeviceCatalog.PortFeatures.ATCmds, "DeviceTests");
			try
			{
				Assert.Equal("208150987654321", channel.QueryProperty("CIMI"));
			}
			finally
			{
				channel.Close();
			}
		}

		[Fact]
		public void SyncObexPutsListsReadsAndDeletesAFile()
		{
			AtDriver driver = CreateDriver(UnlockedPhone);
			ModemPort channel = new ModemPort(driver, FindPort(WaitForDevice(UnlockedPhone), DeviceCatalog.ProtocolKind.Obex));
			channel.OpenWithUsage(DeviceCatalog.PortFeatures.Files, "DeviceTests");
			SyncObex obex = new SyncObex(driver);
			try
			{
				obex.Connect(channel, FolderBrowsing);
				try
				{
					byte[] content = Encoding.ASCII.GetBytes("kept by the phone");
					Assert.True(obex.ChangeDirectory("Documents"));
					obex.PutFile("note.txt", new MemoryStream(content), null);
					Assert.Contains("<file name=\"note.txt\" size=\"17\"", Encoding.UTF8.GetString(obex.ListDirectory("/Documents")));
					Assert.Equal(content, obex.DownloadFile("note.txt"));
					Assert.True(obex.Obex.Delete("note.txt"));
					Assert.False(obex.Obex.Delete("note.txt"));
					Assert.Equal((int)ObexClient.ResponseCode.NotFound, obex.Obex.LastError);
				}
				finally
				{
					obex.Disconnect();
				}
			}
			finally
			{
				channel.Close();
			}
		}

		[Fact]
		public void ObexFileSystemAddsAndDeletesAFileWithoutExtension()
		{
			AtDriver driver = CreateDriver(UnlockedPhone);
			ModemPort channel = new ModemPort(driver, FindPort(WaitForDevice(UnlockedPhone), DeviceCatalog.ProtocolKind.Obex));
			channel.OpenWithUsage(DeviceCatalog.PortFeatures.Files, "DeviceTests");
			try
			{
				Devices.ObexFileSystem files = new Devices.ObexFileSystem(driver, new SyncObex(driver), driver.IniFile.MainSection);
				Assert.True(files.Mount(channel));
				CountedFields.IFileSystemItem documents = Array.Find(files.Root.Folders, f => f.Name == "Documents");
				documents.AddFile(channel, "notes", "", new MemoryStream(Encoding.ASCII.GetBytes("no extension")));
				documents.Reload(channel);
				// The phone keeps the name as given, with no trailing dot.
				CellBroadcast.IFileItem added = Array.Find(documents.Files, f => f.Id == "/Documents/notes");
				Assert.NotNull(added);
				added.Delete(channel);
				documents.Reload(channel);
				Assert.Null(Array.Find(documents.Files, f => f.Name == "notes"));
			}
			finally
			{
				channel.Close();
			}
		}

		[Fact]
		public void ObexFileSystemDeleteFailsWhenTheFolderCannotBeEntered()
		{
			AtDriver driver = CreateDriver(UnlockedPhone);
			ModemPort channel = new ModemPort(driver, FindPort(WaitForDevice(UnlockedPhone), DeviceCatalog.ProtocolKind.Obex));
			channel.OpenWithUsage(DeviceCatalog.PortFeatures.Files, "DeviceTests");
			try
			{
				Devices.ObexFileSystem files = new Devices.ObexFileSystem(driver, new SyncObex(driver), driver.IniFile.MainSection);
				Assert.True(files.Mount(channel));
				CountedFields.IFileSystemItem documents = Array.Find(files.Root.Folders, f => f.Name == "Documents");
				documents.Reload(channel);
				CellBroadcast.IFileItem readme = Array.Find(documents.Files, f => f.Name == "readme");
				files.Unmount(channel);
				Assert.True(files.SyncObex.ChangeDirectory("Pictures"));
				// The phone goes back to its root, so it refuses the move to the parent on the way to Documents.
				Assert.True(files.SyncObex.Obex.SetPath(""));
				Assert.Throws<GsmErrorException>(() => readme.Delete(channel));
				files.Synchronize(channel);
			}
			finally
			{
				channel.Close();
			}
		}

		[Fact]
		public void SyncObexStopsWhenThePhoneRefusesTheParentFolder()
		{
			AtDriver driver = CreateDriver(UnlockedPhone);
			ModemPort channel = new ModemPort(driver, FindPort(WaitForDevice(UnlockedPhone), DeviceCatalog.ProtocolKind.Obex));
			channel.OpenWithUsage(DeviceCatalog.PortFeatures.Files, "DeviceTests");
			SyncObex obex = new SyncObex(driver);
			try
			{
				obex.Connect(channel, FolderBrowsing);
				Assert.True(obex.ChangeDirectory("Documents"));
				// The phone goes back to its root, so it refuses the next move to the parent.
				Assert.True(obex.Obex.SetPath(""));
				Task<bool> change = Task.Run(() => obex.ChangeDirectory("/Pictures"));
				Assert.True(change.Wait(10000), "ChangeDirectory did not return");
				Assert.False(change.Result);
				obex.Disconnect();
			}
			finally
			{
				channel.Close();
			}
		}

		[Fact]
		public void SyncObexWithAbsolutePathsGoesUpFromATopFolderToTheRoot()
		{
			AtDriver driver = CreateDriver(UnlockedPhone);
			ModemPort channel = new ModemPort(driver, FindPort(WaitForDevice(UnlockedPhone), DeviceCatalog.ProtocolKind.Obex));
			channel.OpenWithUsage(DeviceCatalog.PortFeatures.Files, "DeviceTests");
			SyncObex obex = new SyncObex(driver);
			obex.AbsPathSupport = true;
			try
			{
				obex.Connect(channel, FolderBrowsing);
				Assert.True(obex.ChangeDirectory("/Documents"));
				Assert.True(obex.ChangeDirectory(".."));
				Assert.Equal("/", obex.CurPath);
				obex.Disconnect();
			}
			finally
			{
				channel.Close();
			}
		}

		[Fact]
		public void SyncMlPhonebookInitializeReportsSuccess()
		{
			AtDriver driver = CreateDriver(UnlockedPhone);
			ModemPort channel = new ModemPort(driver, FindPort(WaitForDevice(UnlockedPhone), DeviceCatalog.ProtocolKind.Obex));
			channel.OpenWithUsage(DeviceCatalog.PortFeatures.Files, "DeviceTests");
			SyncObex obex = new SyncObex(driver);
			try
			{
				Assert.True(new App.Obex.SyncMlPhonebook(obex, driver.IniFile.MainSection).Initialize(channel));
				obex.Disconnect();
			}
			finally
			{
				channel.Close();
			}
		}
	}
}
