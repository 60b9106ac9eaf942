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
		[Fact]
		public void Events_AreListedAddedAndDeleted_OnThePhonesOrganiser()
		{
			PhoneForm form = TestProgram.OpenExplorer(TestProgram.LockedPhone, "events");
			ListView list = TestProgram.Find<ListView>(form, "listViewEvents");
			TestProgram.Command(form, "syncevents");
			TestProgram.PumpUntil(() => PhoneExplorerTests.Row(list, "Dentist") != null, 60, "the phone's events are not listed");

			DateTime start = new DateTime(2024, 4, 2, 12, 15, 0);
			TestProgram.Answer<EventEditorForm>(editor =>
			{
				editor.Controls.OfType<TextBox>().First().Text = "Lunch with Bob";
				DateTimePicker[] dates = editor.Controls.OfType<DateTimePicker>().ToArray();
				dates[0].Value = start;
				dates[1].Value = start.AddMinutes(90);
				TestProgram.Find<Button>(editor, "buttonOk").PerformClick();
			});
			TestProgram.Command(form, "newevent");
			TestProgram.PumpUntil(() => PhoneExplorerTests.Row(list, "Lunch with Bob") != null, 30, "the new event is not listed");

			// Read again from the phone, the event is there with its dates.
			TestProgram.Command(form, "syncevents");
			TestProgram.Pump(2000);
			ListViewItem lunch = PhoneExplorerTests.Row(list, "Lunch with Bob");
			Assert.NotNull(lunch);
			Assert.Equal(start.ToLongDateString(), lunch.SubItems[1].Text);

			list.SelectedItems.Clear();
			lunch.Selected = true;
			TestProgram.Command(form, "deleteevent");
			TestProgram.PumpUntil(() => PhoneExplorerTests.Row(list, "Lunch with Bob") == null, 30, "the event is not deleted");
			TestProgram.Command(form, "syncevents");
			TestProgram.Pump(2000);
			Assert.Null(PhoneExplorerTests.Row(list, "Lunch with Bob"));
			Assert.NotNull(PhoneExplorerTests.Row(list, "Dentist"));
		}
	}
}
