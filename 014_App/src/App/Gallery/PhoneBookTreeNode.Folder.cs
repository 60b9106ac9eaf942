namespace App.Gallery
{
    using System.Timers;

    internal partial class PhoneBookTreeNode
    {
        /// <summary>
        /// A node for iFolder and its sub-folders. iUpdated is called a moment after the folder's
        /// node was refreshed (see RestartTimer).
        /// </summary>
        public PhoneBookTreeNode(global::Connections.FileFolder iFolder, FolderNodeUpdatedHandler iUpdated)
        {
            this.folder = iFolder;
            this.folderNodeUpdated = iUpdated;
            this.refreshTimer = new System.Timers.Timer(500);
            this.refreshTimer.AutoReset = false;
            this.refreshTimer.Elapsed += new ElapsedEventHandler(this.OnTimerElapsed);
            this.UpdateText();
            foreach (global::Connections.FileFolder sub in iFolder.Folders)
            {
                this.Nodes.Add(new PhoneBookTreeNode(sub, iUpdated));
            }
        }

        /// <summary>
        /// Shows the folder name and, once its contents were read, its number of files.
        /// </summary>
        public void UpdateText()
        {
            string text = this.folder.Name;
            int count = this.folder.Files.Length;
            if (count > 0)
            {
                text = string.Format("{0} ({1})", text, count);
            }
            this.Text = text;
        }

        /// <summary>
        /// Asks for the node to be refreshed shortly; several requests in a row give one refresh.
        /// </summary>
        public void RequestRefresh()
        {
            this.RestartTimer();
        }
    }
}
