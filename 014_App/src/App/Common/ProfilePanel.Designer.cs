namespace App.Common
{
	using System;
	using Animation;

	public partial class ProfilePanel
	{
		/// <summary>
		/// The pools of SmartConnect the profile belongs to.
		/// </summary>
		private ConnectionPoolPanel _networkPools;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._networkPools = new ConnectionPoolPanel();
			this.SuspendLayout();
			// 
			// _networkPools
			// 
			this._networkPools.Dock = System.Windows.Forms.DockStyle.Fill;
			this._networkPools.Location = new System.Drawing.Point(0, 0);
			this._networkPools.Name = "_networkPools";
			this._networkPools.TabIndex = 0;
			// 
			// ProfilePanel
			// 
			this.Controls.Add(this._networkPools);
			this.Name = "ProfilePanel";
			this.Size = new System.Drawing.Size(560, 300);
			this.Load += new EventHandler(this.WiFiNetworkPools_Load);
			this.ResumeLayout(false);
		}
	}
}
