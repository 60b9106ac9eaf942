using System;
using System.Collections.Generic;

namespace Devices
{
	/// <summary>
	/// Connection notifications of ActiveSync (its connection manager COM server): whether it is
	/// installed, which handhelds are connected, and events when a link comes up or goes down.
	/// ActiveSync is a Windows host program; without it IsAvailable is false, no handheld is
	/// listed and no event is raised.
	/// </summary>
	public class AdviseService
	{
		/// <summary>
		/// What happened to the handheld link.
		/// </summary>
		public enum AdviseEventType
		{
			Active,
			Answer,
			Disconnect,
			Error,
			Inactive,
			IPChange,
			Listen,
			Terminated
		}

		public delegate void AdviseHandler(AdviseEventType iEvent, object iArgument);

		public event AdviseHandler AdviseHandle;

		private static AdviseService instance;

		private static List<App.Ndis.RapiDevice> connectedDevices = new List<App.Ndis.RapiDevice>();

		private bool beAdvised;

		protected AdviseService()
		{
		}

		public static AdviseService GetInstance()
		{
			if (instance == null)
			{
				instance = new AdviseService();
			}
			return instance;
		}

		/// <summary>
		/// Whether the ActiveSync connection manager is registered on this machine.
		/// </summary>
		public static bool IsAvailable
		{
			get { return Type.GetTypeFromProgID("ActiveSync.DccManager", false) != null; }
		}

		/// <summary>
		/// The handhelds ActiveSync reports connected.
		/// </summary>
		public static List<App.Ndis.RapiDevice> ConnectedDevices
		{
			get { return connectedDevices; }
		}

		/// <summary>
		/// Whether AdviseHandle receives the link events.
		/// </summary>
		public bool BeAdvised
		{
			get { return beAdvised; }
			set { beAdvised = value; }
		}

		protected void OnAdvise(AdviseEventType iEvent, object iArgument)
		{
			if (beAdvised && AdviseHandle != null)
			{
				AdviseHandle(iEvent, iArgument);
			}
		}
	}
}
