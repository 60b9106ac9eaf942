namespace ConnectionParameters
{
  partial class TasksUpdatePanel
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.radioButtonAskUser = new System.Windows.Forms.RadioButton();
      this.radioButtonManual = new System.Windows.Forms.RadioButton();
      this.labelUpdateMode = new System.Windows.Forms.Label();
      this.radioButtonAutomatic = new System.Windows.Forms.RadioButton();
      this.pictureBoxSync = new System.Windows.Forms.PictureBox();
      this.comboBoxLocalTaskPim = new System.Windows.Forms.ComboBox();
      this.labelEvents = new System.Windows.Forms.Label();
      this.pictureBoxTasks = new System.Windows.Forms.PictureBox();
      this.easyLine1 = new EasyLine();
      this.easyLine2 = new EasyLine();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSync)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTasks)).BeginInit();
      this.SuspendLayout();
      // 
      // radioButtonAskUser
      // 
      this.radioButtonAskUser.AutoSize = true;
      this.radioButtonAskUser.Location = new System.Drawing.Point(77, 144);
      this.radioButtonAskUser.Name = "radioButtonAskUser";
      this.radioButtonAskUser.Size = new System.Drawing.Size(71, 17);
      this.radioButtonAskUser.TabIndex = 3;
      this.radioButtonAskUser.TabStop = true;
      this.radioButtonAskUser.Text = "_LB_ASK";
      this.radioButtonAskUser.UseVisualStyleBackColor = true;
      this.radioButtonAskUser.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnAskUserClick);
      this.radioButtonAskUser.Click += new System.EventHandler(this.OnModeClick);
      // 
      // radioButtonManual
      // 
      this.radioButtonManual.AutoSize = true;
      this.radioButtonManual.Location = new System.Drawing.Point(77, 167);
      this.radioButtonManual.Name = "radioButtonManual";
      this.radioButtonManual.Size = new System.Drawing.Size(95, 17);
      this.radioButtonManual.TabIndex = 4;
      this.radioButtonManual.TabStop = true;
      this.radioButtonManual.Text = "_LB_MANUAL";
      this.radioButtonManual.UseVisualStyleBackColor = true;
      this.radioButtonManual.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnManualClick);
      this.radioButtonManual.Click += new System.EventHandler(this.OnModeClick);
      // 
      // labelUpdateMode
      // 
      this.labelUpdateMode.AutoSize = true;
      this.labelUpdateMode.Location = new System.Drawing.Point(74, 98);
      this.labelUpdateMode.Name = "labelUpdateMode";
      this.labelUpdateMode.Size = new System.Drawing.Size(161, 13);
      this.labelUpdateMode.TabIndex = 1;
      this.labelUpdateMode.Text = "_LB_SELECT_UPDATE_MODE";
      // 
      // radioButtonAutomatic
      // 
      this.radioButtonAutomatic.AutoSize = true;
      this.radioButtonAutomatic.Location = new System.Drawing.Point(77, 121);
      this.radioButtonAutomatic.Name = "radioButtonAutomatic";
      this.radioButtonAutomatic.Size = new System.Drawing.Size(80, 17);
      this.radioButtonAutomatic.TabIndex = 2;
      this.radioButtonAutomatic.TabStop = true;
      this.radioButtonAutomatic.Text = "_LB_AUTO";
      this.radioButtonAutomatic.UseVisualStyleBackColor = true;
      this.radioButtonAutomatic.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnUpdateModeClick);
      this.radioButtonAutomatic.Click += new System.EventHandler(this.OnModeClick);
      // 
      // pictureBoxSync
      // 
      this.pictureBoxSync.Location = new System.Drawing.Point(19, 98);
      this.pictureBoxSync.Name = "pictureBoxSync";
      this.pictureBoxSync.Size = new System.Drawing.Size(39, 35);
      this.pictureBoxSync.TabIndex = 20;
      this.pictureBoxSync.TabStop = false;
      // 
      // comboBoxLocalTaskPim
      // 
      this.comboBoxLocalTaskPim.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxLocalTaskPim.FormattingEnabled = true;
      this.comboBoxLocalTaskPim.Location = new System.Drawing.Point(77, 42);
      this.comboBoxLocalTaskPim.Name = "comboBoxLocalTaskPim";
      this.comboBoxLocalTaskPim.Size = new System.Drawing.Size(194, 21);
      this.comboBoxLocalTaskPim.TabIndex = 27;
      this.comboBoxLocalTaskPim.SelectedIndexChanged += new System.EventHandler(this.comboBoxPim_SelectedIndexChanged);
      // 
      // labelEvents
      // 
      this.labelEvents.AutoSize = true;
      this.labelEvents.Location = new System.Drawing.Point(74, 23);
      this.labelEvents.Name = "labelEvents";
      this.labelEvents.Size = new System.Drawing.Size(132, 13);
      this.labelEvents.TabIndex = 26;
      this.labelEvents.Text = "_LB_SELECT_TASK_PIM";
      // 
      // pictureBoxTasks
      // 
      this.pictureBoxTasks.Location = new System.Drawing.Point(19, 23);
      this.pictureBoxTasks.Name = "pictureBoxTasks";
      this.pictureBoxTasks.Size = new System.Drawing.Size(39, 40);
      this.pictureBoxTasks.TabIndex = 28;
      this.pictureBoxTasks.TabStop = false;
      // 
      // easyLine1
      // 
      this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.easyLine1.Caption = "_LB_TASKS_SETTINGS";
      this.easyLine1.Location = new System.Drawing.Point(3, 2);
      this.easyLine1.Name = "easyLine1";
      this.easyLine1.Size = new System.Drawing.Size(429, 15);
      this.easyLine1.TabIndex = 25;
      this.easyLine1.TitleLeftSpace = 0;
      // 
      // easyLine2
      // 
      this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.easyLine2.Caption = "_LB_SYNCHRONIZATION_TITLE";
      this.easyLine2.Location = new System.Drawing.Point(2, 77);
      this.easyLine2.Name = "easyLine2";
      this.easyLine2.Size = new System.Drawing.Size(430, 15);
      this.easyLine2.TabIndex = 0;
      this.easyLine2.TitleLeftSpace = 0;
      // 
      // Tasks
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.comboBoxLocalTaskPim);
      this.Controls.Add(this.labelEvents);
      this.Controls.Add(this.pictureBoxTasks);
      this.Controls.Add(this.easyLine1);
      this.Controls.Add(this.radioButtonAskUser);
      this.Controls.Add(this.radioButtonManual);
      this.Controls.Add(this.labelUpdateMode);
      this.Controls.Add(this.radioButtonAutomatic);
      this.Controls.Add(this.pictureBoxSync);
      this.Controls.Add(this.easyLine2);
      this.Name = "Tasks";
      this.Size = new System.Drawing.Size(434, 290);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSync)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTasks)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
