using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JaldeVel;

namespace ConnectionParameters
{
	/// <summary>
	/// The userpane DateAndTime manages/set the different date & time sychronization mode 
	/// for the active connection.
	/// </summary>
    public partial class DateAndTimePanel : System.Windows.Forms.UserControl
    {
        protected global::App.CallLists.PhoneBase linkedPhone;
        private System.ComponentModel.IContainer components;
        private EasyLine easyLine2;
        private System.Windows.Forms.RadioButton radioButtonChangeMobileDateTime;
        private System.Windows.Forms.RadioButton radioButtonChangeComputerDateTime;
        private System.Windows.Forms.RadioButton radioButtonAskForSync;
        private System.Windows.Forms.RadioButton radioButtonSyncDateNever;
        private System.Windows.Forms.Label labelDateTime;
        private System.Windows.Forms.PictureBox pictureBoxDateTime;

        public DateAndTimePanel(global::App.CallLists.PhoneBase iPhone)
        {
            InitializeComponent();
            linkedPhone = iPhone;
            LoadDateTimeSettings();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.easyLine2 = new EasyLine();
            this.radioButtonChangeMobileDateTime = new System.Windows.Forms.RadioButton();
            this.radioButtonChangeComputerDateTime = new System.Windows.Forms.RadioButton();
            this.radioButtonAskForSync = new System.Windows.Forms.RadioButton();
            this.radioButtonSyncDateNever = new System.Windows.Forms.RadioButton();
            this.labelDateTime = new System.Windows.Forms.Label();
            this.pictureBoxDateTime = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDateTime)).BeginInit();
            this.SuspendLayout();
            // 
            // easyLine2
            // 
            this.easyLine2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.easyLine2.Caption = "_LB_DATETIME_SYNC";
            this.easyLine2.Location = new System.Drawing.Point(2, 2);
            this.easyLine2.Name = "easyLine2";
            this.easyLine2.Size = new System.Drawing.Size(430, 15);
            this.easyLine2.TabIndex = 0;
            this.easyLine2.TitleLeftSpace = 0;
            // 
            // radioButtonChangeMobileDateTime
            // 
            this.radioButtonChangeMobileDateTime.AutoSize = true;
            this.radioButtonChangeMobileDateTime.Location = new System.Drawing.Point(77, 108);
            this.radioButtonChangeMobileDateTime.Name = "radioButtonChangeMobileDateTime";
            this.radioButtonChangeMobileDateTime.Size = new System.Drawing.Size(202, 17);
            this.radioButtonChangeMobileDateTime.TabIndex = 5;
            this.radioButtonChangeMobileDateTime.TabStop = true;
            this.radioButtonChangeMobileDateTime.Text = "_LB_CHANGE_MOBILE_DATETIME";
            this.radioButtonChangeMobileDateTime.UseVisualStyleBackColor = true;
            // 
            // radioButtonChangeComputerDateTime
            // 
            this.radioButtonChangeComputerDateTime.AutoSize = true;
            this.radioButtonChangeComputerDateTime.Location = new System.Drawing.Point(77, 86);
            this.radioButtonChangeComputerDateTime.Name = "radioButtonChangeComputerDateTime";
            this.radioButtonChangeComputerDateTime.Size = new System.Drawing.Size(176, 17);
            this.radioButtonChangeComputerDateTime.TabIndex = 4;
            this.radioButtonChangeComputerDateTime.TabStop = true;
            this.radioButtonChangeComputerDateTime.Text = "_LB_CHANGE_PC_DATETIME";
            this.radioButtonChangeComputerDateTime.UseVisualStyleBackColor = true;
            // 
            // radioButtonAskForSync
            // 
            this.radioButtonAskForSync.AutoSize = true;
            this.radioButtonAskForSync.Location = new System.Drawing.Point(77, 64);
            this.radioButtonAskForSync.Name = "radioButtonAskForSync";
            this.radioButtonAskForSync.Size = new System.Drawing.Size(160, 17);
            this.radioButtonAskForSync.TabIndex = 3;
            this.radioButtonAskForSync.TabStop = true;
            this.radioButtonAskForSync.Text = "_LB_ASK_FOR_DATETIME";
            this.radioButtonAskForSync.UseVisualStyleBackColor = true;
            // 
            // radioButtonSyncDateNever
            // 
            this.radioButtonSyncDateNever.AutoSize = true;
            this.radioButtonSyncDateNever.Location = new System.Drawing.Point(77, 42);
            this.radioButtonSyncDateNever.Name = "radioButtonSyncDateNever";
            this.radioButtonSyncDateNever.Size = new System.Drawing.Size(171, 17);
            this.radioButtonSyncDateNever.TabIndex = 2;
            this.radioButtonSyncDateNever.TabStop = true;
            this.radioButtonSyncDateNever.Text = "_LB_NEVER_SYNCHRONIZE";
            this.radioButtonSyncDateNever.UseVisualStyleBackColor = true;
            // 
            // labelDateTime
            // 
            this.labelDateTime.AutoSize = true;
            this.labelDateTime.Location = new System.Drawing.Point(70, 23);
            this.labelDateTime.Name = "labelDateTime";
            this.labelDateTime.Size = new System.Drawing.Size(169, 13);
            this.labelDateTime.TabIndex = 1;
            this.labelDateTime.Text = "_LB_SELECT_DATETIME_SYNC";
            // 
            // pictureBoxDateTime
            // 
            this.pictureBoxDateTime.Location = new System.Drawing.Point(19, 23);
            this.pictureBoxDateTime.Name = "pictureBoxDateTime";
            this.pictureBoxDateTime.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxDateTime.TabIndex = 33;
            this.pictureBoxDateTime.TabStop = false;
            // 
            // DateAndTime
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.easyLine2);
            this.Controls.Add(this.radioButtonChangeMobileDateTime);
            this.Controls.Add(this.radioButtonChangeComputerDateTime);
            this.Controls.Add(this.radioButtonAskForSync);
            this.Controls.Add(this.radioButtonSyncDateNever);
            this.Controls.Add(this.labelDateTime);
            this.Controls.Add(this.pictureBoxDateTime);
            this.Name = "DateAndTime";
            this.Size = new System.Drawing.Size(434, 298);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDateTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
