/*
 * Manages a settings page that lists shortcuts held by the ShortcutStore singleton and lets the
 * user add, modify, import and export them. Add and modify show a ShortcutForm, map its answers
 * onto a Shortcut, then assign it to ShortcutStore.Shortcut and call Save(); import builds a
 * Shortcut from a binary file and saves it the same way, and export writes the stored shortcut
 * back out in the same field order. After each successful change the list is rebuilt through
 * UpdateListOfExistingShortcuts and shortcutsChanged is raised, so the owning SettingsForm can
 * read ShortCutsChanged. On load the page also looks up the default web browser and mail client
 * executables.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using App.Dialogs;
using Shortcut = App.Dialogs.Shortcut;
using App.Logging;
using DORRITIX.Software.SystemTools.Log;
using Quasato.Connection;
using Microsoft.Win32;
using System.Text;

namespace ConnectionParameters
{
  /// <summary>
  /// Options user control for 'Dashboard' settings.
  /// </summary>
  public partial class ShortcutsPanel : UserControl
  {
    /// <summary>
    /// Section name passed to the parent window's logger for import and export errors.
    /// </summary>
    private static readonly string LogSection = "Shortcuts";

    /// <summary>
    /// Signature written at the start of every exported file and compared on import; one byte per
    /// character, so its Length is also the number of header bytes read back.
    /// </summary>
    private readonly string shortcutFileHeader = "IXNOVIO";

    /// <summary>
    /// Parent window.
    /// </summary>
    private SettingsForm parentWindow;

    /// <summary>
    /// Executable that the shell associates with .htm files, or null when the lookup could not run;
    /// filled by GetDefaultApplication.
    /// </summary>
    protected string defaultBrowserPath;

    /// <summary>
    /// Mail client executable taken from the registry command line, or null when no default mail
    /// client is registered.
    /// </summary>
    protected string defaultMailClientPath;

    /// <summary>
    /// Drawing list with 'Arrows up/down' images used to sort ListView.
    /// </summary>
    private ImageList imageListSort;

    /// <summary>
    /// Value indicating if shortcut setting was changed by
    /// modification, addition or removal of a shortcut.
    /// </summary>
    /// <remarks>
    /// Will be set to <b>true</b> when shortcuts changed.
    /// </remarks>
    private bool shortcutsChanged;

    /// <summary>
    /// Index of selected items in connection ListView.
    /// </summary>
    private int selectedIndex;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Visual Component Library

    private PictureBox pictureBoxHelp;

    /// <summary>
    /// EasyLine UI element.
    /// </summary>
    private EasyLine easyLineShortcutsActions;

    private ColumnHeader columnHeaderName;
    private ColumnHeader columnHeaderApplication;
    private Button btnExport;
    private Button btnImport;
    private ColumnHeader columnHeaderConnection;
    private Button btnModify;
    private Button btnRemove;
    private Button btnAdd;

    #endregion

    /// <summary>
    /// Creates option page.
    /// </summary>
    public ShortcutsPanel(SettingsForm parent)
    {
      // InitializeComponent runs first so the designer controls exist before the parent is stored
      // and LoadSettings runs.
      InitializeComponent();
      this.parentWindow = parent;
      LoadSettings();
    }

    /// <summary>
    /// Sets or gets image list used to sort ListView.
    /// </summary>
    public ImageList ImageListSort
    {
      // Only read in OnLoad, so it must be set before the control loads for the sorted header
      // styling to apply.
      get { return imageListSort; }
      set { imageListSort = value; }
    }

    /// <summary>
    /// Gets value indicating if shortcut setting changed by 
    /// modification, addition or removal of a shortcut.
    /// </summary>
    /// <value><b>true</b> when shortcuts changed.</value>
    [ReadOnly(true)]
    public bool ShortCutsChanged
    {
      get { return shortcutsChanged; }
    }

    /// <summary>
    /// Gets default Intenet and email applications.
    /// </summary>
    private void GetDefaultApplication()
    {
      // Default internet browser.
      // http://support.microsoft.com/default.aspx?scid=kb;en-us;10722
      string internetBrowserParam = Environment.GetEnvironmentVariable("TEMP") + "\\~Def_IE~.htm";
      // A one-space .htm file is written to the TEMP folder only so the shell can be asked which
      // program opens that extension.
      try
      {
        using (StreamWriter writer = new StreamWriter(internetBrowserParam))
        {
          writer.Write(" ");
        }
      }
      catch (System.IO.IOException err)
      {
        // A write failure leaves defaultBrowserPath null; the File.Exists check below then skips
        // the lookup when no file was created.
        SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Error, err.Message);
        this.defaultBrowserPath = null;
      }
      if (File.Exists(internetBrowserParam))
      {
        this.defaultBrowserPath = ShellNative.FindExecutable(internetBrowserParam);
        // The probe file is removed once the association has been read.
        File.Delete(internetBrowserParam);
      }
      // Default mail application.
      this.defaultMailClientPath = null;
      try
      {
        // The default value of this key names the registered mail client, and that client's
        // shell\open\command subkey holds the command line that starts it.
        string keyName = "SOFTWARE\\Clients\\Mail";
        RegistryKey key = Registry.LocalMachine;
        key = key.OpenSubKey(keyName);
        if (key != null)
        {
          string value = key.GetValue("") as string;
          value += "\\shell\\open\\command";
          key.Close();
          key = null;
          keyName = keyName + "\\" + value;
          key = Registry.LocalMachine;
          key = key.OpenSubKey(keyName);
          if (key != null)
          {
            value = key.GetValue("") as string;
            // ExpandEnvironmentVariables throws ArgumentNullException when the command value is
            // missing, which the first catch below logs.
            string appName = Environment.ExpandEnvironmentVariables(value);
            key.Close();
            // Cuts the command line just after the executable name. Example: "\"C:\m.exe\" -x" has
            // ".EXE" at index 5, so Substring(0, 10) keeps "\"C:\m.exe\"" with its closing quote,
            // and removing the quotes gives C:\m.exe. Math.Min keeps the length in range when
            // ".exe" ends the string.
            int exePath = appName.ToUpper().IndexOf(".EXE");
            if (exePath > 0)
            {
              this.defaultMailClientPath = appName.Substring(0, Math.Min(exePath + 5, appName.Length)).Replace("\"", "");
            }
            else
            {
              // An index of 0 or -1 (no ".EXE" found, or it starts the string) keeps the whole
              // expanded command, only stripped of quotes.
              this.defaultMailClientPath = appName.Replace("\"", "");
            }
          }
          else
          {
            // A missing key is turned into an exception so it reaches the SystemException handler
            // and is logged like any other lookup failure.
            throw new SystemException("No default email.");
          }
        }
        else
        {
          throw new SystemException("No default email.");
        }
      }
      catch (ArgumentNullException err)
      {
        SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Error, "MarketingUserInterfaceStrategy: " + err.Message);
      }
      catch (ArgumentException err)
      {
        SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Error, "MarketingUserInterfaceStrategy: " + err.Message);
      }
      catch (ObjectDisposedException exception)
      {
        SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Error, "MarketingUserInterfaceStrategy: " + exception.Message);
      }
      catch (SecurityException exception)
      {
        SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Error, "MarketingUserInterfaceStrategy: " + exception.Message);
      }
      catch (SystemException err)
      {
        SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Error, "MarketingUserInterfaceStrategy: " + err.Message);
      }
    }

    /// <summary>
    /// Reads exactly length raw bytes and decodes them as ASCII, the inverse of WriteHeader for an
    /// ASCII signature; a shorter file yields fewer bytes and so a string that does not match.
    /// </summary>
    private string ReadHeader(BinaryReader reader, int length)
    {
      byte[] array = reader.ReadBytes(length);
      System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
      return encoding.GetString(array);
    }

    /// <summary>
    /// Imports shortcut from a given file.
    /// </summary>
    /// <param name="fileName">Shortcut file name to import. <see cref="ImportShortcut"/> will not
    /// import from a file that is a <b>null</b> reference.</param>
    /// <returns><b>true</b> when successful.</returns>
    private bool ImportShortcut(string fileName)
    {
      // Stays false when the name is null, the header does not match, or a read fails; only a
      // fully read and saved shortcut sets it to true.
      bool valueReturn = false;
      if (fileName != null)
      {
        try
        {
          Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
          if (stream != null)
          {
            BinaryReader reader = new BinaryReader(stream);
            if (reader != null)
            {
              // A file whose first bytes differ from the signature is skipped without exception,
              // so the caller reports it as a read error.
              string header = this.ReadHeader(reader, shortcutFileHeader.Length);
              if (shortcutFileHeader == header)
              {
                Shortcut shortcut = new Shortcut();
                // An imported name that already appears in the list is given a numbered suffix by
                // UniqueShortcutName.
                shortcut.Name = this.UniqueShortcutName(reader.ReadString());
                int type = reader.ReadInt32();
                // File codes are 1 Internet, 2 Message, 3 Standard, as written by ExportShortcut;
                // any other code leaves ApplicationKind.MaxCount.
                shortcut.ApplicationType = ApplicationKind.MaxCount;
                switch (type)
                {
                  case 1:
                    shortcut.ApplicationType = ApplicationKind.InternetApplication;
                    break;
                  case 2:
                    shortcut.ApplicationType = ApplicationKind.MessageApplication;
                    break;
                  case 3:
                    shortcut.ApplicationType = ApplicationKind.StandardApplication;
                    break;
                }
                // Remaining fields are read in the order ExportShortcut writes them: application
                // name, associated connection, then the two flags. A file that ends early raises
                // EndOfStreamException, an IOException, so nothing is saved and false is returned.
                shortcut.ApplicationName = reader.ReadString();
                shortcut.AssociatedConnection = reader.ReadString();
                shortcut.UseAssociatedConnection = reader.ReadBoolean();
                shortcut.UseSmartConnect = reader.ReadBoolean();
                // Assigning Shortcut then calling Save() is the store's save sequence, also used by
                // add and modify.
                ShortcutStore.GetInstance().Shortcut = shortcut;
                ShortcutStore.GetInstance().Save();
                valueReturn = true;
              }
              reader.Close();
            }
            stream.Close();
          }
        }
        catch (System.IO.IOException err)
        {
          if (parentWindow != null)
          {
            // Failures are only logged, and only when a parent window was given; the caller shows
            // the user-facing error.
            parentWindow.Logger.Write(ShortcutsPanel.LogSection, SeverityLevel.DebugError, "ImportShorcut error " + err.Message);
          }
        }
        catch (UnauthorizedAccessException err)
        {
          if (parentWindow != null)
          {
            parentWindow.Logger.Write(ShortcutsPanel.LogSection, SeverityLevel.DebugError, "ImportShorcut error " + err.Message);
          }
        }
      }
      return valueReturn;
    }

    private void WriteHeader(BinaryWriter writer, string text)
    {
      // Each character is cast straight to one byte, so the header is exactly text.Length bytes
      // and carries no length prefix, unlike the BinaryWriter strings that follow.
      byte[] buffer = new byte[text.Length];
      for (int i = 0; i < text.Length; i++)
      {
        buffer[i] = (byte)text[i];
      }
      writer.Write(buffer);
    }

    /// <summary>
    /// Exports shortcut to a given file.
    /// </summary>
    private bool ExportShortcut(string shortcutName, string fileName)
    {
      Shortcut shortcut;
      bool valueReturn = false;
      if (fileName != null)
      {
        // Nothing is written when no stored shortcut carries this name; the method then returns
        // false.
        if ((shortcut = ShortcutStore.GetInstance().Find(shortcutName)) != null)
        {
          try
          {
            // FileMode.Create replaces an existing file of the same name.
            Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
            if (stream != null)
            {
              BinaryWriter writer = new BinaryWriter(stream);
              if (writer != null)
              {
                this.WriteHeader(writer, shortcutFileHeader);
                writer.Write(shortcut.Name);
                // Kinds other than the three listed are written as code 0, which ImportShortcut
                // reads back as ApplicationKind.MaxCount.
                int type = 0;
                switch (shortcut.ApplicationType)
                {
                  case ApplicationKind.InternetApplication:
                    type = 1;
                    break;
                  case ApplicationKind.MessageApplication:
                    type = 2;
                    break;
                  case ApplicationKind.StandardApplication:
                    type = 3;
                    break;
                }
                writer.Write(type);
                // Null values are written as empty strings because BinaryWriter.Write(string)
                // rejects null.
                writer.Write(string.IsNullOrEmpty(shortcut.ApplicationName) ? "" : shortcut.ApplicationName);
                writer.Write(shortcut.AssociatedConnection == null ? "" : shortcut.AssociatedConnection);
                // The associated connection type is not part of the file, so an imported shortcut
                // keeps whatever Shortcut sets by default.
                writer.Write(shortcut.UseAssociatedConnection);
                writer.Write(shortcut.UseSmartConnect);
                writer.Close();
                valueReturn = true;
              }
              stream.Close();
            }
          }
          catch (System.IO.IOException err)
          {
            if (parentWindow != null)
            {
              parentWindow.Logger.Write(ShortcutsPanel.LogSection, SeverityLevel.DebugError, "ExportShorcut error " + err.Message);
            }
          }
          catch (UnauthorizedAccessException err)
          {
            if (parentWindow != null)
            {
              parentWindow.Logger.Write(ShortcutsPanel.LogSection, SeverityLevel.DebugError, "ExportShorcut error " + err.Message);
            }
          }
        }
      }
      return valueReturn;
    }

    /// <summary>
    /// Gets unique shortcut list for a given name, when 'name' is '' it gets
    /// the default name for shortcut.
    /// </summary>
    /// <param name="name">If 'name' is not a valid string just gets unique
    /// list name.</param>
    /// <returns></returns>
    public string UniqueShortcutName(string name)
    {
      // Numbering starts at 2, so the first duplicate of "Mail" becomes "Mail (2)".
      int index = 2;
      string uniqueName = "";
      bool changed = false;
      // An empty list or a name matching no item returns the name unchanged.
      if (listViewExistingShortcuts.Items.Count > 0)
      {
        foreach (ListViewItem item in listViewExistingShortcuts.Items)
        {
          if (name == item.Text)
          {
            changed = true;
            break;
          }
        }
        if (changed)
        {
          // The list is scanned again after each increase of index, until the candidate matches
          // no item.
          bool taken = true;
          // Example: items "Mail" and "Mail (2)" with name "Mail": "Mail (2)" is taken, index
          // becomes 3, and the next pass finds "Mail (3)" free and stops.
          while (taken)
          {
            taken = false;
            uniqueName = string.Format("{0} ({1})", name, index);
            foreach (ListViewItem item in listViewExistingShortcuts.Items)
            {
              if (uniqueName == item.Text)
              {
                index++;
                taken = true;
                break;
              }
            }
          }
        }
      }
      if (changed)
      {
        // Rebuilds the same string the loop last tested, with the first free index.
        uniqueName = string.Format("{0} ({1})", name, index);
      }
      else
      {
        uniqueName = name;
      }
      return uniqueName;
    }

    /// <summary>
    /// Called when loaded.
    /// </summary>
    /// <param name="e">An <see cref="System.EventArgs"/> object providing event data.</param>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Header colours from the current skin and the sort images are applied only when
      // ImageListSort was set before loading.
      if (imageListSort != null)
      {
        listViewExistingShortcuts.HeaderBackColorBegin = Localizer2.CurSkin.ColorTable.ToolStripGradientBegin;
        listViewExistingShortcuts.HeaderBackColorEnd = Localizer2.CurSkin.ColorTable.ToolStripGradientEnd;
        listViewExistingShortcuts.HeaderSelectBackColorBegin = Localizer2.CurSkin.ColorTable.OverflowButtonGradientBegin;
        listViewExistingShortcuts.HeaderSelectBackColorEnd = Localizer2.CurSkin.ColorTable.OverflowButtonGradientEnd;
        listViewExistingShortcuts.SetHeaderImageList(imageListSort);
        listViewExistingShortcuts.RedrawHeader();
      }
      // Default applications are looked up before the list is filled on every load, not in the
      // constructor.
      this.GetDefaultApplication();
      this.UpdateListOfExistingShortcuts(-1);
    }

    /// <summary>
    /// The Add shortcut click event, creates a dialog box to set the parameters.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">Empty arguments.</param>
    private void AddShortCut_Click(object sender, System.EventArgs e)
    {
      ShortcutForm dialog = new ShortcutForm();
      dialog.SetDashboardShortcutBook = ShortcutStore.GetInstance();
      dialog.ApplyBackColor(this.BackColor);
      if (dialog.ShowDialog(this) == DialogResult.OK)
      {
        Shortcut shortcut = new Shortcut();
        shortcut.Name = this.UniqueShortcutName(dialog.ShortcutName);
        // The dialog's type index uses 0 Standard, 1 Internet, 2 Message, which differs from the
        // 1/2/3 codes of the export file.
        switch (dialog.ApplicationType)
        {
          case 0:
            shortcut.ApplicationType = ApplicationKind.StandardApplication;
            break;
          case 1:
            shortcut.ApplicationType = ApplicationKind.InternetApplication;
            break;
          case 2:
            shortcut.ApplicationType = ApplicationKind.MessageApplication;
            break;
          default:
            SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Error, 
              string.Format(CultureInfo.CurrentCulture, "Invalid application type: {0}", dialog.ApplicationType));
            // An unknown type index is logged and nothing is saved; returning here also skips the
            // IsFull check below.
            return;
        }
        shortcut.ApplicationName = dialog.ApplicationName;
        shortcut.UseAssociatedConnection = dialog.UseAssociatedConnection;
        shortcut.AssociatedConnection = dialog.AssociatedConnection;
        // The connection type is set only when a connection was chosen: 1 for the two wireless LAN
        // types, 0 for any other.
        if (shortcut.AssociatedConnection != null)
        {
          if (dialog.AssociatedConnectionType == typeof (ConnectionProfileWirelessLan) ||
            dialog.AssociatedConnectionType == typeof (AccessPointInformation)) // WLAN connection.
          {
            shortcut.AssociatedConnectionType = 1;
          }
          else
          {
            shortcut.AssociatedConnectionType = 0; // GSM connection.
          }
        }
        shortcut.UseSmartConnect = dialog.UseSmartConnect;
        ShortcutStore.GetInstance().Shortcut = shortcut;
        ShortcutStore.GetInstance().Save();
        this.UpdateListOfExistingShortcuts(-1);
        shortcutsChanged = true;
      }
      // Runs even when the dialog was cancelled; once the store reports IsFull(), adding and
      // importing are disabled.
      if (ShortcutStore.GetInstance().IsFull())
      {
        btnAdd.Enabled = false;
        btnImport.Enabled = false;
      }
    }

    /// <summary>
    /// The modify shortcut dialog box.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">Empty arguments.</param>
    private void ModifyShortcut_Click(object sender, EventArgs e)
    {
      // Only the first selected item is edited; its index is kept so the refreshed list can be
      // given it afterwards.
      if (listViewExistingShortcuts.SelectedItems.Count > 0)
      {
        Shortcut shortcut;
        string selectedShortcutName = listViewExistingShortcuts.SelectedItems[0].Text;
        int selectionIndex = listViewExistingShortcuts.SelectedItems[0].Index;
        if (selectedShortcutName != null)
        {
          if ((shortcut = ShortcutStore.GetInstance().Find(selectedShortcutName)) != null)
          {
            ShortcutForm dialog = new ShortcutForm();
            dialog.SetDashboardShortcutBook = ShortcutStore.GetInstance();
            dialog.ShortcutToModify = shortcut;
            dialog.ApplyBackColor(this.BackColor);
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
              // The edited name is taken as entered, without UniqueShortcutName.
              shortcut.Name = dialog.ShortcutName;
              shortcut.ApplicationName = dialog.ApplicationName;
              shortcut.AssociatedConnection = dialog.AssociatedConnection;
              if (shortcut.AssociatedConnection != null)
              {
                if (dialog.AssociatedConnectionType == typeof (ConnectionProfileWirelessLan) ||
                  dialog.AssociatedConnectionType == typeof (AccessPointInformation)) // WLAN connection.
                {
                  shortcut.AssociatedConnectionType = 1;
                }
                else
                {
                  shortcut.AssociatedConnectionType = 0; // GSM connection.
                }
              }
              shortcut.UseAssociatedConnection = dialog.UseAssociatedConnection;
              shortcut.UseSmartConnect = dialog.UseSmartConnect;
              switch (dialog.ApplicationType)
              {
                case 0:
                  shortcut.ApplicationType = ApplicationKind.StandardApplication;
                  break;
                case 1:
                  shortcut.ApplicationType = ApplicationKind.InternetApplication;
                  break;
                case 2:
                  shortcut.ApplicationType = ApplicationKind.MessageApplication;
                  break;
                default:
                  SettingsForm.SettingsLogger.Write(SettingsForm.LogSource, SeverityLevel.Error, 
                              string.Format(CultureInfo.CurrentCulture, "Invalid application type: {0}", dialog.ApplicationType));
                  return;
              }
              // The same Shortcut object found in the store is changed in place and then saved
              // through the store's Shortcut property.
              ShortcutStore.GetInstance().Shortcut = shortcut;
              ShortcutStore.GetInstance().Save();
              this.UpdateListOfExistingShortcuts(selectionIndex);
              shortcutsChanged = true;
            }
          }
        }
      }
    }

    /// <summary>
    /// Imports a shortcut from any folder.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">Empty arguments.</param>
    private void Import_Clicked(object sender, EventArgs e)
    {
      System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
      if (openFileDialog != null)
      {
        openFileDialog.InitialDirectory = Environment.
          GetFolderPath(Environment.SpecialFolder.Desktop);
        openFileDialog.Filter = Localizer2.Localizer.Translate("LB_SHORCUT_FILTER");
        openFileDialog.FilterIndex = 1;
        openFileDialog.RestoreDirectory = true;
        if (openFileDialog.ShowDialog(this) == DialogResult.OK)
        {
          // A failed import shows the localized read error with the file name; a successful one
          // rebuilds the list.
          if (this.ImportShortcut(openFileDialog.FileName) != true)
          {
            string description = string.Format(Localizer2.Localizer.Translate("MG_ERROR_READING_FILE"), openFileDialog.FileName);
            new AppError(description).Show();
          }
          else
          {
            this.UpdateListOfExistingShortcuts(-1);
          }
          // The flag is raised whenever a file was chosen, whether or not the import succeeded.
          shortcutsChanged = true;
        }
      }
    }

    /// <summary>
    /// Exports a shortcut to any folder.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">Empty arguments.</param>
    private void Export_Clicked(object sender, EventArgs e)
    {
      // Export works on one shortcut, so it runs only when exactly one item is selected.
      if (listViewExistingShortcuts.SelectedItems.Count == 1)
      {
        string shortcutName = listViewExistingShortcuts.SelectedItems[0].Text;
        if (shortcutName != null)
        {
          System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
          if (saveFileDialog != null)
          {
            // The dialog proposes the shortcut name plus the ".Smartlnk" extension as the file
            // name.
            saveFileDialog.FileName = shortcutName + ".Smartlnk";
            saveFileDialog.InitialDirectory = Environment.
              GetFolderPath(Environment.SpecialFolder.Desktop);
            saveFileDialog.Filter = Localizer2.Localizer.Translate("LB_SHORCUT_FILTER");
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;
            // ExportShortcut runs only when the dialog returns OK, and the error is shown only
            // when it then returns false.
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK && (this.ExportShortcut(shortcutName, saveFileDialog.FileName) != true))
            {
              string description = string.Format(Localizer2.Localizer.Translate("MG_ERROR_WRITING_FILE"), saveFileDialog.FileName);
              new AppError(description).Show();
            }
          }
        }
      }
    }

    private void ListViewExistingShortcuts_DoubleClick(object sender, EventArgs e)
    {
      this.ModifyShortcut_Click(sender, e);
    }

    private void ListViewExistingShortcuts_ItemSelectionChanged(object sender, EventArgs e)
    {
      // Remove, Export and Modify all need a selected item, so they are enabled together and
      // disabled together.
      if (listViewExistingShortcuts.SelectedItems.Count != 0)
      {
        btnRemove.Enabled = true;
        btnExport.Enabled = true;
        btnModify.Enabled = true;
      }
      else
      {
        btnRemove.Enabled = false;
        btnExport.Enabled = false;
        btnModify.Enabled = false;
      }
    }

    public void ApplyChanges()
    {
    }

    /// <summary>
    /// Opens the dialog to add a new shortcut.
    /// </summary>
    public void RaiseAddShortcut()
    {
      // AddShortCut_Click does not use its sender or event arguments, so null is passed for both.
      this.AddShortCut_Click(null, null);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // components is disposed only on an explicit Dispose call, not from a finalizer.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
