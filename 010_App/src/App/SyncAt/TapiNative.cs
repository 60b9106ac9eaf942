/*
 * Declares the Windows TAPI line functions imported from Tapi32.dll and the structures passed to
 * them, inside an abstract holder whose protected internal members are used by derived types and
 * the rest of the assembly. A TAPI session starts with lineInitializeW or lineInitializeExW and an
 * API version negotiation. A line is then opened with lineOpenW, calls are made, answered or
 * dropped, and capabilities are read into buffers the caller allocates. Lines are closed with
 * lineClose and the session ends with lineShutdown. The structures carry only numbered fields, so
 * each must keep its exact field order and size to match what the native side reads or writes.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using App.Contacts.Phone;


namespace App.SyncAt
{
	/// <summary>
	/// Native TAPI functions and structures.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal abstract class TapiNative
	{
		/// <summary>
		/// SetLastError makes the runtime keep the Win32 error code after the call so it can be
		/// read with Marshal.GetLastWin32Error, while the TAPI result itself comes back as the
		/// TapiError return value; dwSize is the byte count of UserUserInfo.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineAccept", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineAccept(IntPtr hCall, byte[] UserUserInfo, uint dwSize);

		[DllImport("Tapi32.dll", EntryPoint = "lineAnswer", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineAnswer(IntPtr hCall, byte[] UserUserInfo, uint dwSize);

		[DllImport("Tapi32.dll", EntryPoint = "lineClose", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineClose(IntPtr hLine);

		/// <summary>
		/// Unlike most imports here this one sets no SetLastError, so Marshal.GetLastWin32Error
		/// says nothing about it afterwards; the lowercase library name loads the same file on
		/// Windows.
		/// </summary>
		[DllImport("tapi32.dll", EntryPoint = "lineConfigDialogW", CharSet = CharSet.Auto)]
		protected internal static extern TapiBase.TapiError lineConfigDialogW(uint dwDeviceID, IntPtr hwndOwner, string lpszDeviceClass);

		[DllImport("Tapi32.dll", EntryPoint = "lineDeallocateCall", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineDeallocateCall(IntPtr hLine);

		/// <summary>
		/// Returns a plain int rather than TapiError, as lineMakeCallW does, because TAPI
		/// asynchronous functions report success with a positive request identifier, which the
		/// later reply message carries, and failure with a negative error code.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineDevSpecific", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern int lineDevSpecific(IntPtr hLine, uint dwAddressID, IntPtr hCall, IntPtr lpParams, uint dwSize);

		[DllImport("Tapi32.dll", EntryPoint = "lineDrop", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineDrop(IntPtr hCall, string UserInfo, uint dwSize);

		/// <summary>
		/// This and the call info, country, device caps and translate imports write into an
		/// unmanaged buffer passed as IntPtr, so the caller allocates it, sizes it, reads it back,
		/// for example with Marshal.AllocHGlobal and Marshal.PtrToStructure, and frees it.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineGetAddressCapsW", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineGetAddressCapsW(IntPtr hLineApp, uint dwDeviceID, uint dwAddressID, uint dwAPIVersion, uint dwExtVersion, IntPtr lpAddressCaps);

		[DllImport("Tapi32.dll", EntryPoint = "lineGetCallInfoW", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineGetCallInfoW(IntPtr hCall, IntPtr lpCallInfo);

		[DllImport("Tapi32.dll", EntryPoint = "lineGetCountryW", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineGetCountryW(int dwCountryID, int dwAPIVersion, IntPtr lpLineCountryList);

		[DllImport("Tapi32.dll", EntryPoint = "lineGetDevCapsW", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineGetDevCapsW(IntPtr hLineApp, uint dwDeviceID, uint dwAPIVersion, uint dwExtVersion, IntPtr lpLineDevCaps);

		/// <summary>
		/// LineDeviceConfig is a class, so it is marshalled as a pointer, and [In, Out] copies what
		/// the native side writes back into the managed object after the call.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineGetDevConfig", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineGetDevConfig(uint dwDeviceID, [In, Out] LineDeviceConfig DeviceConfig, string DeviceClass);

		[DllImport("Tapi32.dll", EntryPoint = "lineGetID", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineGetID(IntPtr hLine, uint dwAddressID, IntPtr hCall, uint dwSelect, IntPtr deviceId, string DeviceClass);

		/// <summary>
		/// The LineCallback delegate is turned into a native function pointer that TAPI keeps
		/// calling after this returns, so the caller must hold a reference to the delegate until
		/// lineShutdown; otherwise the garbage collector can collect it and a later callback fails.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineInitializeW", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineInitializeW(out IntPtr hLineApp, IntPtr hAppHandle, TapiBase.LineCallback lCalllBack, string FriendlyAppName, out uint NumDevices);

		/// <summary>
		/// APIVersion is passed by ref, so a version goes in and the session's version comes back,
		/// and lineExInitParams is likewise read and filled in place. The TapiProviderBase
		/// constants put the major number in the high word and the minor number in the low word, so
		/// 0x00020000 is 2.0 and 0x00010003 is 1.3.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineInitializeExW", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineInitializeExW(out IntPtr hLineApp, IntPtr hAppHandle, TapiBase.LineCallback lCalllBack, string FriendlyAppName, out uint NumDevices, ref uint APIVersion, ref LineInitializeExParams lineExInitParams);

		[DllImport("Tapi32.dll", EntryPoint = "lineMakeCallW", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern int lineMakeCallW(IntPtr hLine, out IntPtr hCall, string DestAddress, uint CountryCode, IntPtr lpCallParams);

		/// <summary>
		/// The low and high bounds give the accepted range, for example MinApiVersion 0x00010001 up
		/// to ApiVersion20 from TapiProviderBase, and the agreed version comes back through
		/// lpdwAPIVersion together with the 16-byte LineExtensionId.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineNegotiateAPIVersion", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineNegotiateAPIVersion(IntPtr hLineApp, uint dwDeviceID, uint dwAPILowVersion, uint dwAPIHighVersion, out uint lpdwAPIVersion, out LineExtensionId lineExtId);

		[DllImport("Tapi32.dll", EntryPoint = "lineNegotiateExtVersion", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineNegotiateExtVersion(IntPtr hLineApp, uint dwDeviceID, uint dwAPIVersion, uint dwExtLowVersion, uint dwExtHighVersion, out uint dwExtVersion);

		/// <summary>
		/// parameters is a class, so it reaches the native side as a pointer, and null sends a null
		/// pointer; the delegate passed as dwCallbackInstance must stay referenced for as long as
		/// the line is open, as with lineInitializeW.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineOpenW", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineOpenW(IntPtr hLineApp, uint dwDeviceID, out IntPtr hLine, uint dwAPIVersion, uint dwExtVersion, TapiBase.LineCallback dwCallbackInstance, TapiBase.OwnershipMode dwPrivileges, TapiBase.MediaMode dwMediaModes, LineCallParams parameters);

		[DllImport("Tapi32.dll", EntryPoint = "lineSetStatusMessages", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineSetStatusMessages(IntPtr hLine, TapiBase.ProviderChangeFlags dwLineStates, TapiBase.DeviceStatusFlags dwAddressStates);

		/// <summary>
		/// Ends the session created by lineInitializeW or lineInitializeExW, so the handle passed
		/// is the hLineApp they returned.
		/// </summary>
		[DllImport("Tapi32.dll", EntryPoint = "lineShutdown", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineShutdown(IntPtr hTapi);

		[DllImport("Tapi32.dll", EntryPoint = "lineTranslateAddressW", CharSet = CharSet.Auto, SetLastError = true)]
		protected internal static extern TapiBase.TapiError lineTranslateAddressW(IntPtr hLineApp, uint dwDeviceID, uint dwAPIVersion, string AddressIn, uint dwCard, uint dwTranslateOptions, IntPtr lpTranslateOutput);

		/// <summary>
		/// Takes hLineApp as UIntPtr, unlike the IntPtr handles used elsewhere, so a handle from
		/// lineInitializeW has to be converted before the call; like lineConfigDialogW it sets no
		/// last error.
		/// </summary>
		[DllImport("tapi32.dll", EntryPoint = "lineTranslateDialogW", CharSet = CharSet.Auto)]
		protected internal static extern TapiBase.TapiError lineTranslateDialogW(UIntPtr hLineApp, uint dwDeviceID, uint dwAPIVersion, IntPtr hwndOwner, string lpszAddressIn);

		/// <summary>
		/// Together with abstract, the protected constructor means the class is only used through
		/// derived types or through its static members.
		/// </summary>
		protected TapiNative()
		{
		}

		/// <summary>
		/// Classes default to automatic layout, which cannot be marshalled, so
		/// LayoutKind.Sequential keeps the fields in declaration order. The nested LineDialParams
		/// is laid out inline, so the block is 40 uints plus 4, or 176 bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		protected internal class LineCallParams
		{
			public uint Field01;
			public uint Field02;
			public uint Field03;
			public uint Field04;
			public uint Field05;
			public uint Field06;
			public uint Field07;
			public uint Field08;
			public LineDialParams DialParams;
			public uint Field09;
			public uint Field10;
			public uint Field11;
			public uint Field12;
			public uint Field13;
			public uint Field14;
			public uint Field15;
			public uint Field16;
			public uint Field17;
			public uint Field18;
			public uint Field19;
			public uint Field20;
			public uint Field21;
			public uint Field22;
			public uint Field23;
			public uint Field24;
			public uint Field25;
			public uint Field26;
			public uint Field27;
			public uint Field28;
			public uint Field29;
			public uint Field30;
			public uint Field31;
			public uint Field32;
			public uint Field33;
			public uint Field34;
			public uint Field35;
			public uint Field36;
			public uint Field37;
			public uint Field38;
			public uint Field39;
			public uint Field40;

			public LineCallParams()
			{
			}
		}

		/// <summary>
		/// Holds 51 uints, three inline LineDialParams and a trailing Guid. The private Guid is
		/// marshalled like the public fields, so the native size is 51*4 + 3*16 + 16 = 268 bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		protected internal class LineExtendedParams : IDisposable
		{
			public uint Field01;
			public uint Field02;
			public uint Field03;
			public uint Field04;
			public uint Field05;
			public uint Field06;
			public uint Field07;
			public uint Field08;
			public uint Field09;
			public uint Field10;
			public uint Field11;
			public uint Field12;
			public uint Field13;
			public uint Field14;
			public uint Field15;
			public uint Field16;
			public uint Field17;
			public uint Field18;
			public uint Field19;
			public uint Field20;
			public uint Field21;
			public uint Field22;
			public uint Field23;
			public uint Field24;
			public uint Field25;
			public uint Field26;
			public uint Field27;
			public uint Field28;
			public uint Field29;
			public uint Field30;
			public uint Field31;
			public uint Field32;
			public uint Field33;
			public uint Field34;
			public uint Field35;
			public uint Field36;
			public uint Field37;
			public uint Field38;
			public uint Field39;
			public LineDialParams DialParamsIn;
			public LineDialParams DialParamsOut;
			public LineDialParams DialParamsTarget;
			public uint Field40;
			public uint Field41;
			public uint Field42;
			public uint Field43;
			public uint Field44;
			public uint Field45;
			public uint Field46;
			public uint Field47;
			public uint Field48;
			public uint Field49;
			public uint Field50;
			public uint Field51;
			private Guid extensionGuid;

			public void Dispose()
			{
			}

			public LineExtendedParams()
			{
			}
		}

		/// <summary>
		/// Six uints, 24 bytes, declared as a class so lineGetDevConfig can receive it by reference
		/// with [In, Out].
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		protected internal class LineDeviceConfig
		{
			public uint Field01;
			public uint Field02;
			public uint Field03;
			public uint Field04;
			public uint Field05;
			public uint Field06;

			public LineDeviceConfig()
			{
			}
		}

		/// <summary>
		/// C# structs are sequential by default, so these need no layout attribute; with only uint
		/// fields they are blittable and copy directly to and from unmanaged memory. This one is 57
		/// × 4 = 228 bytes.
		/// </summary>
		protected internal struct LineDeviceCaps
		{
			public uint Field01;
			public uint Field02;
			public uint Field03;
			public uint Field04;
			public uint Field05;
			public uint Field06;
			public uint Field07;
			public uint Field08;
			public uint Field09;
			public uint Field10;
			public uint Field11;
			public uint Field12;
			public uint Field13;
			public uint Field14;
			public uint Field15;
			public uint Field16;
			public uint Field17;
			public uint Field18;
			public uint Field19;
			public uint Field20;
			public uint Field21;
			public uint Field22;
			public uint Field23;
			public uint Field24;
			public uint Field25;
			public uint Field26;
			public uint Field27;
			public uint Field28;
			public uint Field29;
			public uint Field30;
			public uint Field31;
			public uint Field32;
			public uint Field33;
			public uint Field34;
			public uint Field35;
			public uint Field36;
			public uint Field37;
			public uint Field38;
			public uint Field39;
			public uint Field40;
			public uint Field41;
			public uint Field42;
			public uint Field43;
			public uint Field44;
			public uint Field45;
			public uint Field46;
			public uint Field47;
			public uint Field48;
			public uint Field49;
			public uint Field50;
			public uint Field51;
			public uint Field52;
			public uint Field53;
			public uint Field54;
			public uint Field55;
			public uint Field56;
			public uint Field57;
		}

		/// <summary>
		/// Four uints, 16 bytes, filled through the out parameter of lineNegotiateAPIVersion.
		/// </summary>
		protected internal struct LineExtensionId
		{
			public uint Field01;
			public uint Field02;
			public uint Field03;
			public uint Field04;
		}

		/// <summary>
		/// ProviderHandle is pointer sized, so the layout depends on process bitness: 16 bytes of
		/// uints, then 4 or 8 bytes for the handle and 4 more. That gives 24 bytes in a 32-bit
		/// process and 32 in a 64-bit one after padding to 8.
		/// </summary>
		protected internal struct LineInitializeExParams
		{
			public uint Field01;
			public uint Field02;
			public uint Field03;
			public uint Field04;
			public IntPtr ProviderHandle;
			public uint Field05;
		}

		protected internal struct LineCountryEntry
		{
			public uint Field01;
			public uint Field02;
			public uint Field03;
		}

		/// <summary>
		/// PrivateHandle follows three uints, at offset 12 in a 32-bit process but padded to 16 in
		/// a 64-bit one, so every later field moves and the total is 324 bytes in 32-bit and 336 in
		/// 64-bit. Reading this from a native buffer therefore needs Marshal.PtrToStructure or
		/// Marshal.OffsetOf rather than fixed offsets.
		/// </summary>
		protected internal struct LineCallInfo
		{
			public uint Field01;
			public uint Field02;
			public uint Field03;
			public IntPtr PrivateHandle;
			public uint Field04;
			public uint Field05;
			public uint Field06;
			public uint Field07;
			public uint Field08;
			public uint Field09;
			public uint Field10;
			public uint Field11;
			public uint Field12;
			public uint Field13;
			public uint Field14;
			public uint Field15;
			public LineDialParams DialParams;
			public uint Field16;
			public uint Field17;
			public uint Field18;
			public uint Field19;
			public uint Field20;
			public uint Field21;
			public uint Field22;
			public uint Field23;
			public uint Field24;
			public uint Field25;
			public uint Field26;
			public uint Field27;
			public uint Field28;
			public uint Field29;
			public uint Field30;
			public uint Field31;
			public uint Field32;
			public uint Field33;
			public uint Field34;
			public uint Field35;
			public uint Field36;
			public uint Field37;
			public uint Field38;
			public uint Field39;
			public uint Field40;
			public uint Field41;
			public uint Field42;
			public uint Field43;
			public uint Field44;
			public uint Field45;
			public uint Field46;
			public uint Field47;
			public uint Field48;
			public uint Field49;
			public uint Field50;
			public uint Field51;
			public uint Field52;
			public uint Field53;
			public uint Field54;
			public uint Field55;
			public uint Field56;
			public uint Field57;
			public uint Field58;
			public uint Field59;
			public uint Field60;
			public uint Field61;
			public uint Field62;
			public uint Field63;
			public uint Field64;
			public uint Field65;
			public uint Field66;
			public uint Field67;
			public uint Field68;
			public uint Field69;
			public uint Field70;
			public uint Field71;
			public uint Field72;
			public uint Field73;
			public uint Field74;
			public uint Field75;
			public uint Field76;
		}

		protected internal struct LineTranslateCaps
		{
			public uint Field01;
			public uint Field02;
			public uint Field03;
		}

		/// <summary>
		/// Four uints, 16 bytes, embedded inline wherever it appears, so changing its field count
		/// shifts every later field of LineCallParams, LineExtendedParams and LineCallInfo.
		/// </summary>
		protected internal struct LineDialParams
		{
			public uint Field01;
			public uint Field02;
			public uint Field03;
			public uint Field04;
		}

		protected internal struct LineAddressStatus
		{
			public uint Field01;
			public uint Field02;
			public uint Field03;
			public uint Field04;
		}

		protected internal struct LineCallStatus
		{
			public uint Field01;
			public uint Field02;
			public uint Field03;
			public uint Field04;
			public uint Field05;
		}

		/// <summary>
		/// Ten uints, 40 bytes; like the other small structs it holds no reference fields, so it
		/// copies directly between managed and native memory.
		/// </summary>
		protected internal struct LineDeviceStatus
		{
			public uint Field01;
			public uint Field02;
			public uint Field03;
			public uint Field04;
			public uint Field05;
			public uint Field06;
			public uint Field07;
			public uint Field08;
			public uint Field09;
			public uint Field10;
		}
	}
}
