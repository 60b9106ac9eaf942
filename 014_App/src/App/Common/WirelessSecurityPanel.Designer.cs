namespace App.Common
{
	using System;
	using System.Windows.Forms;
	using App.Localization;
	using App.Logging;

	public partial class WirelessSecurityPanel
	{
		private WirelessSecurityControl _WiFiCtrl;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._WiFiCtrl = new WirelessSecurityControl();
			this.SuspendLayout();
			// 
			// _WiFiCtrl
			// 
			this._WiFiCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._WiFiCtrl.Location = new System.Drawing.Point(0, 0);
			this._WiFiCtrl.Name = "_WiFiCtrl";
			this._WiFiCtrl.TabIndex = 0;
			// 
			// WirelessSecurityPanel
			// 
			this.Controls.Add(this._WiFiCtrl);
			this.Name = "WirelessSecurityPanel";
			this.Size = new System.Drawing.Size(380, 240);
			this.Load += new EventHandler(this.OnPanelLoad);
			this.ResumeLayout(false);
		}

		private void OnPanelLoad(object sender, EventArgs e)
		{
			this.Dock = DockStyle.Fill;
			ControlLocalizer.Localize(Localizer2.Localizer, this, null);
		}
	}
}
