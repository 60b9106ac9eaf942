using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace App.Gallery
{
    /// <summary>
    /// The commands of a window by name: the menu items and tool buttons that carry the same name
    /// are one command, enabled and shown together. UpdateAll() asks the window to bring every command up
    /// to date (Updating).
    /// </summary>
    internal class CommandTable
    {
        /// <summary>
        /// One command: the items that carry its name.
        /// </summary>
        public class Command
        {
            private readonly List<ToolStripItem> items = new List<ToolStripItem>();
            private bool enabled = true;
            private bool available = true;

            internal void Add(ToolStripItem iItem)
            {
                if (!items.Contains(iItem))
                {
                    items.Add(iItem);
                    iItem.Enabled = enabled;
                    iItem.Available = available;
                }
            }

            /// <summary>
            /// True when the command can run.
            /// </summary>
            public bool CanRun()
            {
                return enabled && available;
            }

            /// <summary>
            /// Enables or disables the command.
            /// </summary>
            public void SetEnabled(bool iEnabled)
            {
                enabled = iEnabled;
                foreach (ToolStripItem item in items)
                {
                    item.Enabled = iEnabled;
                }
            }

            /// <summary>
            /// True when the command is offered.
            /// </summary>
            public bool IsAvailable()
            {
                return available;
            }

            /// <summary>
            /// Offers the command or hides it.
            /// </summary>
            public void SetAvailable(bool iAvailable)
            {
                available = iAvailable;
                foreach (ToolStripItem item in items)
                {
                    item.Available = iAvailable;
                }
            }
        }

        private readonly Dictionary<string, Command> commands = new Dictionary<string, Command>();

        /// <summary>
        /// Raised by UpdateAll(): the window enables and shows its commands.
        /// </summary>
        public event EventHandler Updating;

        /// <summary>
        /// Raised by Execute: the window runs the command of that name.
        /// </summary>
        public event EventHandler<App.Dialogs.CommandEventArgs> Executing;

        /// <summary>
        /// Takes the named items of iStrips, their drop-downs included, as commands.
        /// </summary>
        public void Add(params ToolStrip[] iStrips)
        {
            foreach (ToolStrip strip in iStrips)
            {
                Add(strip.Items);
            }
        }

        private void Add(ToolStripItemCollection iItems)
        {
            foreach (ToolStripItem item in iItems)
            {
                if (!(item is ToolStripSeparator))
                {
                    Get(item.Name).Add(item);
                }
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                if (dropDown != null)
                {
                    Add(dropDown.DropDownItems);
                }
            }
        }

        /// <summary>
        /// The command named iName, made on first use.
        /// </summary>
        public Command Get(string iName)
        {
            Command command;
            if (!commands.TryGetValue(iName ?? "", out command))
            {
                command = new Command();
                commands.Add(iName ?? "", command);
            }
            return command;
        }

        /// <summary>
        /// Brings every command up to date.
        /// </summary>
        public void UpdateAll()
        {
            EventHandler handler = Updating;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// True when the command named iName may not run now, so a click on it is ignored.
        /// </summary>
        public bool Refuses(string iName)
        {
            return !Get(iName).CanRun();
        }

        /// <summary>
        /// Runs the command named iName, unless it is refused.
        /// </summary>
        public void Execute(string iName)
        {
            if (Refuses(iName))
            {
                return;
            }
            EventHandler<App.Dialogs.CommandEventArgs> handler = Executing;
            if (handler != null)
            {
                handler(this, new App.Dialogs.CommandEventArgs(this, iName));
            }
        }
    }

    /// <summary>
    /// The group tree of the phone explorer: the group shown (GetCurrent()) and the change of group (Show).
    /// </summary>
    public class GroupBar
    {
        private readonly TreeView tree;
        private PhoneGroupNode current;

        /// <summary>
        /// Raised when another group is shown.
        /// </summary>
        public event EventHandler GroupChanged;

        public GroupBar(TreeView iTree)
        {
            tree = iTree;
        }

        /// <summary>
        /// Adds a group to the tree.
        /// </summary>
        public void Add(PhoneGroupNode iGroup)
        {
            tree.Nodes.Add(iGroup);
        }

        public void Clear()
        {
            tree.Nodes.Clear();
            current = null;
        }

        /// <summary>
        /// The group shown; null before the first one is chosen.
        /// </summary>
        public PhoneGroupNode GetCurrent()
        {
            return current;
        }

        /// <summary>
        /// Shows the group iGroup, when the tree holds it.
        /// </summary>
        public void Show(PhoneForm.PhoneGroup iGroup)
        {
            foreach (PhoneGroupNode node in tree.Nodes)
            {
                if (node.Group == iGroup)
                {
                    bool changed = current != node;
                    current = node;
                    if (tree.SelectedNode != node)
                    {
                        tree.SelectedNode = node;
                    }
                    if (changed && GroupChanged != null)
                    {
                        GroupChanged(this, EventArgs.Empty);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Shows the group whose command name is iName ("messages"...); false when there is none.
        /// </summary>
        public bool ShowByName(string iName)
        {
            foreach (PhoneGroupNode node in tree.Nodes)
            {
                if (string.Compare(node.GetCommandName(), iName, true) == 0)
                {
                    Show(node.Group);
                    return true;
                }
            }
            return false;
        }
    }
}
