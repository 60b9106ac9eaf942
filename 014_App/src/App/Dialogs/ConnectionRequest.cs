
/*
 * Immutable request to connect a device for a phone book, either through a saved connection
 * profile or through a wireless access point. Each constructor sets exactly one of Profile and
 * Network and leaves the other null, so a consumer can tell which kind of request it holds by
 * checking which of the two is set.
 */
using Drivers;
namespace App.Dialogs
{
	public sealed class ConnectionRequest
	{
		private Quasato.Connection.ConnectionProfile profile;
		private Quasato.Connection.AccessPointInformation network;
		private string book;
		private IDevice device;

		public Quasato.Connection.ConnectionProfile Profile
		{
			get
			{
				return this.profile;
			}
		}

		public Quasato.Connection.AccessPointInformation Network
		{
			get
			{
				return this.network;
			}
		}

		public string Book
		{
			get
			{
				return this.book;
			}
		}

		public IDevice Device
		{
			get
			{
				return this.device;
			}
		}

		public ConnectionRequest(Quasato.Connection.ConnectionProfile profile, string book, IDevice device)
		{
			this.profile = profile;
			this.network = null;
			this.book = book;
			this.device = device;
		}

		public ConnectionRequest(Quasato.Connection.AccessPointInformation network, string book, IDevice device)
		{
			this.profile = null;
			this.network = network;
			this.book = book;
			this.device = device;
		}
	}
}
