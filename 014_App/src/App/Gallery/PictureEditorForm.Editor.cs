namespace App.Gallery
{
  using System;
  using System.IO;
  using System.Windows.Forms;

  using App.Core;

  public partial class PictureEditorForm
  {
    private string savedFile;

    /// <summary>
    /// The editor of the picture file iFileName of a phone whose file system is iFileSystem
    /// (its file names are cut to the length it takes).
    /// </summary>
    public PictureEditorForm(string iFileName, global::K.FileSystemAccess iFileSystem)
    {
      this.InitializeComponent();
      this.fileName = iFileName;
      this.resizeEditor = iFileSystem;
      this.imageEditor = new ImageEditor(this.editorPanel);
      this.imageEditor.Dock = DockStyle.Fill;
      this.imageEditor.SetStatusStrip(this.statusStrip);
      if (iFileSystem != null)
      {
        this.imageEditor.MaxFileName = iFileSystem.MaxFileNameLen;
      }
      this.imageEditor.ExportFileName = Path.Combine(Path.GetTempPath(), Path.GetFileName(iFileName));
      this.imageEditor.ExportExt = Path.GetExtension(iFileName);
      this.imageEditor.LoadPicture(iFileName);
      this.editorPanel.Controls.Add(this.imageEditor);
      this.Text = Path.GetFileName(iFileName);
    }

    /// <summary>
    /// The file the edited picture was written to; null until OK wrote it.
    /// </summary>
    public string SavedFile
    {
      get
      {
        return this.savedFile;
      }
    }

    /// <summary>
    /// Writes the edited picture (and its preview) to the export file.
    /// </summary>
    private bool CreatePicture()
    {
      if (this.imageEditor == null || !this.imageEditor.ExportSelection())
      {
        return false;
      }
      this.savedFile = this.imageEditor.ExportFileName;
      this.previewFileName = this.imageEditor.ExportPreviewFileName;
      return true;
    }

    private void ReleaseEditor()
    {
      if (this.imageEditor != null)
      {
        this.imageEditor.Dispose();
        this.imageEditor = null;
      }
    }

    private void EditorFormClosing(object sender, FormClosingEventArgs e)
    {
      if (this.imageEditor != null)
      {
        this.pictureBackColor = this.imageEditor.BackColorPreview;
      }
    }
  }
}
