/*
 * Event data for an error: the sender, a message and a numeric error code of type long. The
 * parameterless constructor leaves the sender and the message null and the code at zero.
 */
using System;

namespace App.Dialogs
{
	internal class ErrorEventArgs : EventArgs
	{
		private object sender;
		private string message;
		private long error;

		public object Sender
		{
			get
			{
				return this.sender;
			}
		}

		public string Message
		{
			get
			{
				return this.message;
			}
		}

		public long Error
		{
			get
			{
				return this.error;
			}
		}

		public ErrorEventArgs()
		{
		}

		public ErrorEventArgs(object sender, string message, long error)
		{
			this.sender = sender;
			this.message = message;
			this.error = error;
		}
	}
}
