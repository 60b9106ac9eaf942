/*
 * Connection setup for a connected phone rather than a saved profile. ProfileToConnect always
 * returns null and Book always returns an empty string, and both ignore assignments. Assigning a
 * PhoneBase as Device stores it together with connection info built from its driver's RAS device
 * name.
 */
using B;

using App.CallLists;
using Drivers;
namespace App.Dialogs
{
	public sealed class DeviceConnectionTarget : IConnectionSetup
	{
		private M.ConnectionInfo connectionInfo;
		private PhoneBase phone;

		public Quasato.Connection.ConnectionProfile ProfileToConnect
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public string Book
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		public bool IsDirectSyncCompliant
		{
			get;
		}

		public IDevice Device
		{
			get
			{
				return this.phone;
			}
			// Only a PhoneBase is accepted. Any other value, null included, clears both the
			// phone and its connection info.
			set
			{
				if (value is PhoneBase)
				{
					this.phone = (PhoneBase)value;
					this.connectionInfo = new M.ConnectionInfo(this.phone.Driver.GetRasDeviceName(), 16);
					// A newly assigned phone calls CancelImport, which does nothing in this class.
					this.CancelImport();
					return;
				}
				this.connectionInfo = null;
				this.phone = null;
			}
		}

		public DeviceConnectionTarget()
		{
			this.Import();
		}

		/// <summary>
		/// Clears only the phone; connectionInfo keeps any earlier value.
		/// </summary>
		public void Import()
		{
			this.phone = null;
		}

		public void CancelImport()
		{
		}
	}
}
