using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

using App.Configuration;
using App.Contacts;
using App.Contacts2;
using App.Modem;
using CellBroadcast;
using CountedFields;
using Devices;
using SmartConnect;
using Xunit;

namespace App.ModuleCore.Tests
{
	/// <summary>
	/// The jobs of the file-capable phone class (Devices.PhoneFileDriver) on the stand-in phone
	/// GSM300 of stubs/serialportLib, whose driver file names that class: its phonebooks and its
	/// file store over the phone's application mode (SmartConnect.DeviceSession), and the USB mode
	/// switch its driver file's [MODE_SWITCHING] section sets up.
	/// </summary>
	[Collection("StandinPhone")]
	public class Records010Tests : IDisposable
	{
		private const string Imei = "356938035643825";

		private readonly PhoneDriver driver;
		private Channel channel;

		static Records010Tests()
		{
			App010Drivers.Register();
		}

		public Records010Tests()
		{
			driver = App010Drivers.CreateDriver(Imei);
			Assert.IsType<PhoneFileDriver>(driver);
			((AtDriver)driver).ATCommandsCache = new AtCommandCache();
			driver.InitializeChannels();
			channel = driver.OpenChannelForOwner(DeviceCatalog.PortFeatures.VCards, "Records010Tests");
		}

		public void Dispose()
		{
			if (channel != null)
			{
				channel.Close();
			}
			DeviceCatalog.Stop();
		}

		private static VCard Card(string iName, string iNumber)
		{
			VCard card = new VCard();
			card.Read(new MemoryStream(Encoding.ASCII.GetBytes(
				"BEGIN:VCARD\r\nVERSION:2.1\r\nFN:" + iName + "\r\nTEL;CELL:" + iNumber + "\r\nEND:VCARD\r\n")));
			return card;
		}

		private static List<string> Ids(IPhonebookStore iStore, Channel iChannel)
		{
			ArrayList ids = new ArrayList();
			iStore.ListCardIds(iChannel, ids);
			return ids.Cast<object>().Select(o => o.ToString()).ToList();
		}

		[Fact]
		public void PhoneMemoryContactsListReadAddEditDelete()
		{
			IPhonebookStore store = driver.PhoneVCardApi;
			Assert.IsType<App.Phonebook.LgMeDriver>(store);
			store.Flush(channel);
			try
			{
				// Phone-memory ids carry 0x01000000 over the memory index.
				Assert.Equal(new[] { "16777217", "16777219" }, Ids(store, channel));
				string bob = store.ReadCard(channel, "16777217").ToString();
				Assert.Contains("FN:Bob Durand", bob);
				Assert.Contains("+33698765432", bob);

				string id = store.WriteCard(channel, Card("Dora Lemaire", "+33655554444"), null);
				Assert.Equal("16777218", id);
				Assert.Equal("16777218", store.WriteCard(channel, Card("Dora Lemaire", "+33655550000"), id));
				// Listing reads the contacts from the phone again.
				Assert.Contains(id, Ids(store, channel));
				Assert.Contains("+33655550000", store.ReadCard(channel, id).ToString());

				store.DeleteCard(channel, id);
				Assert.DoesNotContain(id, Ids(store, channel));
			}
			finally
			{
				store.Open(channel);
			}
		}

		[Fact]
		public void PhoneMemorySyncCountsAContactAddedOnThePhoneMeanwhile()
		{
			IPhonebookStore store = driver.PhoneVCardApi;
			store.Flush(channel);
			int id = 0;
			try
			{
				Assert.Equal(2, Ids(store, channel).Count);
				App.Core.ItemProvider.RawContact raw;
				new App.Core.VCard(Card("Dora Lemaire", "+33655554444")).ToRawContact(out raw);
				Assert.True(DeviceSession.CreateContact(raw, out id));
				int total;
				Assert.True(store.SyncCards(channel, null, new ArrayList(), new ArrayList(), out total));
				Assert.Equal(3, total);
			}
			finally
			{
				DeviceSession.RemoveContact(id);
				store.Open(channel);
			}
		}

		[Fact]
		public void SimContactsAreAddedAndDeleted()
		{
			IPhonebookStore store = driver.SimVCardApi;
			Assert.IsType<LgSimDriver>(store);
			store.Flush(channel);
			try
			{
				Assert.Empty(Ids(store, channel));
				string id = store.WriteCard(channel, Card("Eve Moreau", "0140001122"), null);
				Assert.Equal("1", id);
				Dictionary<int, App.Core.ItemProvider.RawContact> names;
				Assert.True(DeviceSession.GetContactNames(out names));
				Assert.Equal("Eve Moreau", names[1].Name);

				store.DeleteCard(channel, id);
				Assert.True(DeviceSession.GetContactNames(out names));
				Assert.Empty(names);
			}
			finally
			{
				store.Open(channel);
			}
		}

		[Fact]
		public void PhoneFilesAreListedReadAndAdded()
		{
			App.Core.IFileSystem files = driver.FileSystemApi;
			Assert.IsType<App.Contacts.Phone.MultimediaFileSystem>(files);
			files.Unmount(channel);
			try
			{
				IFileSystemItem root = files.Root;
				root.Reload(channel);
				Assert.Equal(new[] { "Documents", "Pictures" }, root.Folders.Select(f => f.Name).OrderBy(n => n).ToArray());

				IFileSystemItem documents = root.Folders.Single(f => f.Name == "Documents");
				documents.Reload(channel);
				IFileItem readme = documents.Files.Single();
				Assert.Equal("readme", readme.Name);
				MemoryStream content = new MemoryStream();
				readme.Download(channel, content);
				Assert.Equal("Files kept by the stand-in phone.", Encoding.ASCII.GetString(content.ToArray()));

				// A picture of more than one part is written and read back whole.
				IFileSystemItem pictures = root.Folders.Single(f => f.Name == "Pictures");
				byte[] picture = Enumerable.Range(0, 10000).Select(i => (byte)(i * 7)).ToArray();
				IFileItem added = pictures.AddFile(channel, "photo", "jpg", new MemoryStream(picture));
				Assert.Equal(10000, added.Size);
				pictures.Reload(channel);
				content = new MemoryStream();
				pictures.Files.Single(f => f.Name == "photo").Download(channel, content);
				Assert.Equal(picture, content.ToArray());
				// A renamed file is read and deleted under its new name.
				added = added.Rename(channel, "holiday.jpg");
				content = new MemoryStream();
				added.Download(channel, content);
				Assert.Equal(picture, content.ToArray());
				added.Delete(channel);
				pictures.Reload(channel);
				Assert.Empty(pictures.Files);
			}
			finally
			{
				files.Synchronize(channel);
			}
		}

		[Fact]
		public void AtModeSwitchTurnsThePhoneToItsModemMode()
		{
			// The driver's start read [MODE_SWITCHING] and asked the phone with the test command.
			DeviceModeSwitcher switcher = driver.DeviceModeSwitchingAPI;
			Assert.NotNull(switcher);
			Assert.True(switcher.CanSwitch());
			Assert.False(switcher.IsAutoSwitch());

			channel.Close();
			channel = null;
			Assert.True(switcher.TrySwitch());
			Assert.False(switcher.IsSwitching());

			channel = driver.OpenChannelForOwner(DeviceCatalog.PortFeatures.ATCmds, "Records010Tests");
			Assert.Equal("$USBMODE: 1", ((AtChannel)channel).Query("AT$USBMODE?"));
		}

		/// <summary>
		/// A driver of this phone whose [MODE_SWITCHING] section names another switcher class.
		/// </summary>
		private PhoneDriver DriverWith(string iSwitcherClass)
		{
			IniFile file = new IniFile();
			file.Read(new StringReader("[MODE_SWITCHING]\nSWITCHER_CLASS=" + iSwitcherClass + "\nSUPPORTED=?\n"));
			file.Parent = driver.IniFile;
			return new PhoneFileDriver(file);
		}

		[Fact]
		public void HostSwitchersFindNothingToSwitchOnThisHost()
		{
			// Eject: the host's USB devices (SetupAPI) with this driver's ids; there are none
			// outside Windows, so nothing is ejected.
			DeviceModeSwitcher eject = new DeviceModeSwitcher();
			Assert.True(eject.InitializeSwitcher(DriverWith("eject")));
			Assert.False(eject.TrySwitch());
			Assert.False(eject.IsSwitching());

			// TCL: SCSI requests to the drives of a mass-storage device, which this phone is not.
			Assert.False(new DeviceModeSwitcher().InitializeSwitcher(DriverWith("tcl_drive")));
		}
	}
}
