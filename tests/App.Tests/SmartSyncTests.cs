using System;
using System.Collections.Generic;
using System.Windows.Forms;

using App.CallLists;
using App.SmartFilterUi;
using App.SmartSyncUi;
using B;
using Configuration;
using Drivers;
using JaldeVel;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// SmartSync: the window the dashboard opens, run on the stand-in phone and the Vista
	/// back-end; then the rules its synchronizers follow.
	/// </summary>
	[Collection("Program")]
	public class SmartSyncTests
	{
		private static Contact NewContact(string iFirstName, string iName, string iNumber)
		{
			Contact contact = new Contact();
			contact.FirstName = iFirstName;
			contact.Name = iName;
			contact.PhoneNumbers = new Contact.TypedValue[] { new Contact.TypedValue(16, iNumber) };
			return contact;
		}

		private static bool Holds(Contact[] iContacts, string iName)
		{
			foreach (Contact contact in iContacts)
			{
				if (contact.Name == iName)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// SmartSync set to share the contacts of the phone and of iFolder of the Vista back-end,
		/// and nothing else.
		/// </summary>
		private static IEraseAleaSettings SyncContactsOnly(PhoneBase iPhone, App.CallHistory.Repository iFolder)
		{
			IEraseAleaSettings contacts = SettingsStore.GetItem(iPhone, ItemType.Contact);
			contacts.Enabled = true;
			contacts.Phonebook = "Vista";
			contacts.Directory = iFolder.Name;
			contacts.DirectoryId = iFolder.Id;
			contacts.Method = SyncMethod.ShareData;
			contacts.EraseData = false;
			contacts.State = SyncState.NeverSynced;
			SettingsStore.SetItem(iPhone, contacts);
			foreach (ItemType calendar in new ItemType[] { ItemType.Event, ItemType.Task })
			{
				IEraseAleaSettings item = SettingsStore.GetItem(iPhone, calendar);
				item.Enabled = false;
				SettingsStore.SetItem(iPhone, item);
			}
			return contacts;
		}

		/// <summary>
		/// Confirms each change list SmartSync shows (SyncDialog), calling iAnswered for each.
		/// </summary>
		private static Timer AnswerSyncDialogs(Action iAnswered)
		{
			Timer answer = new Timer();
			answer.Interval = 100;
			answer.Tick += delegate
			{
				SyncDialog dialog = TestProgram.OpenForm<SyncDialog>();
				if (dialog != null && dialog.Visible && dialog.Tag == null)
				{
					dialog.Tag = "answered";
					iAnswered();
					TestProgram.Find<Button>(dialog, "btnOK").PerformClick();
				}
			};
			answer.Start();
			return answer;
		}

		[Fact]
		public void SmartSync_ShareData_GivesEachSideTheOthersContacts()
		{
			PhoneBase phone = TestProgram.Phone;
			App.CallHistory.Repository root = ComponentManager.Components["Vista"].RootContact;
			App.CallHistory.Repository folder = root.SubRepositories[0];
			Contact pc = folder.CreateContact();
			pc.CopyFrom(NewContact("Ada", "Lovelace", "+33123456789"));
			folder.SaveContact(pc);
			Assert.True(phone.PhoneContacts.SynchronizeWithOptions(false));
			Contact onPhone = phone.PhoneContacts.CloneContact(NewContact("Alan", "Turing", "+44207946000"));
			phone.PhoneContacts.Save(onPhone);

			IEraseAleaSettings contacts = SyncContactsOnly(phone, folder);
			int dialogs = 0;
			Timer answer = AnswerSyncDialogs(delegate { dialogs++; });
			using (SmartSyncForm form = new SmartSyncForm(phone))
			{
				form.Show();
				Button sync = TestProgram.Find<Button>(form, "btnSync");
				TestProgram.PumpUntil(delegate { return sync.Enabled; }, 30, "Sync never enabled");
				sync.PerformClick();
				TestProgram.PumpUntil(delegate { return contacts.State != SyncState.NeverSynced && sync.Enabled; }, 120, "SmartSync did not end");
				form.Close();
			}
			answer.Stop();

			Assert.Equal(2, dialogs);
			Assert.Equal(SyncState.Done, contacts.State);
			Assert.True(contacts.LastSync > DateTime.Now.AddMinutes(-5), "last sync");
			// Read again from the phone: an entry there has one name field, the name then the
			// first name.
			Assert.True(phone.PhoneContacts.SynchronizeWithOptions(false));
			Assert.True(Holds(phone.PhoneContacts.Contacts, "Lovelace Ada"), "phone");
			folder.Purge(false);
			Assert.True(Holds(folder.Contacts, "Turing Alan"), "computer");
		}

		[Fact]
		public void SmartSync_ThreeRunsInARow_EachEndsAndTheWindowStaysUsable()
		{
			PhoneBase phone = TestProgram.Phone;
			IEraseAleaSettings contacts = SyncContactsOnly(phone, ComponentManager.Components["Vista"].RootContact.SubRepositories[0]);
			Timer answer = AnswerSyncDialogs(delegate { });
			using (SmartSyncForm form = new SmartSyncForm(phone))
			{
				form.Show();
				Button sync = TestProgram.Find<Button>(form, "btnSync");
				Control items = TestProgram.Find<Control>(form, "syncItems");
				Control buttons = TestProgram.Find<Control>(form, "f_buttonsPanel");
				// Phone replaces computer, computer replaces phone, share data (the list reads
				// computer replaces phone, phone replaces computer, share): the phone keeps its own.
				foreach (int method in new int[] { 1, 0, 2 })
				{
					TestProgram.Find<ComboBox>(form, "cboMethod").SelectedIndex = method;
					TestProgram.PumpUntil(delegate { return sync.Enabled; }, 30, "Sync never enabled");
					sync.PerformClick();
					TestProgram.PumpUntil(delegate { return sync.Enabled; }, 120, "SmartSync did not end");
					Assert.Equal(SyncState.Done, contacts.State);
					// The items are back over the room above the buttons, no more: the next run's
					// collapse ends when the window has shrunk to its buttons.
					Assert.Equal(buttons.Top, items.Bottom);
				}
				TestProgram.Find<Button>(form, "btnClose").PerformClick();
				Assert.True(form.IsDisposed, "the window did not close");
			}
			answer.Stop();
		}

		[Fact]
		public void SmartSync_ComputerReplacesPhone_KeepsTheNameOfAOneNameContact()
		{
			PhoneBase phone = TestProgram.Phone;
			App.CallHistory.Repository folder = ComponentManager.Components["Vista"].RootContact.SubRepositories[0];
			Contact pc = folder.CreateContact();
			pc.CopyFrom(NewContact("Hypatia", "", "+302101234567"));
			folder.SaveContact(pc);
			IEraseAleaSettings contacts = SyncContactsOnly(phone, folder);
			Timer answer = AnswerSyncDialogs(delegate { });
			using (SmartSyncForm form = new SmartSyncForm(phone))
			{
				form.Show();
				Button sync = TestProgram.Find<Button>(form, "btnSync");
				// Share data, then computer replaces phone.
				foreach (int method in new int[] { 2, 0 })
				{
					TestProgram.Find<ComboBox>(form, "cboMethod").SelectedIndex = method;
					TestProgram.PumpUntil(delegate { return sync.Enabled; }, 30, "Sync never enabled");
					sync.PerformClick();
					TestProgram.PumpUntil(delegate { return sync.Enabled; }, 120, "SmartSync did not end");
					Assert.Equal(SyncState.Done, contacts.State);
				}
				form.Close();
			}
			answer.Stop();

			Assert.True(phone.PhoneContacts.SynchronizeWithOptions(false));
			Assert.True(Holds(phone.PhoneContacts.Contacts, "Hypatia"), "phone");
		}

		/// <summary>
		/// A contact store kept in memory, as a side of a synchronization.
		/// </summary>
		private class MemoryRepository : App.CallHistory.Repository
		{
			public List<Contact> Items = new List<Contact>();

			public MemoryRepository()
				: base(null, "MEMORY")
			{
			}

			public override Contact[] Contacts { get { return Items.ToArray(); } }
			public override void SaveContact(Contact iContact) { if (!Items.Contains(iContact)) Items.Add(iContact); }
			public override void DeleteContact(Contact iContact) { Items.Remove(iContact); }
			public override Contact CopyContact(Contact iCopyOf) { Contact copy = new Contact(); copy.CopyFrom(iCopyOf); return copy; }
			public override bool HasPendingChanges() { return false; }
			public override void Refresh() { }
			public override bool Purge(bool iEraseAlea) { return true; }
			public override bool IsAvailable() { return true; }
		}

		private static ContactSynchronizer Plan(MemoryRepository iComputer, MemoryRepository iPhone, SyncMethod iMethod, bool iEraseData, string iFilterId)
		{
			ContactSettings settings = new ContactSettings();
			settings.Method = iMethod;
			settings.EraseData = iEraseData;
			settings.SelectedFilterId = iFilterId;
			return new ContactSynchronizer("computer", new ContactSource(iComputer), "phone", new ContactSource(iPhone), settings);
		}

		[Fact]
		public void ShareData_CreatesTheMissingContactsAndCompletesThePairedOnes_DeletingNothing()
		{
			MemoryRepository computer = new MemoryRepository();
			MemoryRepository phone = new MemoryRepository();
			Contact adaOnComputer = NewContact("Ada", "Lovelace", "+33123456789");
			adaOnComputer.Company = "Analytical Engines";
			computer.Items.Add(adaOnComputer);
			computer.Items.Add(NewContact("Grace", "Hopper", "+1202555010"));
			phone.Items.Add(NewContact("Ada", "Lovelace", "+33123456789"));
			phone.Items.Add(NewContact("Alan", "Turing", "+44207946000"));

			ContactSynchronizer sync = Plan(computer, phone, SyncMethod.ShareData, true, "");
			Assert.Equal(new int[] { 1, 0, 0, 1, 1, 0 }, new int[] { sync.FirstToCreate, sync.FirstToModify, sync.FirstToDelete, sync.SecondToCreate, sync.SecondToModify, sync.SecondToDelete });
			sync.BuildChangeList();
			sync.UpdateFirst();
			sync.UpdateSecond();

			Assert.Equal(3, computer.Items.Count);
			Assert.Equal(3, phone.Items.Count);
			Assert.Equal("Analytical Engines", phone.Items.Find(delegate(Contact c) { return c.Name == "Lovelace"; }).Company);
			Assert.Empty(sync.FirstRepErrors);
			Assert.Empty(sync.SecondRepErrors);
		}

		[Fact]
		public void ReplaceOnDevice_MirrorsTheComputerOnThePhone_AndEraseDataStartsFromAnEmptyPhone()
		{
			MemoryRepository computer = new MemoryRepository();
			MemoryRepository phone = new MemoryRepository();
			Contact ada = NewContact("Ada", "Lovelace", "+33123456789");
			ada.Note = "first programmer";
			computer.Items.Add(ada);
			phone.Items.Add(NewContact("Ada", "Lovelace", "+33123456789"));
			phone.Items.Add(NewContact("Alan", "Turing", "+44207946000"));

			ContactSynchronizer replace = Plan(computer, phone, SyncMethod.ReplaceOnDevice, false, "");
			Assert.Equal(new int[] { 0, 0, 0, 0, 1, 1 }, new int[] { replace.FirstToCreate, replace.FirstToModify, replace.FirstToDelete, replace.SecondToCreate, replace.SecondToModify, replace.SecondToDelete });
			ContactSynchronizer erase = Plan(computer, phone, SyncMethod.ReplaceOnDevice, true, "");
			Assert.Equal(new int[] { 1, 0, 2 }, new int[] { erase.SecondToCreate, erase.SecondToModify, erase.SecondToDelete });

			replace.BuildChangeList();
			replace.UpdateSecond();
			Assert.Single(phone.Items);
			Assert.Equal("first programmer", phone.Items[0].Note);
			Assert.Single(computer.Items);
		}

		[Fact]
		public void TheSmartFilter_KeepsTheContactsItRejectsOffThePhone()
		{
			FilterSet set = new FilterSet();
			set.Name = "Engineers";
			set.MatchRule = ItemScope.All;
			FilterClause clause = new FilterClause();
			clause.Field = ContactField.Org;
			clause.Rule = FilterOperator.Has;
			clause.Value = "engine";
			set.AddFilterItem(clause);
			FilterSetCatalog catalog = FilterSetCatalog.GetInstance();
			catalog.Add(set);
			try
			{
				MemoryRepository computer = new MemoryRepository();
				Contact ada = NewContact("Ada", "Lovelace", "+33123456789");
				ada.Company = "Analytical Engines";
				computer.Items.Add(ada);
				computer.Items.Add(NewContact("Grace", "Hopper", "+1202555010"));
				ContactSynchronizer sync = Plan(computer, new MemoryRepository(), SyncMethod.ShareData, false, set.Id);
				sync.BuildChangeList();
				Assert.Single(sync.SecondOps);
				Assert.Equal("Lovelace", sync.SecondOps[0].Source.Name);
			}
			finally
			{
				catalog.Remove(set);
			}
		}

		[Fact]
		public void TheSmartFilter_OnEmail_TakesAContactWithNoEmailAsHavingNotTheText()
		{
			// Grace has no email address: "email has 'example'" rejects her, "has not" keeps her.
			FilterClause clause = new FilterClause { Field = ContactField.eMail, Rule = FilterOperator.Has, Value = "example" };
			FilterSet set = new FilterSet { MatchRule = ItemScope.All };
			set.AddFilterItem(clause);
			FilterSetCatalog.GetInstance().Add(set);
			try
			{
				Contact grace = NewContact("Grace", "Hopper", "+1202555010");
				Assert.True(new FilterEvaluator(set.Id).Matches(grace));
				clause.Rule = FilterOperator.HasNot;
				Assert.False(new FilterEvaluator(set.Id).Matches(grace));
			}
			finally
			{
				FilterSetCatalog.GetInstance().Remove(set);
			}
		}

		[Fact]
		public void TheSmartFilter_TakesAMissingFirstNameAsEmpty()
		{
			// A PIM contact whose back-end gives no first name: "first name is empty" keeps it.
			FilterSet set = new FilterSet { MatchRule = ItemScope.All };
			set.AddFilterItem(new FilterClause { Field = ContactField.FirstName, Rule = FilterOperator.IsEmpty });
			FilterSetCatalog.GetInstance().Add(set);
			try
			{
				MapiLibrary.ContactItem item = new MapiLibrary.ContactItem { Lastname = "Hopper", Firstname = null };
				Assert.False(new FilterEvaluator(set.Id).Matches(new OutlookContact(item, null)));
			}
			finally
			{
				FilterSetCatalog.GetInstance().Remove(set);
			}
		}

		[Fact]
		public void TheDateWindow_KeepsTheEntriesFromBeforeUntilAfterToday()
		{
			CalendarSettings settings = new CalendarSettings(ItemType.Event);
			settings.Filter = true;
			settings.DateBefore = 1;
			settings.DateBeforeType = SmartSyncDateType.Month;
			settings.DateAfter = 2;
			settings.DateAfterType = SmartSyncDateType.Day;
			DateTime now = new DateTime(2024, 3, 15, 10, 0, 0);
			Assert.True(settings.IsInWindow(new DateTime(2024, 2, 15), now));
			Assert.False(settings.IsInWindow(new DateTime(2024, 2, 14, 23, 0, 0), now));
			Assert.True(settings.IsInWindow(new DateTime(2024, 3, 17, 23, 59, 0), now));
			Assert.False(settings.IsInWindow(new DateTime(2024, 3, 18), now));
			Assert.True(settings.IsInWindow(DateTime.MinValue, now));
			settings.Filter = false;
			Assert.True(settings.IsInWindow(new DateTime(1990, 1, 1), now));
		}
	}
}
