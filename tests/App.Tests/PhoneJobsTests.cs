using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using App.Export;
using App.Gallery;
using App.Logging;
using ChangeTracking;
using Configuration;
using Drivers;
using Xunit;

using ContactListItem = Contacts.ContactListItem;

namespace App.Tests
{
	/// <summary>
	/// Jobs of the phone explorer on the stand-in phone: the call log after a call, the files
	/// kept by the phone, the print of the contacts.
	/// </summary>
	[Collection("Program")]
	public class PhoneJobsTests
	{
		/// <summary>
		/// Answers the modal windows shown meanwhile (those with an accept button) with iAnswer;
		/// stop the timer returned when done.
		/// </summary>
		private static Timer AnswerDialogs(Action<Form> iAnswer)
		{
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal && f.AcceptButton != null);
				if (dialog != null)
				{
					iAnswer(dialog);
				}
			};
			timer.Start();
			return timer;
		}

		[Fact]
		public void CallLog_ListsACallMadeThroughTheDialCenter()
		{
			PhoneForm form = TestProgram.OpenExplorer("calls");
			ListView list = TestProgram.Find<ListView>(form, "listViewCalls");
			string number = "0611" + new Random().Next(100000, 999999);
			DialCenter calls = new DialCenter(TestProgram.Phone);
			try
			{
				// The engine follows the calls of the phone, as the dialer asks it to.
				calls.MonitoringMode = EventFilter.AllEvents;
				Assert.True(calls.DialNumber(number));
				TestProgram.PumpUntil(() => calls.CurrentCalls == 1, 30, "the number is not dialled");
				calls.HangUpAllCalls();
				TestProgram.PumpUntil(() => calls.GetLastCalls(100).Any(c => c.Number == number), 30, "the call is not logged");
			}
			finally
			{
				calls.MonitoringMode = EventFilter.IgnoreAll;
				DialCenter.Release(ref calls);
			}
			// The stand-in phone keeps no call lists of its own: the dialled calls are the engine's.
			TestProgram.Command(form, "synccalls");
			Assert.Equal(1, TestProgram.Rows(list).Count(r => r.StartsWith(number + "|")));
		}

		/// <summary>
		/// The explorer's files read from the phone, its folder iFolder shown.
		/// </summary>
		private static PhoneForm OpenFiles(string iFolder, out ListView oList)
		{
			PhoneForm form = TestProgram.OpenExplorer("files");
			TreeView folders = TestProgram.Find<TreeView>(form, "treeViewFiles");
			oList = TestProgram.Find<ListView>(form, "listViewFiles");
			TestProgram.Command(form, "syncfiles");
			folders.SelectedNode = folders.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith(iFolder));
			return form;
		}

		private static PhoneForm OpenDocuments(out ListView oList)
		{
			PhoneForm form = OpenFiles("Documents", out oList);
			ListView list = oList;
			TestProgram.PumpUntil(() => TestProgram.Rows(list).Any(r => r.StartsWith("readme.txt|")), 60, "the files of the phone are not listed");
			return form;
		}

		/// <summary>
		/// The file iFile of the computer added to the folder shown with the upload command, its
		/// file dialog answered with the file's name.
		/// </summary>
		private static void Upload(PhoneForm iForm, ListView iList, string iFile)
		{
			Timer answer = AnswerDialogs(dialog =>
			{
				ComboBox box = dialog.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
				if (box != null)
				{
					box.Text = iFile;
					((Button)dialog.AcceptButton).PerformClick();
				}
			});
			try
			{
				TestProgram.Command(iForm, "uploadfile");
			}
			finally
			{
				answer.Stop();
			}
			TestProgram.PumpUntil(() => TestProgram.Rows(iList).Any(r => r.StartsWith(Path.GetFileName(iFile) + "|")), 60, "the file is not uploaded");
		}

		/// <summary>
		/// The command iName on the file iFile. The file commands follow the selection while the
		/// phone is ready: the file is selected again until the command is offered.
		/// </summary>
		private static void FileCommand(PhoneForm iForm, ListView iList, string iFile, string iName)
		{
			ToolStripItem item = TestProgram.Find<MenuStrip>(iForm, "menuStrip1").Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).First(i => i.Name == iName);
			TestProgram.PumpUntil(() => { iList.SelectedItems.Clear(); iList.Items.Cast<ListViewItem>().First(i => i.Text == iFile).Selected = true; return item.Enabled; }, 30, iName + " is not offered");
			item.PerformClick();
		}

		[Fact]
		public void Files_AreListedAndAFileIsUploaded()
		{
			ListView list;
			PhoneForm form = OpenDocuments(out list);
			TreeView folders = TestProgram.Find<TreeView>(form, "treeViewFiles");

			string name = "notes-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".txt";
			string file = Path.Combine(TestProgram.NewFolder("upload"), name);
			File.WriteAllText(file, "Taken to the phone.");
			Upload(form, list, file);
			// Read again from the phone, the folder holds the file.
			TestProgram.Command(form, "syncfiles");
			folders.SelectedNode = folders.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith("Documents"));
			TestProgram.Pump(1000);
			Assert.Contains(TestProgram.Rows(list), r => r.StartsWith(name + "|"));
		}

		/// <summary>
		/// The stand-in phone's OBEX files can't be renamed (their class can't): the rename typed
		/// in the explorer ends in the program's error, and the file keeps its name.
		/// </summary>
		[Fact]
		public void AFileThePhoneCannotRename_GivesTheProgramsError()
		{
			ListView list;
			PhoneForm form = OpenDocuments(out list);
			// A file is renamed once its copy is read.
			FileCommand(form, list, "readme.txt", "download");
			string shown = null;
			Timer answer = TestProgram.Answer<ErrorDialog>(dialog =>
			{
				shown = TestProgram.Find<Control>(dialog, "rTBShort").Text;
				dialog.Close();
			});
			FileCommand(form, list, "readme.txt", "renamefile");
			TextBox name = TestProgram.Find<TextBox>(form, "textBoxNewFileName");
			name.Text = "notes2.txt";
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(name, new object[] { new KeyEventArgs(Keys.Return) });
			answer.Stop();
			Assert.Equal("The file cannot be renamed", shown);
			Assert.Contains(TestProgram.Rows(list), r => r.StartsWith("readme.txt|"));
		}

		/// <summary>
		/// A picture of the phone opened in the picture editor from the explorer: zoomed out, it
		/// goes back to the phone under its name.
		/// </summary>
		[Fact]
		public void APictureOfThePhone_IsEditedFromTheExplorer_AndGoesBackToThePhone()
		{
			ListView list;
			PhoneForm form = OpenFiles("Pictures", out list);
			string name = "sunset-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".png";
			string file = Path.Combine(TestProgram.NewFolder("picture"), name);
			// A picture of noise, whose file shrinks with the picture.
			using (Bitmap picture = new Bitmap(200, 100))
			{
				Random random = new Random(1);
				for (int i = 0; i < 200 * 100; i++)
				{
					picture.SetPixel(i % 200, i / 200, Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
				}
				picture.Save(file);
			}
			Upload(form, list, file);
			string uploaded = TestProgram.Rows(list).Single(r => r.StartsWith(name + "|"));
			TestProgram.Answer<PictureEditorForm>(editor =>
			{
				for (int i = 0; i < 5; i++)
				{
					PictureEditorTests.Key(editor, Keys.Subtract);
				}
				TestProgram.Find<Button>(editor, "buttonOk").PerformClick();
			});
			FileCommand(form, list, name, "editpicture");
			// Read again from the phone, the file is the edited picture, smaller.
			OpenFiles("Pictures", out list);
			TestProgram.PumpUntil(() => TestProgram.Rows(list).Count(r => r.StartsWith(name + "|")) == 1 && !TestProgram.Rows(list).Contains(uploaded), 30, "the edited picture is not on the phone");
		}

		/// <summary>
		/// The exporter of the print command, whose pages are drawn as a print controller hands
		/// them to PrintPage: no printer is installed here.
		/// </summary>
		private class PrintedContacts : ContactExporter
		{
			public PrintedContacts(Contact[] iContacts, Contact[] iSelected)
				: base(iContacts, iSelected)
			{
			}

			public void DrawPage(Graphics iPage, Rectangle iMargins)
			{
				OnBeginPrint(this, new PrintEventArgs());
				OnPrintPage(this, new PrintPageEventArgs(iPage, iMargins, iMargins, null));
			}
		}

		[Fact]
		public void Contacts_ArePrinted_TheSelectedOneAsAMemo()
		{
			PhoneForm form = TestProgram.OpenExplorer("contacts");
			ListView list = TestProgram.Find<ListView>(form, "listViewContacts");
			TestProgram.Command(form, "synccontacts");
			TestProgram.PumpUntil(() => list.Items.Cast<ListViewItem>().Any(i => i.Text == "Alice Martin"), 60, "the SIM contacts are not listed");
			list.SelectedItems.Clear();
			ContactListItem alice = list.Items.Cast<ContactListItem>().First(i => i.Text == "Alice Martin");
			alice.Selected = true;
			// The style panel answered with the memo style (OK), then the printer, cancelled for
			// want of one.
			bool[] shown = new bool[2];
			Timer answer = AnswerDialogs(dialog =>
			{
				Control[] styles = dialog.Controls.Find("_printStyleListView", true);
				shown[styles.Length > 0 ? 0 : 1] = true;
				if (styles.Length > 0)
				{
					((ListView)styles[0]).Items["MEMO"].Selected = true;
					((Button)dialog.AcceptButton).PerformClick();
				}
				else
				{
					dialog.DialogResult = DialogResult.Cancel;
				}
			});
			try
			{
				TestProgram.Command(form, "printcontacts");
				Assert.Equal(new[] { true, true }, shown);

				// The page of the window's contacts with one selected, as the command prints it.
				PrintedContacts exporter = new PrintedContacts(list.Items.Cast<ContactListItem>().Select(i => i.Contact).ToArray(), new Contact[] { alice.Contact });
				Assert.Equal(DialogResult.Cancel, exporter.ShowPrintDialog());
				using (Bitmap page = new Bitmap(827, 1169))
				using (Graphics graphics = Graphics.FromImage(page))
				{
					graphics.Clear(Color.White);
					exporter.DrawPage(graphics, new Rectangle(50, 50, 727, 1069));
					// The memo's name and number, one under the other, and nothing below.
					Func<int, int, bool> inked = (top, bottom) => Enumerable.Range(top, bottom - top).Any(y => Enumerable.Range(50, 727).Any(x => page.GetPixel(x, y).R < 128));
					int line;
					using (Font font = new Font(FontFamily.GenericSansSerif, 10f))
					{
						line = (int)font.GetHeight(graphics);
					}
					Assert.True(inked(50, 50 + line));
					Assert.True(inked(50 + line, 50 + 2 * line));
					Assert.False(inked(50 + 2 * line + 2, 1119));
				}
			}
			finally
			{
				answer.Stop();
			}
		}

		/// <summary>
		/// A phone whose SIM asks for its PIN: the program's PIN dialog is shown again after a
		/// wrong PIN, and the right one lets the engine connect the phone.
		/// </summary>
		[Fact]
		public void TheSimPin_AskedAgainAfterAWrongOne_ConnectsThePhoneWithTheRightOne()
		{
			Assert.True(TestProgram.LockedPhone.IsConnected);
			Assert.Equal(2, TestProgram.PinRequests);
		}
	}
}
