using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using App.Connectivity;
using App.Contacts;
using App.Contacts.Phone;
using App.Contacts.Simulator;
using App.Contacts2;
using App.Hotspots;
using App.Modem;
using App.SyncAt;
using CellBroadcast;
using CiscoVpn;
using CountedFields;
using DriveSwitching;
using Microsoft.ApplicationBlocks.Updater;
using SmartConnect;
using Xunit;

namespace App.ModuleCore.Tests
{
	/// <summary>
	/// The phone jobs of 010_App/src/App on the stand-in phone GSM100 of stubs/serialportLib, as the
	/// phone engine joins them: the driver the driver files name is created, its channels opened,
	/// and each job goes through the service the driver built for it.
	/// </summary>
	[Collection("StandinPhone")]
	public class App010JobsTests : IDisposable
	{
		private const string Imei = "356938035643809";

		private readonly AtDriver driver;
		private readonly Channel channel;

		static App010JobsTests()
		{
			App010Drivers.Register();
		}

		public App010JobsTests()
		{
			driver = (AtDriver)App010Drivers.CreateDriver(Imei);
			// As the engine's phone does before it opens the channels.
			driver.OutphoneSupported = true;
			driver.ATCommandsCache = new App.Configuration.AtCommandCache();
			driver.InitializeChannels();
			channel = driver.OpenChannelForOwner(DeviceCatalog.PortFeatures.ATCmds, "App010JobsTests");
		}

		public void Dispose()
		{
			if (channel != null)
			{
				channel.Close();
			}
			DeviceCatalog.Stop();
		}

		private static List<string> Names(IPhonebook iBook)
		{
			List<string> names = new List<string>();
			foreach (Contact c in iBook.Contacts)
			{
				names.Add(c.Name + "=" + c.Number);
			}
			return names;
		}

		[Fact]
		public void Phonebook_SimAndPhoneMemoriesListAddEditDelete()
		{
			foreach (string memory in new string[] { "SM", "ME" })
			{
				IPhonebook book = driver.ContactApi.GetMemory(memory);
				book.LoadContacts(channel);
				Assert.Contains(memory == "SM" ? "Alice Martin=+33612345678" : "Bob Durand=+33698765432", Names(book));

				Contact added = book.CreateContact(channel, "Jobs Test", "+33611110000", null, null, null, null, null);
				book.SaveContact(channel, added);
				added.Name = "Jobs Renamed";
				book.SaveContact(channel, added);
				book.LoadContacts(channel);
				Assert.Contains("Jobs Renamed=+33611110000", Names(book));
				Assert.DoesNotContain("Jobs Test=+33611110000", Names(book));

				foreach (Contact c in book.Contacts)
				{
					if (c.Name == "Jobs Renamed")
					{
						book.RemoveContact(channel, c);
					}
				}
				book.LoadContacts(channel);
				Assert.DoesNotContain("Jobs Renamed=+33611110000", Names(book));
			}
		}

		[Fact]
		public void Phonebook_ReadIndexByIndexWithTheDefaultMemoryReplyPattern()
		{
			// A phone that reads its phone book one index at a time; the AT+CPBS? reply pattern is
			// the default one, which gives no used count.
			driver.IniFile.Read(new StringReader("CPBR_MULTIPLE=FALSE\n"));
			try
			{
				IPhonebook book = driver.ContactApi.GetMemory("SM");
				book.LoadContacts(channel);
				Assert.Contains("Alice Martin=+33612345678", Names(book));
			}
			finally
			{
				driver.IniFile.Read(new StringReader("CPBR_MULTIPLE=TRUE\n"));
			}
		}

		[Fact]
		public void Sms_ListDecodeSendStoreAndDelete()
		{
			AutoClickHazardousDevice.SmsApiBase sms = driver.SmsApi;
			Assert.Equal("+33609001390", sms.SMSCNumber);

			sms.SimMemory.ReadByStatus(channel, MessageStatus.All);
			List<string> texts = new List<string>();
			foreach (ISmsPdu pdu in sms.SimMemory.Pdus)
			{
				PduDecoder decoded = new PduDecoder(pdu.Content, false, false);
				texts.Add(decoded.Sender + ": " + decoded.Text);
			}
			Assert.Contains("+33612345678: See you at noon.", texts);

			Devices.SmsPdu submit = new Devices.SmsPdu();
			submit.SetDestination("+33612345678");
			submit.SetText("Sent by the jobs test");
			Assert.True(sms.SendPdu(channel, submit.Encode()) > 0);

			int used = sms.SimMemory.MemoryUsed;
			int id;
			sms.SimMemory.SendStoredPdu(channel, submit.Encode(), MessageStatus.Unsent, out id);
			sms.SimMemory.ReadByStatus(channel, MessageStatus.All);
			Assert.Equal(used + 1, sms.SimMemory.MemoryUsed);
			foreach (ISmsPdu pdu in sms.SimMemory.Pdus)
			{
				if (pdu.Id == id)
				{
					// DeletePdu deletes the message (AT+CMGD).
					sms.SimMemory.DeletePdu(channel, pdu);
				}
			}
			sms.SimMemory.ReadByStatus(channel, MessageStatus.All);
			Assert.Equal(used, sms.SimMemory.MemoryUsed);
		}

		[Fact]
		public void Sms_ADraftWithoutRecipientsIsEncodedAndStored()
		{
			AutoClickHazardousDevice.SmsApiBase sms = driver.SmsApi;
			// A draft has no recipient yet; its packets are written to the SIM as the engine
			// stores a message.
			App.Core.SmsMessage draft = new App.Core.SmsMessage();
			draft.Text = "Draft without a recipient";
			System.Collections.ArrayList pdus = draft.GetSubmitPdus(sms.HasHeaderSupport);
			Assert.Single(pdus);
			int id;
			sms.SimMemory.SendStoredPdu(channel, (byte[])pdus[0], MessageStatus.Unsent, out id);
			sms.SimMemory.ReadByStatus(channel, MessageStatus.All);
			ISmsPdu stored = null;
			foreach (ISmsPdu pdu in sms.SimMemory.Pdus)
			{
				if (pdu.Id == id)
				{
					stored = pdu;
				}
			}
			Assert.Equal("Draft without a recipient", new PduDecoder(stored.Content, false, false).Text);
			sms.SimMemory.DeletePdu(channel, stored);
		}

		[Fact]
		public void Sms_StoreAndSendQueueIsEmptiedWhenOneMessageFails()
		{
			App.Contacts.Sim.SmsApi sms = (App.Contacts.Sim.SmsApi)driver.SmsApi;
			sms.SimMemory.ReadByStatus(channel, MessageStatus.All);
			List<int> before = new List<int>();
			foreach (ISmsPdu pdu in sms.SimMemory.Pdus)
			{
				before.Add(pdu.Id);
			}
			Devices.SmsPdu submit = new Devices.SmsPdu();
			submit.SetDestination("+33612345678");
			submit.SetText("Sent from the queue");
			sms.StorageApi.SaveMessages(new System.Collections.ArrayList { submit.Encode() }, new[] { "SM" });
			// The phone refuses the second message: a packet cut short.
			sms.StorageApi.SaveMessages(new System.Collections.ArrayList { new byte[] { 0, 0x11 } }, new[] { "SM" });
			Assert.ThrowsAny<Exception>(() => sms.StorageApi.ReadStoredMessages(channel));
			// The message already sent is not sent again.
			Assert.Empty(sms.StorageApi.ReadStoredMessages(channel));
			sms.SimMemory.ReadByStatus(channel, MessageStatus.All);
			foreach (ISmsPdu pdu in sms.SimMemory.Pdus)
			{
				if (!before.Contains(pdu.Id))
				{
					sms.SimMemory.DeletePdu(channel, pdu);
				}
			}
		}

		[Fact]
		public void Sms_StoreAndSendSendsEveryPacketOfAMessage()
		{
			App.Contacts.Sim.SmsApi sms = (App.Contacts.Sim.SmsApi)driver.SmsApi;
			App.Core.SmsMessage text = new App.Core.SmsMessage();
			text.Recipients = new[] { "+33612345678", "+33611112222" };
			text.Text = "To two recipients";
			sms.StorageApi.SaveMessages(text.GetSubmitPdus(sms.HasHeaderSupport), new[] { "SM" });
			IList<ISmsPdu> sent = sms.StorageApi.ReadStoredMessages(channel);
			Assert.Equal(2, sent.Count);
			foreach (ISmsPdu pdu in sent)
			{
				sms.SimMemory.DeletePdu(channel, pdu);
			}
		}

		[Fact]
		public void Texto_ReadingAMemoryThatCouldNotBeSelectedGivesNoList()
		{
			// Settings that name a receive memory the phone lacks: it refuses every +CPMS.
			App.Configuration.IniFile settings = new App.Configuration.IniFile();
			settings.Read(new StringReader("CPMS_CMD=AT+CPMS={activemem},{activemem},BM\n"));
			GsmSmsService texto = new GsmSmsService(driver, settings.MainSection);
			Assert.False(texto.IsReady(channel));
			Assert.Null(texto.ReadSmsList(channel, "SM", 1, false));
			Assert.Null(texto.ReadSmsList(channel, "ME", 1, false));
		}

		[Fact]
		public void Texto_StoreAndSendWhileAnotherJobUsesTheChannel()
		{
			GsmSmsService texto = new GsmSmsService(driver, driver.IniFile.MainSection);
			Assert.True(texto.IsReady(channel));
			GsmSmsService.StoredMessage text = new GsmSmsService.StoredMessage();
			text.Recipient = "+33611112222";
			text.Text = "Store and send";
			int refId = -1;
			System.Threading.Tasks.Task<ISmsMessage> send = System.Threading.Tasks.Task.Run(() => texto.SimMemory.SaveMessageWithId(channel, text, MessageStatus.Unsent, out refId));
			// The network information is read again and again while the message goes out.
			ModemController info = (ModemController)driver.InfoApi;
			for (int i = 0; i < 20; i++)
			{
				Thread.Sleep(25);
				info.Refresh(channel);
				Assert.Equal(80, info.BatteryCharge);
			}
			texto.SimMemory.DeleteMessage(channel, send.Result);
			Assert.True(refId >= 0);
		}

		[Fact]
		public void Texto_StoreAndSendQueueIsEmptiedWhenOneMessageFails()
		{
			GsmSmsService texto = new GsmSmsService(driver, driver.IniFile.MainSection);
			Assert.True(texto.IsReady(channel));
			GsmSmsService.StoredMessage refused = new GsmSmsService.StoredMessage();
			refused.Recipient = "no number";
			refused.Text = "Refused by the phone";
			Assert.True(texto.StorageApi.SaveMessage(refused, new[] { "SM" }));
			Assert.ThrowsAny<Exception>(() => texto.StorageApi.ReadStoredMessages(channel));
			Assert.Empty(texto.StorageApi.ReadStoredMessages(channel));
		}

		[Fact]
		public void Calls_DialHangUpAndForwarding()
		{
			ITelephony dial = driver.DialApi;
			dial.Dial(channel, "0612345678");
			Assert.Single(dial.GetCalls(channel));
			dial.HangUp(channel);
			Assert.Empty(dial.GetCalls(channel));

			ICallForwardingSetting busy = dial.GetCallForwarding(channel, CallForwardingType.MobileBusy, BearerServices.Voice);
			busy.Number = "+33600000099";
			busy.Mode = App.Contacts.Sim.PhoneLockOperation.Registration;
			Assert.True(dial.SetCallForwarding(channel, busy));
			Assert.Equal("+33600000099", dial.GetCallForwarding(channel, CallForwardingType.MobileBusy, BearerServices.Voice).Number);
			Assert.True(dial.CancelCallForwarding(channel, CallForwardingType.MobileBusy));
			Assert.Equal("", dial.GetCallForwarding(channel, CallForwardingType.MobileBusy, BearerServices.Voice).Number);
		}

		[Fact]
		public void SimPin_WrongPinIsRefusedAndTheRightOneEnablesAndChangesIt()
		{
			IPinManager pin = driver.PinApi;
			Assert.Equal(SimState.SimReady, pin.GetPinState(channel));
			Assert.False(pin.IsPinVerified(channel));
			// The PIN is asked for once it is enabled, and only then can it be changed.
			Assert.False(pin.EnablePin(channel, true, "0000"));
			Assert.True(pin.EnablePin(channel, true, "1234"));
			Assert.True(pin.IsPinVerified(channel));
			Assert.False(pin.ChangePin(channel, PinType.Pin, "0000", "4321"));
			Assert.True(pin.ChangePin(channel, PinType.Pin, "1234", "4321"));
			Assert.True(pin.ChangePin(channel, PinType.Pin, "4321", "1234"));
			Assert.True(pin.EnablePin(channel, false, "1234"));
			Assert.False(pin.IsPinVerified(channel));
		}

		[Fact]
		public void ModemAndNetworkInformation()
		{
			ModemController info = (ModemController)driver.InfoApi;
			info.Refresh(channel);
			Assert.Equal(80, info.BatteryCharge);
			Assert.True(info.SignalQuality > 0);
			Assert.Equal("Standin Telecom", info.CurrentOperator.LongOperatorName);
			Assert.Equal("208150123456789", driver.SimNumber);
			Assert.True(Math.Abs((driver.DateApi.GetDeviceTime(channel) - DateTime.Now).TotalMinutes) < 5);
		}
	}
}

namespace App.ModuleCore.Tests
{
	/// <summary>
	/// The live update of 010 against a stand-in update server: a manifests document and the files
	/// of an update in a folder, reached through file: URIs.
	/// </summary>
	public class App010LiveUpdateTests
	{
		[Fact]
		public void LiveUpdate_FindsDownloadsAndActivatesANewerManifest()
		{
			string server = Path.Combine(Path.GetTempPath(), "App010Updates" + Guid.NewGuid().ToString("N"));
			string installed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App010LiveUpdate.txt");
			Directory.CreateDirectory(server);
			try
			{
				File.WriteAllText(Path.Combine(server, "App010LiveUpdate.txt"), "version 2");
				File.WriteAllText(Path.Combine(server, "manifests.xml"),
					"<manifests>"
					+ "<manifest id=\"{5B0C1F2E-8D52-4C55-9D0B-6A3E1C2B7F10}\" version=\"1.0.0.0\"><file source=\"Old.txt\" filesize=\"1\"/></manifest>"
					+ "<manifest id=\"{0E2B7C44-1A9F-4F0E-8B3D-2C5A6D7E8F90}\" version=\"2.0.0.0\"><file source=\"App010LiveUpdate.txt\" filesize=\"9\"/></manifest>"
					+ "</manifests>");

				using (LiveUpdateComponent update = new LiveUpdateComponent(4242, new Version(1, 5), new Uri(Path.Combine(server, "manifests.xml")).AbsoluteUri))
				{
					// Only the manifest above the running version is offered.
					Assert.True(update.CheckForUpdate());
					Assert.Equal(1, update.FilesTotal);
					Assert.Equal(9, update.BytesTotal);
					Assert.Equal(MessageState.New, update.Type);

					update.StartUpdateThread();
					for (int i = 0; i < 200 && update.Status != UpdateStatus.Activated; i++)
					{
						Thread.Sleep(50);
					}
					Assert.Equal(UpdateStatus.Activated, update.Status);
					Assert.Equal("version 2", File.ReadAllText(installed));
					Assert.Equal(1, update.FilesTransferred);
				}
			}
			finally
			{
				File.Delete(installed);
				Directory.Delete(server, true);
			}
		}

		[Fact]
		public void LiveUpdate_PendingUpdateOvertakenByANewerOneIsSetAsideWithNoLoggerLeft()
		{
			string server = Path.Combine(Path.GetTempPath(), "App010Updates" + Guid.NewGuid().ToString("N"));
			Uri manifests = new Uri(Path.Combine(server, "manifests.xml"));
			Directory.CreateDirectory(server);
			try
			{
				// An update left pending: its file is not on the server.
				File.WriteAllText(manifests.LocalPath, "<manifests><manifest id=\"{7A1D2E3F-4B5C-4D6E-8F70-81920A3B4C5D}\" version=\"2.0.0.0\"><file source=\"Missing.txt\" filesize=\"1\"/></manifest></manifests>");
				ApplicationUpdaterManager updater = ApplicationUpdaterManager.GetUpdater("4343");
				using (LiveUpdateComponent update = new LiveUpdateComponent(4343, new Version(1, 5), manifests.AbsoluteUri))
				{
					updater.BeginDownload(updater.CheckForUpdates(manifests, new Version(1, 5)));
					for (int i = 0; i < 200 && updater.CheckForPendingUpdates()[0].State != UpdaterTaskState.DownloadError; i++)
					{
						Thread.Sleep(50);
					}
					// A newer update comes out, and another component, disposed, takes the shared logger with it.
					File.WriteAllText(manifests.LocalPath, File.ReadAllText(manifests.LocalPath).Replace("7A1D", "8B2E").Replace("2.0.0.0", "3.0.0.0"));
					new LiveUpdateComponent(4344, new Version(1, 5), manifests.AbsoluteUri).Dispose();

					Assert.False(update.CheckPendingUpdates());
					Assert.Empty(updater.CheckForPendingUpdates());
				}
			}
			finally
			{
				Directory.Delete(server, true);
			}
		}

		[Fact]
		public void LiveUpdate_EachRunPostsTheVersionLogToTheWebLogger()
		{
			string manifests = Path.Combine(Path.GetTempPath(), "App010Manifests" + Guid.NewGuid().ToString("N") + ".xml");
			File.WriteAllText(manifests, "<manifests></manifests>");
			System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			free.Start();
			string logger = "http://localhost:" + ((System.Net.IPEndPoint)free.LocalEndpoint).Port + "/log/";
			free.Stop();
			System.Net.HttpListener server = new System.Net.HttpListener();
			server.Prefixes.Add(logger);
			server.Start();
			try
			{
				using (LiveUpdateComponent update = new LiveUpdateComponent(4545, new Version(1, 5), new Uri(manifests).AbsoluteUri))
				{
					update.WebLoggerURI = logger;
					// More runs than the connections a host is given at once.
					for (int i = 0; i < 3; i++)
					{
						System.Threading.Tasks.Task<System.Net.HttpListenerContext> post = server.GetContextAsync();
						update.StartUpdateThread();
						Assert.True(post.Wait(10000));
						post.Result.Response.OutputStream.Write(new byte[] { 79, 75 }, 0, 2);
						post.Result.Response.Close();
					}
				}
			}
			finally
			{
				server.Close();
				File.Delete(manifests);
			}
		}

		[Fact]
		public void LiveUpdate_FinalizeWaitsForTheActivationProcessToEnd()
		{
			string folder = Path.Combine(Path.GetTempPath(), "App010Activation" + Guid.NewGuid().ToString("N"));
			string helper = Path.Combine(folder, "PostApplicationExitActivationProcess.exe");
			Directory.CreateDirectory(folder);
			File.Copy("/bin/sleep", helper);
			try
			{
				using (System.Diagnostics.Process running = System.Diagnostics.Process.Start(helper, "2"))
				{
					bool rebootRequired;
					LiveUpdateComponent.FinalizePendingFiles(out rebootRequired);
					Assert.True(running.HasExited);
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
