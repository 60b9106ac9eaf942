namespace App.Gallery
{
    internal partial class FolderTreeNode
    {
        /// <summary>
        /// The contact folder the node shows.
        /// </summary>
        protected global::App.CallHistory.Repository parent;

        // ==========================================================================
        /// <summary>
        /// A node for iRepository with its sub-folders, shown with the image iImageKey; the
        /// caption is the localised folder name.
        /// </summary>
        public FolderTreeNode(global::App.CallHistory.Repository iRepository, string iImageKey)
        {
            this.parent = iRepository;
            this.defaultImageKey = iImageKey;
            this.ImageKey = iImageKey;
            this.SelectedImageKey = iImageKey;
            this.Text = this.Localize(string.IsNullOrEmpty(iRepository.Name) ? "LB_" + iRepository.Kind : iRepository.Name);
            this.Name = iRepository.Id;
            foreach (global::App.CallHistory.Repository child in iRepository.SubRepositories)
            {
                this.Nodes.Add(new FolderTreeNode(child, iImageKey));
            }
        }

        // ==========================================================================
        public global::App.CallHistory.Repository Repository
        {
            get
            {
                return parent;
            }
        }
    }
}
