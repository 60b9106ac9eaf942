
/*
 * Connection setup that carries a phone book name together with a profile to connect and a device.
 * The constructor runs Import, which clears the profile and the device but keeps the book.
 */
using Drivers;
namespace App.Dialogs
{
	public sealed partial class BookConnectionTarget : IConnectionSetup
	{
		private string book;
		private Quasato.Connection.ConnectionProfile profile;

		public string Book
		{
			get
			{
				return this.book;
			}
			set
			{
				this.book = value;
			}
		}

		public Quasato.Connection.ConnectionProfile ProfileToConnect
		{
			get
			{
				return this.profile;
			}
			set
			{
				this.profile = value;
				// Assigning a non-null profile calls CancelImport; assigning null only clears the
				// field.
				if (this.profile != null)
				{
					this.CancelImport();
				}
			}
		}

		public IDevice Device
		{
			get
			{
				return this.device;
			}
		}

		public BookConnectionTarget()
		{
			this.Import();
		}

		public void Import()
		{
			this.profile = null;
			this.device = null;
		}
	}
}
