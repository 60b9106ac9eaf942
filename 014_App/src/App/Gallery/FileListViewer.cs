/*
 * Shows files in a list view with an image list, for a phone held in connectedPhone through a
 * file-system driver. Paths of temporary files are collected in tempFiles and removed when the
 * viewer is finalized, after ClearViewer. ClearFileList hides the list and disposes its images.
 * Colours come from the phone form's panel background, so that form must be non-null.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing.Drawing2D;
using System.Data.Common;
using System.Data.SqlClient;
using System.Windows.Forms;
using B;
using App.Common;
using App.Logging;

using App.CallLists;
namespace App.Gallery
{
  public partial class FileListViewer : System.Windows.Forms.UserControl{
    private PhoneForm phone;
    private bool stateFlag;
    private PhoneBase connectedPhone;
    private global::K.FileSystemAccess phoneDriver;
    /// <summary>
    /// Paths of temporary files this viewer created; DeleteTempFiles removes them.
    /// </summary>
    private ArrayList tempFiles;
    private int itemCount;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label infoLabel1;
    private System.Windows.Forms.Label infoLabel2;
    private System.Windows.Forms.Label infoLabel6;
    private System.Windows.Forms.ListView fileListView;
    private System.Windows.Forms.ImageList fileImageList;
    private String firstText = "";
    private String secondText = "";

    public FileListViewer(PhoneForm outphone){
      phone = outphone;
      itemCount = 0;
      this.InitializeComponent();
      tempFiles = new ArrayList();
      this.ApplyColors();
    }

    /// <summary>
    /// Runs on the finalizer thread, first calling ClearViewer and then deleting the temporary
    /// files.
    /// </summary>
    ~FileListViewer(){
      this.ClearViewer();
      this.DeleteTempFiles();
    }

    public static string Localize(string iId)
    {
      return Localizer2.Localizer.Translate(iId);
    }

    /// <summary>
    /// Swallows each failure so the remaining files are still tried. The list is emptied even for
    /// files that could not be deleted.
    /// </summary>
    private void DeleteTempFiles()
    {
      foreach (string theName in tempFiles)
      {
        try
        {
          if (File.Exists(theName))
          {
            File.Delete(theName);
          }
        } catch (Exception)
        {
        }
      }
      tempFiles.Clear();
    }

    /// <summary>
    /// Discards the found flag and returns whatever the dashboard returns for this phone.
    /// </summary>
    private PluginHandler FindPluginHandler(PhoneBase iPhone)
    {
      bool found = false;
      return AppHost.Dashboard.GetPhoneBooks(iPhone, out found);
    }

    /// <summary>
    /// Gives each info label the same background as the control, so the labels blend into the
    /// panel.
    /// </summary>
    private void ApplyColors()
    {
      this.BackColor = phone.BackGroundPanels;
      this.infoLabel1.BackColor = this.BackColor;
      this.infoLabel2.BackColor = this.BackColor;
      this.senderLabel.BackColor = this.BackColor;
      this.recipientsLabel.BackColor = this.BackColor;
      this.dateLabel.BackColor = this.BackColor;
      this.infoLabel6.BackColor = this.BackColor;
    }

    /// <summary>
    /// Hides the list before clearing it. Walks the image list backwards so each RemoveAt shifts
    /// only entries already visited.
    /// </summary>
    private void ClearFileList()
    {
      this.fileListView.Visible = false;
      this.fileListView.Clear();
      int num1 = this.fileImageList.Images.Count;
      if (num1 > 0)
      {
        for (int index = num1-1; index >= 0; index--)
        {
          if (this.fileImageList.Images[index] != null)
          {
            this.fileImageList.Images[index].Dispose();
            this.fileImageList.Images.RemoveAt(index);
          }
        }
      }
    }

    private void OnVisibilityChanged(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// Deselects all items without changing the list contents.
    /// </summary>
    private void OnClearSelection(object sender, System.EventArgs e)
    {
      this.fileListView.SelectedItems.Clear();
    }
  }
}
