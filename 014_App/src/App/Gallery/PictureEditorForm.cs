/*
 * Hosts an image editor in a dialog and reports its result through DialogResult and the exported
 * file names. OK commits only when the editor reports a change or a rename. Key and mouse-wheel
 * input is forwarded to the editor, and the editor is released when the form is disposed.
 */
namespace App.Gallery
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using App.Core;
  using App.Localization;
  using App.Logging;

  /// <summary>
  /// Picture editor dialog.
  /// </summary>
  public partial class PictureEditorForm : Form
  {
    private ImageEditor imageEditor;
    private global::K.FileSystemAccess resizeEditor;

    private string fileName;
    private string previewFileName;
    private App.CallLists.PhoneBase phone;
    private string pictureKey;
    private Color pictureBackColor;
    private IContainer components;
    private Button cancelButton;
    private Button okButton;
    private StatusStrip statusStrip;
    private Panel editorPanel;
    private ToolStripStatusLabel statusLabel1;
    private ToolStripStatusLabel statusLabel2;
    private ToolStripStatusLabel statusLabel3;
    private ToolStripStatusLabel statusLabel4;

    /// <summary>
    /// OK
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OkButtonClick(object sender, EventArgs e)
    {
      // Without an editor, or with no change and no rename, the handler sets Cancel. If
      // CreatePicture fails, the handler returns without assigning DialogResult itself.
      if ( (imageEditor!=null && imageEditor.HasChanged) ||
        (imageEditor != null && imageEditor.FileRenamed) )
      {
        pictureBackColor = imageEditor.BackColorPreview;

        /* Create picture. */
        if (!this.CreatePicture()) 
        {
          return;
        }

        DialogResult = DialogResult.OK;
      }
      else
      {
        DialogResult = DialogResult.Cancel;
      }
    }
    private void EditorMouseEvent(object sender, MouseEventArgs e)
    {
      if (imageEditor != null)
      {
        imageEditor.HandleMouseWheel(sender,e);
      }
    }
    /// <summary>
    /// KeyPreview lets the form see keys before the focused control; KeyUp is passed to the
    /// editor's HandleKeyDown.
    /// </summary>
    private void EditorKeyUp(object sender, KeyEventArgs e)
    {
      if (imageEditor != null)
      {
        imageEditor.HandleKeyDown(sender, e);
      }
    }
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      ControlLocalizer.Localize(Localizer2.Localizer, this);
    }
    /// <summary>
    /// Backcolor of picture
    /// </summary>
    public Color BackColorPicture
    {
      get
      {
        return pictureBackColor;
      }
      // The setter needs imageEditor to exist, since it writes the colour to both the preview and
      // framework colours directly.
      set
      {
        pictureBackColor = value;
        imageEditor.BackColorPreview = pictureBackColor;
        imageEditor.BackColorFrameWork = pictureBackColor;
      }
    }

    /// <summary>
    /// Picture file
    /// </summary>
    public string PictureFilename
    {
      // Both file-name properties return null when no editor exists.
      get
      {
        if (imageEditor != null)
        {
          return imageEditor.ExportFileName;
        }
        return null;
      }
    }
    /// <summary>
    /// Picture preview file
    /// </summary>
    public string PreviewFilename
    {
      get
      {
        if (imageEditor != null)
        {
          return imageEditor.ExportPreviewFileName;
        }
        return null;
      }
    }
    protected override void Dispose(bool disposing)
    {
      // The editor is released on every call, including when disposing is false.
      this.ReleaseEditor();
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    private void InitializeComponent()
    {
      this.cancelButton = new Button();
      this.okButton = new Button();
      this.statusStrip = new StatusStrip();
      this.statusLabel1 = new ToolStripStatusLabel();
      this.statusLabel2 = new ToolStripStatusLabel();
      this.statusLabel3 = new ToolStripStatusLabel();
      this.statusLabel4 = new ToolStripStatusLabel();
      this.editorPanel = new Panel();
      this.statusStrip.SuspendLayout();
      base.SuspendLayout();
      this.cancelButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
      this.cancelButton.DialogResult = DialogResult.Cancel;
      this.cancelButton.Location = new Point(0x20f, 0x178);
      this.cancelButton.Name = "buttonCancel";
      this.cancelButton.Size = new Size(0x4b, 0x17);
      this.cancelButton.TabIndex = 0;
      this.cancelButton.Text = "_LB_CANCEL";
      this.cancelButton.UseVisualStyleBackColor = true;
      this.okButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
      this.okButton.DialogResult = DialogResult.OK;
      this.okButton.Location = new Point(0x1be, 0x178);
      this.okButton.Name = "buttonOk";
      this.okButton.Size = new Size(0x4b, 0x17);
      this.okButton.TabIndex = 1;
      this.okButton.Text = "_LB_OK";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new EventHandler(this.OkButtonClick);
      this.statusStrip.Items.AddRange(new ToolStripItem[] { this.statusLabel1, this.statusLabel2, this.statusLabel3, this.statusLabel4 });
      this.statusStrip.Location = new Point(0, 0x194);
      this.statusStrip.Name = "statusStrip1";
      this.statusStrip.Size = new Size(0x264, 0x16);
      this.statusStrip.TabIndex = 2;
      this.statusStrip.Text = "statusStrip1";
      this.statusLabel1.AutoSize = false;
      this.statusLabel1.Name = "toolStripStatusLabel1";
      this.statusLabel1.Size = new Size(190, 0x11);
      this.statusLabel1.Text = "toolStripStatusLabel1";
      this.statusLabel1.TextAlign = ContentAlignment.MiddleLeft;
      this.statusLabel2.AutoSize = false;
      this.statusLabel2.Name = "toolStripStatusLabel2";
      this.statusLabel2.Size = new Size(140, 0x11);
      this.statusLabel2.Text = "toolStripStatusLabel2";
      this.statusLabel3.AutoSize = false;
      this.statusLabel3.Name = "toolStripStatusLabel3";
      this.statusLabel3.Size = new Size(110, 0x11);
      this.statusLabel3.Text = "toolStripStatusLabel3";
      this.statusLabel4.Name = "toolStripStatusLabel4";
      this.statusLabel4.Size = new Size(0x6d, 0x11);
      this.statusLabel4.Text = "toolStripStatusLabel4";
      this.editorPanel.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
      this.editorPanel.Location = new Point(12, 12);
      this.editorPanel.Name = "panel1";
      this.editorPanel.Size = new Size(0x24c, 0x166);
      this.editorPanel.TabIndex = 3;
      base.AcceptButton = this.okButton;
      base.AutoScaleDimensions = new SizeF(6f, 13f);
      base.AutoScaleMode = AutoScaleMode.Font;
      base.CancelButton = this.cancelButton;
      base.ClientSize = new Size(0x264, 0x1aa);
      base.Controls.Add(this.editorPanel);
      base.Controls.Add(this.statusStrip);
      base.Controls.Add(this.okButton);
      base.Controls.Add(this.cancelButton);
      base.KeyPreview = true;
      base.MinimizeBox = false;
      base.MinimumSize = new Size(300, 400);
      base.Name = "PictureEditor";
      base.ShowIcon = false;
      base.ShowInTaskbar = false;
      base.SizeGripStyle = SizeGripStyle.Show;
      base.StartPosition = FormStartPosition.CenterParent;
      this.Text = "PictureEditor";
      base.FormClosing += new FormClosingEventHandler(this.EditorFormClosing);
      base.KeyUp += new KeyEventHandler(this.EditorKeyUp);
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      base.ResumeLayout(false);
      base.PerformLayout();
    }
  }
}
