using System.Windows.Forms;

/// <summary>
/// The folder trees of the phone explorer: a tree view that finds a node by its full path, and
/// reports files dragged over it as the lists do (SmartDragEnter, SmartDragOver, SmartDragDrop,
/// SmartDragLeave, with the dragged file names).
/// </summary>
public class FolderTreeView : TreeView
{
    private string[] draggedFiles;

    public event global::Animation.SmartDragEnterHandler SmartDragEnter;

    public event global::Animation.SmartDragOverHandler SmartDragOver;

    public event global::Animation.SmartDragDropHandler SmartDragDrop;

    public event global::Animation.SmartDragLeaveHandler SmartDragLeave;

    public FolderTreeView()
    {
        this.AllowDrop = true;
    }

    /// <summary>
    /// The node of iNodes, or of their children, whose full path is iPath; null if there is none.
    /// </summary>
    public TreeNode FindNode(TreeNodeCollection iNodes, string iPath)
    {
        foreach (TreeNode node in iNodes)
        {
            if (node.FullPath == iPath)
            {
                return node;
            }
            TreeNode found = this.FindNode(node.Nodes, iPath);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    protected override void OnDragEnter(DragEventArgs e)
    {
        base.OnDragEnter(e);
        this.draggedFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
        if (this.draggedFiles != null && this.SmartDragEnter != null)
        {
            e.Effect = this.SmartDragEnter(this, this.draggedFiles) & e.AllowedEffect;
        }
    }

    protected override void OnDragOver(DragEventArgs e)
    {
        base.OnDragOver(e);
        if (this.draggedFiles != null && this.SmartDragOver != null)
        {
            e.Effect = this.SmartDragOver(this, e.AllowedEffect) & e.AllowedEffect;
        }
    }

    protected override void OnDragDrop(DragEventArgs e)
    {
        base.OnDragDrop(e);
        if (this.draggedFiles != null && this.SmartDragDrop != null)
        {
            this.SmartDragDrop(this, this.draggedFiles, e.Effect);
        }
        this.draggedFiles = null;
    }

    protected override void OnDragLeave(System.EventArgs e)
    {
        base.OnDragLeave(e);
        if (this.draggedFiles != null && this.SmartDragLeave != null)
        {
            this.SmartDragLeave(this);
        }
        this.draggedFiles = null;
    }
}

/// <summary>
/// Adds the files iFiles (null for the contacts dragged from another phone window) to the
/// contact folder iFolder; iTree tells that they were dropped on the folder tree.
/// </summary>
public delegate void ContactsDropHandler(string[] iFiles, global::App.CallHistory.Repository iFolder, bool iTree);

/// <summary>
/// A group of the phone explorer in its group tree (messages, contacts...): its command name and
/// its group.
/// </summary>
public class PhoneGroupNode : TreeNode
{
    private readonly string name;
    private readonly global::App.Gallery.PhoneForm.PhoneGroup group;

    public PhoneGroupNode(string iName, global::App.Gallery.PhoneForm.PhoneGroup iGroup, string iText)
        : base(iText)
    {
        this.name = iName;
        this.group = iGroup;
        this.Name = iName;
    }

    public global::App.Gallery.PhoneForm.PhoneGroup Group
    {
        get { return this.group; }
    }

    /// <summary>
    /// The command name of the group ("messages", "contacts"...).
    /// </summary>
    public string GetCommandName()
    {
        return this.name;
    }

    /// <summary>
    /// The group as its number.
    /// </summary>
    public uint GetGroupNumber()
    {
        return (uint)this.group;
    }
}

/// <summary>
/// A file of the phone in the file list: its entry, its size and the extra lines of its tooltip.
/// </summary>
public class PhoneFileItem : ListViewItem
{
    private readonly global::App.Sims.FileEntry file;

    public PhoneFileItem(global::App.Sims.FileEntry iFile, int iImageIndex)
        : base(iFile.FileName, iImageIndex)
    {
        this.file = iFile;
        this.SubItems.Add(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:f1} KB", iFile.Size / 1024d));
        this.SubItems.Add(iFile.Extension.ToUpperInvariant());
        if (!iFile.Synchronized)
        {
            this.ForeColor = System.Drawing.SystemColors.GrayText;
        }
    }

    public global::App.Sims.FileEntry File
    {
        get { return this.file; }
    }

    public int FileSize
    {
        get { return this.file.Size; }
    }

    public bool HasLabel1
    {
        get { return !string.IsNullOrEmpty(this.file.UserInfo1); }
    }

    public string Label1
    {
        get { return this.file.UserInfo1; }
    }

    public bool HasLabel2
    {
        get { return !string.IsNullOrEmpty(this.file.UserInfo2); }
    }

    public string Label2
    {
        get { return this.file.UserInfo2; }
    }
}
