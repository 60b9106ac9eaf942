using System;
using System.Linq;
using System.Windows.Forms;

using App.CallHistory;
using App.CallLists;
using App.Dialogs;
using App.Logging;
using Dialer;
using Drivers;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The dialer of the stand-in phone, opened as the phone explorer opens it: a number typed on
	/// its keypad and dialled, a key sent as a tone during the call, the call hung up, and the
	/// voicemail number dialled.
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
			dialer.a((IWin32Window)null);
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

				// During the call a key is a tone for the call, not a digit of a new number.
				TestProgram.Find<Button>(dialer, "BTN_DIALNUM_5").PerformClick();
				Assert.DoesNotContain("5", number.Visible ? number.Text : "");
				Assert.Equal(1, calls.CurrentCalls);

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
				TestProgram.Answer<ConnectionParameters.SettingsForm>(settings =>
				{
					TestProgram.Pump(500);
					forwardingShown = Shown<ConnectionParameters.CallForwardingPanel>(settings);
					settings.Close();
				});
				// The phone's call controller refuses a channel while another of its reads waits
				// for the phone's port (up to some 10 s, the dialer reads the calls each second):
				// the user clicks again.
				DialCenter.Release(ref calls);
				for (int attempt = 1; ; attempt++)
				{
					try
					{
						TestProgram.Find<Button>(dialer, "BTN_DIALSETTINGS").PerformClick();
						break;
					}
					catch (InvalidOperationException) when (attempt < 20)
					{
						TestProgram.Pump(1000);
					}
				}
				Assert.True(forwardingShown);
			}
			finally
			{
				DialCenter.Release(ref calls);
				dashboard.Close();
			}
		}
	}
}
