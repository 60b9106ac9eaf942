/*
 * Describes one port as a class whose fields are laid out for copying to and from unmanaged
 * memory. Private fields carry fixed native sizes: 260-character strings, one-byte enums and
 * flags, a two-byte number, four-byte enums and a six-byte array. Public properties with designer
 * attributes expose those fields. The constructor sets the same defaults the DefaultValue
 * attributes declare. ToString joins all values into a colon-separated key that GetHashCode
 * hashes, and Clone copies every field into a new instance.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace DiscoveryDecoration
{
	/// <summary>
	/// Sequential layout with Pack = 8 means the field order and MarshalAs sizes below define the
	/// native structure, so reordering or resizing a field changes what the native side reads.
	/// CharSet.Unicode makes each ByValTStr buffer hold UTF-16 characters.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
	public class PortInfo
	{
		public PortInfo()
		{
			nImei = 0;
			nImsi = 0;
			szManufacturer = "";
			szModel = "";
			caps = PortCaps.PortCapsAll;
			applicationCaps = PortCaps.PortCapsNone;
			transport = PortTransport.PortTransportUnknow;
			protocol = PortProtocol.PortProtocolAT;
			dHack = DriverHack.DriverHackNone;
			bIsPowerPort = false;
			bSingleThreadedChecking = false;
			hiddenBy = 0;
			speed = PortSpeed.PortSpeedUnknow;
			btStackType = BtStackType.BtStackTypeNone;
			// Mac must stay a six-byte array, because ToString reads indexes 0 to 5 and the
			// marshaller expects exactly six bytes.
			bMac = new byte[6];
		}

		#region Properties
		[DefaultValue(0)]
		[Description("Device IMEI number")]
		public ulong IMEI { get { return nImei; } set { nImei = value; } }

		[DefaultValue(0)]
		[Description("Device IMSI number")]
		public ulong IMSI { get { return nImsi; } set { nImsi = value; } }

		[DefaultValue("")]
		[Description("Manufacturer name")]
		public string Manufacturer { get { return szManufacturer; } set { szManufacturer = value; } }

		[DefaultValue("")]
		[Description("Model name")]
		public string Model { get { return szModel; } set { szModel = value; } }

		[DefaultValue(PortCaps.PortCapsAll)]
		[Description("Port capabilities")]
		public PortCaps Caps { get { return caps; } set { caps = value; } }

		[Browsable(false)]
		[DefaultValue(PortCaps.PortCapsNone)]
		[Description("Caps set by application")]
		public PortCaps ApplicationCaps { get { return applicationCaps; } set { applicationCaps = value; } }

		[DefaultValue(PortTransport.PortTransportUnknow)]
		[Description("Physical transport used to acces port")]
		public PortTransport Transport { get { return transport; } set { transport = value; } }

		[DefaultValue(PortProtocol.PortProtocolAT)]
		[Description("Protocol used to check port")]
		public PortProtocol Protocol { get { return protocol; } set { protocol = value; } }

		[DefaultValue(DriverHack.DriverHackNone)]
		[Description("Hack used to communicate with device")]
		public DriverHack DriverHack { get { return dHack; } set { dHack = value; } }

		[DefaultValue(false)]
		[Description("Power port")]
		public bool PowerPort { get { return bIsPowerPort; } set { bIsPowerPort = value; } }

		[DefaultValue(false)]
		[Description("Set to true if this device need to be check on the same thread as devices with the same instance path")]
		public bool SingleThreadedChecking { get { return bSingleThreadedChecking; } set { bSingleThreadedChecking = value; } }

		[DefaultValue(0)]
		[Description("The number of the port that hide us")]
		public ushort HiddenBy { get { return hiddenBy; } set { hiddenBy = value; } }

		[DefaultValue(PortSpeed.PortSpeedUnknow)]
		[Description("Speed to use on port")]
		public PortSpeed Speed { get { return speed; } set { speed = value; } }

		[DefaultValue(BtStackType.BtStackTypeNone)]
		[Description("Bluetooth stack type")]
		public BtStackType BtStackType { get { return btStackType; } set { btStackType = value; } }

		[DefaultValue(new byte[] { 0, 0, 0, 0, 0, 0 })]
		[Description("MAC address of bluetooth device")]
		public byte[] Mac { get { return bMac; } set { bMac = value; } }
		#endregion

		#region Marshalled fields

		[MarshalAs(UnmanagedType.U8)]
		private ulong nImei;

		[MarshalAs(UnmanagedType.U8)]
		private ulong nImsi;

		/// <summary>
		/// Reserves an inline buffer of 260 characters, so longer manufacturer or model strings are
		/// cut off when marshalled.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		private string szManufacturer;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		private string szModel;

		/// <summary>
		/// U1 stores each of these enums in a single byte, so any value written to them must fit in
		/// 0–255.
		/// </summary>
		[MarshalAs(UnmanagedType.U1)]
		private PortCaps caps;

		[MarshalAs(UnmanagedType.U1)]
		private PortCaps applicationCaps;

		[MarshalAs(UnmanagedType.U1)]
		private PortTransport transport;

		[MarshalAs(UnmanagedType.U1)]
		private PortProtocol protocol;

		[MarshalAs(UnmanagedType.U1)]
		private DriverHack dHack;

		/// <summary>
		/// U1 marshals the bool as one byte rather than the four-byte Win32 BOOL.
		/// </summary>
		[MarshalAs(UnmanagedType.U1)]
		private bool bIsPowerPort;

		[MarshalAs(UnmanagedType.U1)]
		private bool bSingleThreadedChecking;

		/// <summary>
		/// Two bytes, matching the ushort range 0–65535 of HiddenBy.
		/// </summary>
		[MarshalAs(UnmanagedType.U2)]
		private ushort hiddenBy;

		/// <summary>
		/// These two enums take four bytes each, unlike the one-byte enums above.
		/// </summary>
		[MarshalAs(UnmanagedType.U4)]
		private PortSpeed speed;

		[MarshalAs(UnmanagedType.U4)]
		private BtStackType btStackType;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6, ArraySubType = UnmanagedType.U1)]
		private byte[] bMac;
		#endregion

		/// <summary>
		/// Builds a key with a leading colon and a colon after every value, in a fixed order that
		/// differs from the field order. Enums appear by name and the MAC as dotted decimals. With
		/// the defaults it starts ":0:0:::PortCapsAll:PortCapsNone:" and later contains
		/// "0.0.0.0.0.0:". Throws if Mac is null or has fewer than six bytes.
		/// </summary>
		public override string ToString()
		{
			StringBuilder cst = new StringBuilder(256);
			cst.AppendFormat(":{0}:", IMEI);
			cst.AppendFormat("{0}:", IMSI);
			cst.AppendFormat("{0}:", Manufacturer);
			cst.AppendFormat("{0}:", Model);
			cst.AppendFormat("{0}:", Caps);
			cst.AppendFormat("{0}:", ApplicationCaps);
			cst.AppendFormat("{0}:", Transport);
			cst.AppendFormat("{0}:", Protocol);
			cst.AppendFormat("{0}:", PowerPort);
			cst.AppendFormat("{0}.{1}.{2}.{3}.{4}.{5}:", Mac[0], Mac[1], Mac[2], Mac[3], Mac[4], Mac[5]);
			cst.AppendFormat("{0}:", SingleThreadedChecking);
			cst.AppendFormat("{0}:", DriverHack);
			cst.AppendFormat("{0}:", HiddenBy);
			cst.AppendFormat("{0}:", Speed);
			cst.AppendFormat("{0}:", BtStackType);
			return cst.ToString();
		}

		/// <summary>
		/// Two instances with the same displayed values hash equally. Changing any property changes
		/// the hash, so an instance should not be modified while it is stored in a hashed
		/// collection.
		/// </summary>
		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		public PortInfo Clone()
		{
			// The new instance already has its own six-byte Mac array from the constructor, and
			// the copy below fills that array.
			PortInfo pi = new PortInfo();
			pi.nImei = nImei;
			pi.nImsi = nImsi;
			pi.szManufacturer = szManufacturer;
			pi.szModel = szModel;
			pi.caps = caps;
			pi.applicationCaps = applicationCaps;
			pi.transport = transport;
			pi.protocol = protocol;
			pi.dHack = dHack;
			pi.bIsPowerPort = bIsPowerPort;
			pi.bSingleThreadedChecking = bSingleThreadedChecking;
			pi.hiddenBy = hiddenBy;
			pi.speed = speed;
			pi.btStackType = btStackType;
			// Copies the bytes rather than sharing the array, so changing the clone's MAC leaves
			// the original untouched. A source array longer than six bytes makes Array.Copy throw.
			Array.Copy(bMac, pi.bMac, bMac.Length);
			return pi;
		}
	}
}
