using System;
using B;
using Calls;

namespace App.Dialogs
{
	/// <summary>
	/// Event data for a phone event and its device; the default constructor leaves both unset.
	/// </summary>
	internal class DeviceEventArgs : EventArgs
	{
		private IDevice device;
		private ConnectedPhone.PhoneEvent phoneEvent;

		public IDevice Device
		{
			get
			{
				return this.device;
			}
		}

		public ConnectedPhone.PhoneEvent Event
		{
			get
			{
				return this.phoneEvent;
			}
		}

		public DeviceEventArgs()
		{
		}

		public DeviceEventArgs(ConnectedPhone.PhoneEvent @event, IDevice device)
		{
			this.phoneEvent = @event;
			this.device = device;
		}
	}
}
