namespace Devices
{
	/// <summary>
	/// Operating system version of a handheld.
	/// </summary>
	public class OsVersionInfo
	{
		public int MajorVersion;
		public int MinorVersion;
		public int BuildNumber;
		public App.Device.PlatformId PlatformId;
	}

	/// <summary>
	/// System information of a handheld (CE_DEVICE_SYSTEM_INFO); not read by this version.
	/// </summary>
	public struct AdapterStatus
	{
		public int ProcessorType;
		public int PageSize;
	}

	/// <summary>
	/// A handheld call this version does not make.
	/// </summary>
	[System.Serializable]
	public class FeatureNotImplementedException : System.NotImplementedException
	{
		public FeatureNotImplementedException(string iMessage)
			: base(iMessage)
		{
		}
	}

	/// <summary>
	/// The handheld did not give its storage information.
	/// </summary>
	[System.Serializable]
	public class RapiStoreException : System.ApplicationException
	{
		public RapiStoreException(string iMessage)
			: base(iMessage)
		{
		}
	}
}
