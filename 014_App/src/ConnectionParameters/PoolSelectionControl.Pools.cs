using System.Drawing;
using System.Windows.Forms;
using Animation;
using App.Localization;
using App.Logging;

namespace ConnectionParameters
{
    public partial class PoolSelectionControl
    {
        /// <summary>
        /// The pools of SmartConnect that the profile may join.
        /// </summary>
        private ConnectionPoolPanel poolPanel;

        /// <summary>
        /// Texts in the user's language; the pool list reads the pools of SmartConnect.
        /// </summary>
        private void LoadSettings()
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            poolPanel.SmartConnectInstance = App.Sims.SmartConnectManagerHolder.GetSmartConnectManager();
            poolPanel.SetLabel = Localizer2.GetString("LB_SELECT_POOLS");
        }

        private void InitializeComponent()
        {
            this.labelTitle = new Label();
            this.textBoxInitString = new TextBox();
            this.labelInitString = new Label();
            this.pictureBoxInitString = new PictureBox();
            this.easyLine1 = new EasyLine();
            this.panelPools = new Panel();
            this.poolPanel = new ConnectionPoolPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInitString)).BeginInit();
            this.panelPools.SuspendLayout();
            this.SuspendLayout();
            // 
            // easyLine1
            // 
            this.easyLine1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.easyLine1.Caption = "_LB_MODEM_INIT_STRING";
            this.easyLine1.Location = new Point(0, 3);
            this.easyLine1.Name = "easyLine1";
            this.easyLine1.Size = new Size(560, 15);
            this.easyLine1.TabIndex = 0;
            this.easyLine1.TitleLeftSpace = 0;
            // 
            // pictureBoxInitString
            // 
            this.pictureBoxInitString.Location = new Point(14, 24);
            this.pictureBoxInitString.Name = "pictureBoxInitString";
            this.pictureBoxInitString.Size = new Size(39, 40);
            this.pictureBoxInitString.TabIndex = 1;
            this.pictureBoxInitString.TabStop = false;
            // 
            // labelInitString
            // 
            this.labelInitString.AutoSize = true;
            this.labelInitString.Location = new Point(66, 30);
            this.labelInitString.Name = "labelInitString";
            this.labelInitString.TabIndex = 2;
            this.labelInitString.Text = "_LB_INIT_STRING";
            // 
            // textBoxInitString
            // 
            this.textBoxInitString.Location = new Point(200, 27);
            this.textBoxInitString.Name = "textBoxInitString";
            this.textBoxInitString.Size = new Size(340, 20);
            this.textBoxInitString.TabIndex = 3;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new Point(66, 70);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.TabIndex = 4;
            this.labelTitle.Text = "_LB_POOL_OF_CONNECTIONS";
            // 
            // panelPools
            // 
            this.panelPools.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.panelPools.Controls.Add(this.poolPanel);
            this.panelPools.Location = new Point(0, 90);
            this.panelPools.Name = "panelPools";
            this.panelPools.Size = new Size(560, 250);
            this.panelPools.TabIndex = 5;
            // 
            // poolPanel
            // 
            this.poolPanel.Dock = DockStyle.Fill;
            this.poolPanel.Name = "bwu";
            this.poolPanel.TabIndex = 0;
            // 
            // PoolSelectionControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.easyLine1);
            this.Controls.Add(this.pictureBoxInitString);
            this.Controls.Add(this.labelInitString);
            this.Controls.Add(this.textBoxInitString);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.panelPools);
            this.Name = "PoolSelectionControl";
            this.Size = new Size(560, 344);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInitString)).EndInit();
            this.panelPools.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
