/*
 * Lets the user choose a network operator, automatically or by picking a list entry, and applies
 * the choice on a background thread. EnableSelection switches the form between two states: a busy
 * state that shows a progress bar while network information is read, and a selection state. While
 * the form is busy, isBusy blocks closing. OK copies the chosen operator code and access
 * technology into a ChangeOperatorWorker and starts its Run on a background thread.
 * CompletionHelper.Complete then restores the controls and sets DialogResult. OperatorListItem
 * holds one list row and derives the displayed name and technology from raw strings.
 */
namespace App.Dialogs
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Threading;
  using System.Windows.Forms;

  using App.Core;
  using App.Logging;

  /// <summary>
  /// Network operator selection dialog.
  /// </summary>
  public partial class OperatorSelectionForm : Form
  {
    private App.CallLists.PhoneBase phone;
    public delegate void OperatorChangedHandler(OperatorListItem oi, bool end);
    private delegate void UpdateHandler();
    /// <summary>
    /// Status labels are kept as strings, but SelectCurrentOperator compares
    /// OperatorListItem.Status with the integer 2 rather than with these constants.
    /// </summary>
    public const string StatusUnknown = "UNKNOWN";      // Operator status unknown or not initialized
    public const string StatusAvailable = "AVAILABLE";    // Operator status available mostly for selected without name resolution
    public const string StatusCurrent = "CURRENT";      // Operator status name + code available and same as current
    public const string StatusForbidden = "FORBIDDEN";    // Operator status forbiden

    // Task completed flag
    private OperatorChangedHandler operatorChangedHandler = null;

    // Set while network information is read; blocks closing
    private bool isBusy = false;
    // flag if operator has changed
    private bool operatorChanged = false;
    // flag if some operators cannot be changed
    private bool someOperatorsLocked = false;
    // flag if scanning operator fail
    private bool scanFailed = false;

    IContainer components;
    Button okButton;
    Button cancelButton;
    Label messageLabel;
    ImageList operatorImages;
    ColumnHeader nameColumn;
    ColumnHeader shortNameColumn;
    ColumnHeader infoColumn;
    RadioButton automaticRadioButton;
    GroupBox selectionGroupBox;
    RadioButton manualRadioButton;
    ProgressBar progressBar;
    System.Windows.Forms.Timer progressTimer;

    public OperatorSelectionForm(App.CallLists.PhoneBase phone)
    {
      this.phone = phone;

      this.InitializeComponent();
      this.InitializeOperators();
    }

    /// <summary>
    /// Switches between the selection state (enable true) and the busy reading state (enable
    /// false). The form is hidden and layout suspended while controls are shown or hidden and the
    /// client area resized, then shown again. Calls are expected to alternate, because each
    /// enabling call adds the group box and OK button heights to the client height.
    /// </summary>
    private void EnableSelection(bool enable)
    {
      this.SuspendLayout();
      this.Visible = false;

      if (enable)
      {
        this.progressTimer.Enabled = false;
        this.progressBar.Hide();
        this.messageLabel.Text = Localizer2.Localizer.Translate("LB_SELECT_YOUR_OPERATOR");
        // Grows the client area by the amount the busy branch removes. For example, a 150 px
        // client with a 100 px group box and a 23 px button becomes 273 px.
        this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height + this.selectionGroupBox.Height + this.okButton.Height);

        this.automaticRadioButton.Show();
        this.manualRadioButton.Show();
        this.selectionGroupBox.Show();
        this.cancelButton.Enabled = true;
        this.cancelButton.Visible = true;
        this.okButton.Enabled = true;
        this.okButton.Visible = true;
        this.isBusy = false;

        // Availability is read before the current operator is selected. The list is enabled only
        // when it was true; otherwise its Enabled state is left as it was.
        bool bAvailable = this.IsOperatorAvailable;
        this.SelectCurrentOperator();

        if (bAvailable)
        {
          this.operatorList.Enabled = true;
        }
      }
      else
      {
        // Uses a marquee when NetworkInfo.A() is true. Otherwise the timer steps a block bar in a
        // loop.
        if (NetworkInfo.UsesVisualStyles())
        {
          this.progressBar.Style = ProgressBarStyle.Marquee;
        }
        else
        {
          this.progressBar.Style = ProgressBarStyle.Blocks;
          // The timer drives ProgressTimerTick and is switched off again when selection is
          // enabled.
          this.progressTimer.Enabled = true;
        }

        this.progressBar.Show();
        this.messageLabel.Text = Localizer2.Localizer.Translate("MG_READING_INFOS_NETWORK");

        this.automaticRadioButton.Hide();
        this.manualRadioButton.Hide();
        this.selectionGroupBox.Hide();
        this.cancelButton.Visible = false;
        this.okButton.Visible = false;
        // While isBusy is true, OperatorSelectionFormClosing cancels every close request,
        // including the user's.
        this.isBusy = true;

        Size size = this.ClientSize;
        // Shrinking is skipped unless the client height exceeds the group box height.
        if (size.Height > this.selectionGroupBox.Height)
        {
          this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - this.selectionGroupBox.Height - this.okButton.Height);
        }
      }

      this.ResumeLayout();
      this.Visible = true;
    }
    /// <summary>
    /// Selects the first item whose Status is 2 and stops; if no item has that status, the
    /// selection is left unchanged.
    /// </summary>
    private void SelectCurrentOperator()
    {
      foreach (OperatorListItem item in this.operatorList.Items)
      {
        if (item.Status == 2)
        {
          item.Selected = true;
          break;
        }
      }
    }
    /// <summary>
    /// Refuses to close while isBusy is set by the reading state of EnableSelection; otherwise
    /// closing is explicitly allowed.
    /// </summary>
    private void OperatorSelectionFormClosing(object sender, FormClosingEventArgs e)
    {
      if (this.isBusy)
      {
        e.Cancel = true;
      }
      else
      {
        e.Cancel = false;
      }
    }
    /// <summary>
    /// Disables the inputs so no second change can start, fills a ChangeOperatorWorker from the
    /// current choice and runs it on a background thread. The wait cursor scope ends once the
    /// thread has started, not when it finishes. this.Cursor stays WaitCursor until
    /// CompletionHelper.Complete resets it.
    /// </summary>
    private void OkButtonClick(object sender, EventArgs e)
    {
      using (new WaitCursorScope(System.Windows.Forms.Cursors.WaitCursor))
      {
        ChangeOperatorWorker op = new ChangeOperatorWorker();
        op.Owner = this;

        this.okButton.Enabled = false;
        this.cancelButton.Enabled = false;
        this.automaticRadioButton.Enabled = false;
        this.manualRadioButton.Enabled = false;
        this.selectionGroupBox.Enabled = false;
        this.Cursor = Cursors.WaitCursor;

        // The worker receives these values in automatic mode. Manual mode fills them from the
        // selected item, which gives an empty code and UNKNOWN if nothing is selected.
        op.OperatorCode2 = null;
        op.AccessType = App.Access.AccessTechnology.UNKNOWN;
        // HasChanged becomes true as soon as a change is attempted, before the worker has run or
        // succeeded.
        operatorChanged = true;
        if (!this.SelectionAutomatic)
        {
          op.OperatorCode2 = this.OperatorCode;
          op.AccessType = this.PLMNType;
        }

        // IsBackground lets the process exit without waiting for this thread.
        Thread trd = new Thread(op.Run);
        trd.IsBackground = true;
        trd.Name = "ChangeOperator";

        // Task
        trd.Start();
      }
    }
    /// <summary>
    /// Steps the block-style bar and wraps it back to zero on reaching Maximum, so it cycles for as
    /// long as the timer runs.
    /// </summary>
    private void ProgressTimerTick(object sender, EventArgs e)
    {
      this.progressBar.PerformStep();
      if (this.progressBar.Value == this.progressBar.Maximum)
      {
        this.progressBar.Value = 0;
      }
    }
    [ReadOnly (true)]
    public bool HasFailed
    {
      get
      {
        return this.scanFailed;
      }
    }
    [ReadOnly(true)]
    public bool HasChanged
    {
      get
      {
        return this.operatorChanged;
      }
    }
    [ReadOnly(true)]
    public bool SelectionAutomatic
    {
      get
      {
        if (automaticRadioButton.Checked)
        {
          return true;
        }
        return false;
      }
    }
    /// <summary>
    /// Code of the first selected list item, or an empty string when nothing is selected.
    /// </summary>
    [ReadOnly (true)]
    public string OperatorCode
    {
      get
      {
        if (this.operatorList.SelectedItems.Count > 0)
        {
          return ((OperatorListItem)this.operatorList.SelectedItems[0]).Code;
        }
        return "";
      }
    }

    /// <summary>
    /// Access technology of the first selected item, or UNKNOWN when nothing is selected.
    /// OkButtonClick reads it together with OperatorCode in manual mode.
    /// </summary>
    [ReadOnly(true)]
    public App.Access.AccessTechnology PLMNType
    {
      get
      {
        if (this.operatorList.SelectedItems.Count > 0)
        {
          return ((OperatorListItem)this.operatorList.SelectedItems[0]).Act;
        }
        return App.Access.AccessTechnology.UNKNOWN;
      }
    }
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    private sealed partial class ChangeOperatorWorker
    {
      /// <summary>
      /// Operator code for the change; null in automatic mode.
      /// </summary>
      public string OperatorCode2;
      public App.Access.AccessTechnology AccessType;
      /// <summary>
      /// Form that started the worker; CompletionHelper updates its controls.
      /// </summary>
      public OperatorSelectionForm Owner;

      /// <summary>
      /// Carries the worker and the result to apply when the change ends.
      /// </summary>
      private sealed class CompletionHelper
      {
        public OperatorSelectionForm.ChangeOperatorWorker Worker;
        public DialogResult Result;

        /// <summary>
        /// Restores the cursor and re-enables the inputs that OkButtonClick disabled, then sets the
        /// owner's DialogResult. It touches controls, so it must run on the UI thread.
        /// </summary>
        public void Complete()
        {
          this.Worker.Owner.Cursor = Cursors.Default;

          this.Worker.Owner.okButton.Enabled = true;
          this.Worker.Owner.cancelButton.Enabled = true;
          this.Worker.Owner.automaticRadioButton.Enabled = true;
          this.Worker.Owner.manualRadioButton.Enabled = true;
          this.Worker.Owner.selectionGroupBox.Enabled = true;

          // Any value other than None closes a form shown with ShowDialog, unless FormClosing
          // cancels it while isBusy is set.
          this.Worker.Owner.DialogResult = this.Result;
        }
      }
    }
  }

  /// <summary>
  /// Operator listitem
  /// </summary>
  public class OperatorListItem : ListViewItem
  {
    /// <summary>
    /// SelectCurrentOperator selects the first item with value 2.
    /// </summary>
    private int status;          // Status as defined in class
    private string operatorName;       // Operator name (from eons)
    private string shortName;       // Operator short name (from command creg?)
    private string code;       // Operator code numuric
    private App.Access.AccessTechnology accessTechnology;          // Phone current operator technology

    private string info;        // Additional information on item

    /// <summary>
    /// Constructor
    /// </summary>
    public OperatorListItem(
    int status,
    string name,
    string shortname,
    string code,
    string info,
    string key,
    string act)
    {
      // The display name falls back from name to code to short name, each passed through
      // DashboardForm.CleanOperatorName. When all three are null or empty, the raw name is kept
      // uncleaned.
      string opNam = name;
      
      // Set values
      this.status = status;
      if (!string.IsNullOrEmpty(name))
      {
        opNam = DashboardForm.CleanOperatorName(name);
      }
      else if (!string.IsNullOrEmpty(code))
      {
        opNam = DashboardForm.CleanOperatorName(code);
      }
      else if (!string.IsNullOrEmpty(shortname))
      {
        opNam = DashboardForm.CleanOperatorName(shortname);
      }
      this.operatorName = opNam;
      this.shortName = shortname;
      this.code = code;
      this.info = info;

      // Operator Technology if possible
      // PLMN[tech] = 0: GSM
      // PLMN[tech] = 1 : GSM Compact
      // PLMN[tech] = 2: UMTS
      if (!string.IsNullOrEmpty(act))
      {
        // A non-empty act other than "0", "1" or "2" matches no case, so accessTechnology keeps
        // its default enum value.
        switch (act)
        {
          case "0":
            this.accessTechnology = App.Access.AccessTechnology.GSM;
            break;
          case "1":
            this.accessTechnology = App.Access.AccessTechnology.GSM_COMPACT;
            break;
          // UMTS entries get " 3G" appended to each non-empty name. For example, an empty name
          // with a code and act "2" shows the cleaned code plus " 3G", while Code keeps the
          // unmodified code.
          case "2":
            // Add universal 3G tag
            if (!string.IsNullOrEmpty(this.operatorName))
            {
              this.operatorName += " 3G";
            }
            if (!string.IsNullOrEmpty(this.shortName))
            {
              this.shortName += " 3G";
            }

            this.accessTechnology = App.Access.AccessTechnology.UMTS;
            break;
        }
      }
      else
      {
        this.accessTechnology = App.Access.AccessTechnology.UNKNOWN;
      }

      this.ImageIndex = 0;
      this.ImageKey = key;
      this.RefreshItemText();
    }
    
    /// <summary>
    /// Rebuilds the row from the fields: Text is the name, followed by the short name and info as
    /// subitems. The property setters below do not call this, so a caller that changes Name or
    /// ShortName must call it for the row to update.
    /// </summary>
    public void RefreshItemText()
    {
      // Clearing first stops repeated refreshes from appending extra subitems.
      this.SubItems.Clear();
      this.Text = this.operatorName;
      this.SubItems.Add(this.shortName);
      this.SubItems.Add(this.info);
    }
    /// <summary>
    /// Gets or sets the item status
    /// </summary>
    public int Status
    {
      get
      {
        return this.status;
      }
      set
      {
        this.status = value;
      }
    }
    /// <summary>
    /// Gets or sets the operator name
    /// </summary>
    public string Name
    {
      get
      {
        return this.operatorName;
      }
      set
      {
        this.operatorName = value;
      }
    }
    /// <summary>
    /// Gets or sets the operator short name
    /// </summary>
    public string ShortName
    {
      get
      {
        return this.shortName;
      }
      set
      {
        this.shortName = value;
      }
    }
    /// <summary>
    /// Gets or sets the operator code
    /// </summary>
    public string Code
    {
      get
      {
        return this.code;
      }
      set
      {
        this.code = value;
      }
    }
    /// <summary>
    /// Gets or sets the operator technology
    /// </summary>
    public App.Access.AccessTechnology Act
    {
      get
      {
        return this.accessTechnology;
      }
      set
      {
        this.accessTechnology = value;
      }
    }
  }
}
