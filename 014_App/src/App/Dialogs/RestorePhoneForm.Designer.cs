namespace App.Dialogs
{
  using System;
  using System.Drawing;
  using System.Threading;
  using System.Windows.Forms;

  using App.Localization;
  using App.Logging;

  public partial class OperatorSelectionForm
  {
    /// <summary>
    /// The operators the phone finds: name, short name, and whether it is the current one or a
    /// forbidden one.
    /// </summary>
    private ListView operatorList;

    /// <summary>
    /// The dialog, centred on the settings, stays on the screen.
    /// </summary>
    protected override void OnShown(EventArgs e)
    {
      M.Metrics.KeepOnScreen(this);
      base.OnShown(e);
    }

    /// <summary>
    /// True when the phone lets the user choose the operator and found some.
    /// </summary>
    private bool IsOperatorAvailable
    {
      get
      {
        return this.phone.HasOperatorSelection && this.operatorList.Items.Count != 0;
      }
    }

    /// <summary>
    /// Texts in the user's language, then the operators are read from the phone (+COPS list, each
    /// entry "status","name","short name","code","technology") on a background thread, the dialog
    /// showing its progress meanwhile.
    /// </summary>
    private void InitializeOperators()
    {
      ControlLocalizer.Localize(Localizer2.Localizer, this);
      this.operatorList.Enabled = false;
      this.manualRadioButton.Checked = true;
      System.Windows.Forms.Timer start = new System.Windows.Forms.Timer(this.components);
      start.Interval = 1;
      start.Tick += delegate
      {
        // The reading starts once the dialog runs, as EnableSelection shows the dialog.
        start.Stop();
        this.EnableSelection(false);
        Thread reader = new Thread(this.ReadOperators);
        reader.IsBackground = true;
        reader.Name = "ReadOperators";
        reader.Start();
      };
      start.Start();
    }

    private void ReadOperators()
    {
      string[] operators = this.phone.GetOperators();
      this.scanFailed = operators == null || operators.Length == 0;
      this.BeginInvoke(new UpdateHandler(delegate
      {
        this.operatorList.BeginUpdate();
        foreach (string entry in operators ?? new string[0])
        {
          string[] fields = entry.Split(new string[] { "\",\"" }, StringSplitOptions.None);
          if (fields.Length != 5)
          {
            continue;
          }
          int status;
          int.TryParse(fields[0].Trim('"'), out status);
          string info = status == 2 ? StatusCurrent : (status == 3 ? StatusForbidden : StatusAvailable);
          OperatorListItem item = new OperatorListItem(status, fields[1], fields[2], fields[3], Localizer2.GetString("LB_OPERATOR_" + info), info, fields[4].Trim('"'));
          this.someOperatorsLocked |= status == 3;
          this.operatorList.Items.Add(item);
        }
        this.operatorList.EndUpdate();
        this.EnableSelection(true);
      }));
    }

    private void OnSelectionModeChanged(object sender, EventArgs e)
    {
      this.operatorList.Enabled = this.manualRadioButton.Checked && this.IsOperatorAvailable;
    }

    private sealed partial class ChangeOperatorWorker
    {
      /// <summary>
      /// Asks the phone for the operator chosen (none for the automatic choice), then lets the
      /// dialog end on the UI thread: OK when the phone took it.
      /// </summary>
      public void Run()
      {
        bool changed = this.Owner.phone.SelectOperator(this.OperatorCode2, (int)this.AccessType);
        CompletionHelper helper = new CompletionHelper();
        helper.Worker = this;
        helper.Result = changed ? DialogResult.OK : DialogResult.Abort;
        this.Owner.BeginInvoke(new UpdateHandler(helper.Complete));
      }
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.messageLabel = new Label();
      this.progressBar = new ProgressBar();
      this.progressTimer = new System.Windows.Forms.Timer(this.components);
      this.operatorList = new ListView();
      this.nameColumn = new ColumnHeader();
      this.shortNameColumn = new ColumnHeader();
      this.infoColumn = new ColumnHeader();
      this.operatorImages = new ImageList(this.components);
      this.selectionGroupBox = new GroupBox();
      this.automaticRadioButton = new RadioButton();
      this.manualRadioButton = new RadioButton();
      this.okButton = new Button();
      this.cancelButton = new Button();
      this.selectionGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // messageLabel
      // 
      this.messageLabel.Location = new Point(12, 9);
      this.messageLabel.Name = "messageLabel";
      this.messageLabel.Size = new Size(396, 20);
      this.messageLabel.TabIndex = 0;
      // 
      // progressBar
      // 
      this.progressBar.Location = new Point(12, 32);
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new Size(396, 16);
      this.progressBar.Step = 5;
      this.progressBar.TabIndex = 1;
      // 
      // progressTimer
      // 
      this.progressTimer.Interval = 200;
      this.progressTimer.Tick += new EventHandler(this.ProgressTimerTick);
      // 
      // operatorList
      // 
      this.nameColumn.Text = "_LB_OPERATOR_NAME";
      this.nameColumn.Width = 170;
      this.shortNameColumn.Text = "_LB_OPERATOR_SHORT_NAME";
      this.shortNameColumn.Width = 110;
      this.infoColumn.Text = "_LB_OPERATOR_STATUS";
      this.infoColumn.Width = 110;
      this.operatorList.Columns.AddRange(new ColumnHeader[] { this.nameColumn, this.shortNameColumn, this.infoColumn });
      this.operatorList.FullRowSelect = true;
      this.operatorList.HideSelection = false;
      this.operatorList.Location = new Point(12, 56);
      this.operatorList.MultiSelect = false;
      this.operatorList.Name = "operatorList";
      this.operatorList.Size = new Size(396, 150);
      this.operatorList.SmallImageList = this.operatorImages;
      this.operatorList.TabIndex = 2;
      this.operatorList.View = View.Details;
      // 
      // operatorImages
      // 
      this.operatorImages.ColorDepth = ColorDepth.Depth32Bit;
      this.operatorImages.ImageSize = new Size(16, 16);
      // 
      // selectionGroupBox
      // 
      this.selectionGroupBox.Controls.Add(this.automaticRadioButton);
      this.selectionGroupBox.Controls.Add(this.manualRadioButton);
      this.selectionGroupBox.Location = new Point(12, 212);
      this.selectionGroupBox.Name = "selectionGroupBox";
      this.selectionGroupBox.Size = new Size(396, 64);
      this.selectionGroupBox.TabIndex = 3;
      this.selectionGroupBox.TabStop = false;
      this.selectionGroupBox.Text = "_LB_OPERATOR_SELECTION";
      // 
      // automaticRadioButton
      // 
      this.automaticRadioButton.AutoSize = true;
      this.automaticRadioButton.Location = new Point(12, 18);
      this.automaticRadioButton.Name = "automaticRadioButton";
      this.automaticRadioButton.TabIndex = 0;
      this.automaticRadioButton.Text = "_LB_AUTOMATIC";
      this.automaticRadioButton.CheckedChanged += new EventHandler(this.OnSelectionModeChanged);
      // 
      // manualRadioButton
      // 
      this.manualRadioButton.AutoSize = true;
      this.manualRadioButton.Location = new Point(12, 40);
      this.manualRadioButton.Name = "manualRadioButton";
      this.manualRadioButton.TabIndex = 1;
      this.manualRadioButton.Text = "_LB_MANUAL";
      this.manualRadioButton.CheckedChanged += new EventHandler(this.OnSelectionModeChanged);
      // 
      // okButton
      // 
      this.okButton.Location = new Point(252, 284);
      this.okButton.Name = "okButton";
      this.okButton.Size = new Size(75, 23);
      this.okButton.TabIndex = 4;
      this.okButton.Text = "_LB_OK";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new EventHandler(this.OkButtonClick);
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = DialogResult.Cancel;
      this.cancelButton.Location = new Point(333, 284);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new Size(75, 23);
      this.cancelButton.TabIndex = 5;
      this.cancelButton.Text = "_LB_CANCEL";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // OperatorSelectionForm
      // 
      this.AcceptButton = this.okButton;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new Size(420, 316);
      this.Controls.Add(this.messageLabel);
      this.Controls.Add(this.progressBar);
      this.Controls.Add(this.operatorList);
      this.Controls.Add(this.selectionGroupBox);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "OperatorSelectionForm";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "_LB_OPERATOR_SELECTION";
      this.FormClosing += new FormClosingEventHandler(this.OperatorSelectionFormClosing);
      this.selectionGroupBox.ResumeLayout(false);
      this.selectionGroupBox.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
