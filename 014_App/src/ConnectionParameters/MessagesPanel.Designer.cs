namespace ConnectionParameters
{
	partial class MessagesPanel
	{
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		/// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur de composants

		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.pictureBoxMessages = new System.Windows.Forms.PictureBox();
            this.checkBoxAskAck = new System.Windows.Forms.CheckBox();
            this.labelSMSClass = new System.Windows.Forms.Label();
            this.comboBoxClass = new System.Windows.Forms.ComboBox();
            this.pictureBoxMMS = new System.Windows.Forms.PictureBox();
            this.comboBoxMMSMaxSize = new System.Windows.Forms.ComboBox();
            this.labelMmsSize = new System.Windows.Forms.Label();
            this.comboBoxDelay2Objects = new System.Windows.Forms.ComboBox();
            this.labelDelay = new System.Windows.Forms.Label();
            this.comboBoxNumberofFiles = new System.Windows.Forms.ComboBox();
            this.labelMaxFiles = new System.Windows.Forms.Label();
            this.radioButtonAskUser = new System.Windows.Forms.RadioButton();
            this.radioButtonManual = new System.Windows.Forms.RadioButton();
            this.labelUpdateMode = new System.Windows.Forms.Label();
            this.radioButtonAutomatic = new System.Windows.Forms.RadioButton();
            this.pictureBoxSync = new System.Windows.Forms.PictureBox();
            this.comboBoxValidityPeriod = new System.Windows.Forms.ComboBox();
            this.labelValidtyPeriod = new System.Windows.Forms.Label();
            this.textBoxSMSC = new System.Windows.Forms.TextBox();
            this.labelSMSC = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.easyLine3 = new ConnectionParameters.EasyLine();
            this.easyLine2 = new ConnectionParameters.EasyLine();
            this.easyLine1 = new ConnectionParameters.EasyLine();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMessages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMMS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSync)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxMessages
            // 
            this.pictureBoxMessages.Location = new System.Drawing.Point(17, 23);
            this.pictureBoxMessages.Name = "pictureBoxMessages";
            this.pictureBoxMessages.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxMessages.TabIndex = 12;
            this.pictureBoxMessages.TabStop = false;
            // 
            // checkBoxAskAck
            // 
            this.checkBoxAskAck.AutoSize = true;
            this.checkBoxAskAck.Location = new System.Drawing.Point(72, 23);
            this.checkBoxAskAck.Name = "checkBoxAskAcknowledgement";
            this.checkBoxAskAck.Size = new System.Drawing.Size(99, 17);
            this.checkBoxAskAck.TabIndex = 1;
            this.checkBoxAskAck.Text = "_LB_ASK_ACK";
            this.checkBoxAskAck.UseVisualStyleBackColor = true;
            // 
            // labelSMSClass
            // 
            this.labelSMSClass.AutoSize = true;
            this.labelSMSClass.Location = new System.Drawing.Point(69, 48);
            this.labelSMSClass.Name = "labelSMSClass";
            this.labelSMSClass.Size = new System.Drawing.Size(66, 13);
            this.labelSMSClass.TabIndex = 2;
            this.labelSMSClass.Text = "_LB_CLASS";
            // 
            // comboBoxClass
            // 
            this.comboBoxClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxClass.FormattingEnabled = true;
            this.comboBoxClass.Location = new System.Drawing.Point(295, 48);
            this.comboBoxClass.Name = "comboBoxSMSClass";
            this.comboBoxClass.Size = new System.Drawing.Size(150, 21);
            this.comboBoxClass.TabIndex = 3;
            // 
            // pictureBoxMMS
            // 
            this.pictureBoxMMS.Location = new System.Drawing.Point(17, 141);
            this.pictureBoxMMS.Name = "pictureBoxMMS";
            this.pictureBoxMMS.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxMMS.TabIndex = 17;
            this.pictureBoxMMS.TabStop = false;
            // 
            // comboBoxMMSMaxSize
            // 
            this.comboBoxMMSMaxSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMMSMaxSize.FormattingEnabled = true;
            this.comboBoxMMSMaxSize.Location = new System.Drawing.Point(295, 138);
            this.comboBoxMMSMaxSize.Name = "comboBoxMMSMaxSize";
            this.comboBoxMMSMaxSize.Size = new System.Drawing.Size(150, 21);
            this.comboBoxMMSMaxSize.TabIndex = 10;
            // 
            // labelMmsSize
            // 
            this.labelMmsSize.AutoSize = true;
            this.labelMmsSize.Location = new System.Drawing.Point(69, 141);
            this.labelMmsSize.Name = "labelMmsSize";
            this.labelMmsSize.Size = new System.Drawing.Size(88, 13);
            this.labelMmsSize.TabIndex = 9;
            this.labelMmsSize.Text = "_LB_SIZE_MAXI";
            // 
            // comboBoxDelay2Objects
            // 
            this.comboBoxDelay2Objects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDelay2Objects.FormattingEnabled = true;
            this.comboBoxDelay2Objects.Location = new System.Drawing.Point(295, 162);
            this.comboBoxDelay2Objects.Name = "comboBoxDelay2Objects";
            this.comboBoxDelay2Objects.Size = new System.Drawing.Size(150, 21);
            this.comboBoxDelay2Objects.TabIndex = 12;
            // 
            // labelDelay
            // 
            this.labelDelay.AutoSize = true;
            this.labelDelay.Location = new System.Drawing.Point(69, 165);
            this.labelDelay.Name = "labelDelay";
            this.labelDelay.Size = new System.Drawing.Size(118, 13);
            this.labelDelay.TabIndex = 11;
            this.labelDelay.Text = "_LB_DELAY_DISPLAY";
            // 
            // comboBoxNumberofFiles
            // 
            this.comboBoxNumberofFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNumberofFiles.FormattingEnabled = true;
            this.comboBoxNumberofFiles.Location = new System.Drawing.Point(295, 186);
            this.comboBoxNumberofFiles.Name = "comboBoxNumberofFiles";
            this.comboBoxNumberofFiles.Size = new System.Drawing.Size(150, 21);
            this.comboBoxNumberofFiles.TabIndex = 14;
            // 
            // labelMaxFiles
            // 
            this.labelMaxFiles.AutoSize = true;
            this.labelMaxFiles.Location = new System.Drawing.Point(69, 191);
            this.labelMaxFiles.Name = "labelMaxFiles";
            this.labelMaxFiles.Size = new System.Drawing.Size(114, 13);
            this.labelMaxFiles.TabIndex = 13;
            this.labelMaxFiles.Text = "_LB_NUMBER_FILES";
            // 
            // radioButtonAskUser
            // 
            this.radioButtonAskUser.AutoSize = true;
            this.radioButtonAskUser.Location = new System.Drawing.Point(77, 278);
            this.radioButtonAskUser.Name = "radioButtonAskUser";
            this.radioButtonAskUser.Size = new System.Drawing.Size(71, 17);
            this.radioButtonAskUser.TabIndex = 18;
            this.radioButtonAskUser.TabStop = true;
            this.radioButtonAskUser.Text = "_LB_ASK";
            this.radioButtonAskUser.UseVisualStyleBackColor = true;
            this.radioButtonAskUser.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnModeAskUserMouseUp);
            this.radioButtonAskUser.Click += new System.EventHandler(this.OnModeClick);
            // 
            // radioButtonManual
            // 
            this.radioButtonManual.AutoSize = true;
            this.radioButtonManual.Location = new System.Drawing.Point(77, 301);
            this.radioButtonManual.Name = "radioButtonManual";
            this.radioButtonManual.Size = new System.Drawing.Size(95, 17);
            this.radioButtonManual.TabIndex = 19;
            this.radioButtonManual.TabStop = true;
            this.radioButtonManual.Text = "_LB_MANUAL";
            this.radioButtonManual.UseVisualStyleBackColor = true;
            this.radioButtonManual.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnModeManuaMouseUp);
            this.radioButtonManual.Click += new System.EventHandler(this.OnModeClick);
            // 
            // labelUpdateMode
            // 
            this.labelUpdateMode.AutoSize = true;
            this.labelUpdateMode.Location = new System.Drawing.Point(74, 232);
            this.labelUpdateMode.Name = "labelUpdateMode";
            this.labelUpdateMode.Size = new System.Drawing.Size(161, 13);
            this.labelUpdateMode.TabIndex = 16;
            this.labelUpdateMode.Text = "_LB_SELECT_UPDATE_MODE";
            // 
            // radioButtonAutomatic
            // 
            this.radioButtonAutomatic.AutoSize = true;
            this.radioButtonAutomatic.Location = new System.Drawing.Point(77, 255);
            this.radioButtonAutomatic.Name = "radioButtonAutomatic";
            this.radioButtonAutomatic.Size = new System.Drawing.Size(80, 17);
            this.radioButtonAutomatic.TabIndex = 17;
            this.radioButtonAutomatic.TabStop = true;
            this.radioButtonAutomatic.Text = "_LB_AUTO";
            this.radioButtonAutomatic.UseVisualStyleBackColor = true;
            this.radioButtonAutomatic.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnModeAutomaticMouseUp);
            this.radioButtonAutomatic.Click += new System.EventHandler(this.OnModeClick);
            // 
            // pictureBoxSync
            // 
            this.pictureBoxSync.Location = new System.Drawing.Point(17, 232);
            this.pictureBoxSync.Name = "pictureBoxSync";
            this.pictureBoxSync.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxSync.TabIndex = 26;
            this.pictureBoxSync.TabStop = false;
            // 
            // comboBoxValidityPeriod
            // 
            this.comboBoxValidityPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxValidityPeriod.FormattingEnabled = true;
            this.comboBoxValidityPeriod.Location = new System.Drawing.Point(295, 72);
            this.comboBoxValidityPeriod.Name = "comboBoxValidityPeriod";
            this.comboBoxValidityPeriod.Size = new System.Drawing.Size(150, 21);
            this.comboBoxValidityPeriod.TabIndex = 5;
            // 
            // labelValidtyPeriod
            // 
            this.labelValidtyPeriod.AutoSize = true;
            this.labelValidtyPeriod.Location = new System.Drawing.Point(69, 72);
            this.labelValidtyPeriod.Name = "labelValidtyPeriod";
            this.labelValidtyPeriod.Size = new System.Drawing.Size(127, 13);
            this.labelValidtyPeriod.TabIndex = 4;
            this.labelValidtyPeriod.Text = "_LB_VALIDITY_PERIOD";
            // 
            // textBoxSMSC
            // 
            this.textBoxSMSC.Location = new System.Drawing.Point(295, 96);
            this.textBoxSMSC.Name = "textBoxSMSC";
            this.textBoxSMSC.Size = new System.Drawing.Size(150, 20);
            this.textBoxSMSC.TabIndex = 7;
            this.textBoxSMSC.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnComboBoxKeyPress);
            this.textBoxSMSC.Validating += new System.ComponentModel.CancelEventHandler(this.OnComboBoxValidating);
            // 
            // labelSMSC
            // 
            this.labelSMSC.AutoSize = true;
            this.labelSMSC.Location = new System.Drawing.Point(69, 99);
            this.labelSMSC.Name = "labelSMSC";
            this.labelSMSC.Size = new System.Drawing.Size(62, 13);
            this.labelSMSC.TabIndex = 6;
            this.labelSMSC.Text = "_LB_SMSC";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // easyLine3
            // 
            this.easyLine3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine3.Caption = "_LB_SYNCHRONIZATION_TITLE";
            this.easyLine3.Location = new System.Drawing.Point(2, 211);
            this.easyLine3.Name = "easyLine3";
            this.easyLine3.Size = new System.Drawing.Size(456, 15);
            this.easyLine3.TabIndex = 15;
            this.easyLine3.TitleLeftSpace = 0;
            // 
            // easyLine2
            // 
            this.easyLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine2.Caption = "_LB_MMS";
            this.easyLine2.Location = new System.Drawing.Point(2, 120);
            this.easyLine2.Name = "easyLine2";
            this.easyLine2.Size = new System.Drawing.Size(456, 15);
            this.easyLine2.TabIndex = 8;
            this.easyLine2.TitleLeftSpace = 0;
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine1.Caption = "_LB_SHORT_MESSAGES";
            this.easyLine1.Location = new System.Drawing.Point(2, 2);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(456, 15);
            this.easyLine1.TabIndex = 0;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // Messages
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelSMSC);
            this.Controls.Add(this.textBoxSMSC);
            this.Controls.Add(this.comboBoxValidityPeriod);
            this.Controls.Add(this.labelValidtyPeriod);
            this.Controls.Add(this.radioButtonAskUser);
            this.Controls.Add(this.radioButtonManual);
            this.Controls.Add(this.labelUpdateMode);
            this.Controls.Add(this.radioButtonAutomatic);
            this.Controls.Add(this.pictureBoxSync);
            this.Controls.Add(this.easyLine3);
            this.Controls.Add(this.comboBoxNumberofFiles);
            this.Controls.Add(this.labelMaxFiles);
            this.Controls.Add(this.comboBoxDelay2Objects);
            this.Controls.Add(this.labelDelay);
            this.Controls.Add(this.comboBoxMMSMaxSize);
            this.Controls.Add(this.labelMmsSize);
            this.Controls.Add(this.pictureBoxMMS);
            this.Controls.Add(this.comboBoxClass);
            this.Controls.Add(this.easyLine2);
            this.Controls.Add(this.labelSMSClass);
            this.Controls.Add(this.checkBoxAskAck);
            this.Controls.Add(this.pictureBoxMessages);
            this.Controls.Add(this.easyLine1);
            this.Name = "Messages";
            this.Size = new System.Drawing.Size(460, 334);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMessages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMMS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSync)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private EasyLine easyLine1;
		private System.Windows.Forms.PictureBox pictureBoxMessages;
		private System.Windows.Forms.CheckBox checkBoxAskAck;
		private System.Windows.Forms.Label labelSMSClass;
		private EasyLine easyLine2;
		private System.Windows.Forms.ComboBox comboBoxClass;
		private System.Windows.Forms.PictureBox pictureBoxMMS;
		private System.Windows.Forms.ComboBox comboBoxMMSMaxSize;
		private System.Windows.Forms.Label labelMmsSize;
		private System.Windows.Forms.ComboBox comboBoxDelay2Objects;
		private System.Windows.Forms.Label labelDelay;
		private System.Windows.Forms.ComboBox comboBoxNumberofFiles;
		private System.Windows.Forms.Label labelMaxFiles;
		private System.Windows.Forms.RadioButton radioButtonAskUser;
		private System.Windows.Forms.RadioButton radioButtonManual;
		private System.Windows.Forms.Label labelUpdateMode;
		private System.Windows.Forms.RadioButton radioButtonAutomatic;
		private System.Windows.Forms.PictureBox pictureBoxSync;
		private EasyLine easyLine3;
		private System.Windows.Forms.ComboBox comboBoxValidityPeriod;
		private System.Windows.Forms.Label labelValidtyPeriod;
		private System.Windows.Forms.TextBox textBoxSMSC;
		private System.Windows.Forms.Label labelSMSC;
		private System.Windows.Forms.ErrorProvider errorProvider;
	}
}
