namespace Devices
{
	/// <summary>
	/// STORE_INFORMATION of a handheld: the size of its object store (Minor) and the free part of
	/// it (Major), in bytes.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
	public struct VersionInfo
	{
		public uint Minor;
		public uint Major;
	}
}
