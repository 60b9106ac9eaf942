/*
 * A Windows Forms editor for a two-level list of patterns: device path patterns, each holding
 * device name sub-patterns that carry port info. The form keeps one FileParser, the current file
 * name and a saved flag. Edits go through the parser. UpdateView then rebuilds the tree from the
 * parser's pattern list and restores the selection by text, and UpdateMenu refreshes the title and
 * which commands are enabled. New, Open and closing offer to save while the flag is false, and
 * Export writes one text line per name pattern.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.CodeDom.Compiler;
using System.Resources;

namespace DiscoveryDecoration
{
	/// <summary>
	/// Tree nodes carry the parser's objects in Tag: top-level nodes hold DecorationFilePattern and
	/// child nodes hold DecorationFileSubPattern, and every handler branches on that type.
	/// </summary>
	public class MainForm : Form
	{
    /// <summary>
    /// Null until New or Open succeeds; while null, UpdateMenu disables everything that needs a
    /// document.
    /// </summary>
    FileParser  m_fileParser;
    /// <summary>
    /// Null while the document has never been saved or opened, which makes Save fall through to
    /// Save As.
    /// </summary>
    String      m_strFileName;
    /// <summary>
    /// Cleared by each edit and set only by a successful write or read; it adds the "*" to the
    /// title and drives the save prompts.
    /// </summary>
    bool        bFileSaved;

    private IContainer components;
    private GroupBox groupBox1;
    private TreeView f_tvPatterns;
    private Splitter splitter1;
    private PropertyGrid f_pgPortInfo;
    private MenuStrip f_menuBar;
    private ToolStripMenuItem fileToolStripMenuItem;
    private ToolStripMenuItem newToolStripMenuItem;
    private ToolStripMenuItem openToolStripMenuItem;
    private ToolStripSeparator toolStripMenuItem1;
    private ToolStripMenuItem saveToolStripMenuItem;
    private ToolStripMenuItem saveAsToolStripMenuItem;
    private ToolStripSeparator toolStripMenuItem2;
    private ToolStripMenuItem quitToolStripMenuItem;
    private ToolStripMenuItem editToolStripMenuItem;
    private ToolStripMenuItem addToolStripMenuItem;
    private ToolStripMenuItem updateToolStripMenuItem;
    private ToolStripMenuItem deleteToolStripMenuItem;
    private Button f_btAdd;
    private Button f_btUpdate;
    private Button f_btRemove;
    private ToolStripSeparator toolStripMenuItem3;
    private ToolStripMenuItem findToolStripMenuItem;
    private Button f_btMoveUp;
    private Button f_btMoveDown;
    private Button f_btIncreaseVersion;
    private Button btnExport;

		public MainForm()
		{
      InitializeComponent();

      // Starting true lets an empty form close without asking to save.
      bFileSaved = true;
		}

    /// <summary>
    /// UpdateMenu runs first so the selection-dependent buttons follow the new selection. The
    /// property grid edits the port info of a name node directly, while a path node has nothing to
    /// show.
    /// </summary>
    private void f_tvPatterns_AfterSelect(object sender, TreeViewEventArgs e)
    {
      UpdateMenu();
      
      if (f_tvPatterns.SelectedNode != null && f_tvPatterns.SelectedNode.Tag is DecorationFileSubPattern)
        f_pgPortInfo.SelectedObject = (f_tvPatterns.SelectedNode.Tag as DecorationFileSubPattern).portInfo;
      else
        f_pgPortInfo.SelectedObject = null;
    }

    /// <summary>
    /// The save prompt appears whenever any document exists, whether or not it has changes.
    /// </summary>
    private void newToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if ( m_fileParser != null )
      {
        if ( MessageBox.Show(this, "Save current file ?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes )
          saveToolStripMenuItem_Click(sender, e);
      }

      m_fileParser = new FileParser();
      m_strFileName = null;
      // A fresh document is marked unsaved so it shows "*" and gets a prompt on close.
      bFileSaved = false;

      UpdateMenu();
      UpdateView();
    }

    private void f_btAdd_Click(object sender, EventArgs e)
    {
      AddItem();
    }

    private void addToolStripMenuItem_Click(object sender, EventArgs e)
    {
      AddItem();
    }

    /// <summary>
    /// Pre-fills the path box from the selection: a path node's own text, or the parent's text for
    /// a name node, so a new name lands under the same path by default.
    /// </summary>
    private void AddItem()
    {
      AddItem dlg = new AddItem(m_fileParser);

      if (f_tvPatterns.SelectedNode != null)
      {
        if (f_tvPatterns.SelectedNode.Tag is DecorationFilePattern)
          dlg.DevicePathPattern = f_tvPatterns.SelectedNode.Text;
        else if (f_tvPatterns.SelectedNode.Tag is DecorationFileSubPattern)
          dlg.DevicePathPattern = f_tvPatterns.SelectedNode.Parent.Text;
      }

      if (dlg.ShowDialog(this) == DialogResult.OK)
      {
        m_fileParser.AddPattern(dlg.DevicePathPattern, dlg.DeviceNamePattern);

        UpdateView();

        bFileSaved = false;

        UpdateMenu();
      }

      // Dispose after ShowDialog, because a form shown modally is not disposed when it closes.
      dlg.Dispose();
    }

    private void saveToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if ( string.IsNullOrEmpty(m_strFileName) )
      {
        saveAsToolStripMenuItem_Click(sender, e);
        return;
      }

      Save(m_strFileName);
    }

    private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      SaveFileDialog dlg = new SaveFileDialog();
      dlg.CheckFileExists = false;
      dlg.DefaultExt = ".dyf";
      dlg.AddExtension = true;
      dlg.Filter = "Discovery files (.dyf)|*.dyf|All files (*.*)|*.*";

      if (dlg.ShowDialog(this) == DialogResult.OK)
        Save(dlg.FileName);
    }

    /// <summary>
    /// The file name and saved flag change only when WriteFile returns without throwing. On failure
    /// the old name is kept and the document stays dirty. UpdateMenu runs in both cases to refresh
    /// the title.
    /// </summary>
    void Save(string filePath)
    {
      try
      {
        m_fileParser.WriteFile(filePath);

        m_strFileName = filePath;
        bFileSaved = true;
      }
      catch ( Exception ex )
      {
        MessageBox.Show(this, string.Format("Error while saving file : {0}", ex.Message), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }

      UpdateMenu();
    }

    private void openToolStripMenuItem_Click(object sender, EventArgs e)
    {
      OpenFileDialog dlg = new OpenFileDialog();
      dlg.CheckFileExists = true;
      dlg.DefaultExt = ".dyf";
      dlg.AddExtension = true;
      dlg.Multiselect = false;
      dlg.Filter = "Discovery files (.dyf)|*.dyf|All files (*.*)|*.*";

      if (dlg.ShowDialog(this) == DialogResult.OK)
      {
        // The save prompt comes only after a file has been chosen, so cancelling the open dialog
        // asks nothing.
        if ( !bFileSaved && MessageBox.Show(this, "Save current file ?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes )
          saveToolStripMenuItem_Click(sender, e);

        // An existing parser is reused and ReadFile loads into it. After a read error the old file
        // name and flag are kept.
        if ( m_fileParser == null )
          m_fileParser = new FileParser();

        try
        {
          m_fileParser.ReadFile(dlg.FileName);

          m_strFileName = dlg.FileName;
          bFileSaved = true;
        }
        catch (Exception ex)
        {
          MessageBox.Show(this, string.Format("Error while reading file : {0}", ex.Message), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }

      UpdateMenu();
      UpdateView();
    }

    /// <summary>
    /// Example: file C:\x\a.dyf with unsaved edits gives the title "Discovery Decoration [a.dyf*]".
    /// With GetVersion returning 3, the version button reads "Increase version to 4".
    /// </summary>
    void UpdateMenu()
    {
      if ( m_strFileName != null )
        Text = string.Format("Discovery Decoration [{0}{1}]", Path.GetFileName(m_strFileName), bFileSaved ? "" : "*");
      else
        Text = string.Format("Discovery Decoration{0}", bFileSaved ? "" : "*");

      bool bPatternsExist = m_fileParser != null;
      bool bMenusLinkedToPatternSelected = bPatternsExist && f_tvPatterns.SelectedNode != null;

      saveAsToolStripMenuItem.Enabled = bPatternsExist;
      saveToolStripMenuItem.Enabled = bPatternsExist;

      f_btAdd.Enabled = bPatternsExist;
      addToolStripMenuItem.Enabled = bPatternsExist;
      findToolStripMenuItem.Enabled = bPatternsExist;

      f_btRemove.Enabled = bMenusLinkedToPatternSelected;
      deleteToolStripMenuItem.Enabled = bMenusLinkedToPatternSelected;
      f_btMoveDown.Enabled = bMenusLinkedToPatternSelected;
      f_btMoveUp.Enabled = bMenusLinkedToPatternSelected;
      f_btUpdate.Enabled = bMenusLinkedToPatternSelected;
      updateToolStripMenuItem.Enabled = bMenusLinkedToPatternSelected;

      f_btIncreaseVersion.Enabled = bPatternsExist;

      if ( bPatternsExist )
        f_btIncreaseVersion.Text = "Increase version to " + (m_fileParser.GetVersion() + 1);
      else
        f_btIncreaseVersion.Text = "Increase version";
    }

    void UpdateView()
    {
      f_tvPatterns.BeginUpdate();

      // The selection has to be captured before Nodes.Clear, which drops every node and with it
      // SelectedNode.
      DecorationFilePattern   devicePath = f_tvPatterns.SelectedNode != null ? f_tvPatterns.SelectedNode.Tag as DecorationFilePattern : null;
      DecorationFileSubPattern deviceName = f_tvPatterns.SelectedNode != null ? f_tvPatterns.SelectedNode.Tag as DecorationFileSubPattern : null;
      TreeNode                 newSelectedNode = null;

      f_tvPatterns.Nodes.Clear();

      if (m_fileParser != null)
      {
        foreach (DecorationFilePattern pattern in m_fileParser.Patterns.patterns)
        {
          TreeNode    node = new TreeNode(pattern.szDevicePath);
          node.Tag = pattern;

          // Nodes are matched by string equality, not by reference, because every TreeNode is new
          // after the rebuild.
          if ( devicePath != null && pattern.szDevicePath == devicePath.szDevicePath )
            newSelectedNode = node;

          foreach (DecorationFileSubPattern subPattern in pattern.subPatternContainer.subPatterns)
          {
            TreeNode subPatternNode = new TreeNode(subPattern.szDeviceName);
            subPatternNode.Tag = subPattern;

            // Only szDeviceName is compared, whatever the parent path is. If the same name occurs
            // under two paths, the last one visited becomes selected.
            if ( deviceName != null && deviceName.szDeviceName == subPattern.szDeviceName )
              newSelectedNode = subPatternNode;

            node.Nodes.Add(subPatternNode);
          }
          f_tvPatterns.Nodes.Add(node);
        }
      }

      f_tvPatterns.ExpandAll();

      f_tvPatterns.EndUpdate();
      
      // Assigned after EndUpdate so the node exists in the finished tree. The grid is set
      // explicitly below so it follows the restored node even when no AfterSelect fires.
      f_tvPatterns.SelectedNode = newSelectedNode;

      if (newSelectedNode != null && newSelectedNode.Tag != null && newSelectedNode.Tag is DecorationFileSubPattern)
        f_pgPortInfo.SelectedObject = (newSelectedNode.Tag as DecorationFileSubPattern).portInfo;
      else
        f_pgPortInfo.SelectedObject = null;

      // Export is enabled by the first refresh, which also runs after a cancelled Open.
      btnExport.Enabled = true;
    }

    private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
    {
      RemovePattern();
    }

    private void f_btRemove_Click(object sender, EventArgs e)
    {
      RemovePattern();
    }

    /// <summary>
    /// On a path node the whole path entry and its names are removed. On a name node only that
    /// sub-pattern is removed from its parent's pattern.
    /// </summary>
    void RemovePattern()
    {
      if (f_tvPatterns.SelectedNode != null)
      {
        if (f_tvPatterns.SelectedNode.Tag is DecorationFilePattern)
          m_fileParser.RemovePattern(f_tvPatterns.SelectedNode.Tag as DecorationFilePattern);
        else if (f_tvPatterns.SelectedNode.Tag is DecorationFileSubPattern)
          m_fileParser.RemovePattern(f_tvPatterns.SelectedNode.Parent.Tag as DecorationFilePattern, f_tvPatterns.SelectedNode.Tag as DecorationFileSubPattern);

        if ( f_tvPatterns.Nodes.Count == 0 )
          f_pgPortInfo.SelectedObject = null;

        UpdateView();

        bFileSaved = false;

        UpdateMenu();
      }
    }

    private void f_btUpdate_Click(object sender, EventArgs e)
    {
      UpdatePattern();
    }

    private void updateToolStripMenuItem_Click(object sender, EventArgs e)
    {
      UpdatePattern();
    }

    void UpdatePattern()
    {
      AddItem dlg = new AddItem(m_fileParser);

      // With nothing selected the dialog is never shown. It is still disposed only inside this
      // branch.
      if (f_tvPatterns.SelectedNode != null)
      {
        string devicePath = "";
        string deviceName = "";

        if (f_tvPatterns.SelectedNode.Tag is DecorationFilePattern)
        {
          devicePath = f_tvPatterns.SelectedNode.Text;
          // Editing a path node edits the pair made of that path and its first name pattern. With
          // no child node the name starts empty.
          if (f_tvPatterns.SelectedNode.Nodes.Count > 0)
            deviceName = f_tvPatterns.SelectedNode.Nodes[0].Text;
        }
        else if (f_tvPatterns.SelectedNode.Tag is DecorationFileSubPattern)
        {
          devicePath = f_tvPatterns.SelectedNode.Parent.Text;
          deviceName = f_tvPatterns.SelectedNode.Text;
        }

        dlg.DevicePathPattern = devicePath;
        dlg.DeviceNamePattern = deviceName;

        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
          // Both the old and the new path and name are passed, so the parser gets the existing
          // entry's path and name alongside the edited values.
          m_fileParser.UpdatePattern(devicePath, dlg.DevicePathPattern, deviceName, dlg.DeviceNamePattern);

          UpdateView();

          bFileSaved = false;

          UpdateMenu();
        }

        dlg.Dispose();
      }
    }

    /// <summary>
    /// Because UpdateView reselects by text, the moved item stays selected and repeated clicks keep
    /// moving it.
    /// </summary>
    private void f_btMoveUp_Click(object sender, EventArgs e)
    {
      if (f_tvPatterns.SelectedNode != null)
      {
        if (f_tvPatterns.SelectedNode.Tag is DecorationFilePattern)
          m_fileParser.MovePatternUp(f_tvPatterns.SelectedNode.Tag as DecorationFilePattern);
        else if (f_tvPatterns.SelectedNode.Tag is DecorationFileSubPattern)
          m_fileParser.MovePatternUp(f_tvPatterns.SelectedNode.Parent.Tag as DecorationFilePattern, f_tvPatterns.SelectedNode.Tag as DecorationFileSubPattern);

        bFileSaved = false;
        UpdateView();
        UpdateMenu();
      }
    }

    private void f_btMoveDown_Click(object sender, EventArgs e)
    {
      if (f_tvPatterns.SelectedNode != null)
      {
        if (f_tvPatterns.SelectedNode.Tag is DecorationFilePattern)
          m_fileParser.MovePatternDown(f_tvPatterns.SelectedNode.Tag as DecorationFilePattern);
        else if (f_tvPatterns.SelectedNode.Tag is DecorationFileSubPattern)
          m_fileParser.MovePatternDown(f_tvPatterns.SelectedNode.Parent.Tag as DecorationFilePattern, f_tvPatterns.SelectedNode.Tag as DecorationFileSubPattern);

        bFileSaved = false;
        UpdateView();
        UpdateMenu();
      }
    }

    /// <summary>
    /// The tree texts act as regular expressions and the dialog's strings as input, since
    /// Regex.Match takes (input, pattern). Tree order decides: the first name under the first
    /// matching path wins. Setting SelectedNode raises AfterSelect, which loads the grid.
    /// </summary>
    private void findToolStripMenuItem_Click(object sender, EventArgs e)
    {
      FindItem dlg = new FindItem();

      if ( dlg.ShowDialog(this) == DialogResult.OK )
      {
        foreach ( TreeNode patternNode in f_tvPatterns.Nodes )
        {
          // A pattern text that is not a valid regular expression makes Regex.Match throw
          // ArgumentException here.
          if ( Regex.Match(dlg.DevicePath, (patternNode.Tag as DecorationFilePattern).szDevicePath).Success )
          {
            foreach ( TreeNode subPatternNode in patternNode.Nodes )
            {
              if ( Regex.Match(dlg.DeviceName, (subPatternNode.Tag as DecorationFileSubPattern).szDeviceName).Success )
              {
                f_tvPatterns.SelectedNode = subPatternNode;

                return;
              }
            }
          }
        }

        MessageBox.Show(string.Format("No match found for :\r\n - {0}\r\n - {1}", dlg.DevicePath, dlg.DeviceName),
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }

      dlg.Dispose();
    }

    private void quitToolStripMenuItem_Click(object sender, EventArgs e)
    {
      Application.Exit();
    }

    private void f_tvPatterns_KeyPress(object sender, KeyPressEventArgs e)
    {
    }

    private void f_tvPatterns_KeyDown(object sender, KeyEventArgs e)
    {
      // Delete on the tree goes through the same handler as the Delete menu item.
      if (e.KeyCode == Keys.Delete && f_tvPatterns.SelectedNode != null)
      {
        deleteToolStripMenuItem_Click(sender, e);
      }
    }

    /// <summary>
    /// The button text is set directly here, and UpdateMenu then recomputes the same text from
    /// GetVersion.
    /// </summary>
    private void f_btIncreaseVersion_Click(object sender, EventArgs e)
    {
      m_fileParser.IncreaseVersion();

      f_btIncreaseVersion.Text = "Increase version to " + (m_fileParser.GetVersion() + 1);

      bFileSaved = false;

      UpdateMenu();
    }

    /// <summary>
    /// Answering No closes without saving. After Yes, a cancelled Save As or a failed write leaves
    /// bFileSaved false, so the close is cancelled.
    /// </summary>
    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (!bFileSaved)
        if (MessageBox.Show(this, "Save current file ?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
          saveToolStripMenuItem_Click(sender, e);
          e.Cancel = !bFileSaved;
        }

    }

    /// <summary>
    /// Each name pattern becomes one line "path:name:portinfo\r\n", using portInfo.ToString().
    /// Walking the tree keeps the on-screen order, and a path with no names writes nothing.
    /// </summary>
    private void btnExport_Click(object sender, EventArgs e)
    {
      SaveFileDialog dialog = new SaveFileDialog();

      if (dialog.ShowDialog() == DialogResult.OK)
      {
        // Create mode replaces an existing file rather than adding to its end.
        using (FileStream fs = new FileStream(dialog.FileName, FileMode.Create))
        {
          foreach (TreeNode patternNode in f_tvPatterns.Nodes)
          {
            DecorationFilePattern devicePath = patternNode.Tag as DecorationFilePattern;

            foreach (DecorationFileSubPattern deviceName in devicePath.subPatternContainer.subPatterns)
            {
              // Encoding.GetBytes never emits a byte order mark, so the true flag has no effect on
              // the bytes written.
              Byte[] title = (new UTF8Encoding(true)).GetBytes(devicePath.szDevicePath + ":");
              fs.Write(title, 0, title.Length);

              Byte[] desc = (new UTF8Encoding(true)).GetBytes(deviceName.szDeviceName + ":");
              fs.Write(desc, 0, desc.Length);

              Byte[] config = (new UTF8Encoding(true)).GetBytes(deviceName.portInfo.ToString() + "\r\n");
              fs.Write(config, 0, config.Length);
            }
          }
        }
      }
    }

    /// <summary>
    /// components holds designer-created resources and may be null when the designer added none.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-style layout and event wiring. Save, Add, Update, Delete, Find and the move,
    /// remove, version and export buttons start disabled until UpdateMenu or UpdateView enables
    /// them.
    /// </summary>
    private void InitializeComponent()
    {
      groupBox1 = new GroupBox();
      f_pgPortInfo = new PropertyGrid();
      splitter1 = new Splitter();
      f_tvPatterns = new TreeView();
      f_menuBar = new MenuStrip();
      fileToolStripMenuItem = new ToolStripMenuItem();
      newToolStripMenuItem = new ToolStripMenuItem();
      openToolStripMenuItem = new ToolStripMenuItem();
      toolStripMenuItem1 = new ToolStripSeparator();
      saveToolStripMenuItem = new ToolStripMenuItem();
      saveAsToolStripMenuItem = new ToolStripMenuItem();
      toolStripMenuItem2 = new ToolStripSeparator();
      quitToolStripMenuItem = new ToolStripMenuItem();
      editToolStripMenuItem = new ToolStripMenuItem();
      addToolStripMenuItem = new ToolStripMenuItem();
      updateToolStripMenuItem = new ToolStripMenuItem();
      deleteToolStripMenuItem = new ToolStripMenuItem();
      toolStripMenuItem3 = new ToolStripSeparator();
      findToolStripMenuItem = new ToolStripMenuItem();
      f_btAdd = new Button();
      f_btUpdate = new Button();
      f_btRemove = new Button();
      f_btMoveUp = new Button();
      f_btMoveDown = new Button();
      f_btIncreaseVersion = new Button();
      btnExport = new Button();
      groupBox1.SuspendLayout();
      f_menuBar.SuspendLayout();
      SuspendLayout();
      // 
      // groupBox1
      // 
      groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      groupBox1.Controls.Add(f_pgPortInfo);
      groupBox1.Controls.Add(splitter1);
      groupBox1.Controls.Add(f_tvPatterns);
      groupBox1.Location = new Point(12, 27);
      groupBox1.Name = "groupBox1";
      groupBox1.Size = new Size(621, 329);
      groupBox1.TabIndex = 1;
      groupBox1.TabStop = false;
      groupBox1.Text = "Decoration";
      // 
      // f_pgPortInfo
      // 
      f_pgPortInfo.Dock = DockStyle.Fill;
      f_pgPortInfo.Location = new Point(277, 16);
      f_pgPortInfo.Name = "f_pgPortInfo";
      f_pgPortInfo.Size = new Size(341, 310);
      f_pgPortInfo.TabIndex = 2;
      // 
      // splitter1
      // 
      splitter1.Location = new Point(272, 16);
      splitter1.Name = "splitter1";
      splitter1.Size = new Size(5, 310);
      splitter1.TabIndex = 1;
      splitter1.TabStop = false;
      // 
      // f_tvPatterns
      // 
      f_tvPatterns.Dock = DockStyle.Left;
      f_tvPatterns.FullRowSelect = true;
      f_tvPatterns.HideSelection = false;
      f_tvPatterns.Location = new Point(3, 16);
      f_tvPatterns.Name = "f_tvPatterns";
      f_tvPatterns.Size = new Size(269, 310);
      f_tvPatterns.TabIndex = 0;
      f_tvPatterns.AfterSelect += new TreeViewEventHandler(f_tvPatterns_AfterSelect);
      f_tvPatterns.KeyPress += new KeyPressEventHandler(f_tvPatterns_KeyPress);
      f_tvPatterns.KeyDown += new KeyEventHandler(f_tvPatterns_KeyDown);
      // 
      // f_menuBar
      // 
      f_menuBar.Items.AddRange(new ToolStripItem[] {
        fileToolStripMenuItem,
        editToolStripMenuItem});
      f_menuBar.Location = new Point(0, 0);
      f_menuBar.Name = "f_menuBar";
      f_menuBar.Size = new Size(645, 24);
      f_menuBar.TabIndex = 0;
      f_menuBar.Text = "menuStrip1";
      // 
      // fileToolStripMenuItem
      // 
      fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
        newToolStripMenuItem,
        openToolStripMenuItem,
        toolStripMenuItem1,
        saveToolStripMenuItem,
        saveAsToolStripMenuItem,
        toolStripMenuItem2,
        quitToolStripMenuItem});
      fileToolStripMenuItem.Name = "fileToolStripMenuItem";
      fileToolStripMenuItem.Size = new Size(37, 20);
      fileToolStripMenuItem.Text = "&File";
      // 
      // newToolStripMenuItem
      // 
      newToolStripMenuItem.Name = "newToolStripMenuItem";
      newToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.N;
      newToolStripMenuItem.Size = new Size(146, 22);
      newToolStripMenuItem.Text = "&New";
      newToolStripMenuItem.Click += new EventHandler(newToolStripMenuItem_Click);
      // 
      // openToolStripMenuItem
      // 
      openToolStripMenuItem.Name = "openToolStripMenuItem";
      openToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.O;
      openToolStripMenuItem.Size = new Size(146, 22);
      openToolStripMenuItem.Text = "&Open";
      openToolStripMenuItem.Click += new EventHandler(openToolStripMenuItem_Click);
      // 
      // toolStripMenuItem1
      // 
      toolStripMenuItem1.Name = "toolStripMenuItem1";
      toolStripMenuItem1.Size = new Size(143, 6);
      // 
      // saveToolStripMenuItem
      // 
      saveToolStripMenuItem.Enabled = false;
      saveToolStripMenuItem.Name = "saveToolStripMenuItem";
      saveToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.S;
      saveToolStripMenuItem.Size = new Size(146, 22);
      saveToolStripMenuItem.Text = "&Save";
      saveToolStripMenuItem.Click += new EventHandler(saveToolStripMenuItem_Click);
      // 
      // saveAsToolStripMenuItem
      // 
      saveAsToolStripMenuItem.Enabled = false;
      saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
      saveAsToolStripMenuItem.Size = new Size(146, 22);
      saveAsToolStripMenuItem.Text = "S&ave as";
      saveAsToolStripMenuItem.Click += new EventHandler(saveAsToolStripMenuItem_Click);
      // 
      // toolStripMenuItem2
      // 
      toolStripMenuItem2.Name = "toolStripMenuItem2";
      toolStripMenuItem2.Size = new Size(143, 6);
      // 
      // quitToolStripMenuItem
      // 
      quitToolStripMenuItem.Name = "quitToolStripMenuItem";
      quitToolStripMenuItem.Size = new Size(146, 22);
      quitToolStripMenuItem.Text = "&Quit";
      quitToolStripMenuItem.Click += new EventHandler(quitToolStripMenuItem_Click);
      // 
      // editToolStripMenuItem
      // 
      editToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
        addToolStripMenuItem,
        updateToolStripMenuItem,
        deleteToolStripMenuItem,
        toolStripMenuItem3,
        findToolStripMenuItem});
      editToolStripMenuItem.Name = "editToolStripMenuItem";
      editToolStripMenuItem.Size = new Size(39, 20);
      editToolStripMenuItem.Text = "&Edit";
      // 
      // addToolStripMenuItem
      // 
      addToolStripMenuItem.Enabled = false;
      addToolStripMenuItem.Name = "addToolStripMenuItem";
      addToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.M;
      addToolStripMenuItem.Size = new Size(141, 22);
      addToolStripMenuItem.Text = "&Add";
      addToolStripMenuItem.Click += new EventHandler(addToolStripMenuItem_Click);
      // 
      // updateToolStripMenuItem
      // 
      updateToolStripMenuItem.Enabled = false;
      updateToolStripMenuItem.Name = "updateToolStripMenuItem";
      updateToolStripMenuItem.ShortcutKeys = Keys.F2;
      updateToolStripMenuItem.Size = new Size(141, 22);
      updateToolStripMenuItem.Text = "U&pdate";
      updateToolStripMenuItem.Click += new EventHandler(updateToolStripMenuItem_Click);
      // 
      // deleteToolStripMenuItem
      // 
      deleteToolStripMenuItem.Enabled = false;
      deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
      deleteToolStripMenuItem.ShortcutKeyDisplayString = "Del";
      deleteToolStripMenuItem.Size = new Size(141, 22);
      deleteToolStripMenuItem.Text = "D&elete";
      deleteToolStripMenuItem.Click += new EventHandler(deleteToolStripMenuItem_Click);
      // 
      // toolStripMenuItem3
      // 
      toolStripMenuItem3.Name = "toolStripMenuItem3";
      toolStripMenuItem3.Size = new Size(138, 6);
      // 
      // findToolStripMenuItem
      // 
      findToolStripMenuItem.Enabled = false;
      findToolStripMenuItem.Name = "findToolStripMenuItem";
      findToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.F;
      findToolStripMenuItem.Size = new Size(141, 22);
      findToolStripMenuItem.Text = "&Find";
      findToolStripMenuItem.Click += new EventHandler(findToolStripMenuItem_Click);
      // 
      // f_btAdd
      // 
      f_btAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      f_btAdd.Enabled = false;
      f_btAdd.Location = new Point(15, 362);
      f_btAdd.Name = "f_btAdd";
      f_btAdd.Size = new Size(75, 23);
      f_btAdd.TabIndex = 2;
      f_btAdd.Text = "Add";
      f_btAdd.UseVisualStyleBackColor = true;
      f_btAdd.Click += new EventHandler(f_btAdd_Click);
      // 
      // f_btUpdate
      // 
      f_btUpdate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      f_btUpdate.Enabled = false;
      f_btUpdate.Location = new Point(96, 362);
      f_btUpdate.Name = "f_btUpdate";
      f_btUpdate.Size = new Size(75, 23);
      f_btUpdate.TabIndex = 3;
      f_btUpdate.Text = "Update";
      f_btUpdate.UseVisualStyleBackColor = true;
      f_btUpdate.Click += new EventHandler(f_btUpdate_Click);
      // 
      // f_btRemove
      // 
      f_btRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      f_btRemove.Enabled = false;
      f_btRemove.Location = new Point(177, 362);
      f_btRemove.Name = "f_btRemove";
      f_btRemove.Size = new Size(75, 23);
      f_btRemove.TabIndex = 4;
      f_btRemove.Text = "Remove";
      f_btRemove.UseVisualStyleBackColor = true;
      f_btRemove.Click += new EventHandler(f_btRemove_Click);
      // 
      // f_btMoveUp
      // 
      f_btMoveUp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      f_btMoveUp.Enabled = false;
      f_btMoveUp.Location = new Point(258, 362);
      f_btMoveUp.Name = "f_btMoveUp";
      f_btMoveUp.Size = new Size(75, 23);
      f_btMoveUp.TabIndex = 5;
      f_btMoveUp.Text = "Move Up";
      f_btMoveUp.UseVisualStyleBackColor = true;
      f_btMoveUp.Click += new EventHandler(f_btMoveUp_Click);
      // 
      // f_btMoveDown
      // 
      f_btMoveDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      f_btMoveDown.Enabled = false;
      f_btMoveDown.Location = new Point(341, 362);
      f_btMoveDown.Name = "f_btMoveDown";
      f_btMoveDown.Size = new Size(75, 23);
      f_btMoveDown.TabIndex = 6;
      f_btMoveDown.Text = "Move Down";
      f_btMoveDown.UseVisualStyleBackColor = true;
      f_btMoveDown.Click += new EventHandler(f_btMoveDown_Click);
      // 
      // f_btIncreaseVersion
      // 
      f_btIncreaseVersion.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      f_btIncreaseVersion.Enabled = false;
      f_btIncreaseVersion.Location = new Point(497, 362);
      f_btIncreaseVersion.Name = "f_btIncreaseVersion";
      f_btIncreaseVersion.Size = new Size(133, 23);
      f_btIncreaseVersion.TabIndex = 7;
      f_btIncreaseVersion.Text = "Increase version";
      f_btIncreaseVersion.UseVisualStyleBackColor = true;
      f_btIncreaseVersion.Click += new EventHandler(f_btIncreaseVersion_Click);
      // 
      // btnExport
      // 
      btnExport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      btnExport.Enabled = false;
      btnExport.Location = new Point(461, 362);
      btnExport.Name = "btnExport";
      btnExport.Size = new Size(62, 23);
      btnExport.TabIndex = 7;
      btnExport.Text = "Export";
      btnExport.UseVisualStyleBackColor = true;
      btnExport.Click += new EventHandler(btnExport_Click);
      // 
      // MainForm
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(645, 394);
      Controls.Add(btnExport);
      Controls.Add(f_btIncreaseVersion);
      Controls.Add(f_btMoveDown);
      Controls.Add(f_btMoveUp);
      Controls.Add(f_btRemove);
      Controls.Add(f_btUpdate);
      Controls.Add(f_btAdd);
      Controls.Add(groupBox1);
      Controls.Add(f_menuBar);
      MainMenuStrip = f_menuBar;
      Name = "MainForm";
      Text = "Discovery Decoration";
      FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
      groupBox1.ResumeLayout(false);
      f_menuBar.ResumeLayout(false);
      f_menuBar.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
