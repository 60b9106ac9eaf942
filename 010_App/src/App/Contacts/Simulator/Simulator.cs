using System;
using System.Runtime.InteropServices;

namespace App.Contacts.Simulator
{
	/// <summary>
	/// The members are not numbered, so they take 0 to 3 by declaration order; reordering changes
	/// any stored or compared value.
	/// </summary>
	public enum NetworkRegistrationStatus
	{
		Unknown,
		Available,
		Current,
		Forbidden
	}

	/// <summary>
	/// Interface to be implemented by the device dependant code.
	/// </summary>
	public interface IDeviceLines: IDisposable
	{
		/// <summary>
		/// Gets the list of line state available on the device.
		/// </summary>
		/// <remarks>
		/// This property should return created lines practicaly available on device. This is a subset of the lines  returned
		/// by the SwitchBoard service.
		/// </remarks>
		ActiveSync.LineCollection DeviceLines { get; }

		/// <summary>
		/// Starts monitoring of the device line type.
		/// </summary>
		/// <param name="type"> type of the service to watch.</param>
		/// <returns>the line state for this lineType</returns>
		ActiveSync.LineCollection GetDeviceLines(CountedFields.ServiceType type);

		/// <summary>
		/// Gets a communication interface to the specified line
		/// </summary>
		/// <param name="portNumber">Port to get.</param>
		/// <param name="type">Type of the line.</param>
		CellBroadcast.LineDevice GetPort(int portNumber, CountedFields.ServiceType type);

		/// <summary>
		/// Initialize and Shutdown are separate from Dispose, so an implementation may need to
		/// handle Dispose with or without a prior Shutdown.
		/// </summary>
		void Initialize();


		void Shutdown();

		/// <summary>
		/// Called when we need to verify or refresh the available network of the device
		/// </summary>
		void Refresh();
	}

	/// <summary>
	/// Six uints with nothing between them; field order fixes the layout, so don't reorder or
	/// insert fields.
	/// </summary>
	internal struct NativeLineInfo
	{
		private uint firstLow;
		private uint firstHigh;
		private uint secondLow;
		private uint secondHigh;
		private uint thirdLow;
		private uint thirdHigh;
	}

	internal enum RegistryHive : uint
	{
		CURRENT_USER = 0u,
		LOCAL_MACHINE = 1u,
	}

	/// <summary>
	/// Same rule as NativeLineInfo: the order of the four uints is the layout.
	/// </summary>
	internal struct NativeHeader
	{
		private uint firstLow;
		private uint firstHigh;
		private uint secondLow;
		private uint secondHigh;
	}

	/// <summary>
	/// The non-negative values match the Windows CSIDL folder ids. Temp is -1, which is not a CSIDL
	/// id, so it must be handled before any value is passed on as one.
	/// </summary>
	[ComVisible(true)]
	public enum ShellFolder
	{
		Temp = -1,
		Desktop = 0,
		Programs = 2,
		MyMusic = 13,
		MyVideo = 14,
		MyComputer = 17,
		ApplicationData = 26,
		LocalApplicationData = 28,
		InternetCache = 32,
		CommonApplicationData = 35,
		MyPictures = 39,
	}

	public interface IOperatorInfo
	{
		string LongOperatorName { get; set; }
		string ShortOperatorName { get; set; }
		string OperatorCode { get; set; }
		ActiveSync.NetworkTechnology NetworkType { get; set; }
		NetworkRegistrationStatus NetworkStatus { get; set; }
		App.Contacts2.RegistrationMode NetworkMode { get; set; }
		Devices.PlmnMode PLMNMode { get; set; }
	}

	public interface ITempStorage
	{
		string CreateTempName();

		/// <summary>
		/// Gets if file is known and can be converted to raw data form.
		/// </summary>
		/// <param name="oCanConvert">Returns true if the file can be converted.</param>
		bool TryConvertPath(out bool oCanConvert);

		/// <summary>
		/// Set or Gets the temporary directory.
		/// </summary>
		string TempDirectory
		{
			set;
			get;
		}
	}
}
