/*
 * Tree node for a folder whose icon and context menu depend on sync state. IsSync swaps the node's
 * image between the sync image and defaultImageKey. ApplyContextMenu walks the subtree and
 * attaches the menu only where the parent object is a sync source and the node itself is not
 * marked sync. FindNodeById and FindSyncFolder search the subtree by the parent object's Id and
 * IsSyncSource. Every recursion casts each child node to FolderTreeNode.
 */
namespace App.Gallery
{
    using System.Windows.Forms;
    using App.Logging;

    internal partial class FolderTreeNode : TreeNode
    {
        public delegate void ProgressHandler(
            string iName,
            int iPos,
            int iMax);

        protected string defaultImageKey;
        protected bool syncFlag;

        public string Localize(string iId)
        {
            return Localizer2.Localizer.Translate(iId);
        }

        // ==========================================================================
        public bool IsSync
        {
            set
            {
                syncFlag = value;
                // Turning sync off restores defaultImageKey, so that field must hold the normal
                // image key before IsSync is set to false.
                if (syncFlag)
                {
                    this.ImageKey = "SYNC_FOLDER";
                    this.SelectedImageKey = "SYNC_FOLDER";
                }
                else
                {
                    this.ImageKey = defaultImageKey;
                    this.SelectedImageKey = defaultImageKey;
                }
            }
            get
            {
                return syncFlag;
            }
        }

        // ==========================================================================
        public void ApplyContextMenu(ContextMenuStrip iMenu)
        {
            // The else branch clears any menu, so calling this again after the sync state changes
            // removes menus from nodes that no longer qualify.
            if (parent.IsSyncSource && !syncFlag)
            {
                this.ContextMenuStrip = iMenu;
            }
            else
            {
                this.ContextMenuStrip = null;
            }

            foreach (FolderTreeNode tabnChild in this.Nodes)
            {
                tabnChild.ApplyContextMenu(iMenu);
            }
        }

        // ==========================================================================
        public FolderTreeNode FindNodeById(string iId)
        {
            // Pre-order search: this node is tested before its children, so when Ids repeat the
            // first match in depth-first order wins. Returns null when nothing matches.
            if (parent.Id == iId)
                return this;

            foreach (FolderTreeNode tanChild in this.Nodes)
            {
                FolderTreeNode
                    tanFound = tanChild.FindNodeById(iId);
                if (tanFound != null)
                    return tanFound;
            }
            return null;
        }

        // ==========================================================================
        public FolderTreeNode FindSyncFolder()
        {
            // All direct children are tested before any of them is searched, so a sync source one
            // level down wins over a deeper one. This node itself is never tested.
            foreach (FolderTreeNode tanChild in this.Nodes)
            {
                if (tanChild.parent.IsSyncSource)
                    return tanChild;
            }

            foreach (FolderTreeNode tanChild in this.Nodes)
            {
                FolderTreeNode
                    tanFound = tanChild.FindSyncFolder();
                if (tanFound != null)
                    return tanFound;
            }
            return null;
        }
    }
}
