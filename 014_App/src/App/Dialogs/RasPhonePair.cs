/*
 * Immutable pairing of a RAS device description with the phone it belongs to, both set once in the
 * constructor.
 */
using B;
using M;

using App.CallLists;
namespace App.Dialogs
{
	internal class RasPhonePair
	{
		private RasDeviceInfo rasDevice;
		private PhoneBase phone;

		public RasDeviceInfo RasDevice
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

		public RasPhonePair(RasDeviceInfo rasDevice, PhoneBase phone)
		{
			this.rasDevice = rasDevice;
			this.phone = phone;
		}
	}
}
