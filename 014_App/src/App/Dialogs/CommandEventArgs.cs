/*
 * Event data pairing the object that raised a command with the command's name; the parameterless
 * constructor leaves both null.
 */
using System;

namespace App.Dialogs
{
	internal class CommandEventArgs : EventArgs
	{
		private object sender;
		private string command;

		public object Sender
		{
			get
			{
				return this.sender;
			}
		}

		public string Command
		{
			get
			{
				return this.command;
			}
		}

		public CommandEventArgs()
		{
		}

		public CommandEventArgs(object sender, string command)
		{
			this.sender = sender;
			this.command = command;
		}
	}
}
