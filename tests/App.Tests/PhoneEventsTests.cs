using System;
using System.Linq;
using System.Windows.Forms;

using App.CallLists;
using App.Dialogs;
using App.Gallery;
using App.Logging;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The events of the phone explorer on the stand-in phone with an organiser (Standin GSM200),
	/// opened as the dashboard opens it.
	/// </summary>
	[Collection("Program")]
	public class PhoneEventsTests
	{
		private static void Command(PhoneForm iForm, string iName)
		{
			MenuStrip menu = TestProgram.Find<MenuStrip>(iForm, "menuStrip1");
			ToolStripItem item = menu.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).First(i => i.Name == iName);
			TestProgram.PumpUntil(() => item.Enabled, 60, "the command " + iName + " stays disabled");
			item.PerformClick();
		}

		private static ListViewItem Row(ListView iList, string iSummary)
		{
			return iList.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == iSummary);
		}

		[Fact]
		public void Events_AreListedAddedAndDeleted_OnThePhonesOrganiser()
		{
			PhoneBase phone = TestProgram.LockedPhone;
			if (AppHost.Dashboard == null)
			{
				AppHost.Dashboard = new DashboardForm(new OemEraProvider());
				AppHost.Dashboard.Show();
			}
			PhoneForm form = PhoneForm.OpenForPhone(phone);
			TestProgram.Pump(300);
			form.RunAction("events");
			ListView list = TestProgram.Find<ListView>(form, "listViewEvents");
			Command(form, "syncevents");
			TestProgram.PumpUntil(() => Row(list, "Dentist") != null, 60, "the phone's events are not listed");

			DateTime start = new DateTime(2024, 4, 2, 12, 15, 0);
			TestProgram.Answer<EventEditorForm>(editor =>
			{
				editor.Controls.OfType<TextBox>().First().Text = "Lunch with Bob";
				DateTimePicker[] dates = editor.Controls.OfType<DateTimePicker>().ToArray();
				dates[0].Value = start;
				dates[1].Value = start.AddMinutes(90);
				TestProgram.Find<Button>(editor, "buttonOk").PerformClick();
			});
			Command(form, "newevent");
			TestProgram.PumpUntil(() => Row(list, "Lunch with Bob") != null, 30, "the new event is not listed");

			// Read again from the phone, the event is there with its dates.
			Command(form, "syncevents");
			TestProgram.Pump(2000);
			ListViewItem lunch = Row(list, "Lunch with Bob");
			Assert.NotNull(lunch);
			Assert.Equal(start.ToLongDateString(), lunch.SubItems[1].Text);

			list.SelectedItems.Clear();
			lunch.Selected = true;
			Command(form, "deleteevent");
			TestProgram.PumpUntil(() => Row(list, "Lunch with Bob") == null, 30, "the event is not deleted");
			Command(form, "syncevents");
			TestProgram.Pump(2000);
			Assert.Null(Row(list, "Lunch with Bob"));
			Assert.NotNull(Row(list, "Dentist"));
		}
	}
}
