using System;
using System.Runtime.InteropServices;
using System.Threading;

using App.CallHistory;
using App.CallLists;
using App.CallLog;
using App.Printing;
using ChangeTracking;
using Configuration;
using Drivers;
using Xunit;

namespace App.PhoneEngine.Tests
{
	/// <summary>
	/// The engine's jobs that rest on what the stand-in phones of stubs/serialportLib do beyond
	/// answering commands: a call the network makes to the phone, the organiser of the phone
	/// GSM200 (its calendar over AT, driven by 010's ModemDriver), whose SIM asks for its PIN, and
	/// the MMS and to-dos of the phone GSM400 (sync AT objects, driven by 010's SyncClientDriver).
	/// </summary>
	[Collection("Engine")]
	public class DeviceJobTests
	{
		/// <summary>
		/// The stand-in network calls a stand-in phone (stubs/serialportLib, not a serialportLib.dll
		/// function): the phone rings as when a caller dials its number.
		/// </summary>
		[DllImport("serialportLib.dll")]
		private static extern int StandinNetwork_Call(long iImei, string iNumber);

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
		public void Calls_AnIncomingCallRingsAndIsAnswered()
		{
			// The call log file outlives the run, so only a call of this run counts.
			DateTime rang = DateTime.Now.AddSeconds(-1);
			DialCenter center = new DialCenter(Engine.Phone);
			// The dialer waiting for calls: it hears the phone's RING and then reads its calls.
			center.MonitoringMode = EventFilter.RingDetect;
			try
			{
				WaitUntil(() => center.IsMonitoring, "The dial center did not start monitoring.");
				Thread.Sleep(1000);
				Assert.Equal(1, StandinNetwork_Call(long.Parse(Engine.StandinSerial), "+33622222222"));
				WaitUntil(() => center.CurrentIncomingCalls == 1, "The phone's incoming call was not seen.");
				CallEntry call = null;
				foreach (CallEntry one in center.CurrentCallList)
				{
					call = one;
				}
				Assert.Equal("+33622222222", call.Number);
				Assert.True(center.AnswerCall(call));
				WaitUntil(() => center.CurrentActiveCalls == 1 && center.CurrentIncomingCalls == 0, "The call was not answered.");
				center.HangUpAllCalls();
				WaitUntil(() => center.CurrentCalls == 0, "The call was not hung up.");
			}
			finally
			{
				DialCenter.Release(ref center);
			}
			CallRecord logged = EngineJobTests.LoggedCall("+33622222222", rang);
			Assert.NotNull(logged);
			Assert.Equal(CallRecord.CallStatus.IncomingReplied, logged.CallState);
		}

		private static global::Configuration.RepositoryEvent FindEvent(DeviceSyncStore iStore, string iSummary)
		{
			foreach (global::Configuration.RepositoryEvent e in iStore.Events)
			{
				if (e.Summary == iSummary)
				{
					return e;
				}
			}
			return null;
		}

		/// <summary>
		/// A new item of iStore named iSummary, iSet on it, written to the phone and read back
		/// (iCheck on what is read), then deleted: read again, it is gone and iKept is still there.
		/// </summary>
		private static void WrittenReadBackAndDeleted(DeviceSyncStore iStore, string iSummary, Action<global::Configuration.RepositoryEvent> iSet, Action<global::Configuration.RepositoryEvent> iCheck, string iKept)
		{
			global::Configuration.RepositoryEvent item = iStore.NewEvent();
			item.Summary = iSummary;
			iSet(item);
			iStore.AddEvent(item);
			Assert.False(string.IsNullOrEmpty(item.MeId));

			// Read again from the phone, the new item is there as it was written.
			Assert.True(iStore.Reload(true));
			item = FindEvent(iStore, iSummary);
			Assert.NotNull(item);
			iCheck(item);

			iStore.DeleteEvent(item);
			Assert.True(iStore.Reload(true));
			Assert.Null(FindEvent(iStore, iSummary));
			Assert.NotNull(FindEvent(iStore, iKept));
		}

		[Fact]
		public void Calendar_EventsAreReadWrittenAndDeletedOnThePhone()
		{
			// The phone whose SIM asks for its PIN: the engine got it from the prompt Engine.Start
			// registers.
			PhoneBase phone = Engine.Connected(Engine.LockedSerial);
			Assert.True(phone.HasEvents);
			DeviceSyncStore events = phone.Events;
			Assert.True(events.CanBeSynchronized);

			// The phone's first contents, read from its organiser.
			Assert.True(events.Reload(true));
			global::Configuration.RepositoryEvent dentist = FindEvent(events, "Dentist");
			Assert.NotNull(dentist);
			Assert.Equal(new DateTime(2024, 3, 18, 9, 30, 0), dentist.StartDate);
			Assert.Equal(new DateTime(2024, 3, 18, 10, 30, 0), dentist.EndDate);

			DateTime start = new DateTime(2024, 4, 2, 12, 15, 0);
			WrittenReadBackAndDeleted(events, "Lunch with Bob",
				x => { x.StartDate = start; x.EndDate = start.AddMinutes(90); },
				x => { Assert.Equal(start, x.StartDate); Assert.Equal(start.AddMinutes(90), x.EndDate); },
				"Dentist");

			// A title holding the letters of the phone's final OK is read as an event all the same.
			WrittenReadBackAndDeleted(events, "TOKYO trip",
				x => { x.StartDate = start; x.EndDate = start.AddMinutes(90); },
				x => Assert.Equal(start, x.StartDate),
				"Dentist");
		}

		private static StoredMessage FindMms(IMailboxNode iFolder, string iSubject)
		{
			foreach (StoredMessage index in iFolder.Indexes)
			{
				IDeviceMessage message = iFolder.GetMessage(index.MessageId);
				if (index.IsMms && message != null && message.Msg.Subject == iSubject)
				{
					return index;
				}
			}
			return null;
		}

		[Fact]
		public void Mms_TheInboxIsReadOneIsSentAndOneDeleted()
		{
			PhoneBase phone = Engine.Connected(Engine.SyncSerial);
			Assert.True(phone.HasMmsStorage);
			Assert.True(phone.CanSendMms);
			MessageStore store = phone.MsgMgr;

			// The received MMS of the phone's store goes to the inbox, with its text part.
			store.Receive();
			IMailboxNode inbox = store.Root.AddChild("@INBOX");
			StoredMessage holiday = FindMms(inbox, "Holiday");
			Assert.NotNull(holiday);
			Assert.Contains("Greetings from the sea", inbox.GetMessage(holiday.MessageId).Msg.Text);
			Assert.True(store.HasPhoneKey(holiday));

			// An MMS with a picture, sent through the phone: the one recipient's result is "0".
			Connections.MessageEnvelope mms = new Connections.MessageEnvelope();
			mms.RecipientsText = "+33698765432";
			mms.Msg.Recipients = new string[] { "+33698765432" };
			mms.Msg.Message.Type = App.Core.SmsMessage.MessageType.MMS;
			mms.Msg.Subject = "Photo";
			mms.Msg.Text = "Seen from the boat";
			mms.Msg.Message.AddEnclosure("boat.gif", System.Text.Encoding.ASCII.GetBytes("GIF89a"));
			Exception[] errors = store.SendAllMessages(new IDeviceMessage[] { mms });
			Assert.Null(errors[0]);
			Assert.Equal(new string[] { "0" }, mms.Msg.Result);

			// Deleted from the phone: read again, the phone no longer holds it.
			store.DeleteMessage(holiday);
			store.SaveIndex();
			store.Receive();
			Assert.False(store.HasPhoneKey(holiday));
		}

		[Fact]
		public void ToDos_AreReadWrittenAndDeletedOnThePhone()
		{
			DeviceSyncStore todos = Engine.Connected(Engine.SyncSerial).ToDos;
			Assert.True(todos.CanBeSynchronized);
			Assert.True(todos.Reload(true));
			Assert.NotNull(FindEvent(todos, "Buy flowers"));

			DateTime due = new DateTime(2024, 4, 5, 8, 0, 0);
			WrittenReadBackAndDeleted(todos, "Call the plumber", x => x.DueDate = due, x => Assert.Equal(due, x.DueDate), "Buy flowers");
		}
	}
}
