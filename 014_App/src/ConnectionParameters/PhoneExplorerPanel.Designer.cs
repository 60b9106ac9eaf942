namespace ConnectionParameters
{
    partial class PhoneExplorerPanel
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
            this.pictureBoxPhoneExplorer = new System.Windows.Forms.PictureBox();
            this.easyLine1 = new ConnectionParameters.EasyLine();
            this.radioButtonAutomatic = new System.Windows.Forms.RadioButton();
            this.labelUpdateMode = new System.Windows.Forms.Label();
            this.radioButtonManual = new System.Windows.Forms.RadioButton();
            this.radioButtonAskUser = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPhoneExplorer)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxPhoneExplorer
            // 
            this.pictureBoxPhoneExplorer.Location = new System.Drawing.Point(19, 23);
            this.pictureBoxPhoneExplorer.Name = "pictureBoxPhoneExplorer";
            this.pictureBoxPhoneExplorer.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxPhoneExplorer.TabIndex = 8;
            this.pictureBoxPhoneExplorer.TabStop = false;
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine1.Caption = "_LB_PHONEEXPLORER_SETTINGS";
            this.easyLine1.Location = new System.Drawing.Point(2, 2);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(430, 15);
            this.easyLine1.TabIndex = 0;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // radioButtonAutomatic
            // 
            this.radioButtonAutomatic.AutoSize = true;
            this.radioButtonAutomatic.Location = new System.Drawing.Point(77, 46);
            this.radioButtonAutomatic.Name = "radioButtonAutomatic";
            this.radioButtonAutomatic.Size = new System.Drawing.Size(80, 17);
            this.radioButtonAutomatic.TabIndex = 2;
            this.radioButtonAutomatic.TabStop = true;
            this.radioButtonAutomatic.Text = "_LB_AUTO";
            this.radioButtonAutomatic.UseVisualStyleBackColor = true;
            this.radioButtonAutomatic.CheckedChanged += new System.EventHandler(this.OnModeAutomaticCheckedChanged);
            // 
            // labelUpdateMode
            // 
            this.labelUpdateMode.AutoSize = true;
            this.labelUpdateMode.Location = new System.Drawing.Point(74, 23);
            this.labelUpdateMode.Name = "labelUpdateMode";
            this.labelUpdateMode.Size = new System.Drawing.Size(161, 13);
            this.labelUpdateMode.TabIndex = 1;
            this.labelUpdateMode.Text = "_LB_SELECT_UPDATE_MODE";
            // 
            // radioButtonManual
            // 
            this.radioButtonManual.AutoSize = true;
            this.radioButtonManual.Location = new System.Drawing.Point(77, 92);
            this.radioButtonManual.Name = "radioButtonManual";
            this.radioButtonManual.Size = new System.Drawing.Size(95, 17);
            this.radioButtonManual.TabIndex = 4;
            this.radioButtonManual.TabStop = true;
            this.radioButtonManual.Text = "_LB_MANUAL";
            this.radioButtonManual.UseVisualStyleBackColor = true;
            this.radioButtonManual.CheckedChanged += new System.EventHandler(this.OnModeManualCheckedChanged);
            // 
            // radioButtonAskUser
            // 
            this.radioButtonAskUser.AutoSize = true;
            this.radioButtonAskUser.Location = new System.Drawing.Point(77, 69);
            this.radioButtonAskUser.Name = "radioButtonAskUser";
            this.radioButtonAskUser.Size = new System.Drawing.Size(71, 17);
            this.radioButtonAskUser.TabIndex = 3;
            this.radioButtonAskUser.TabStop = true;
            this.radioButtonAskUser.Text = "_LB_ASK";
            this.radioButtonAskUser.UseVisualStyleBackColor = true;
            this.radioButtonAskUser.CheckedChanged += new System.EventHandler(this.OnModeAskUserCheckedChanged);
            // 
            // PhoneExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.radioButtonAskUser);
            this.Controls.Add(this.radioButtonManual);
            this.Controls.Add(this.labelUpdateMode);
            this.Controls.Add(this.radioButtonAutomatic);
            this.Controls.Add(this.pictureBoxPhoneExplorer);
            this.Controls.Add(this.easyLine1);
            this.Name = "PhoneExplorer";
            this.Size = new System.Drawing.Size(434, 290);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPhoneExplorer)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private EasyLine easyLine1;
        private System.Windows.Forms.PictureBox pictureBoxPhoneExplorer;
        private System.Windows.Forms.RadioButton radioButtonAutomatic;
        private System.Windows.Forms.Label labelUpdateMode;
        private System.Windows.Forms.RadioButton radioButtonManual;
        private System.Windows.Forms.RadioButton radioButtonAskUser;
    }
}
