using System;
using System.Drawing;
using System.IO;

using App.CallHistory;
using App.CallLists;
using App.CallLog;
using App.Printing;
using App.Sims;
using App.Telephony;
using ChangeTracking;
using Configuration;
using Connections;
using JaldeVel;
using Xunit;
using MessageStore = App.Printing.MessageStore;

namespace App.PhoneEngine.Tests
{
	/// <summary>
	/// The rules the jobs rest on, through the engine's own classes and the files they keep:
	/// preferences, call logs, the message cache and PDUs, duplicate merging and change tracking,
	/// skins and printing.
	/// </summary>
	[Collection("Engine")]
	public class EngineRuleTests
	{
		public EngineRuleTests()
		{
			TestProductSettings.Set();
			// Keeps the data folder beside the engine, as a product with
			// StoreDataInApplicationDrive does at the start.
			i.AppPaths.A(true);
		}

		private static Contact.TypedValue[] Values(params string[] iValues)
		{
			Contact.TypedValue[] r = new Contact.TypedValue[iValues.Length];
			for (int n = 0; n < iValues.Length; n++)
			{
				r[n] = new Contact.TypedValue(0, iValues[n]);
			}
			return r;
		}

		#region Preferences

		[Fact]
		public void Preferences_AreSavedAndReadBackWithTheSecretsCiphered()
		{
			UserPreferences.DefaultMobileSN = Engine.StandinSerial;
			UserPreferences.SyncUse = PrefSyncUse.SmartSync;
			UserPreferences.WisprPassword = "s3cret-pass";
			Assert.True(UserPreferences.SavePreferences());
			Assert.DoesNotContain("s3cret-pass", File.ReadAllText(UserPreferences.PreferencesPath));

			UserPreferences.DefaultMobileSN = "";
			UserPreferences.SyncUse = PrefSyncUse.NotAvailable;
			UserPreferences.WisprPassword = "";
			UserPreferences.LoadPreferences();

			Assert.Equal(Engine.StandinSerial, UserPreferences.DefaultMobileSN);
			Assert.Equal(PrefSyncUse.SmartSync, UserPreferences.SyncUse);
			Assert.Equal("s3cret-pass", UserPreferences.WisprPassword);
		}

		[Fact]
		public void Preferences_AClearedWisprPasswordStaysClearedWhenReadBack()
		{
			UserPreferences.WisprPassword = "s3cret-pass";
			Assert.True(UserPreferences.SavePreferences());
			UserPreferences.WisprPassword = "";
			Assert.True(UserPreferences.SavePreferences());

			UserPreferences.LoadPreferences();

			Assert.True(String.IsNullOrEmpty(UserPreferences.WisprPassword));
		}

		#endregion

		#region Call logs

		[Fact]
		public void CallLog_BinaryFileRoundTrip()
		{
			TestPhone phone = new TestPhone("calls" + Guid.NewGuid().ToString("N"));
			DateTime start = new DateTime(2024, 3, 5, 10, 15, 0, DateTimeKind.Utc);
			CallRecordList calls = new CallRecordList(CallRecordList.CallStorage.AllCalls, CallRecordList.CallSortOrder.NewestFirst);
			// An international number (type 0x91) given without its '+' gets one.
			calls.Add(new CallRecord(new i.CallTimeline.TimedCall(M.CallDirectionKind.Outgoing, M.CallState.Released, "33612345678", 0x91, start, TimeSpan.FromSeconds(90)), CallRecord.CallStatus.OutgoingTerminated));
			calls.Add(new CallRecord(new p.DeviceCall(2, M.CallState.Released, M.CallDirectionKind.Incoming, "0140000000", 129, false), CallRecord.CallStatus.IncomingMissed));

			CallRecordList.Save(phone, calls);
			CallRecordList back = CallRecordList.Get(phone, CallRecordList.CallStorage.AllCalls);

			Assert.Equal(2, back.Count);
			Assert.Equal(CallRecordList.CallSortOrder.NewestFirst, back.Caps_ListOrder);
			Assert.Equal("+33612345678", back[0].Number);
			Assert.Equal(CallRecord.CallStatus.OutgoingTerminated, back[0].CallState);
			Assert.Equal(start, back[0].DateOfCallStart);
			Assert.Equal(TimeSpan.FromSeconds(90), back[0].Duration);
			Assert.Equal("0140000000", back[1].Number);
			Assert.Equal(TimeSpan.Zero, back[1].Duration);
			Assert.Equal(DateTime.MinValue, back[1].DateOfCall);
			Assert.False(back[0].IsComingFromPhoneDevice);
		}

		[Fact]
		public void CallLog_MissingFileGivesAnEmptyListToUpdate()
		{
			TestPhone phone = new TestPhone("calls" + Guid.NewGuid().ToString("N"));
			CallRecordList back = CallRecordList.Get(phone, CallRecordList.CallStorage.MissedCalls);
			Assert.Empty(back);
			Assert.True(back.NeedToBeUpdated);
		}

		#endregion

		#region Message cache and PDUs

		private static MessageEnvelope Message(string iText)
		{
			MessageEnvelope message = new MessageEnvelope();
			message.Msg.Text = iText;
			message.Msg.Sender = "+33612345678";
			message.Msg.Date = new DateTime(2024, 3, 5, 10, 15, 0, DateTimeKind.Utc);
			message.Msg.Storage = new string[] { "ME" };
			return message;
		}

		[Fact]
		public void MessageCache_KeepsFolderIndexAndMessagesAcrossStores()
		{
			TestPhone phone = new TestPhone("sms" + Guid.NewGuid().ToString("N"));
			MessageStore store = new MessageStore(phone);
			IMailboxNode inbox = store.Root.AddChild("@INBOX");
			inbox.Open();
			inbox.MarkRead(Message("See you at noon."), false);
			// The same message again (same key) keeps a single entry.
			inbox.MarkRead(Message("See you at noon."), false);
			inbox.Close();
			store.SaveIndex();

			MessageStore again = new MessageStore(phone);
			IMailboxNode inbox2 = again.Root.AddChild("@INBOX");
			Assert.Single(inbox2.Indexes);
			StoredMessage index = inbox2.Indexes[0];
			Assert.False(index.IsRead);
			IDeviceMessage read = inbox2.GetMessage(index.MessageId);
			Assert.Equal("See you at noon.", read.Msg.Text);
			Assert.Equal("+33612345678", read.Msg.Sender);
			Assert.Equal(new string[] { "ME" }, read.Msg.Storage);
			Assert.True(again.Root.AddChild("@SENTBOX").Outgoing);
			Assert.False(inbox2.Outgoing);
		}

		private static int PduCount(string iText, params string[] iRecipients)
		{
			MessageEnvelope message = new MessageEnvelope();
			message.Msg.Recipients = iRecipients;
			message.Msg.Text = iText;
			// 1: the phone takes user data headers, so long texts are concatenated parts.
			return message.Msg.GetSubmitPdus(1).Count;
		}

		[Fact]
		public void Pdus_TextsAreSplitAtTheirAlphabetsLimitForEachRecipient()
		{
			// 160 characters of the GSM alphabet fit one message, 70 of UCS2.
			Assert.Equal(1, PduCount(new string('a', 160), "+33612345678"));
			Assert.Equal(2, PduCount(new string('a', 161), "+33612345678"));
			Assert.Equal(1, PduCount(new string('\u0416', 70), "+33612345678"));
			Assert.Equal(2, PduCount(new string('\u0416', 71), "+33612345678"));
			// Each recipient gets its own parts.
			Assert.Equal(4, PduCount(new string('a', 161), "+33612345678", "0140000000"));
		}

		#endregion

		#region Duplicates and changes

		[Fact]
		public void Duplicates_SameNameOrSharedNumberWithConflicts()
		{
			Contact a = new Contact();
			a.FirstName = "Ann";
			a.Name = "Lee";
			a.Company = "Acme";
			Contact b = new Contact();
			b.FirstName = " ann ";
			b.Name = "LEE";
			b.Company = "Other";
			bool conflict;
			Assert.True(a.IsDuplicateOf(b, out conflict));
			Assert.True(conflict);

			// Without a name on one side, a shared number in another form makes the duplicate.
			Contact c = new Contact();
			c.PhoneNumbers = Values("+33 6 12 34 56 78");
			Contact d = new Contact();
			d.FirstName = "Bob";
			d.PhoneNumbers = Values("+33612345678");
			Assert.True(c.IsDuplicateOf(d, out conflict));
			Assert.False(conflict);
			Assert.True(d.Includes(c));
			Assert.False(c.Includes(d));
		}

		[Fact]
		public void Duplicates_MergedIntoOneStoredContact()
		{
			string file = Path.Combine(Engine.NewFolder("merge"), "local.cache");
			LocalRepository repository = new LocalRepository(file);
			repository.BeginBatch();
			Contact a = repository.CreateContact();
			a.FirstName = "Ann";
			a.Name = "Lee";
			a.PhoneNumbers = Values("+33612345678");
			repository.SaveContact(a);
			Contact b = repository.CreateContact();
			b.FirstName = "Ann";
			b.Name = "Lee";
			b.EMails = Values("ann@example.org");
			repository.SaveContact(b);
			Contact c = repository.CreateContact();
			c.FirstName = "Bob";
			c.Name = "Roux";
			repository.SaveContact(c);
			repository.EndBatch();

			ContactMerger merger = new ContactMerger(repository);
			Assert.True(merger.HasDuplicates());
			merger.MergeDuplicates();
			Assert.Equal(2, merger.ToBeDeleted);
			Assert.Equal(1, merger.ToBeAdded);
			merger.CommitChanges();

			LocalRepository reopened = new LocalRepository(file);
			Assert.Equal(2, reopened.Contacts.Length);
			Contact ann = Array.Find(reopened.Contacts, x => x.FullName == "Ann Lee");
			Assert.NotNull(ann);
			Assert.Equal("+33612345678", ann.PrefPhoneNumber);
			Assert.Equal("ann@example.org", ann.PrefEMail);
			Assert.False(new ContactMerger(reopened).HasDuplicates());
		}

		[Fact]
		public void Duplicates_AContactEditedWhileMergingIsStoredEdited()
		{
			string file = Path.Combine(Engine.NewFolder("merge"), "local.cache");
			LocalRepository repository = new LocalRepository(file);
			repository.BeginBatch();
			Contact a = repository.CreateContact();
			a.Name = "Lee";
			a.PhoneNumbers = Values("+33612345678");
			repository.SaveContact(a);
			Contact b = repository.CreateContact();
			b.Name = "Lee";
			b.EMails = Values("ann@example.org");
			repository.SaveContact(b);
			repository.EndBatch();

			ContactMerger merger = new ContactMerger(repository);
			merger.FullMerge += delegate(ContactMerger iMerger, Contact[] iContacts, bool iContainsMerged, bool iHasConflict, out Contact[] oDeleted)
			{
				iContacts[iContacts.Length - 1].Note = "Met in Lyon";
				oDeleted = null;
			};
			merger.MergeDuplicates();
			Assert.Equal(1, merger.ToBeModified);
			merger.CommitChanges();

			Assert.NotNull(Array.Find(new LocalRepository(file).Contacts, x => x.Note == "Met in Lyon"));
		}

		[Fact]
		public void Changes_CommonToBothSidesCancelOut()
		{
			Contact before = new Contact();
			before.Name = "Lee";
			before.PhoneNumbers = new Contact.TypedValue[] { new Contact.TypedValue(2, "+33612345678") };
			// On the phone: the number's preferred bit set (not a change) and a number added.
			Contact phone = new Contact();
			phone.Name = "Lee";
			phone.PhoneNumbers = new Contact.TypedValue[] { new Contact.TypedValue(3, "+33612345678"), new Contact.TypedValue(16, "+33699999999") };
			// On the computer: the same number added, and the name changed.
			Contact computer = new Contact();
			computer.Name = "Lee-Smith";
			computer.PhoneNumbers = new Contact.TypedValue[] { new Contact.TypedValue(2, "+33612345678"), new Contact.TypedValue(16, "+33699999999") };

			ContactChanges onPhone = new ContactChanges(before, phone);
			ContactChanges onComputer = new ContactChanges(before, computer);
			Assert.Single(onPhone.Fields);
			Assert.Equal(ContactChanges.ChangeAction.Created, onPhone.Fields[0].Action);
			Assert.Equal("+33699999999", onPhone.Fields[0].Value);

			ContactChanges.CancelOutCommon(onPhone, onComputer);
			Assert.True(onPhone.IsEmpty);
			Assert.Single(onComputer.Fields);
			Assert.Equal(ContactChanges.ChangeField.Name, onComputer.Fields[0].Id);
			Assert.Equal(ContactChanges.ChangeAction.Modified, onComputer.Fields[0].Action);
		}

		[Fact]
		public void Changes_APulledOutlookContactPushedBackKeepsItsCarAndMobileNumbers()
		{
			MapiLibrary.ContactItem item = new MapiLibrary.ContactItem();
			item.Lastname = "Lee";
			item.CarTelephone = "+33611111111";
			item.MobilePhoneNumber = "+33622222222";
			new OutlookContact(item, null).PushToOutlook();
			Assert.Equal("+33611111111", item.CarTelephone);
			Assert.Equal("+33622222222", item.MobilePhoneNumber);
		}

		#endregion

		#region Skins

		[Fact]
		public void Skins_OnlyThoseWithTheirSkinFileAreLoaded()
		{
			string folder = Engine.NewFolder("skins");
			string info = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<wp2skin><label>Night</label><label_fr>Nuit</label_fr>"
				+ "<color-table><MenuStripGradientBegin red=\"10\" green=\"20\" blue=\"30\" /></color-table>"
				+ "<controls-backcolor><default red=\"1\" green=\"2\" blue=\"3\" /><smartsync_panel red=\"4\" green=\"5\" blue=\"6\" /></controls-backcolor></wp2skin>";
			File.WriteAllText(Path.Combine(folder, "Night.wpskininfo"), info);
			File.WriteAllText(Path.Combine(folder, "Night.wpskin"), "");
			// A skin description without its skin file is not offered.
			File.WriteAllText(Path.Combine(folder, "Day.wpskininfo"), info);

			SkinInfo[] skins = SkinInfo.LoadFromFolder(folder, "fr", "en");
			Assert.Single(skins);
			Assert.Equal("Night", skins[0].Name);
			Assert.Equal("Nuit", skins[0].Label);
			Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), skins[0].ColorTable.MenuStripGradientBegin.ToArgb());
			Assert.Equal(Color.FromArgb(4, 5, 6).ToArgb(), skins[0].GetColor("smartsync_panel").ToArgb());
			// A control without a colour of its own takes the default one.
			Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), skins[0].GetColor("dashboard").ToArgb());
		}

		#endregion

		#region Printing

		private static ItemPrinter MessagePrinter(string iText)
		{
			MessageRenderer renderer = new MessageRenderer();
			renderer.AddField(new FieldListRenderer.SingleField(FieldListRenderer.ContactField.Text, "Text"));
			renderer.ItemToRender = new MessageRenderer.MessageItem(Message(iText), "@INBOX", "", "Ann Lee");
			ItemPrinter printer = new ItemPrinter();
			printer.ObjectRenderer = renderer;
			return printer;
		}

		[Fact]
		public void Printing_AMessageIsDrawnAndTheNextItemGoesBelow()
		{
			// No printer is installed here, so the page is the bitmap a print controller would
			// hand to PrintPage.
			using (Bitmap page = new Bitmap(827, 1169))
			using (Graphics graphics = Graphics.FromImage(page))
			{
				graphics.Clear(Color.White);
				Rectangle full = new Rectangle(50, 50, 727, 1069);
				Rectangle bounds = full;
				Assert.Equal(PrintItem.PrintResult.ItemPrinted, MessagePrinter("See you at noon.").Print(graphics, ref bounds, full));
				Assert.True(bounds.Top > full.Top);
				Assert.Equal(full.Bottom, bounds.Bottom);
				bool inked = false;
				for (int y = full.Top; y < bounds.Top && !inked; y++)
				{
					for (int x = full.Left; x < full.Right && !inked; x++)
					{
						inked = page.GetPixel(x, y).R < 128;
					}
				}
				Assert.True(inked);
			}
		}

		[Fact]
		public void Printing_AnItemThatFitsNoMoreGoesToTheNextPage()
		{
			using (Bitmap page = new Bitmap(827, 1169))
			using (Graphics graphics = Graphics.FromImage(page))
			{
				Rectangle full = new Rectangle(50, 50, 727, 1069);
				// A page already used down to its last 20 pixels.
				Rectangle bounds = new Rectangle(50, 1099, 727, 20);
				Assert.Equal(PrintItem.PrintResult.ItemToBePrintedOnNextPage, MessagePrinter("See you at noon.").Print(graphics, ref bounds, full));
				Assert.Equal(1099, bounds.Top);
			}
		}

		#endregion
	}
}
