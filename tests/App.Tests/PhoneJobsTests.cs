using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using App.Export;
using App.Gallery;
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

		[Fact]
		public void Files_AreListedAndAFileIsUploaded()
		{
			PhoneForm form = TestProgram.OpenExplorer("files");
			TreeView folders = TestProgram.Find<TreeView>(form, "treeViewFiles");
			ListView list = TestProgram.Find<ListView>(form, "listViewFiles");
			TestProgram.Command(form, "syncfiles");
			folders.SelectedNode = folders.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith("Documents"));
			TestProgram.PumpUntil(() => TestProgram.Rows(list).Any(r => r.StartsWith("readme.txt|")), 60, "the files of the phone are not listed");

			string name = "notes-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".txt";
			string file = Path.Combine(TestProgram.NewFolder("upload"), name);
			File.WriteAllText(file, "Taken to the phone.");
			// The file dialog: the file typed as its name, then OK.
			Timer answer = AnswerDialogs(dialog =>
			{
				ComboBox box = dialog.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
				if (box != null)
				{
					box.Text = file;
					((Button)dialog.AcceptButton).PerformClick();
				}
			});
			try
			{
				TestProgram.Command(form, "uploadfile");
			}
			finally
			{
				answer.Stop();
			}
			TestProgram.PumpUntil(() => TestProgram.Rows(list).Any(r => r.StartsWith(name + "|")), 60, "the file is not uploaded");
			// Read again from the phone, the folder holds the file.
			TestProgram.Command(form, "syncfiles");
			folders.SelectedNode = folders.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith("Documents"));
			TestProgram.Pump(1000);
			Assert.Contains(TestProgram.Rows(list), r => r.StartsWith(name + "|"));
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
