using System;
using System.Drawing;
using System.Windows.Forms;
using Animation;
using App.Dialogs;
using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
  public partial class ShortcutsPanel
  {
    /// <summary>
    /// The shortcuts of the store: name, application and connection.
    /// </summary>
    private SortableListView listViewExistingShortcuts;

    /// <summary>
    /// Texts in the user's language; adding and importing stop once the store is full.
    /// </summary>
    private void LoadSettings()
    {
      ControlLocalizer.Localize(Localizer2.Localizer, this);
      if (ShortcutStore.GetInstance().IsFull())
      {
        btnAdd.Enabled = false;
        btnImport.Enabled = false;
      }
      ListViewExistingShortcuts_ItemSelectionChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Shows the shortcuts of the store again, the row of index selectIndex selected (none for
    /// -1).
    /// </summary>
    private void UpdateListOfExistingShortcuts(int selectIndex)
    {
      listViewExistingShortcuts.BeginUpdate();
      listViewExistingShortcuts.Items.Clear();
      foreach (App.Dialogs.Shortcut shortcut in ShortcutStore.GetInstance().ShortcutList)
      {
        ListViewItem item = new ListViewItem(shortcut.Name);
        switch (shortcut.ApplicationType)
        {
          case ApplicationKind.InternetApplication:
            item.SubItems.Add(this.defaultBrowserPath ?? Localizer2.GetString("LB_INTERNET_APPLICATION"));
            break;
          case ApplicationKind.MessageApplication:
            item.SubItems.Add(this.defaultMailClientPath ?? Localizer2.GetString("LB_MESSAGE_APPLICATION"));
            break;
          default:
            item.SubItems.Add(shortcut.ApplicationName ?? "");
            break;
        }
        item.SubItems.Add(shortcut.UseAssociatedConnection && shortcut.AssociatedConnection != null ? shortcut.AssociatedConnection : "");
        listViewExistingShortcuts.Items.Add(item);
      }
      if (selectIndex >= 0 && selectIndex < listViewExistingShortcuts.Items.Count)
      {
        listViewExistingShortcuts.Items[selectIndex].Selected = true;
      }
      listViewExistingShortcuts.EndUpdate();
      ListViewExistingShortcuts_ItemSelectionChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Removes the selected shortcuts from the store.
    /// </summary>
    private void RemoveShortcut_Click(object sender, EventArgs e)
    {
      if (listViewExistingShortcuts.SelectedItems.Count == 0)
      {
        return;
      }
      foreach (ListViewItem item in listViewExistingShortcuts.SelectedItems)
      {
        ShortcutStore.GetInstance().Remove(item.Text);
      }
      ShortcutStore.GetInstance().Save();
      this.UpdateListOfExistingShortcuts(-1);
      btnAdd.Enabled = true;
      btnImport.Enabled = true;
      shortcutsChanged = true;
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.easyLineShortcutsActions = new EasyLine();
      this.pictureBoxHelp = new PictureBox();
      this.listViewExistingShortcuts = new SortableListView();
      this.columnHeaderName = new ColumnHeader();
      this.columnHeaderApplication = new ColumnHeader();
      this.columnHeaderConnection = new ColumnHeader();
      this.btnAdd = new Button();
      this.btnModify = new Button();
      this.btnRemove = new Button();
      this.btnImport = new Button();
      this.btnExport = new Button();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).BeginInit();
      this.SuspendLayout();
      // 
      // easyLineShortcutsActions
      // 
      this.easyLineShortcutsActions.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
      this.easyLineShortcutsActions.Caption = "_LB_SHORTCUTS_SETTINGS";
      this.easyLineShortcutsActions.Location = new Point(2, 2);
      this.easyLineShortcutsActions.Name = "easyLineShortcutsActions";
      this.easyLineShortcutsActions.Size = new Size(430, 15);
      this.easyLineShortcutsActions.TabIndex = 0;
      this.easyLineShortcutsActions.TitleLeftSpace = 0;
      // 
      // pictureBoxHelp
      // 
      this.pictureBoxHelp.Location = new Point(19, 23);
      this.pictureBoxHelp.Name = "pictureBoxHelp";
      this.pictureBoxHelp.Size = new Size(39, 40);
      this.pictureBoxHelp.TabStop = false;
      // 
      // listViewExistingShortcuts
      // 
      this.listViewExistingShortcuts.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
      this.columnHeaderName.Text = "_LB_SHORTCUT_NAME";
      this.columnHeaderName.Width = 120;
      this.columnHeaderApplication.Text = "_LB_APPLICATION";
      this.columnHeaderApplication.Width = 180;
      this.columnHeaderConnection.Text = "_LB_CONNECTION";
      this.columnHeaderConnection.Width = 120;
      this.listViewExistingShortcuts.Columns.AddRange(new ColumnHeader[] { this.columnHeaderName, this.columnHeaderApplication, this.columnHeaderConnection });
      this.listViewExistingShortcuts.FullRowSelect = true;
      this.listViewExistingShortcuts.HideSelection = false;
      this.listViewExistingShortcuts.Location = new Point(2, 72);
      this.listViewExistingShortcuts.Name = "listViewExistingShortcuts";
      this.listViewExistingShortcuts.Size = new Size(430, 180);
      this.listViewExistingShortcuts.TabIndex = 1;
      this.listViewExistingShortcuts.View = View.Details;
      this.listViewExistingShortcuts.DoubleClick += new EventHandler(this.ListViewExistingShortcuts_DoubleClick);
      this.listViewExistingShortcuts.SelectedIndexChanged += new EventHandler(this.ListViewExistingShortcuts_ItemSelectionChanged);
      // 
      // btnAdd
      // 
      this.btnAdd.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.btnAdd.Location = new Point(2, 260);
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.Size = new Size(80, 23);
      this.btnAdd.TabIndex = 2;
      this.btnAdd.Text = "_LB_ADD";
      this.btnAdd.UseVisualStyleBackColor = true;
      this.btnAdd.Click += new EventHandler(this.AddShortCut_Click);
      // 
      // btnModify
      // 
      this.btnModify.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.btnModify.Location = new Point(88, 260);
      this.btnModify.Name = "btnModify";
      this.btnModify.Size = new Size(80, 23);
      this.btnModify.TabIndex = 3;
      this.btnModify.Text = "_LB_MODIFY";
      this.btnModify.UseVisualStyleBackColor = true;
      this.btnModify.Click += new EventHandler(this.ModifyShortcut_Click);
      // 
      // btnRemove
      // 
      this.btnRemove.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.btnRemove.Location = new Point(174, 260);
      this.btnRemove.Name = "btnRemove";
      this.btnRemove.Size = new Size(80, 23);
      this.btnRemove.TabIndex = 4;
      this.btnRemove.Text = "_LB_DELETE";
      this.btnRemove.UseVisualStyleBackColor = true;
      this.btnRemove.Click += new EventHandler(this.RemoveShortcut_Click);
      // 
      // btnImport
      // 
      this.btnImport.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.btnImport.Location = new Point(266, 260);
      this.btnImport.Name = "btnImport";
      this.btnImport.Size = new Size(80, 23);
      this.btnImport.TabIndex = 5;
      this.btnImport.Text = "_LB_IMPORT";
      this.btnImport.UseVisualStyleBackColor = true;
      this.btnImport.Click += new EventHandler(this.Import_Clicked);
      // 
      // btnExport
      // 
      this.btnExport.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.btnExport.Location = new Point(352, 260);
      this.btnExport.Name = "btnExport";
      this.btnExport.Size = new Size(80, 23);
      this.btnExport.TabIndex = 6;
      this.btnExport.Text = "_LB_EXPORT";
      this.btnExport.UseVisualStyleBackColor = true;
      this.btnExport.Click += new EventHandler(this.Export_Clicked);
      // 
      // ShortcutsPanel
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.easyLineShortcutsActions);
      this.Controls.Add(this.pictureBoxHelp);
      this.Controls.Add(this.listViewExistingShortcuts);
      this.Controls.Add(this.btnAdd);
      this.Controls.Add(this.btnModify);
      this.Controls.Add(this.btnRemove);
      this.Controls.Add(this.btnImport);
      this.Controls.Add(this.btnExport);
      this.Name = "ShortcutsPanel";
      this.Size = new Size(434, 290);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
