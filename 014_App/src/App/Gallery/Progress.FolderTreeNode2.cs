using System.Drawing;
using System.Windows.Forms;

using App.Logging;

namespace App.Gallery
{
	internal partial class FolderTreeNode2
	{
        /// <summary>
        /// The message folder the node shows.
        /// </summary>
        protected global::App.CallLists.IMailboxNode _Folder;

        /// <summary>
        /// A node for iFolder and its sub-folders; the caption is the localised folder name with
        /// the number of unread messages.
        /// </summary>
        public FolderTreeNode2(global::App.CallLists.IMailboxNode iFolder)
        {
            _Folder = iFolder;
            Name = iFolder.Name;
            RefreshCaption();
            foreach (global::App.CallLists.IMailboxNode child in iFolder.Children)
            {
                Nodes.Add(new FolderTreeNode2(child));
            }
        }

        public global::App.CallLists.IMailboxNode Folder
        {
            get { return _Folder; }
        }

        /// <summary>
        /// Refreshes the caption: "Inbox (2)" with two unread messages, shown in bold, "Inbox"
        /// without.
        /// </summary>
        public void RefreshCaption()
        {
            int unread = 0;
            foreach (global::Configuration.StoredMessage message in _Folder.Indexes)
            {
                if (!message.IsRead)
                {
                    unread++;
                }
            }
            string text = App.Export.LocalizedFolderNames.LocalizeFolderName(_Folder.Name);
            if (unread > 0)
            {
                text = string.Format("{0} ({1})", text, unread);
            }
            Text = text;
            if (TreeView != null)
            {
                if (nodeFont == null)
                {
                    nodeFont = new Font(TreeView.Font, FontStyle.Bold);
                }
                NodeFont = unread > 0 ? nodeFont : TreeView.Font;
            }
        }
	}
}
