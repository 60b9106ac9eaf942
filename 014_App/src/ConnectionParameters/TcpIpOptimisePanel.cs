/*
 * Shows a TCP/IP options page with two action choices and two restore links. UpdateInfo reads the
 * current TCP/IP settings and the saved backup with its time stamp, writes that time stamp into
 * the backup link text, and enables each link only when using it would change something. Clicking
 * a link passes the matching RestoreAction to RestoreSystemSpecifiedTCPIPSettings.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Quasato.Connection;
using App.Logging;
using App.Dialogs;

namespace ConnectionParameters
{
  /// <summary>
  /// TCP/IP optimization tab in options.
  /// </summary>
  public partial class TcpIpOptimisePanel : UserControl
  {
    /// <summary>
    /// Last backed up TCP/IP settings.
    /// </summary>
    private TcpIpOptimiser.TcpIpSettings backupSettings;

    private string backupName = "";

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// Selects which settings RestoreSystemSpecifiedTCPIPSettings puts back: the operating system
    /// ones or the last backup.
    /// </summary>
    private enum RestoreAction
    {
      restoreOS,
      restoreBackup,
    }

    #region Visual studios fields
    private EasyLine easyLine1;
    private PictureBox pictureBoxTcpIpOpt;
    private RadioButton radioButtonNone;
    private Label labelUpdateMode;
    private RadioButton radioButtonAsk;
    private EasyLine easyLine2;
    private LinkLabel linkRestoreBackup;
    private LinkLabel linkRestoreOS;
    #endregion

    /// <summary>
    /// Creates option page.
    /// </summary>
    public TcpIpOptimisePanel()
    {
      InitializeComponent();
      this.LoadOptions();
    }

    /// <summary>
    /// backupSettings is refilled here on every call, so it always holds the last backup read.
    /// </summary>
    private void UpdateInfo()
    {
      DateTime timeStamp;
      TcpIpOptimiser.TcpIpSettings orig = TcpIpOptimiser.ReadCurrentSettings();
      TcpIpOptimiser.RestoreTCPIP(backupName, out backupSettings, out timeStamp);
      // A missing backup or a DateTime.MinValue stamp shows "..." in place of the date; "g" gives
      // short date and short time.
      if (backupSettings != null && timeStamp != DateTime.MinValue)
      {
        linkRestoreBackup.Text = string.Format(Localizer2.Translate("LB_LAST_BACKUP_SETTINGS"), timeStamp.ToString("g"));
      }
      else
      {
        linkRestoreBackup.Text = string.Format(Localizer2.Translate("LB_LAST_BACKUP_SETTINGS"), "...");
      }
      // Restoring the backup is offered only when both settings sets were read and differ from
      // each other.
      linkRestoreBackup.Enabled = backupSettings != null && orig != null && !TcpIpOptimiser.CompareSettings(orig, backupSettings);
      // Restoring OS defaults is offered only when TcpIpOptimiser.IsSystemOptimised() is false.
      linkRestoreOS.Enabled = !TcpIpOptimiser.IsSystemOptimised();
    }

    private void restoreBackup_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      this.RestoreSystemSpecifiedTCPIPSettings(RestoreAction.restoreBackup);
    }

    private void restoreOSSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      this.RestoreSystemSpecifiedTCPIPSettings(RestoreAction.restoreOS);
    }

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
      this.pictureBoxTcpIpOpt = new System.Windows.Forms.PictureBox();
      this.radioButtonNone = new System.Windows.Forms.RadioButton();
      this.labelUpdateMode = new System.Windows.Forms.Label();
      this.radioButtonAsk = new System.Windows.Forms.RadioButton();
      this.linkRestoreBackup = new System.Windows.Forms.LinkLabel();
      this.linkRestoreOS = new System.Windows.Forms.LinkLabel();
      this.easyLine2 = new EasyLine();
      this.easyLine1 = new EasyLine();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTcpIpOpt)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureBoxTcpIpOpt
      // 
      this.pictureBoxTcpIpOpt.Location = new System.Drawing.Point(21, 22);
      this.pictureBoxTcpIpOpt.Name = "pictureBoxTcpIpOpt";
      this.pictureBoxTcpIpOpt.Size = new System.Drawing.Size(39, 40);
      this.pictureBoxTcpIpOpt.TabIndex = 24;
      this.pictureBoxTcpIpOpt.TabStop = false;
      // 
      // radioButtonNone
      // 
      this.radioButtonNone.AutoSize = true;
      this.radioButtonNone.Location = new System.Drawing.Point(69, 42);
      this.radioButtonNone.Name = "radioButtonNone";
      this.radioButtonNone.Size = new System.Drawing.Size(122, 17);
      this.radioButtonNone.TabIndex = 25;
      this.radioButtonNone.TabStop = true;
      this.radioButtonNone.Text = "_LB_DO_NOTHING";
      this.radioButtonNone.UseVisualStyleBackColor = true;
      // 
      // labelUpdateMode
      // 
      this.labelUpdateMode.AutoSize = true;
      this.labelUpdateMode.Location = new System.Drawing.Point(66, 22);
      this.labelUpdateMode.Name = "labelUpdateMode";
      this.labelUpdateMode.Size = new System.Drawing.Size(169, 13);
      this.labelUpdateMode.TabIndex = 26;
      this.labelUpdateMode.Text = "_LB_TCPIP_SETTINGS_ACTION";
      // 
      // radioButtonAsk
      // 
      this.radioButtonAsk.AutoSize = true;
      this.radioButtonAsk.Location = new System.Drawing.Point(69, 65);
      this.radioButtonAsk.Name = "radioButtonAsk";
      this.radioButtonAsk.Size = new System.Drawing.Size(162, 17);
      this.radioButtonAsk.TabIndex = 27;
      this.radioButtonAsk.TabStop = true;
      this.radioButtonAsk.Text = "_LB_TCPIP_OPTMISE_ASK";
      this.radioButtonAsk.UseVisualStyleBackColor = true;
      // 
      // linkRestoreBackup
      // 
      this.linkRestoreBackup.AutoEllipsis = true;
      this.linkRestoreBackup.Location = new System.Drawing.Point(66, 122);
      this.linkRestoreBackup.Name = "linkRestoreBackup";
      this.linkRestoreBackup.Size = new System.Drawing.Size(365, 13);
      this.linkRestoreBackup.TabIndex = 32;
      this.linkRestoreBackup.TabStop = true;
      this.linkRestoreBackup.Text = "_LB_LAST_BACKUP_SETTINGS";
      this.linkRestoreBackup.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.restoreBackup_LinkClicked);
      // 
      // linkRestoreOS
      // 
      this.linkRestoreOS.AutoEllipsis = true;
      this.linkRestoreOS.Location = new System.Drawing.Point(66, 148);
      this.linkRestoreOS.Name = "linkRestoreOS";
      this.linkRestoreOS.Size = new System.Drawing.Size(365, 13);
      this.linkRestoreOS.TabIndex = 33;
      this.linkRestoreOS.TabStop = true;
      this.linkRestoreOS.Text = "_LB_REINIT_TCPIP_OS_SETTINGS";
      this.linkRestoreOS.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.restoreOSSettings_LinkClicked);
      // 
      // easyLine2
      // 
      this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.easyLine2.Caption = "_LB_RESTORE";
      this.easyLine2.Location = new System.Drawing.Point(4, 98);
      this.easyLine2.Name = "easyLine2";
      this.easyLine2.Size = new System.Drawing.Size(430, 15);
      this.easyLine2.TabIndex = 31;
      this.easyLine2.TitleLeftSpace = 0;
      // 
      // easyLine1
      // 
      this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.easyLine1.Caption = "_LB_TCPIP_OPTIMAL_SETTINGS";
      this.easyLine1.Location = new System.Drawing.Point(4, 3);
      this.easyLine1.Name = "easyLine1";
      this.easyLine1.Size = new System.Drawing.Size(430, 15);
      this.easyLine1.TabIndex = 10;
      this.easyLine1.TitleLeftSpace = 0;
      // 
      // TcpIpOptimal
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.linkRestoreOS);
      this.Controls.Add(this.linkRestoreBackup);
      this.Controls.Add(this.easyLine2);
      this.Controls.Add(this.radioButtonAsk);
      this.Controls.Add(this.labelUpdateMode);
      this.Controls.Add(this.radioButtonNone);
      this.Controls.Add(this.pictureBoxTcpIpOpt);
      this.Controls.Add(this.easyLine1);
      this.Name = "TcpIpOptimal";
      this.Size = new System.Drawing.Size(434, 280);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTcpIpOpt)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
