namespace App.Dialogs
{
	public class OemEraProvider : ConnectionBase
	{
		public override OemType GetOEM
		{
			get
			{
				return OemType.OemEra;
			}
		}

		/// <summary>
		/// The finalizer passes false and Dispose passes true, so Dispose(bool) can tell explicit disposal from
		/// finalization.
		/// </summary>
		~OemEraProvider()
		{
			this.Dispose(false);
		}

		public override void Dispose()
		{
			this.Dispose(true);
		}

		/// <summary>
		/// Hides the VPN disconnect button before the base disconnect runs.
		/// </summary>
		protected override void OnVpnDisconnect()
		{
			Dashboard.SetEnabled("BTN_VPNDISCONNECT", false);
			base.OnVpnDisconnect();
		}
	}
}
