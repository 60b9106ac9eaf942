namespace App.Gallery
{
    partial class SwitchAlertForm
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.textLabel = new System.Windows.Forms.Label();
            this.alwaysAskCheck = new System.Windows.Forms.CheckBox();
            this.nowButton = new System.Windows.Forms.Button();
            this.laterButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textLabel
            // 
            this.textLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textLabel.Location = new System.Drawing.Point(7, 3);
            this.textLabel.Name = "f_Text";
            this.textLabel.Size = new System.Drawing.Size(378, 83);
            this.textLabel.TabIndex = 8;
            // 
            // alwaysAskCheck
            // 
            this.alwaysAskCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.alwaysAskCheck.AutoSize = true;
            this.alwaysAskCheck.Checked = true;
            this.alwaysAskCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.alwaysAskCheck.Location = new System.Drawing.Point(7, 105);
            this.alwaysAskCheck.Name = "f_AlwaysAskCheck";
            this.alwaysAskCheck.Size = new System.Drawing.Size(123, 17);
            this.alwaysAskCheck.TabIndex = 7;
            this.alwaysAskCheck.Text = "_LB_ALWAYS_ASK";
            this.alwaysAskCheck.UseVisualStyleBackColor = true;
            this.alwaysAskCheck.Visible = false;
            // 
            // nowButton
            // 
            this.nowButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.nowButton.AutoSize = true;
            this.nowButton.Location = new System.Drawing.Point(137, 101);
            this.nowButton.Name = "f_Now";
            this.nowButton.Size = new System.Drawing.Size(118, 23);
            this.nowButton.TabIndex = 6;
            this.nowButton.Text = "_LB_SWITCH_NOW";
            this.nowButton.UseVisualStyleBackColor = true;
            this.nowButton.Click += new System.EventHandler(this.OnNowClick);
            // 
            // laterButton
            // 
            this.laterButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.laterButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.laterButton.Location = new System.Drawing.Point(273, 101);
            this.laterButton.Name = "f_Later";
            this.laterButton.Size = new System.Drawing.Size(112, 23);
            this.laterButton.TabIndex = 5;
            this.laterButton.Text = "_LB_SWITCH_LATER";
            this.laterButton.UseVisualStyleBackColor = true;
            this.laterButton.Click += new System.EventHandler(this.OnLaterClick);
            // 
            // AskForSwitch
            // 
            this.AcceptButton = this.nowButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.laterButton;
            this.ClientSize = new System.Drawing.Size(392, 126);
            this.Controls.Add(this.textLabel);
            this.Controls.Add(this.alwaysAskCheck);
            this.Controls.Add(this.nowButton);
            this.Controls.Add(this.laterButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AskForSwitch";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "_LB_SWITCHALERT";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label textLabel;
        private System.Windows.Forms.CheckBox alwaysAskCheck;
        private System.Windows.Forms.Button nowButton;
        private System.Windows.Forms.Button laterButton;
    }
}
