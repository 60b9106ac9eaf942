using App.Contacts;

namespace App.Contacts.Sim
{
	public partial class SingleDevice
	{
		/// <summary>
		/// The ports of the device: its one mass-storage port.
		/// </summary>
		protected DeviceCatalog.Port[] ports;
	}
}
