using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Linq;
using System.Threading;

using App.Configuration;
using App.Contacts;
using App.Contacts.Phone;
using App.Contacts2;
using App.Device;
using App.Modem;
using ConnectionModel;
using CountedFields;
using Quasato.Connection;
using SmartConnect;
using Xunit;

namespace App.ModuleCore.Tests
{
	/// <summary>
	/// The core's jobs on the stand-in phone GSM100 of stubs/serialportLib: its modem attached to
	/// its TAPI line ("WPII-TAPI-Component") and a profile dialled through RAS
	/// ("WPII-RAS-Component"), and SyncML contact sync through the engine loaded as
	/// "WPII-smlM-Component". They share the phones with the other
	/// stand-in phone tests, so they run in the same collection.
	/// </summary>
	[Collection("StandinPhone")]
	public class Core010PhoneTests : IDisposable
	{
		private const string Imei = "356938035643809";

		/// <summary>
		/// A contact operation as the engine's sync hands it in: an id (none for a new contact)
		/// and the card to write (none for a removal).
		/// </summary>
		private class ContactOperation : Devices.IContact
		{
			public string Id { get; set; }

			public VCard VCard { get; set; }

			public Exception Error { get; set; }
		}

		private readonly AtDriver driver;
		private Channel channel;

		static Core010PhoneTests()
		{
			App010Drivers.Register();
		}

		public Core010PhoneTests()
		{
			driver = (AtDriver)App010Drivers.CreateDriver(Imei);
			driver.OutphoneSupported = true;
			driver.ATCommandsCache = new AtCommandCache();
			driver.InitializeChannels();
			channel = driver.OpenChannelForOwner(DeviceCatalog.PortFeatures.ATCmds, "Core010PhoneTests");
		}

		public void Dispose()
		{
			if (channel != null)
			{
				channel.Close();
			}
			DeviceCatalog.Stop();
		}

		[Fact]
		public void SyncMlContactsAreWrittenAndListedThroughTheEngine()
		{
			// The SyncML section of a SyncML phone's driver file, and the engine switched on as the
			// program does when its class-factory table names one.
			driver.IniFile.Read(new StringReader(
				"[SYNCML]\nSUPPORTED=1\nMODEL=Standin GSM100\nTRANSPORT_Type=2\n" +
				"DATASTORES=VCARD:./contacts:contacts:text/x-vcard,VEVENT:./calendar:calendar:text/x-vcalendar\n"));
			SyncMlDriver.Supported = true;
			SyncMlDriver syncMl = new SyncMlDriver();
			Assert.True(syncMl.StartSession(driver, channel));
			Assert.IsType<VCardSyncSource>(syncMl.VCardApi);
			VCardSyncSource contacts = (VCardSyncSource)syncMl.VCardApi;

			VCard card = new VCard();
			card.Read(new MemoryStream(Encoding.ASCII.GetBytes("BEGIN:VCARD\r\nVERSION:2.1\r\nN:Sync;Sam\r\nTEL;CELL:+33611112222\r\nEND:VCARD\r\n")));
			ContactOperation add = new ContactOperation();
			add.VCard = card;
			contacts.ApplyOperations(channel, new Devices.IContact[] { add }, null);
			Assert.Null(add.Error);
			Assert.False(string.IsNullOrEmpty(add.Id));

			// The full list holds the new contact, read back from the sync's cache.
			ArrayList ids = new ArrayList();
			contacts.ListCardIds(channel, ids);
			Assert.Contains(add.Id, ids.Cast<object>().Select(o => o.ToString()));
			Assert.Contains("+33611112222", contacts.ReadCardCore(channel, add.Id).ToString());

			// A removal shows in the changes since the last anchor.
			string anchor = contacts.GetFingerprint(channel);
			contacts.DeleteCard(channel, add.Id);
			ArrayList updated = new ArrayList();
			ArrayList removed = new ArrayList();
			int total;
			Assert.True(contacts.SyncCards(channel, anchor, updated, removed, out total));
			Assert.Equal(new object[] { add.Id }, removed.ToArray());
		}

		[Fact]
		public void TapiManagerInitializeStartsTheLineDetection()
		{
			using (TapiManager2 tapi = new TapiManager2())
			{
				tapi.Initialize();
				Core010JobsTests.WaitFor(() => tapi.GetPort(5, ServiceType.DataModem) != null, "Initialize found no TAPI line for the modem on COM5");
			}
		}

			[Fact]
		public void ModemAttachesToItsTapiLineAndAProfileDialsAndHangsUp()
		{
			string folder = Path.Combine(Path.GetTempPath(), "core010-modem-" + Guid.NewGuid().ToString("N"));
			using (TapiManager2 tapi = new TapiManager2())
			{
				// The TAPI lines of the modems, watched as the program's start does.
				ModemDevice.TapiManager = tapi;
				tapi.Initialize();
				tapi.Refresh();
				Core010JobsTests.WaitFor(() =>
				{
					ActiveSync.LineCollection lines = tapi.GetDeviceLines(ServiceType.DataModem);
					return lines != null && lines.Cast<CellBroadcast.LineDevice>().Any(l => l.PortNumber == 5);
				}, "no TAPI line for the modem on COM5");

				// The phone's modem finds its line on the phone's RAS port, which the phone's own
				// channel leaves free for the dial.
				channel.Close();
				channel = null;
				ModemDevice modem = ModemDevice.ForDriver(driver);
				ModemDevice.AttachDevices();
				Assert.Equal("Standin GSM100 Modem", modem.TapiLine.Name);
				Assert.Same(modem, ModemDevice.ConnectedDevices[0]);

				try
				{
					using (ConnectionManager manager = new ConnectionManager(folder + Path.DirectorySeparatorChar, "Data", false))
					{
						ConnectionProfileUmtsEdgeGprs profile = new ConnectionProfileUmtsEdgeGprs();
						profile.Name = "Standin Web";
						profile.LocalPhoneNumber = "*99#";
						profile.AccessPointName = "internet.test";
						Assert.True(manager.AddProfile(profile, modem));

						// Connect dials, Disconnect hangs up; the monitor keeps the statistics.
						Assert.True(manager.ConnectAndWait(profile, modem));
						Core010JobsTests.WaitFor(() => manager.GetStatistics(profile) != null, "no statistics while connected");
						Assert.True(manager.DisconnectAndWait(profile));
						Core010JobsTests.WaitFor(() => manager.StatisticsManager.GetStatistics().Length > 0, "no statistics were closed");
						ConnectionStatistics closed = manager.StatisticsManager.GetStatistics()[0];
						Assert.Equal("Standin Web", closed.Name);
						Assert.True(closed.Duration > 0);
					}
				}
				finally
				{
					ModemDevice.RemoveDevice(driver.SerialNumber);
					ModemDevice.TapiManager = null;
					Directory.Delete(folder, true);
				}
			}
		}
	}
}
