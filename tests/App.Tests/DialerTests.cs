using System;
using System.Linq;
using System.Windows.Forms;

using App.CallHistory;
using App.CallLists;
using App.Dialogs;
using App.Logging;
using ChangeTracking;
using Dialer;
using Drivers;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The dialer of the stand-in phone, opened as the phone explorer opens it: a number typed on
	/// its keypad and dialled, the call hung up, and the voicemail number dialled; a key sent as a
	/// tone during a call, the call held and taken back, and two calls switched.
	/// </summary>
	[Collection("Program")]
	public class DialerTests
	{
		private static bool Shown<T>(Control iParent) where T : Control
		{
			foreach (Control child in iParent.Controls)
			{
				if ((child is T && child.Visible) || Shown<T>(child))
				{
					return true;
				}
			}
			return false;
		}

		[Fact]
		public void TheDialer_DialsSendsAToneHangsUpCallsTheVoicemail_AndShowsForwarding()
		{
			PhoneBase phone = TestProgram.Phone;
			// A dashboard of its own, which closes the dialer with it.
			DashboardForm dashboard = TestProgram.OpenDashboard();
			// The voicemail number, as the phone's settings keep it.
			phone.VoiceMailNumber = "+33612000000";
			DialerPanel dialer = DialerPanel.GetInstance(phone);
			dialer.ShowDialer((IWin32Window)null);
			TestProgram.Pump(300);
			// The engine's own view of the phone's calls.
			DialCenter calls = new DialCenter(phone);
			try
			{
				foreach (char digit in "0612345678")
				{
					TestProgram.Find<Button>(dialer, "BTN_DIALNUM_" + digit).PerformClick();
				}
				TextBox number = TestProgram.Find<TextBox>(dialer, "TBC_EDIT_NUM");
				Assert.Equal("0612345678", number.Text);
				TestProgram.Find<Button>(dialer, "BTN_DIAL").PerformClick();
				TestProgram.PumpUntil(() => calls.CurrentCalls == 1, 30, "the number is not dialled");
				Assert.Equal("0612345678", ((CallEntry)calls.CurrentCallList[0]).Number);
				// The dialer reads the calls in progress each second.
				TestProgram.Pump(1500);
				TestProgram.Find<Button>(dialer, "BTN_HANGUP").PerformClick();
				TestProgram.PumpUntil(() => calls.CurrentCalls == 0, 30, "the call is not hung up");

				TestProgram.Find<Button>(dialer, "BTN_VOICEMAIL").PerformClick();
				TestProgram.PumpUntil(() => calls.CurrentCalls == 1, 30, "the voicemail is not dialled");
				Assert.Equal("+33612000000", ((CallEntry)calls.CurrentCallList[0]).Number);
				TestProgram.Pump(1500);
				TestProgram.Find<Button>(dialer, "BTN_HANGUP").PerformClick();
				TestProgram.PumpUntil(() => calls.CurrentCalls == 0, 30, "the voicemail call is not hung up");

				// The dialer's settings key opens the phone's settings on its call forwarding.
				bool forwardingShown = false;
				System.Windows.Forms.Timer answer = TestProgram.Answer<ConnectionParameters.SettingsForm>(settings =>
				{
					TestProgram.Pump(500);
					forwardingShown = Shown<ConnectionParameters.CallForwardingPanel>(settings);
					settings.Close();
				});
				// The phone's call controller refuses a channel while another of its reads waits
				// for the phone's port (up to some 10 s, the dialer reads the calls each second):
				// the settings then open without the phone's pages, and the user clicks again.
				DialCenter.Release(ref calls);
				for (int attempt = 1; !forwardingShown && attempt <= 20; attempt++)
				{
					answer.Start();
					TestProgram.Find<Button>(dialer, "BTN_DIALSETTINGS").PerformClick();
					TestProgram.Pump(1000);
				}
				answer.Stop();
				Assert.True(forwardingShown);
			}
			finally
			{
				DialCenter.Release(ref calls);
				dashboard.Close();
			}
		}

		[Fact]
		public void TheDialer_SendsATone_HoldsAndTakesBackTheCall_AndSwitchesTwoCalls()
		{
			PhoneBase phone = TestProgram.Phone;
			DashboardForm dashboard = TestProgram.OpenDashboard();
			DialerPanel dialer = DialerPanel.GetInstance(phone);
			dialer.ShowDialer((IWin32Window)null);
			DialCenter calls = new DialCenter(phone);
			// The tones the phone has taken: the engine's DTMF actions done on the phone.
			string tones = "";
			calls.MonitoringMode = EventFilter.AllEvents;
			calls.DialCenterEvent += delegate(object iSender, MonitoringEventArgs iArgs)
			{
				PhoneActionEvent done = iArgs as PhoneActionEvent;
				if (done != null && done.Action.Action == App.Sims.PhoneCommand.Dmtf && done.Action.ActionStatus == TransferState.Done)
				{
					tones += done.Action.Parameters;
				}
			};
			Func<string, M.CallState> state = iNumber => calls.CurrentCallList.Cast<CallEntry>().First(c => c.Number == iNumber).CallState;
			Action<string> dial = iNumber =>
			{
				foreach (char digit in iNumber)
				{
					TestProgram.Find<Button>(dialer, "BTN_DIALNUM_" + digit).PerformClick();
				}
				TestProgram.Find<Button>(dialer, "BTN_DIAL").PerformClick();
				TestProgram.PumpUntil(() => calls.CurrentCallList.Cast<CallEntry>().Any(c => c.Number == iNumber && c.CallState == M.CallState.Active), 30, iNumber + " is not dialled");
				// The dialer reads the calls in progress each second.
				TestProgram.Pump(1500);
			};
			Button hold = TestProgram.Find<Button>(dialer, "BTN_TRANSFERT");
			try
			{
				dial("0612345678");
				// During the call a key is a tone for the call, not a digit of a new number.
				TestProgram.Find<Button>(dialer, "BTN_DIALNUM_POUND").PerformClick();
				TestProgram.PumpUntil(() => tones == "#", 30, "the tone did not reach the phone");

				hold.PerformClick();
				TestProgram.PumpUntil(() => state("0612345678") == M.CallState.Held, 30, "the call is not held");
				TestProgram.PumpUntil(() => TestProgram.Find<Control>(dialer, "LBC_EDIT_NUM").Text.Contains("On hold"), 5, "the dialer does not show the call held");
				hold.PerformClick();
				TestProgram.PumpUntil(() => state("0612345678") == M.CallState.Active, 30, "the call is not taken back");

				// A second number, typed after the dial key, holds the first call; hold switches.
				TestProgram.Find<Button>(dialer, "BTN_DIAL").PerformClick();
				dial("0698765432");
				Assert.Equal(M.CallState.Held, state("0612345678"));
				hold.PerformClick();
				TestProgram.PumpUntil(() => state("0612345678") == M.CallState.Active && state("0698765432") == M.CallState.Held, 30, "the calls are not switched");
			}
			finally
			{
				// Hanging up ends the active calls only: the calls are joined first.
				if (calls.CurrentCalls == 2)
				{
					calls.ConferenceCall((CallEntry)calls.CurrentCallList[0]);
					TestProgram.PumpUntil(() => calls.CurrentActiveCalls == 2, 30, "the calls are not joined");
				}
				calls.HangUpAllCalls();
				TestProgram.PumpUntil(() => calls.CurrentCalls == 0, 30, "the calls are not hung up");
				DialCenter.Release(ref calls);
				dashboard.Close();
			}
			// The dashboard's close disposes the dialer while the engine runs (not the finalizer
			// at exit, once the engine is shut down).
			Assert.False(DialerPanel.HasInstance(phone));
		}
	}
}
