namespace ConnectionParameters
{
	partial class LiveUpdatePanel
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
			this.pictureBoxLiveUpdate = new System.Windows.Forms.PictureBox();
			this.checkBoxEnableBackgroundUpdate = new System.Windows.Forms.CheckBox();
			this.numericUpDownUpdate = new System.Windows.Forms.NumericUpDown();
			this.labelHours = new System.Windows.Forms.Label();
			this.labelFrequency = new System.Windows.Forms.Label();
			this.easyLine1 = new ConnectionParameters.EasyLine();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLiveUpdate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownUpdate)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxLiveUpdate
			// 
			this.pictureBoxLiveUpdate.Location = new System.Drawing.Point(15, 23);
			this.pictureBoxLiveUpdate.Name = "pictureBoxLiveUpdate";
			this.pictureBoxLiveUpdate.Size = new System.Drawing.Size(39, 40);
			this.pictureBoxLiveUpdate.TabIndex = 10;
			this.pictureBoxLiveUpdate.TabStop = false;
			// 
			// checkBoxEnableBackgroundUpdate
			// 
			this.checkBoxEnableBackgroundUpdate.AutoSize = true;
			this.checkBoxEnableBackgroundUpdate.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.checkBoxEnableBackgroundUpdate.Location = new System.Drawing.Point(74, 23);
			this.checkBoxEnableBackgroundUpdate.Name = "checkBoxEnableBackgroundUpdate";
			this.checkBoxEnableBackgroundUpdate.Size = new System.Drawing.Size(225, 17);
			this.checkBoxEnableBackgroundUpdate.TabIndex = 1;
			this.checkBoxEnableBackgroundUpdate.Text = "_LB_ENABLE_BACKGROUND_UPDATE";
			this.checkBoxEnableBackgroundUpdate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.checkBoxEnableBackgroundUpdate.UseVisualStyleBackColor = true;
			this.checkBoxEnableBackgroundUpdate.CheckedChanged += new System.EventHandler(this.OnEnableBackgroundUpdateCheckedChanged);
			// 
			// numericUpDownUpdate
			// 
			this.numericUpDownUpdate.Location = new System.Drawing.Point(246, 48);
			this.numericUpDownUpdate.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownUpdate.Name = "numericUpDownUpdate";
			this.numericUpDownUpdate.Size = new System.Drawing.Size(62, 20);
			this.numericUpDownUpdate.TabIndex = 2;
			this.numericUpDownUpdate.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			// 
			// labelHours
			// 
			this.labelHours.Location = new System.Drawing.Point(314, 50);
			this.labelHours.Name = "labelHours";
			this.labelHours.Size = new System.Drawing.Size(77, 17);
			this.labelHours.TabIndex = 3;
			this.labelHours.Text = "_LB_HOURS";
			// 
			// labelFrequency
			// 
			this.labelFrequency.AutoSize = true;
			this.labelFrequency.Location = new System.Drawing.Point(92, 50);
			this.labelFrequency.Name = "labelFrequency";
			this.labelFrequency.Size = new System.Drawing.Size(148, 13);
			this.labelFrequency.TabIndex = 11;
			this.labelFrequency.Text = "_LB_UPDATE_FREQUENCY";
			// 
			// easyLine1
			// 
			this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.easyLine1.Caption = "_LB_LIVEUPDATE_SETTINGS";
			this.easyLine1.Location = new System.Drawing.Point(2, 2);
			this.easyLine1.Name = "easyLine1";
			this.easyLine1.Size = new System.Drawing.Size(432, 15);
			this.easyLine1.TabIndex = 0;
			this.easyLine1.TitleLeftSpace = 0;
			// 
			// LiveUpdate
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelFrequency);
			this.Controls.Add(this.labelHours);
			this.Controls.Add(this.numericUpDownUpdate);
			this.Controls.Add(this.checkBoxEnableBackgroundUpdate);
			this.Controls.Add(this.pictureBoxLiveUpdate);
			this.Controls.Add(this.easyLine1);
			this.Name = "LiveUpdate";
			this.Size = new System.Drawing.Size(434, 290);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLiveUpdate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownUpdate)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private EasyLine easyLine1;
		private System.Windows.Forms.PictureBox pictureBoxLiveUpdate;
		private System.Windows.Forms.CheckBox checkBoxEnableBackgroundUpdate;
		private System.Windows.Forms.NumericUpDown numericUpDownUpdate;
		private System.Windows.Forms.Label labelHours;
		private System.Windows.Forms.Label labelFrequency;
	}
}
