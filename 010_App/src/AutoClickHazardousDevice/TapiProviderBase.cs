using System;
using System.Collections;
using App.Contacts.Phone;


namespace AutoClickHazardousDevice
{
	/// <summary>
	/// Base class of the objects that open the TAPI library and collect its lines.
	/// </summary>
	internal abstract class TapiProviderBase : TapiBase, IDisposable
	{
		/// <summary>
		/// TAPI versions pack the major number in the high 16 bits and the minor in the low 16
		/// bits; for example 0x00010003 is 1.3 and 0x00020002 is 2.2.
		/// </summary>
		public const uint ApiVersion13 = 0x00010003;
		public const uint ApiVersion20 = 0x00020000;
		public const uint MinApiVersion = 0x00010001;
		public const uint DefaultApiVersion = 0x00010001;

		protected TapiProviderBase()
		{
		}

		/// <summary>
		/// Initializes the TAPI library and collects the lines.
		/// </summary>
		public abstract TapiError Initialize();

		/// <summary>
		/// Shuts the TAPI library down.
		/// </summary>
		public abstract TapiError Shutdown();

		/// <summary>
		/// Releases the given call.
		/// </summary>
		public abstract TapiError ReleaseCall(IntPtr callHandle);

		/// <summary>
		/// Called once per scan pass by the monitor, after Shutdown.
		/// </summary>
		public abstract void Dispose();

		/// <summary>
		/// Number of devices reported by TAPI.
		/// </summary>
		public abstract uint NumberDevices
		{
			get;
		}

		/// <summary>
		/// A property that returns collection of lines.
		/// </summary>
		public abstract Hashtable Lines
		{
			// The monitor reads this right after Initialize and enumerates its values as LineBase
			// objects, so implementations must fill it during Initialize.
			get;
		}

		/// <summary>
		/// Processes TAPI line and phone messages.
		/// </summary>
		protected virtual void HandleMessage(UInt32 dwDevice, UInt32 dwMessage, UInt32 dwInstance, UInt32 dwParam1, UInt32 dwParam2, UInt32 dwParam3)
		{
		}
	}
}
