/*
 * Holds the name, model, description and MAC address of a detected network device, set only by the
 * constructor and read through getters.
 */
using System;

namespace Quasato.Connection
{
	public class NetworkDeviceDetectedEventArgs : EventArgs
	{
		private string _name;
		private string _model;
		private string _description;
		private byte[] _macAddress;

		/// <summary>
		/// With no arguments, every property returns null.
		/// </summary>
		public NetworkDeviceDetectedEventArgs()
		{
		}

		public NetworkDeviceDetectedEventArgs(string name, string model, string description, byte[] macAddress)
		{
			_name = name;
			_model = model;
			_description = description;
			_macAddress = macAddress;
		}

		public string Name
		{
			get { return _name; }
		}

		public string Model
		{
			get { return _model; }
		}

		public string Description
		{
			get { return _description; }
		}

		public byte[] MacAddress
		{
			// Returns the stored array itself, so changes through it show up for every reader.
			get { return _macAddress; }
		}
	}
}
