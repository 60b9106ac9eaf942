/*
 * A tree node tied to a FileFolder that refreshes its text after a quiet interval and can find a
 * node by folder name in its subtree. RestartTimer resets the countdown on each call, and only
 * when the timer elapses does OnTimerElapsed call UpdateText and then invoke the FolderNodeUpdated
 * callback with this node.
 */
namespace App.Gallery
{
    using System.Timers;
    using System.Windows.Forms;

    internal partial class PhoneBookTreeNode : TreeNode
    {
        private System.Timers.Timer refreshTimer;
        private FolderNodeUpdatedHandler folderNodeUpdated;
        protected global::Connections.FileFolder folder;

        /// <summary>
        /// Stopping before starting resets the countdown, so calls in quick succession keep pushing
        /// the refresh back until the interval passes with no further call.
        /// </summary>
        private void RestartTimer()
        {
            this.refreshTimer.Stop();
            this.refreshTimer.Start();
        }

        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping first means the refresh runs once per restart rather than repeating.
            this.refreshTimer.Stop();
            this.UpdateText();
            if (this.folderNodeUpdated != null) {
                this.folderNodeUpdated(this);
            }
        }

        /// <summary>
        /// Depth-first: children are searched before this node, so a descendant with the same
        /// FullName wins over this node, and null means no node matched by exact, case-sensitive
        /// comparison.
        /// </summary>
        public PhoneBookTreeNode FindNode(string iName)
        {
            foreach (PhoneBookTreeNode node in this.Nodes) {
                PhoneBookTreeNode found = node.FindNode(iName);
                if (found != null) {
                    return found;
                }
            }
            if (iName == this.folder.FullName) {
                return this;
            }
            return null;
        }

        public global::Connections.FileFolder Folder
        {
            get
            {
                return this.folder;
            }
        }

        public FolderNodeUpdatedHandler FolderNodeUpdated
        {
            get
            {
                return this.folderNodeUpdated;
            }
            set
            {
                this.folderNodeUpdated = value;
            }
        }

        public delegate void NodeProgressHandler(string iName, int iPos, int iMax);

        protected delegate void NodeRefreshHandler();

        public delegate void FolderNodeUpdatedHandler(PhoneBookTreeNode updatedNode);
    }
}
