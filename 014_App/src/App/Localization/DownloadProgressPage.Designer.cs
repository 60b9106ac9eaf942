using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.Localization
{
    public partial class DownloadProgressPage : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label labelInfos;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label labelCurrentPicture;
        private System.Windows.Forms.PictureBox pictureBoxPicture;
        private ConnectionParameters.EasyLine easyLine1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelInfos = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.labelCurrentPicture = new System.Windows.Forms.Label();
            this.pictureBoxPicture = new System.Windows.Forms.PictureBox();
            this.easyLine1 = new ConnectionParameters.EasyLine();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPicture)).BeginInit();
            this.SuspendLayout();

            this.labelInfos.AutoSize = true;
            this.labelInfos.Location = new System.Drawing.Point(50, 5);
            this.labelInfos.Name = "labelInfos";
            this.labelInfos.Size = new System.Drawing.Size(138, 13);
            this.labelInfos.TabIndex = 1;
            this.labelInfos.Text = "_LB_PHOTOS_BACKUP_2";

            this.progressBar.Location = new System.Drawing.Point(53, 118);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(300, 14);
            this.progressBar.TabIndex = 2;

            this.labelCurrentPicture.AutoSize = true;
            this.labelCurrentPicture.Location = new System.Drawing.Point(50, 98);
            this.labelCurrentPicture.Name = "labelCurrentPicture";
            this.labelCurrentPicture.Size = new System.Drawing.Size(227, 13);
            this.labelCurrentPicture.TabIndex = 3;
            this.labelCurrentPicture.Text = "_LB_PHOTOS_BACKUP_GETTING_LIST___";

            this.pictureBoxPicture.Location = new System.Drawing.Point(5, 5);
            this.pictureBoxPicture.Name = "pictureBoxPicture";
            this.pictureBoxPicture.Size = new System.Drawing.Size(39, 40);
            this.pictureBoxPicture.TabIndex = 4;
            this.pictureBoxPicture.TabStop = false;
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.easyLine1.Caption = "";
            this.easyLine1.Location = new System.Drawing.Point(5, 58);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new System.Drawing.Size(420, 15);
            this.easyLine1.TabIndex = 5;
            this.easyLine1.TitleLeftSpace = 0;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.easyLine1);
            this.Controls.Add(this.pictureBoxPicture);
            this.Controls.Add(this.labelCurrentPicture);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelInfos);
            this.Name = "Page2";
            this.Size = new System.Drawing.Size(430, 212);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion
    }
}
