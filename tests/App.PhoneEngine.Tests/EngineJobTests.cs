using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

using App.CallHistory;
using App.CallLists;
using App.CallLog;
using App.Printing;
using App.Sims;
using ChangeTracking;
using Configuration;
using Drivers;
using Xunit;

namespace App.PhoneEngine.Tests
{
	/// <summary>
	/// The engine's jobs as the program joins them: its start, then the stand-in phone of
	/// stubs/serialportLib found, connected and used through the engine's public calls.
	/// </summary>
	[Collection("Engine")]
	public class EngineJobTests
	{
		private static void WaitUntil(Func<bool> iCondition, string iWhat)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!iCondition())
			{
				if (DateTime.Now > end)
				{
					throw new TimeoutException(iWhat);
				}
				Thread.Sleep(200);
			}
		}

		[Fact]
		public void Start_WithoutAProduct_IsRefusedAndReported()
		{
			// products.xml is only accepted through DecryptingStream.A: a plain file beside the
			// engine is refused like no file at all, and the start reports it.
			string file = Path.Combine(Path.GetDirectoryName(Assembly.GetAssembly(typeof(ProductSettings)).Location), "products.xml");
			bool wasSet = TestProductSettings.IsSet;
			TestProductSettings.Clear();
			try
			{
				Assert.False(ProductSettings.TryLoadProduct(TestProductSettings.ProductId));
				File.WriteAllText(file, "<Products><Product><Id>" + TestProductSettings.ProductId + "</Id></Product></Products>");
				Assert.False(ProductSettings.TryLoadProduct(TestProductSettings.ProductId));
				ApplicationException e = Assert.Throws<ApplicationException>(() => WirelessManager.InitializeWireless(TestProductSettings.ProductId, false, null));
				Assert.Equal("Could not load features", e.Message);
			}
			finally
			{
				File.Delete(file);
				if (wasSet)
				{
					TestProductSettings.Set();
				}
			}
		}

		[Fact]
		public void Start_RegistersThePhoneDrivers()
		{
			Engine.Start();
			// LoadDrivers indexed the driver files beside the engine and registered the 010
			// driver classes, so the stand-in phones' driver file is found for them.
			Assert.NotNull(SmartConnect.PhoneDriver.FindDriverFile("Standin", "GSM100", Engine.StandinSerial));
			Assert.NotNull(g.DeviceDriver.Create("Standin", "GSM100", Engine.StandinSerial));
		}

		[Fact]
		public void Start_TheNotesComponentPutsItsFolderBeforeThePathAndReleaseRestoresIt()
		{
			string path = Environment.GetEnvironmentVariable("PATH");
			string notes = Engine.NewFolder("notes");
			using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Lotus\Notes\Installer"))
			{
				key.SetValue("PROGDIR", notes);
			}
			ComponentManager.ManagedComponent component = new ComponentManager.ManagedComponent("Notes");
			try
			{
				// Notes can't be had here, so the component itself does not load.
				Assert.Null(component.Component);
				Assert.StartsWith(notes + ";", Environment.GetEnvironmentVariable("PATH"));
				Assert.EndsWith(";" + path, Environment.GetEnvironmentVariable("PATH"));
			}
			finally
			{
				component.Release();
				Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\Lotus\Notes\Installer");
			}
			Assert.Equal(path, Environment.GetEnvironmentVariable("PATH"));
		}

		[Fact]
		public void Discovery_ConnectsTheStandinPhone()
		{
			PhoneBase phone = Engine.Phone;
			Assert.True(phone.IsConnected);
			Assert.Equal("Standin", phone.Manufacturer);
			Assert.True(phone.HasSmsSupport);
			Assert.True(Directory.Exists(phone.CacheFolder));
		}

		private abstract class LastScan : PhoneBase
		{
			public static TimeSpan Age
			{
				get { return TimeSpan.FromTicks(DateTime.Now.Ticks - LastScanTicks); }
				set { LastScanTicks = DateTime.Now.Ticks - value.Ticks; }
			}
		}

		[Fact]
		public void Discovery_ScansAgainOnceTheLastScanIsOverTenSecondsOld()
		{
			Assert.True(Engine.Phone.IsConnected);
			// The refresh loop paused for 11 s (a dialog or a sync held it) with no device change.
			LastScan.Age = TimeSpan.FromSeconds(11);
			PhoneBase.RefreshDevices();
			Assert.True(LastScan.Age < TimeSpan.FromSeconds(10));
		}

		private abstract class Networks : NetworkDevice
		{
			public static void Clear()
			{
				wirelessDevices.Clear();
				accessPoints.Clear();
			}
		}

		[Fact]
		public void Discovery_AnAccessPointWithTheSsidOfAKnownOneIsADuplicate()
		{
			// The engine's connection manager, with the Wi-Fi component, and the stand-in
			// adapter's air read from a folder of this test.
			Engine.Start();
			FieldInfo holder = typeof(Connections.ConnectionManagerHolder).GetField("mIConnectionManager", BindingFlags.NonPublic | BindingFlags.Static);
			object engineManager = holder.GetValue(null);
			string folder = Engine.NewFolder("air");
			Quasato.WifiModule.IWifi wifi = new WiFiComponent.WifiLayer().GetInstance();
			Action<string> air = delegate(string iLines)
			{
				File.WriteAllText(Path.Combine(folder, "wifi-air.txt"), iLines);
				wifi.Initialize(folder);
				wifi.Scan(null);
				NetworkDevice.ForceRefresh();
				NetworkDevice.RefreshDevices();
			};
			List<string> events = new List<string>();
			NetworkDevice.NetworkDiscoveredHandler seen = delegate(NetworkDevice.NetworkEvent iEvent, NetworkDevice iDevice, Quasato.Connection.AccessPointInformation iAp) { events.Add(iEvent + " " + iAp.Bssid); };
			NetworkDevice.OnNetworkDiscover += seen;
			using (Quasato.Connection.ConnectionManager manager = new Quasato.Connection.ConnectionManager(folder + Path.DirectorySeparatorChar, "Data", true))
			{
				try
				{
					holder.SetValue(null, manager);
					air("CityHotspot|00:1A:2B:3C:4D:60|-67|11|open|\nHomeNetwork|00:1A:2B:3C:4D:61|-70|1|open|\n");
					// The second access point is renamed to the network of the first.
					air("CityHotspot|00:1A:2B:3C:4D:60|-67|11|open|\nCityHotspot|00:1A:2B:3C:4D:61|-70|1|open|\n");
					// A third access point of the same network comes into reach.
					air("CityHotspot|00:1A:2B:3C:4D:60|-67|11|open|\nCityHotspot|00:1A:2B:3C:4D:61|-70|1|open|\nCityHotspot|00:1A:2B:3C:4D:62|-72|6|open|\n");
				}
				finally
				{
					NetworkDevice.OnNetworkDiscover -= seen;
					holder.SetValue(null, engineManager);
					Networks.Clear();
				}
			}
			Assert.Equal(new string[] { "Connected 00.1A.2B.3C.4D.60", "Connected 00.1A.2B.3C.4D.61", "DisconnectedDuplicate 00.1A.2B.3C.4D.61", "ConnectedDuplicate 00.1A.2B.3C.4D.61", "ConnectedDuplicate 00.1A.2B.3C.4D.62" }, events.ToArray());
		}

		/// <summary>
		/// A DialCenter as the dialer opens it: monitoring every event of the phone.
		/// </summary>
		/// <summary>
		/// The last call with iNumber that the phone's call log holds from iSince on, or null.
		/// </summary>
		internal static CallRecord LoggedCall(string iNumber, DateTime iSince)
		{
			CallRecord logged = null;
			foreach (CallRecord call in CallRecordList.Get(Engine.Phone, CallRecordList.CallStorage.AllCalls))
			{
				if (call.Number == iNumber && call.DateOfCall >= iSince)
				{
					logged = call;
				}
			}
			return logged;
		}

		private static DialCenter OpenDialCenter()
		{
			DialCenter center = new DialCenter(Engine.Phone);
			center.MonitoringMode = EventFilter.AllEvents;
			return center;
		}

		private static CallEntry CallTo(DialCenter iCenter, string iNumber)
		{
			foreach (CallEntry call in iCenter.CurrentCallList)
			{
				if (call.Number == iNumber)
				{
					return call;
				}
			}
			return null;
		}

		[Fact]
		public void Calls_DialThenHangUpIsLoggedInTheCallLog()
		{
			// The call log file outlives the run, so only a call of this run counts.
			DateTime dialled = DateTime.Now.AddSeconds(-1);
			DialCenter center = OpenDialCenter();
			try
			{
				Assert.True(center.DialNumber("0687654321"));
				WaitUntil(() => center.CurrentActiveCalls == 1 && center.CurrentCalls == 1, "The dialled call did not become active.");
				center.HangUpAllCalls();
				WaitUntil(() => center.CurrentCalls == 0, "The call was not hung up.");
			}
			finally
			{
				DialCenter.Release(ref center);
			}
			// The ended call was flushed into the phone's call log file, and reads back from it.
			CallRecord logged = LoggedCall("0687654321", dialled);
			Assert.NotNull(logged);
			Assert.Equal(CallRecord.CallStatus.OutgoingTerminated, logged.CallState);
		}

		[Fact]
		public void Calls_SecondDialHoldsTheFirstThenConferenceAndDtmf()
		{
			DialCenter center = OpenDialCenter();
			try
			{
				Assert.True(center.DialNumber("0612345678"));
				WaitUntil(() => center.CurrentActiveCalls == 1, "The first call did not become active.");
				Assert.True(center.SendDtmf(CallTo(center, "0612345678"), "12#"));
				Assert.True(center.DialNumber("0698765432"));
				WaitUntil(() => center.CountCalls(M.CallState.Held) == 1 && center.CurrentActiveCalls == 1, "The first call was not held.");
				Assert.Equal(M.CallState.Held, CallTo(center, "0612345678").CallState);
				Assert.True(center.ConferenceCall(CallTo(center, "0612345678")));
				WaitUntil(() => center.CurrentActiveCalls == 2, "The conference did not join both calls.");
				center.HangUpAllCalls();
				WaitUntil(() => center.CurrentCalls == 0, "The calls were not hung up.");
			}
			finally
			{
				DialCenter.Release(ref center);
			}
		}

		[Fact]
		public void Calls_AnEmptyDtmfFailsAndTheHangUpQueuedAfterItRuns()
		{
			DialCenter center = OpenDialCenter();
			try
			{
				Assert.True(center.DialNumber("0611223344"));
				WaitUntil(() => center.CurrentActiveCalls == 1, "The call did not become active.");
				Assert.True(center.SendDtmf(CallTo(center, "0611223344"), ""));
				center.HangUpAllCalls();
				WaitUntil(() => center.CurrentCalls == 0, "The call was not hung up.");
			}
			finally
			{
				DialCenter.Release(ref center);
			}
		}

		[Fact]
		public void Calls_ForwardingIsSetOnThePhoneAndReadBack()
		{
			DialCenter center = OpenDialCenter();
			PhoneDeviceMonitor monitor = PhoneDeviceMonitor.GetInstance(Engine.Phone);
			try
			{
				center.SetCallForwarding(new I.CallForwardingSetting(q.ForwardingReason.CallForwardingOnMsIsBusy, G.ForwardingClass.Voice, true, "+33611111111", 145, 0));
				WaitUntil(() => monitor.CallForwardingSettingList.Length == 1, "The forwarding was not set.");
				// What is read back comes from the phone, not from what was set.
				monitor.ClearCallForwardingSettings();
				center.GetCallForwarding(q.ForwardingReason.CallForwardingOnMsIsBusy, G.ForwardingClass.Voice);
				WaitUntil(() => monitor.CallForwardingSettingList.Length == 1, "The forwarding was not read back.");
				I.CallForwardingSetting read = monitor.CallForwardingSettingList[0];
				Assert.True(read.GetStatus());
				Assert.Equal("+33611111111", read.GetNumber());
			}
			finally
			{
				PhoneDeviceMonitor.ReleaseInstance(ref monitor);
				DialCenter.Release(ref center);
			}
		}

		private static StoredMessage FindMessage(IMailboxNode iFolder, string iText)
		{
			foreach (StoredMessage index in iFolder.Indexes)
			{
				IDeviceMessage message = iFolder.GetMessage(index.MessageId);
				if (message != null && !message.IsAck && message.Msg.Text == iText)
				{
					return index;
				}
			}
			return null;
		}

		[Fact]
		public void Messages_ReceiveFillsTheFoldersFromThePhone()
		{
			MessageStore store = Engine.Phone.MsgMgr;
			store.Receive();
			// The SIM's received message goes to the inbox, the phone memory's unsent one to the
			// drafts (the product reads drafts and sent messages).
			StoredMessage received = FindMessage(store.Root.AddChild("@INBOX"), "See you at noon.");
			Assert.NotNull(received);
			Assert.True(store.IsInSimKeys(received));
			StoredMessage draft = FindMessage(store.Root.AddChild("@DRAFT"), "Draft: meeting moved to Friday");
			Assert.NotNull(draft);
			Assert.True(store.HasPhoneKey(draft));
		}

		[Fact]
		public void Messages_SendSmsOfALongTextGoesAsTwoPdus()
		{
			MessageStore store = Engine.Phone.MsgMgr;
			Connections.MessageEnvelope message = new Connections.MessageEnvelope();
			message.RecipientsText = "+33612345678";
			message.Msg.Recipients = new string[] { "+33612345678" };
			message.Msg.Text = new string('a', 150) + " and more than one text message can hold.";
			int parts = 0;
			store.ProgressProc = delegate(MessageStore.ProgressAction iAction, int iPos, int iMax, int iTarget, int iUnit, string iInfo, Exception iResult)
			{
				if (iAction == MessageStore.ProgressAction.Sending)
				{
					parts = Math.Max(parts, iMax);
				}
			};
			try
			{
				// The phone refuses a submit PDU it cannot decode.
				store.SendSms(message);
			}
			finally
			{
				store.ProgressProc = null;
			}
			Assert.Equal(2, parts);
		}

		/// <summary>
		/// The stand-in phone's USB storage part: its own mass-storage driver, which has no SMS
		/// interface (neither PDU nor text), linked to the phone for its channels.
		/// </summary>
		private class StoragePart : TestPhone
		{
			public StoragePart(PhoneBase iPhone) : base("storage" + Guid.NewGuid().ToString("N"))
			{
				LinkedPhoneRef = iPhone;
				CurrentDriver = new g.DeviceDriver(new App.SyncAt.MassStorageDriver(iPhone.Driver.Driver.IniFile));
			}
		}

		[Fact]
		public void Messages_SendSmsWithoutAnSmsInterfaceFailsItsRecipient()
		{
			Connections.MessageEnvelope message = new Connections.MessageEnvelope();
			message.RecipientsText = "+33612345678";
			message.Msg.Recipients = new string[] { "+33612345678" };
			message.Msg.Text = "See you at noon.";
			Exception[] errors = new MessageStore(new StoragePart(Engine.Phone)).SendAllMessages(new IDeviceMessage[] { message });
			Assert.IsType<Q.InvalidProfileException>(errors[0]);
			Assert.Equal(new string[] { "-1" }, message.Msg.Result);
		}

		[Fact]
		public void Messages_DeleteRemovesTheMessageFromThePhone()
		{
			MessageStore store = Engine.Phone.MsgMgr;
			store.Receive();
			StoredMessage index = FindMessage(store.Root.AddChild("@INBOX"), "Call me back please");
			Assert.True(store.IsInSimKeys(index));
			store.DeleteMessage(index);
			store.SaveIndex();
			// Read again, the SIM no longer holds it; the computer keeps its copy.
			store.Receive();
			Assert.False(store.IsInSimKeys(index));
			Assert.NotNull(FindMessage(store.Root.AddChild("@INBOX"), "Call me back please"));
		}

		[Fact]
		public void Contacts_ReadsThePhoneMemory()
		{
			ContactsStore store = Engine.Phone.PhoneContacts;
			Assert.NotNull(store);
			store.Refresh();
			List<string> names = new List<string>();
			foreach (Contact contact in store.Contacts)
			{
				names.Add(contact.FullName);
			}
			Assert.Contains("Bob Durand", names);
			Assert.Contains("Claire Petit", names);
		}

		private static bool HasContact(ContactsStore iStore, string iName, string iNumber)
		{
			foreach (Contact contact in iStore.Contacts)
			{
				if (contact.FullName == iName && contact.PrefPhoneNumber == iNumber)
				{
					return true;
				}
			}
			return false;
		}

		[Fact]
		public void Contacts_WrittenToTheSimAreOnThePhoneAndInTheCache()
		{
			PhoneBase phone = Engine.Phone;
			ContactsStore sim = phone.SimContacts;
			sim.Synchronize();
			Contact contact = sim.CreateContact();
			contact.Name = "Denis";
			contact.PhoneNumbers = new Contact.TypedValue[] { new Contact.TypedValue(0, "+33655555555") };
			contact.ApplyCapabilities(sim.Caps);
			sim.SaveContact(contact);

			// Read again from the SIM, then from the cache alone.
			sim.Synchronize();
			Assert.True(HasContact(sim, "Denis", "+33655555555"));
			Assert.True(HasContact(sim, "Alice Martin", "+33612345678"));
			Assert.True(HasContact(ContactsStore.LoadSimContacts(phone, phone.ActiveSim), "Denis", "+33655555555"));
		}

		[Fact]
		public void Contacts_ACopyWithOneNumberTwiceIsWrittenToTheSim()
		{
			ContactsStore sim = Engine.Phone.SimContacts;
			sim.Synchronize();
			Contact pc = new Contact();
			pc.Name = "Emile";
			pc.PhoneNumbers = new Contact.TypedValue[] { new Contact.TypedValue(0, "+33644444444"), new Contact.TypedValue(0, "+33644444444") };
			sim.Save(sim.CloneContact(pc));

			sim.Synchronize();
			Assert.True(HasContact(sim, "Emile", "+33644444444"));
		}

		private static Connections.FileFolder Folder(Connections.FileFolder iParent, string iName)
		{
			foreach (Connections.FileFolder folder in iParent.Folders)
			{
				if (folder.Name == iName)
				{
					return folder;
				}
			}
			return null;
		}

		[Fact]
		public void Files_AreReadAndAddedOnThePhone()
		{
			K.FileSystemAccess files = Engine.Phone.FileSystem;
			files.Open();
			try
			{
				files.Root.ReadFromPhone(true);
				Connections.FileFolder documents = Folder(files.Root, "Documents");
				FileEntry readme = Array.Find(documents.Files, x => x.FileName == "readme.txt");
				readme.Materialize();
				using (MemoryStream content = new MemoryStream())
				{
					readme.WriteTo(content);
					Assert.Equal("Files kept by the stand-in phone.", System.Text.Encoding.ASCII.GetString(content.ToArray()));
				}
				documents.AddFile("notes.txt", new MemoryStream(System.Text.Encoding.ASCII.GetBytes("Written by the engine.")));
				documents.SaveIndex();
			}
			finally
			{
				files.Close();
			}

			// A fresh view of the phone's files lists the new one.
			Engine.Phone.ClearFileSystem();
			files = Engine.Phone.FileSystem;
			files.Open();
			try
			{
				files.Root.ReadFromPhone(true);
				FileEntry notes = Array.Find(Folder(files.Root, "Documents").Files, x => x.FileName == "notes.txt");
				Assert.NotNull(notes);
				Assert.Equal(22, notes.Size);
			}
			finally
			{
				files.Close();
			}
		}
	}
}
