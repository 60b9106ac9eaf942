using System;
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
		private static PhoneForm Open(string iGroup)
		{
			PhoneBase phone = TestProgram.Phone;
			if (AppHost.Dashboard == null)
			{
				AppHost.Dashboard = new DashboardForm(new OemEraProvider());
				AppHost.Dashboard.Show();
			}
			PhoneForm form = PhoneForm.OpenForPhone(phone);
			TestProgram.Pump(300);
			form.RunAction(iGroup);
			TestProgram.Pump(300);
			return form;
		}

		/// <summary>
		/// Clicks the menu command iName of the window, as the user does.
		/// </summary>
		private static void Command(PhoneForm iForm, string iName)
		{
			MenuStrip menu = TestProgram.Find<MenuStrip>(iForm, "menuStrip1");
			ToolStripItem item = menu.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).First(i => i.Name == iName);
			item.PerformClick();
		}

		private static string[] Rows(ListView iList)
		{
			return iList.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray())).ToArray();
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
		/// The text boxes of iParent, in the order they were added.
		/// </summary>
		private static TextBox[] TextBoxes(Control iParent)
		{
			return iParent.Controls.Cast<Control>().SelectMany(c => c is TextBox ? new[] { (TextBox)c } : TextBoxes(c)).ToArray();
		}

		private static ListViewItem Row(ListView iList, string iText)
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
				TextBox[] boxes = TextBoxes(editor);
				boxes[0].Text = iName;
				boxes[1].Text = iNumber;
				Shot("/tmp/editor.png"); Console.WriteLine("boxes " + boxes.Length + " ok " + TestProgram.Find<Button>(editor, "buttonOk").Enabled);
				TestProgram.Find<Button>(editor, "buttonOk").PerformClick();
				Console.WriteLine("result " + editor.DialogResult + " visible " + editor.Visible);
			});
		}

		[Fact]
		public void Contacts_AreListedAddedEditedAndDeleted_OnTheSim()
		{
			PhoneForm form = Open("contacts");
			ListView list = TestProgram.Find<ListView>(form, "listViewContacts");
			Command(form, "synccontacts");
			TestProgram.PumpUntil(() => Row(list, "Alice Martin") != null, 60, "the SIM contacts are not listed");

			AnswerEditor("Denise Roy", "+33655555555");
			Command(form, "newcontact");
			TestProgram.PumpUntil(() => Row(list, "Denise Roy") != null, 30, "the new contact is not listed");

			list.SelectedItems.Clear();
			Row(list, "Denise Roy").Selected = true;
			AnswerEditor("Denise Roy-Leblanc", "+33655555556");
			Command(form, "editcontact");
			TestProgram.PumpUntil(() => Row(list, "Denise Roy-Leblanc") != null, 30, "the edited contact is not listed");

			// The phone keeps what it was given: read again, the SIM gives the edited contact back.
			Command(form, "synccontacts");
			TestProgram.Pump(2000);
			ListViewItem edited = Row(list, "Denise Roy-Leblanc");
			Assert.NotNull(edited);
			Assert.Equal("+33655555556", edited.SubItems[1].Text);

			list.SelectedItems.Clear();
			edited.Selected = true;
			TestProgram.Answer<Form>(f => { if (f.AcceptButton != null) ((Button)f.AcceptButton).PerformClick(); });
			Command(form, "deletecontact");
			TestProgram.PumpUntil(() => Row(list, "Denise Roy-Leblanc") == null, 30, "the contact is not deleted");
		}

		[Fact]
		public void Contacts_AreListed_AddedWithTheEditor()
		{
			PhoneForm form = Open("contacts");
			ListView list = TestProgram.Find<ListView>(form, "listViewContacts");
			Command(form, "synccontacts");
			TestProgram.Pump(5000);
			TreeView tree = TestProgram.Find<TreeView>(form, "treeViewContacts");
			foreach (TreeNode n in tree.Nodes) Console.WriteLine("node " + n.Text + " " + n.Nodes.Count);
			Console.WriteLine("status " + TestProgram.Find<StatusStrip>(form, "statusStrip").Items.Cast<ToolStripItem>().Select(i => i.Text).Aggregate("", (x, y) => x + " / " + y));
			Console.WriteLine("phone sim " + TestProgram.Phone.HasSimContacts + " me " + TestProgram.Phone.HasPhoneContacts);
			Shot("/tmp/phoneform.png");
			TestProgram.PumpUntil(() => list.Items.Count > 0, 60, "no contacts listed");
			Console.WriteLine(string.Join("\n", Rows(list)));
		}
	}
}
