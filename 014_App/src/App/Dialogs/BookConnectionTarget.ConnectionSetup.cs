using Drivers;

namespace App.Dialogs
{
	public sealed partial class BookConnectionTarget
	{
		private IDevice device;

		/// <summary>
		/// The device the book's connection goes through.
		/// </summary>
		IDevice IConnectionSetup.Device
		{
			get
			{
				return this.device;
			}
			set
			{
				this.device = value;
			}
		}

		/// <summary>
		/// A book target imports nothing, so there is nothing to cancel.
		/// </summary>
		public void CancelImport()
		{
		}
	}
}
