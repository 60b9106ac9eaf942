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
	/// The events and to-dos of the phone explorer on the stand-in phones with an organiser
	/// (Standin GSM200) and with sync AT to-dos (Standin GSM400), opened as the dashboard opens it.
	/// </summary>
	[Collection("Program")]
	public class PhoneEventsTests
	{
		/// <summary>
		/// The explorer's group iGroup of iPhone, read from the phone until iListed is listed.
		/// </summary>
		private static PhoneForm OpenRead(PhoneBase iPhone, string iGroup, string iListed, out ListView oList)
		{
			PhoneForm form = TestProgram.OpenExplorer(iPhone, iGroup);
			ListView list = TestProgram.Find<ListView>(form, "listViewEvents");
			TestProgram.Command(form, "syncevents");
			TestProgram.PumpUntil(() => PhoneExplorerTests.Row(list, iListed) != null, 60, "the phone's " + iGroup + " are not listed");
			oList = list;
			return form;
		}

		/// <summary>
		/// The event editor answered: iSummary typed, its date boxes given iDates, then OK.
		/// </summary>
		private static void AnswerEditor(string iSummary, params DateTime[] iDates)
		{
			TestProgram.Answer<EventEditorForm>(editor =>
			{
				editor.Controls.OfType<TextBox>().First().Text = iSummary;
				DateTimePicker[] dates = editor.Controls.OfType<DateTimePicker>().ToArray();
				for (int i = 0; i < iDates.Length; i++)
				{
					dates[i].Value = iDates[i];
				}
				TestProgram.Find<Button>(editor, "buttonOk").PerformClick();
			});
		}

		/// <summary>
		/// iCommand of the form answered with the editor, until iSummary is listed.
		/// </summary>
		private static void Edit(PhoneForm iForm, ListView iList, string iCommand, string iSummary, params DateTime[] iDates)
		{
			AnswerEditor(iSummary, iDates);
			TestProgram.Command(iForm, iCommand);
			TestProgram.PumpUntil(() => PhoneExplorerTests.Row(iList, iSummary) != null, 30, iSummary + " is not listed");
		}

		[Fact]
		public void Events_AreListedAddedAndDeleted_OnThePhonesOrganiser()
		{
			ListView list;
			PhoneForm form = OpenRead(TestProgram.LockedPhone, "events", "Dentist", out list);
			DateTime start = new DateTime(2024, 4, 2, 12, 15, 0);
			Edit(form, list, "newevent", "Lunch with Bob", start, start.AddMinutes(90));

			// Read again from the phone, the event is there with its dates.
			TestProgram.Command(form, "syncevents");
			TestProgram.Pump(2000);
			ListViewItem lunch = PhoneExplorerTests.Row(list, "Lunch with Bob");
			Assert.NotNull(lunch);
			Assert.Equal(start.ToLongDateString(), lunch.SubItems[1].Text);

			// Deleted with an event just added, not read again from the phone.
			Edit(form, list, "newevent", "Coffee with Ann", start, start.AddMinutes(30));
			list.SelectedItems.Clear();
			PhoneExplorerTests.Row(list, "Lunch with Bob").Selected = true;
			PhoneExplorerTests.Row(list, "Coffee with Ann").Selected = true;
			TestProgram.Command(form, "deleteevent");
			TestProgram.PumpUntil(() => PhoneExplorerTests.Row(list, "Lunch with Bob") == null && PhoneExplorerTests.Row(list, "Coffee with Ann") == null, 30, "the events are not deleted");
			TestProgram.Command(form, "syncevents");
			TestProgram.Pump(2000);
			Assert.Null(PhoneExplorerTests.Row(list, "Lunch with Bob"));
			Assert.Null(PhoneExplorerTests.Row(list, "Coffee with Ann"));
			Assert.NotNull(PhoneExplorerTests.Row(list, "Dentist"));
		}

		[Fact]
		public void ToDos_AreListedAddedAndEdited_OverSyncAt()
		{
			// The phone's to-dos are read on a port with the to-do feature; without one the read
			// fails in the explorer's error dialog.
			Assert.True(TestProgram.SyncPhone.ToDos.CanBeSynchronized);
			ListView list;
			PhoneForm form = OpenRead(TestProgram.SyncPhone, "todos", "Buy flowers", out list);
			DateTime due = new DateTime(2024, 4, 5, 8, 0, 0);
			Edit(form, list, "newevent", "Call the plumber", due);

			list.SelectedItems.Clear();
			PhoneExplorerTests.Row(list, "Call the plumber").Selected = true;
			Edit(form, list, "editevent", "Call the plumber again", due.AddDays(1));

			// Read again from the phone, the edited to-do is there with its due date.
			TestProgram.Command(form, "syncevents");
			TestProgram.Pump(2000);
			ListViewItem edited = PhoneExplorerTests.Row(list, "Call the plumber again");
			Assert.NotNull(edited);
			Assert.Equal(due.AddDays(1).ToLongDateString(), edited.SubItems[1].Text);
			Assert.Null(PhoneExplorerTests.Row(list, "Call the plumber"));
			Assert.NotNull(PhoneExplorerTests.Row(list, "Buy flowers"));
		}
	}
}
