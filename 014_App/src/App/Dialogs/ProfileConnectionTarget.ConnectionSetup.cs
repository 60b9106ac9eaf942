using App.CallLists;
using Drivers;

namespace App.Dialogs
{
	public sealed partial class ProfileConnectionTarget
	{
		/// <summary>
		/// The phone the profile is dialed through; only a PhoneBase is kept.
		/// </summary>
		IDevice IConnectionSetup.Device
		{
			get
			{
				return this.phone;
			}
			set
			{
				this.phone = value as PhoneBase;
			}
		}

		/// <summary>
		/// A profile target imports nothing, so there is nothing to cancel.
		/// </summary>
		public void CancelImport()
		{
		}
	}
}
