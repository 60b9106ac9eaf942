using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DiscoveryDecoration.Tests
{
    /// <summary>
    /// Runs a MainForm, shown under Xvfb on a thread of its own, and reaches its controls and
    /// handlers as the window's user would. Each dialog the editor opens is answered in turn, from
    /// a timer that runs inside the dialog's modal loop.
    /// </summary>
    public class Editor
    {
        public MainForm Form;
        public string Folder;

        public static void Run(Action<Editor> job)
        {
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                Editor editor = new Editor();
                editor.Folder = Path.Combine(Path.GetTempPath(), "dyf-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(editor.Folder);
                editor.Form = new MainForm();
                try
                {
                    editor.Form.Show();
                    job(editor);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                finally
                {
                    editor.Form.Dispose();
                    Directory.Delete(editor.Folder, true);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        public T Get<T>(string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public FileParser Parser { get { return Get<FileParser>("m_fileParser"); } }
        public TreeView Tree { get { return Get<TreeView>("f_tvPatterns"); } }
        public string Title { get { return Form.Text; } }

        public void Click(string control, params Action<Form>[] answers)
        {
            using (Answering(answers))
            {
                object item = Get<object>(control);
                if (item is ToolStripMenuItem)
                    ((ToolStripMenuItem)item).PerformClick();
                else
                    ((Button)item).PerformClick();
            }
            Assert.Equal(answers.Length, m_answered);
        }

        public void Press(Keys key)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Tree, new object[] { new KeyEventArgs(key) });
        }

        /// <summary>
        /// The tree as "path(name,name) path()" text, in its order.
        /// </summary>
        public string TreeText()
        {
            List<string> paths = new List<string>();
            foreach (TreeNode node in Tree.Nodes)
            {
                List<string> names = new List<string>();
                foreach (TreeNode child in node.Nodes)
                    names.Add(child.Text);
                paths.Add(node.Text + "(" + string.Join(",", names) + ")");
            }
            return string.Join(" ", paths);
        }

        public TreeNode Select(string path, string name = null)
        {
            foreach (TreeNode node in Tree.Nodes)
                if (node.Text == path)
                {
                    foreach (TreeNode child in node.Nodes)
                        if (child.Text == name)
                            return Tree.SelectedNode = child;
                    return Tree.SelectedNode = node;
                }
            return null;
        }

        public void NewFile(params string[] pairs)
        {
            Click("newToolStripMenuItem");
            for (int i = 0; i < pairs.Length; i += 2)
            {
                Tree.SelectedNode = null;
                Click("f_btAdd", Pattern(pairs[i], pairs[i + 1]));
            }
        }

        public static T Child<T>(Control parent, string name) where T : Control
        {
            FieldInfo field = parent.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            return (T)field.GetValue(parent);
        }

        /// <summary>
        /// Types into the AddItem combo boxes as a user does (an empty text is left untyped) and
        /// clicks OK.
        /// </summary>
        public static Action<Form> Pattern(string path, string name)
        {
            return dialog =>
            {
                foreach (KeyValuePair<string, string> text in new Dictionary<string, string> { { "f_cbDevicePathPatterns", path }, { "f_cbDeviceNamePattern", name } })
                {
                    if (text.Value == null)
                        continue;
                    ComboBox box = Child<ComboBox>(dialog, text.Key);
                    box.Text = text.Value;
                    typeof(ComboBox).GetMethod("OnTextUpdate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
                }
                Child<Button>(dialog, "f_btOK").PerformClick();
            };
        }

        public static Action<Form> Find(string path, string name)
        {
            return dialog =>
            {
                FindItem find = (FindItem)dialog;
                find.DevicePath = path;
                find.DeviceName = name;
                Child<Button>(dialog, "f_btOK").PerformClick();
            };
        }

        /// <summary>
        /// Clicks the button of a message box (or any dialog) by its text.
        /// </summary>
        public static Action<Form> Button(string text)
        {
            return dialog =>
            {
                foreach (Control control in dialog.Controls)
                    if (control is Button && control.Text == text)
                    {
                        ((Button)control).PerformClick();
                        return;
                    }
                throw new InvalidOperationException("No " + text + " button in " + dialog.Text);
            };
        }

        /// <summary>
        /// Types a file name in an open or save file dialog and clicks its Open or Save button.
        /// </summary>
        public static Action<Form> FileName(string path)
        {
            return dialog =>
            {
                foreach (Control control in dialog.Controls)
                    if (control.GetType() == typeof(ComboBox) && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
                        control.Text = path;
                foreach (Control control in dialog.Controls)
                    if (control is Button && (control.Text == "Open" || control.Text == "Save"))
                        ((Button)control).PerformClick();
            };
        }

        private IDisposable Answering(Action<Form>[] answers)
        {
            m_answered = 0;
            HashSet<Form> seen = new HashSet<Form> { Form };
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                    if (open.Visible && !seen.Contains(open))
                    {
                        seen.Add(open);
                        // A dialog that no answer was meant for is closed and counted, so the
                        // test fails rather than waits. The answer runs after this tick, so that a
                        // dialog it opens in turn is answered by later ticks.
                        Action<Form> answer = m_answered < answers.Length ? answers[m_answered] : (Action<Form>)(dialog => dialog.Close());
                        m_answered++;
                        open.BeginInvoke(answer, open);
                        return;
                    }
            };
            timer.Start();
            return timer;
        }

        private int m_answered;
    }
}
