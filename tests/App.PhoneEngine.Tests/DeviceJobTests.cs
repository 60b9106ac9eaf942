using System;
using System.Runtime.InteropServices;
using System.Threading;

using App.CallHistory;
using App.CallLists;
using App.CallLog;
using App.Printing;
using ChangeTracking;
using Drivers;
using Xunit;

namespace App.PhoneEngine.Tests
{
	/// <summary>
	/// The engine's jobs that rest on what the stand-in phones of stubs/serialportLib do beyond
	/// answering commands: a call the network makes to the phone, and the organiser of the phone
	/// GSM200 (its calendar over AT, driven by 010's ModemDriver), whose SIM asks for its PIN.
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

			global::Configuration.RepositoryEvent lunch = events.NewEvent();
			lunch.Summary = "Lunch with Bob";
			lunch.StartDate = new DateTime(2024, 4, 2, 12, 15, 0);
			lunch.EndDate = new DateTime(2024, 4, 2, 13, 45, 0);
			events.AddEvent(lunch);
			Assert.False(string.IsNullOrEmpty(lunch.MeId));

			// Read again from the phone, the new event is there as it was written.
			Assert.True(events.Reload(true));
			lunch = FindEvent(events, "Lunch with Bob");
			Assert.NotNull(lunch);
			Assert.Equal(new DateTime(2024, 4, 2, 12, 15, 0), lunch.StartDate);
			Assert.Equal(new DateTime(2024, 4, 2, 13, 45, 0), lunch.EndDate);

			events.DeleteEvent(lunch);
			Assert.True(events.Reload(true));
			Assert.Null(FindEvent(events, "Lunch with Bob"));
			Assert.NotNull(FindEvent(events, "Dentist"));
		}
	}
}
