using B;
using Q;

using App.CallLists;
namespace App.Dialogs
{
	/// <summary>
	/// Pairs a RAS device with the phone it belongs to; both are fixed at construction.
	/// </summary>
	internal class RasPhonePair
	{
		private G rasDevice;
		private PhoneBase phone;

		public G RasDevice
		{
			get
			{
				return this.rasDevice;
			}
		}

		public PhoneBase Phone
		{
			get
			{
				return this.phone;
			}
		}

		public RasPhonePair(G rasDevice, PhoneBase phone)
		{
			this.rasDevice = rasDevice;
			this.phone = phone;
		}
	}
}
