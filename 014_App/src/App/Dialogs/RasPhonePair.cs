using B;
using Q;

namespace App.Dialogs
{
	/// <summary>
	/// Pairs a RAS device with the phone it belongs to; both are fixed at construction.
	/// </summary>
	internal class RasPhonePair
	{
		private G rasDevice;
		private ConnectedPhone phone;

		public G RasDevice
		{
			get
			{
				return this.rasDevice;
			}
		}

		public ConnectedPhone Phone
		{
			get
			{
				return this.phone;
			}
		}

		public RasPhonePair(G rasDevice, ConnectedPhone phone)
		{
			this.rasDevice = rasDevice;
			this.phone = phone;
		}
	}
}
