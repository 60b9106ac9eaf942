/*
 * Event data carrying a device and the PhoneBase.PhoneEvent that happened to it. The parameterless
 * constructor leaves the device null and the event at its default value.
 */
using System;
using B;

using App.CallLists;
using Drivers;
namespace App.Dialogs
{
	internal class DeviceEventArgs : EventArgs
	{
		private IDevice device;
		private PhoneBase.PhoneEvent phoneEvent;

		public IDevice Device
		{
			get
			{
				return this.device;
			}
		}

		public PhoneBase.PhoneEvent Event
		{
			get
			{
				return this.phoneEvent;
			}
		}

		public DeviceEventArgs()
		{
		}

		public DeviceEventArgs(PhoneBase.PhoneEvent @event, IDevice device)
		{
			this.phoneEvent = @event;
			this.device = device;
		}
	}
}
