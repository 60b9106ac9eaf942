namespace App.Dialogs
{
    partial class WiFiLocatorForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WiFiLocatorForm));
            this.lbHotspot = new System.Windows.Forms.Label();
            this.lbTitle = new System.Windows.Forms.Label();
            this.tbSsid = new System.Windows.Forms.TextBox();
            this.cbDpt = new System.Windows.Forms.ComboBox();
            this.pnShowResult = new System.Windows.Forms.Panel();
            this.btShow = new System.Windows.Forms.Button();
            this.lbMessage = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbCountries = new System.Windows.Forms.Label();
            this.cbCountries = new System.Windows.Forms.ComboBox();
            this.btClear = new System.Windows.Forms.Button();
            this.tbTown = new System.Windows.Forms.TextBox();
            this.lbDpt = new System.Windows.Forms.Label();
            this.lbTown = new System.Windows.Forms.Label();
            this.lbAddress = new System.Windows.Forms.Label();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.axShockwaveFlash = new AxShockwaveFlashObjects.AxShockwaveFlash();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.pnRequestBloc = new System.Windows.Forms.Panel();
            this.pnFlash = new System.Windows.Forms.Panel();
            this.pnResponsesBloc = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axShockwaveFlash)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.pnRequestBloc.SuspendLayout();
            this.pnFlash.SuspendLayout();
            this.pnResponsesBloc.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbHotspot
            // 
            this.lbHotspot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbHotspot.AutoSize = true;
            this.lbHotspot.Location = new System.Drawing.Point(143, 66);
            this.lbHotspot.Name = "lbHotspot";
            this.lbHotspot.Size = new System.Drawing.Size(57, 13);
            this.lbHotspot.TabIndex = 8;
            this.lbHotspot.Text = "_LB_SSID";
            // 
            // lbTitle
            // 
            this.lbTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbTitle.BackColor = System.Drawing.Color.MediumBlue;
            this.lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTitle.ForeColor = System.Drawing.Color.White;
            this.lbTitle.Location = new System.Drawing.Point(0, 0);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(487, 22);
            this.lbTitle.TabIndex = 6;
            this.lbTitle.Text = "_LB_TITLE";
            this.lbTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbSsid
            // 
            this.tbSsid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSsid.Location = new System.Drawing.Point(146, 82);
            this.tbSsid.Name = "tbSsid";
            this.tbSsid.Size = new System.Drawing.Size(84, 20);
            this.tbSsid.TabIndex = 3;
            // 
            // cbDpt
            // 
            this.cbDpt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDpt.FormattingEnabled = true;
            this.cbDpt.Location = new System.Drawing.Point(12, 81);
            this.cbDpt.MaxDropDownItems = 15;
            this.cbDpt.Name = "cbDpt";
            this.cbDpt.Size = new System.Drawing.Size(70, 21);
            this.cbDpt.Sorted = true;
            this.cbDpt.TabIndex = 2;
            // 
            // pnShowResult
            // 
            this.pnShowResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnShowResult.AutoScroll = true;
            this.pnShowResult.BackColor = System.Drawing.Color.White;
            this.pnShowResult.Location = new System.Drawing.Point(3, 24);
            this.pnShowResult.Name = "pnShowResult";
            this.pnShowResult.Size = new System.Drawing.Size(309, 575);
            this.pnShowResult.TabIndex = 1;
            // 
            // btShow
            // 
            this.btShow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.btShow.BackColor = System.Drawing.SystemColors.Control;
            this.btShow.Location = new System.Drawing.Point(398, 79);
            this.btShow.Name = "btShow";
            this.btShow.Size = new System.Drawing.Size(75, 23);
            this.btShow.TabIndex = 4;
            this.btShow.Text = "_LB_SHOW";
            this.btShow.UseVisualStyleBackColor = false;
            this.btShow.Click += new System.EventHandler(this.bShow_Click);
            // 
            // lbMessage
            // 
            this.lbMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbMessage.BackColor = System.Drawing.Color.MediumBlue;
            this.lbMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbMessage.ForeColor = System.Drawing.Color.White;
            this.lbMessage.Location = new System.Drawing.Point(3, 1);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(309, 22);
            this.lbMessage.TabIndex = 7;
            this.lbMessage.Text = "_LB_MESSAGE";
            this.lbMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.LightSkyBlue;
            this.panel1.Controls.Add(this.lbCountries);
            this.panel1.Controls.Add(this.cbCountries);
            this.panel1.Controls.Add(this.btClear);
            this.panel1.Controls.Add(this.cbDpt);
            this.panel1.Controls.Add(this.btShow);
            this.panel1.Controls.Add(this.tbSsid);
            this.panel1.Controls.Add(this.lbHotspot);
            this.panel1.Controls.Add(this.lbTitle);
            this.panel1.Controls.Add(this.tbTown);
            this.panel1.Controls.Add(this.lbDpt);
            this.panel1.Controls.Add(this.lbTown);
            this.panel1.Controls.Add(this.lbAddress);
            this.panel1.Controls.Add(this.tbAddress);
            this.panel1.Location = new System.Drawing.Point(3, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(487, 110);
            this.panel1.TabIndex = 0;
            // 
            // lbCountries
            // 
            this.lbCountries.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbCountries.AutoSize = true;
            this.lbCountries.Location = new System.Drawing.Point(9, 27);
            this.lbCountries.Name = "lbCountries";
            this.lbCountries.Size = new System.Drawing.Size(95, 13);
            this.lbCountries.TabIndex = 12;
            this.lbCountries.Text = "_LB_COUNTRIES";
            // 
            // cbCountries
            // 
            this.cbCountries.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbCountries.Enabled = false;
            this.cbCountries.FormattingEnabled = true;
            this.cbCountries.Location = new System.Drawing.Point(12, 42);
            this.cbCountries.Name = "cbCountries";
            this.cbCountries.Size = new System.Drawing.Size(128, 21);
            this.cbCountries.Sorted = true;
            this.cbCountries.TabIndex = 11;
            this.cbCountries.SelectedIndexChanged += new System.EventHandler(this.cbCountries_SelectedIndexChanged);
            // 
            // btClear
            // 
            this.btClear.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.btClear.BackColor = System.Drawing.SystemColors.Control;
            this.btClear.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btClear.Location = new System.Drawing.Point(398, 40);
            this.btClear.Name = "btClear";
            this.btClear.Size = new System.Drawing.Size(75, 23);
            this.btClear.TabIndex = 10;
            this.btClear.Text = "_LB_CLEAR";
            this.btClear.UseVisualStyleBackColor = false;
            this.btClear.Click += new System.EventHandler(this.bClear_Click);
            // 
            // tbTown
            // 
            this.tbTown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTown.Location = new System.Drawing.Point(274, 43);
            this.tbTown.Name = "tbTown";
            this.tbTown.Size = new System.Drawing.Size(118, 20);
            this.tbTown.TabIndex = 1;
            // 
            // lbDpt
            // 
            this.lbDpt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbDpt.AutoSize = true;
            this.lbDpt.Location = new System.Drawing.Point(9, 65);
            this.lbDpt.Name = "lbDpt";
            this.lbDpt.Size = new System.Drawing.Size(54, 13);
            this.lbDpt.TabIndex = 3;
            this.lbDpt.Text = "_LB_DPT";
            // 
            // lbTown
            // 
            this.lbTown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbTown.AutoSize = true;
            this.lbTown.Location = new System.Drawing.Point(271, 27);
            this.lbTown.Name = "lbTown";
            this.lbTown.Size = new System.Drawing.Size(66, 13);
            this.lbTown.TabIndex = 2;
            this.lbTown.Text = "_LB_TOWN";
            // 
            // lbAddress
            // 
            this.lbAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbAddress.AutoSize = true;
            this.lbAddress.Location = new System.Drawing.Point(143, 27);
            this.lbAddress.Name = "lbAddress";
            this.lbAddress.Size = new System.Drawing.Size(84, 13);
            this.lbAddress.TabIndex = 1;
            this.lbAddress.Text = "_LB_ADDRESS";
            // 
            // tbAddress
            // 
            this.tbAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbAddress.Location = new System.Drawing.Point(146, 43);
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.Size = new System.Drawing.Size(122, 20);
            this.tbAddress.TabIndex = 0;
            // 
            // axShockwaveFlash
            // 
            this.axShockwaveFlash.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axShockwaveFlash.Enabled = true;
            this.axShockwaveFlash.Location = new System.Drawing.Point(0, 0);
            this.axShockwaveFlash.Name = "axShockwaveFlash";
            this.axShockwaveFlash.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axShockwaveFlash.OcxState")));
            this.axShockwaveFlash.Size = new System.Drawing.Size(487, 487);
            this.axShockwaveFlash.TabIndex = 9;
            // 
            // pbLogo
            // 
            this.pbLogo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pbLogo.Image = ((System.Drawing.Image)(resources.GetObject("pbLogo.Image")));
            this.pbLogo.Location = new System.Drawing.Point(0, 0);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(842, 82);
            this.pbLogo.TabIndex = 6;
            this.pbLogo.TabStop = false;
            // 
            // pnRequestBloc
            // 
            this.pnRequestBloc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnRequestBloc.Controls.Add(this.pnFlash);
            this.pnRequestBloc.Controls.Add(this.panel1);
            this.pnRequestBloc.Location = new System.Drawing.Point(12, 88);
            this.pnRequestBloc.Name = "pnRequestBloc";
            this.pnRequestBloc.Size = new System.Drawing.Size(494, 608);
            this.pnRequestBloc.TabIndex = 10;
            // 
            // pnFlash
            // 
            this.pnFlash.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnFlash.Controls.Add(this.axShockwaveFlash);
            this.pnFlash.Location = new System.Drawing.Point(3, 109);
            this.pnFlash.Name = "pnFlash";
            this.pnFlash.Size = new System.Drawing.Size(487, 487);
            this.pnFlash.TabIndex = 1;
            // 
            // pnResponsesBloc
            // 
            this.pnResponsesBloc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnResponsesBloc.Controls.Add(this.lbMessage);
            this.pnResponsesBloc.Controls.Add(this.pnShowResult);
            this.pnResponsesBloc.Location = new System.Drawing.Point(515, 88);
            this.pnResponsesBloc.Name = "pnResponsesBloc";
            this.pnResponsesBloc.Size = new System.Drawing.Size(315, 607);
            this.pnResponsesBloc.TabIndex = 0;
            // 
            // WiFiLocatorForm
            // 
            this.AcceptButton = this.btShow;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btClear;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(842, 700);
            this.Controls.Add(this.pnResponsesBloc);
            this.Controls.Add(this.pnRequestBloc);
            this.Controls.Add(this.pbLogo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "WiFiLocator";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "_LB_DASHBOARD_MENU_SETUP_WIFILOCATOR";
            this.Load += new System.EventHandler(this.WiFiLocator_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axShockwaveFlash)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.pnRequestBloc.ResumeLayout(false);
            this.pnFlash.ResumeLayout(false);
            this.pnResponsesBloc.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lbHotspot;
        private System.Windows.Forms.Label lbTitle;
        private System.Windows.Forms.TextBox tbSsid;
        private System.Windows.Forms.ComboBox cbDpt;
        private System.Windows.Forms.Panel pnShowResult;
        private System.Windows.Forms.Button btShow;
        private System.Windows.Forms.Label lbMessage;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox tbTown;
        private System.Windows.Forms.Label lbDpt;
        private System.Windows.Forms.Label lbTown;
        private System.Windows.Forms.Label lbAddress;
        private System.Windows.Forms.TextBox tbAddress;
        private AxShockwaveFlashObjects.AxShockwaveFlash axShockwaveFlash;
        private System.Windows.Forms.Button btClear;
        private System.Windows.Forms.ComboBox cbCountries;
        private System.Windows.Forms.Label lbCountries;
        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.Panel pnResponsesBloc;
        private System.Windows.Forms.Panel pnRequestBloc;
        private System.Windows.Forms.Panel pnFlash;
    }
}
