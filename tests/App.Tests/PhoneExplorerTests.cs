using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using App.CallLists;
using App.Contacts;
using App.Dialogs;
using App.Gallery;
using App.Logging;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The phone explorer on the stand-in phone, opened as the dashboard opens it: contacts,
	/// messages, events and to-dos, call log, files and pictures, backup and restore.
	/// </summary>
	[Collection("Program")]
	public class PhoneExplorerTests
	{
		/// <summary>
		/// A click on the tool button iItem of iStrip, as the tool bar reports it.
		/// </summary>
		private static void Click(ToolStrip iStrip, ToolStripItem iItem)
		{
			typeof(ToolStrip).GetMethod("OnItemClicked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(iStrip, new object[] { new ToolStripItemClickedEventArgs(iItem) });
		}

		internal static void Shot(string iPath)
		{
			System.Drawing.Rectangle r = Screen.PrimaryScreen.Bounds;
			using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(r.Width, r.Height))
			{
				using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp)) g.CopyFromScreen(0, 0, 0, 0, r.Size);
				bmp.Save(iPath);
			}
		}

		/// <summary>
		/// The edit boxes (text boxes, and lists of values to type in) of iParent, in the order
		/// they were added.
		/// </summary>
		private static Control[] EditBoxes(Control iParent)
		{
			return iParent.Controls.Cast<Control>().SelectMany(c => c is TextBox || c is ComboBox ? new[] { c } : EditBoxes(c)).ToArray();
		}

		internal static ListViewItem Row(ListView iList, string iText)
		{
			return iList.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == iText);
		}

		/// <summary>
		/// The contact editor answered: iName and iNumber typed in its name and first phone box,
		/// then OK.
		/// </summary>
		private static void AnswerEditor(string iName, string iNumber)
		{
			TestProgram.Answer<ContactEditorForm>(editor =>
			{
				Control[] boxes = EditBoxes(editor);
				boxes[0].Text = iName;
				boxes[1].Text = iNumber;
				TestProgram.Find<Button>(editor, "buttonOk").PerformClick();
			});
		}

		private static int Count(ListView iList, string iText)
		{
			return iList.Items.Cast<ListViewItem>().Count(i => i.Text == iText);
		}

		/// <summary>
		/// A contact added to the folder shown with the contact editor.
		/// </summary>
		private static void AddContact(PhoneForm iForm, ListView iList, string iName, string iNumber)
		{
			int count = Count(iList, iName);
			AnswerEditor(iName, iNumber);
			TestProgram.Command(iForm, "newcontact");
			TestProgram.PumpUntil(() => Count(iList, iName) == count + 1, 30, "the contact " + iName + " is not added");
		}

		private static void DeleteContact(PhoneForm iForm, ListView iList, string iName)
		{
			int count = Count(iList, iName);
			iList.SelectedItems.Clear();
			Row(iList, iName).Selected = true;
			TestProgram.Command(iForm, "deletecontact");
			TestProgram.PumpUntil(() => Count(iList, iName) == count - 1, 30, "the contact " + iName + " is not deleted");
		}

		[Fact]
		public void Contacts_AreListedAddedEditedAndDeleted_OnTheSim()
		{
			PhoneForm form = TestProgram.OpenExplorer("contacts");
			ListView list = TestProgram.Find<ListView>(form, "listViewContacts");
			TestProgram.Command(form, "synccontacts");
			TestProgram.PumpUntil(() => Row(list, "Alice Martin") != null, 60, "the SIM contacts are not listed");

			AnswerEditor("Denise Roy", "+33655555555");
			TestProgram.Command(form, "newcontact");
			TestProgram.PumpUntil(() => Row(list, "Denise Roy") != null, 30, "the new contact is not listed");

			list.SelectedItems.Clear();
			Row(list, "Denise Roy").Selected = true;
			AnswerEditor("Denise Roy-Leblanc", "+33655555556");
			TestProgram.Command(form, "editcontact");
			TestProgram.PumpUntil(() => Row(list, "Denise Roy-Leblanc") != null, 30, "the edited contact is not listed");

			// The phone keeps what it was given: read again, the SIM gives the edited contact back.
			TestProgram.Command(form, "synccontacts");
			TestProgram.Pump(2000);
			ListViewItem edited = Row(list, "Denise Roy-Leblanc");
			Assert.NotNull(edited);
			Assert.Equal("+33655555556", edited.SubItems[1].Text);

			list.SelectedItems.Clear();
			edited.Selected = true;
			TestProgram.Command(form, "deletecontact");
			TestProgram.PumpUntil(() => Row(list, "Denise Roy-Leblanc") == null, 30, "the contact is not deleted");
			TestProgram.Command(form, "synccontacts");
			TestProgram.Pump(2000);
			Assert.Null(Row(list, "Denise Roy-Leblanc"));
			Assert.NotNull(Row(list, "Alice Martin"));
		}

		[Fact]
		public void TheWelcomeGrid_RefilledAtTheSameSize_PlacesEachItem()
		{
			TestProgram.Start();
			using (ThumbnailGrid grid = new ThumbnailGrid())
			{
				grid.AddItem(new GalleryItem("Contacts", null, null));
				grid.ArrangeItems();
				grid.ClearItems();
				GalleryItem messages = new GalleryItem("Messages", null, null);
				GalleryItem calls = new GalleryItem("Calls", null, null);
				grid.AddItem(messages);
				grid.AddItem(calls);
				grid.ArrangeItems();
				Assert.NotEqual(messages.Location, calls.Location);
			}
		}

		[Fact]
		public void TheIndexColumn_TurnedOn_IsShownBesideTheFullName()
		{
			PhoneForm form = TestProgram.OpenExplorer("contacts");
			ListView list = TestProgram.Find<ListView>(form, "listViewContacts");
			TestProgram.Command(form, "synccontacts");
			TestProgram.PumpUntil(() => Row(list, "Alice Martin") != null, 60, "the SIM contacts are not listed");
			System.Reflection.MethodInfo toggle = typeof(PhoneForm).GetMethod("ToggleIndexColumn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			toggle.Invoke(form, new object[] { null, EventArgs.Empty });
			try
			{
				Assert.Equal(3, list.Columns.Count);
				Assert.Equal(3, Row(list, "Alice Martin").SubItems.Count);
			}
			finally
			{
				toggle.Invoke(form, new object[] { null, EventArgs.Empty });
			}
		}

		/// <summary>
		/// Files of the file manager dropped on iList, as its drop target reports them.
		/// </summary>
		private static void DropFiles(ListView iList, string[] iFiles)
		{
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			Assert.Equal(DragDropEffects.Copy, iList.GetType().GetMethod("FileDropTarget_DragEnter", flags).Invoke(iList, new object[] { iList, iFiles }));
			iList.GetType().GetMethod("FileDropTarget_FilenameDropped", flags).Invoke(iList, new object[] { iList, iFiles, DragDropEffects.Copy });
		}

		[Fact]
		public void AContactFile_DroppedOnTheContacts_IsAddedToTheSim()
		{
			PhoneForm form = TestProgram.OpenExplorer("contacts");
			ListView list = TestProgram.Find<ListView>(form, "listViewContacts");
			TestProgram.Command(form, "synccontacts");
			TestProgram.PumpUntil(() => Row(list, "Alice Martin") != null, 60, "the SIM contacts are not listed");
			string file = Path.Combine(TestProgram.NewFolder("drop"), "marsupilami.vcf");
			File.WriteAllText(file, "BEGIN:VCARD\r\nVERSION:2.1\r\nN:Marsupilami\r\nTEL:+33600000066\r\nEND:VCARD\r\n");
			DropFiles(list, new string[] { file });
			TestProgram.PumpUntil(() => Row(list, "Marsupilami") != null, 30, "the dropped contact is not added");
		}

		/// <summary>
		/// A message written in the composer by iCompose, sent with its send button from the
		/// explorer's new-message command.
		/// </summary>
		private static void Send(PhoneForm iForm, Action<MmsComposerForm> iCompose)
		{
			bool sent = false;
			TestProgram.Answer<MmsComposerForm>(composer =>
			{
				iCompose(composer);
				ToolStrip tools = TestProgram.Find<ToolStrip>(composer, "toolStrip");
				Click(tools, tools.Items.Cast<ToolStripItem>().First(i => i.Name == ""));
				sent = composer.Sent;
			});
			TestProgram.Command(iForm, "newmessage");
			Assert.True(sent, "the message is not sent");
		}

		/// <summary>
		/// The message of iSender deleted with the explorer's command.
		/// </summary>
		private static void DeleteMessage(PhoneForm iForm, ListView iList, string iSender)
		{
			iList.SelectedItems.Clear();
			iList.Items.Cast<ListViewItem>().First(r => r.Text == iSender).Selected = true;
			TestProgram.Command(iForm, "deletemessage");
			TestProgram.PumpUntil(() => !TestProgram.Rows(iList).Any(r => r.StartsWith(iSender)), 30, "the message is not deleted");
		}

		[Fact]
		public void Messages_AreListedSentAndDeleted()
		{
			PhoneForm form = TestProgram.OpenExplorer("messages");
			ListView list = TestProgram.Find<ListView>(form, "listViewMessages");
			TreeView folders = TestProgram.Find<TreeView>(form, "treeViewMessages");
			TestProgram.Command(form, "sendreceive");
			TestProgram.PumpUntil(() => TestProgram.Rows(list).Any(r => r.StartsWith("+33698765432")), 60, "the inbox is not listed");
			Assert.Equal("Inbox (2)", folders.Nodes[0].Text);

			Send(form, composer =>
			{
				TestProgram.Find<TextBox>(composer, "ecr").Text = "+33611112222";
				TestProgram.Find<TextBox>(composer, "messageTextBox").Text = "On my way";
			});
			DeleteMessage(form, list, "+33612345678");
			TestProgram.Command(form, "sendreceive");
			TestProgram.Pump(3000);
			Assert.False(TestProgram.Rows(list).Any(r => r.StartsWith("+33612345678")));
			Assert.True(TestProgram.Rows(list).Any(r => r.StartsWith("+33698765432")));
		}

		/// <summary>
		/// The MMS of the stand-in phone whose MMS store goes over sync AT (Standin GSM400).
		/// </summary>
		[Fact]
		public void Mms_AreListedSentWithAPictureAndDeleted()
		{
			PhoneForm form = TestProgram.OpenExplorer(TestProgram.SyncPhone, "messages");
			ListView list = TestProgram.Find<ListView>(form, "listViewMessages");
			TestProgram.Command(form, "sendreceive");
			TestProgram.PumpUntil(() => TestProgram.Rows(list).Any(r => r.StartsWith("+33612345678")), 60, "the inbox MMS is not listed");

			// The composer's picture is dropped on its file list, as from the file manager.
			string picture = Path.Combine(TestProgram.NewFolder("mms"), "boat.gif");
			using (Bitmap bitmap = new Bitmap(8, 8))
			{
				bitmap.Save(picture, ImageFormat.Gif);
			}
			Send(form, composer =>
			{
				TestProgram.Find<TextBox>(composer, "ecr").Text = "+33698765432";
				TestProgram.Find<TextBox>(composer, "subjectTextBox").Text = "Photo";
				TestProgram.Find<TextBox>(composer, "messageTextBox").Text = "Seen from the boat";
				ListView files = TestProgram.Find<ListView>(composer, "listViewFiles");
				typeof(Control).GetMethod("OnDragDrop", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(files, new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] { picture }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
				Assert.Equal(1, files.Items.Count);
			});
			DeleteMessage(form, list, "+33612345678");
			// Read again, the phone no longer gives it back.
			TestProgram.Command(form, "sendreceive");
			TestProgram.Pump(3000);
			Assert.False(TestProgram.Rows(list).Any(r => r.StartsWith("+33612345678")));
		}

		/// <summary>
		/// A new composer with iCount pictures dropped on its file list; their names in oNames.
		/// </summary>
		private static MmsComposerForm Composer(int iCount, out string[] oNames)
		{
			TestProgram.StartUi();
			MmsComposerForm composer = new MmsComposerForm(null, null, 0, null, null, null, null, 0);
			string folder = TestProgram.NewFolder("mms");
			oNames = Enumerable.Range(0, iCount).Select(i => Guid.NewGuid().ToString("N") + ".gif").ToArray();
			foreach (string name in oNames)
			{
				using (Bitmap bitmap = new Bitmap(8, 8))
				{
					bitmap.Save(Path.Combine(folder, name), ImageFormat.Gif);
				}
			}
			string[] files = oNames.Select(n => Path.Combine(folder, n)).ToArray();
			typeof(Control).GetMethod("OnDragDrop", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(TestProgram.Find<ListView>(composer, "listViewFiles"), new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
			return composer;
		}

		[Fact]
		public void TheComposerFiles_CtrlA_SelectsEveryFileShown()
		{
			string[] names;
			using (MmsComposerForm composer = Composer(2, out names))
			{
				ListView files = TestProgram.Find<ListView>(composer, "listViewFiles");
				typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(files, new object[] { new KeyEventArgs(Keys.Control | Keys.A) });
				Assert.Equal(2, files.Items.Cast<ListViewItem>().Count(i => i.Selected));
			}
		}

		[Fact]
		public void TheComposerFiles_Cleared_AreAllDroppedWithTheirCopies()
		{
			string[] names;
			using (MmsComposerForm composer = Composer(6, out names))
			{
				// More files than the list shows.
				Assert.True(composer.ListViewFiles.Items.Count < names.Length);
				composer.ClearFiles();
				Assert.Empty(composer.ItemsListViewArray);
				Assert.False(names.Any(n => File.Exists(Path.Combine(Path.Combine(Path.GetTempPath(), "MmsComposer"), n))));
			}
		}

		[Fact]
		public void TheSmsStorages_SetAsSeveralNames_SelectTheStorageNamed()
		{
			TestProgram.StartUi();
			using (SmsSendForm form = new SmsSendForm())
			{
				ComboBox storages = TestProgram.Find<ComboBox>(form, "storageComboBox");
				Type item = typeof(SmsSendForm).GetNestedType("StorageItem", System.Reflection.BindingFlags.NonPublic);
				storages.Items.Add(Activator.CreateInstance(item, new n.MessageStorage("SM")));
				storages.Items.Add(Activator.CreateInstance(item, new n.MessageStorage("ME")));
				form.Storages = new string[] { "ME", "MT" };
				Assert.Equal(1, storages.SelectedIndex);
			}
		}

		[Fact]
		public void RemoveDuplicates_KeepsOneOfTwoSameContacts()
		{
			PhoneForm form = TestProgram.OpenExplorer("contacts");
			ListView list = TestProgram.Find<ListView>(form, "listViewContacts");
			TestProgram.Command(form, "synccontacts");
			TestProgram.PumpUntil(() => Row(list, "Alice Martin") != null, 60, "the SIM contacts are not listed");
			AddContact(form, list, "Gaston Lagaffe", "+33600000077");
			AddContact(form, list, "Gaston Lagaffe", "+33600000077");

			// The duplicates window goes on (Next, then Proceed) until it closes.
			Timer proceed = new Timer();
			proceed.Interval = 300;
			proceed.Tick += delegate
			{
				RemoveDuplicatesForm duplicates = TestProgram.OpenForm<RemoveDuplicatesForm>();
				if (duplicates != null && duplicates.Visible)
				{
					Button next = TestProgram.Find<Button>(duplicates, "btnProceed");
					if (next.Visible && next.Enabled)
					{
						next.PerformClick();
					}
				}
			};
			proceed.Start();
			try
			{
				TestProgram.Command(form, "removeduplicates");
			}
			finally
			{
				proceed.Stop();
			}
			TestProgram.PumpUntil(() => Count(list, "Gaston Lagaffe") == 1, 30, "the duplicate is left");
			TestProgram.Command(form, "synccontacts");
			TestProgram.Pump(2000);
			Assert.Equal(1, Count(list, "Gaston Lagaffe"));
		}

		/// <summary>
		/// The backup window answered: iFile typed as the backup file, every category ticked,
		/// then OK.
		/// </summary>
		private static void AnswerBackup(string iFile)
		{
			TestProgram.Answer<BackupRestoreForm>(backup =>
			{
				TestProgram.Find<TextBox>(backup, "fileNameTextBox").Text = iFile;
				TestProgram.Find<Button>(backup, "selectAllButton").PerformClick();
				TestProgram.Find<Button>(backup, "okButton").PerformClick();
			});
		}

		[Fact]
		public void BackupAndRestore_BringBackADeletedContact()
		{
			PhoneForm form = TestProgram.OpenExplorer("contacts");
			ListView list = TestProgram.Find<ListView>(form, "listViewContacts");
			TestProgram.Command(form, "synccontacts");
			TestProgram.PumpUntil(() => Row(list, "Alice Martin") != null, 60, "the SIM contacts are not listed");
			AddContact(form, list, "Spirou", "+33600000088");
			string file = Path.Combine(TestProgram.NewFolder("backup"), "standin.backup");
			AnswerBackup(file);
			TestProgram.Command(form, "backup");
			TestProgram.PumpUntil(() => File.Exists(file), 60, "no backup written");

			DeleteContact(form, list, "Spirou");
			AnswerBackup(file);
			TestProgram.Command(form, "restore");
			form.RunAction("contacts");
			TestProgram.Command(form, "synccontacts");
			TestProgram.PumpUntil(() => Row(list, "Spirou") != null, 60, "the contact is not restored");
		}


		/// <summary>
		/// Answers the windows an export or an import opens: its options (OK), then the file
		/// dialog, given iFile; stop the timer returned when done.
		/// </summary>
		private static Timer AnswerFile(string iFile)
		{
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
				{
					if (!open.Visible || !open.Modal || open.AcceptButton == null)
					{
						continue;
					}
					ComboBox name = open.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
					if (name != null)
					{
						name.Text = iFile;
					}
					((Button)open.AcceptButton).PerformClick();
				}
			};
			timer.Start();
			return timer;
		}

		[Fact]
		public void Contacts_AreExportedAndImportedAsVCards()
		{
			PhoneForm form = TestProgram.OpenExplorer("contacts");
			ListView list = TestProgram.Find<ListView>(form, "listViewContacts");
			TestProgram.Command(form, "synccontacts");
			TestProgram.PumpUntil(() => Row(list, "Alice Martin") != null, 60, "the SIM contacts are not listed");
			AddContact(form, list, "Fantasio", "+33600000099");
			string file = Path.Combine(TestProgram.NewFolder("export"), "contacts.vcf");
			Timer answer = AnswerFile(file);
			try
			{
				TestProgram.Command(form, "exportcontacts");
			}
			finally
			{
				answer.Stop();
			}
			string cards = File.ReadAllText(file);
			// The name's components as the vCard writer separates them.
			Assert.Contains("N:Fantasio;;;;", cards);
			Assert.Contains("+33600000099", cards);
			// The contact deleted comes back from the file, with a card of family and given name.
			File.AppendAllText(file, "BEGIN:VCARD\r\nVERSION:2.1\r\nN:Import;Henri\r\nTEL:+33600000098\r\nEND:VCARD\r\n");

			DeleteContact(form, list, "Fantasio");
			answer = AnswerFile(file);
			try
			{
				TestProgram.Command(form, "importcontacts");
				TestProgram.PumpUntil(() => Row(list, "Fantasio") != null && Row(list, "Import Henri") != null, 60, "the contacts are not imported");
			}
			finally
			{
				answer.Stop();
			}
			TestProgram.Command(form, "synccontacts");
			TestProgram.Pump(2000);
			Assert.NotNull(Row(list, "Fantasio"));
		}

	}
}
