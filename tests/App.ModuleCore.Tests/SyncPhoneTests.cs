using System;
using System.Collections;
using System.Linq;

using App.Configuration;
using App.Contacts;
using App.Contacts.Sim;
using App.Contacts2;
using App.Core;
using App.Phonebook;
using App.Storage;
using AutoClickHazardousDevice;
using CellBroadcast;
using DriveSwitching;
using Devices;
using SmartConnect;
using Xunit;

namespace App.ModuleCore.Tests
{
	/// <summary>
	/// The jobs of the sync client driver class (App.Core.SyncClientDriver, Drivers/standin400.drv)
	/// on the stand-in phone GSM400 of stubs/serialportLib: its MMS store and MMS sender, and its
	/// to-dos, over the phone's sync AT commands. They share the phones with the other stand-in
	/// phone tests, so they run in the same collection.
	/// </summary>
	[Collection("StandinPhone")]
	public class SyncPhoneTests : IDisposable
	{
		private const string Imei = "356938035643833";

		private readonly SyncClientDriver driver;
		private readonly Channel channel;

		public SyncPhoneTests()
		{
			driver = (SyncClientDriver)App010Drivers.CreateDriver(Imei);
			driver.OutphoneSupported = true;
			driver.ATCommandsCache = new AtCommandCache();
			driver.InitializeChannels();
			channel = driver.OpenChannelForOwner(DeviceCatalog.PortFeatures.ATCmds, "SyncPhoneTests");
		}

		public void Dispose()
		{
			if (channel != null)
			{
				channel.Close();
			}
			DeviceCatalog.Stop();
		}

		private string[] MmsIn(string iFolder)
		{
			ArrayList objects = new ArrayList();
			driver.GetCategory("MMS", null).GetObjects(channel, objects);
			return objects.Cast<PhoneSyncClient.SyncEntry>().Where(e => e.LocationCode == iFolder).Select(e => e.EntryId).ToArray();
		}

		private void SendMms(string[] iTo)
		{
			SmsMessage message = new SmsMessage();
			message.Recipients = iTo;
			message.Subject = "Re: Holiday";
			message.Text = "Lovely";
			string transaction;
			string messageId;
			driver.MmsSendApi.SendMessage(channel, message.ToMessageData(), out transaction, out messageId);
		}

		[Fact]
		public void MmsAreListedReadSentAndDeleted()
		{
			IMmsStorage store = driver.MmsStorageApi;
			string inbox = store.ListAleaIds(channel).Single(id => id.EndsWith("-" + (int)MessageFolder.InBox));
			AleaEntry entry = store.GetAleaEntry(channel, inbox);
			Assert.Equal(MessageFolder.InBox, entry.Location);
			SmsMessage received = SmsMessage.FromMmsPdu(entry.Pdu);
			Assert.Equal("+33612345678", received.Sender);
			Assert.Equal("Holiday", received.Subject);
			Assert.Equal(new DateTime(2024, 3, 5, 10, 15, 0), received.RecvDate);

			// The sent message is uploaded, sent by the phone, and kept in its sent folder.
			string[] sentBefore = MmsIn("SENTBOX");
			SendMms(new string[] { "+33612345678" });
			string sent = MmsIn("SENTBOX").Except(sentBefore).Single();
			Assert.Contains("Lovely", System.Text.Encoding.UTF8.GetString(driver.SyncAT.ReadObjectData((AtChannel)channel, sent)));

			store.RemoveAlea(channel, inbox);
			Assert.DoesNotContain(inbox, store.ListAleaIds(channel));
		}

		[Fact]
		public void MmsThatTheNetworkRefusesFailsWithThePhonesStatus()
		{
			// No recipient: the phone takes the message but its network refuses to send it.
			GsmErrorException error = Assert.Throws<GsmErrorException>(() => SendMms(new string[0]));
			Assert.Equal(65011, (int)error.GenericError);
		}

		[Fact]
		public void ToDosAreReadWrittenAndReadBack()
		{
			IEventStore todos = driver.VToDoApi;
			ArrayList ids = new ArrayList();
			todos.ListEventIds(channel, ids);
			Assert.Contains(ids.Cast<string>(), id => todos.GetEvent(channel, id).GetTextOr("SUMMARY", null) == "Buy flowers");

			CalendarEntry todo = new CalendarEntry("VTODO");
			todo.AddField(new VCardField("SUMMARY", "Call the plumber"));
			todo.AddField(new VCardField("DUE", "20240322T170000"));
			string added = todos.SaveEvent(channel, todo, null);
			Assert.Equal("20240322T170000", todos.GetEvent(channel, added).GetTextOr("DUE", null));

			// Written again in place, under the same id.
			todo.RemoveFieldsNamed("SUMMARY");
			todo.AddField(new VCardField("SUMMARY", "Plumber called"));
			Assert.Equal(added, todos.SaveEvent(channel, todo, added));
			Assert.Equal("Plumber called", todos.GetEvent(channel, added).GetTextOr("SUMMARY", null));
			ids.Clear();
			todos.ListEventIds(channel, ids);
			Assert.Contains(added, ids.Cast<string>());
		}
	}
}
