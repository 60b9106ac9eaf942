namespace Devices {
using System;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Drives the connection through a handle to the ICERABUS device. PrepareProfile locks the port, opens the
/// bus, starts the mux and sends the profile settings. ConnectProfile starts the packet channel, and
/// Release and DisconnectProfile tear everything down.
/// </summary>
internal class NdisIceraApi : global :: ConnectionModel.NdisConnectionBase {
#region Structure
#region SymbolicConstants 
private const int PortNameLength = 20;
private const int ApnLength = 100;
private const int UserNameLength = 64;
private const int PasswordLength = 64;
private const int IpAddressLength = 16;
#endregion //SymbolicConstants

#region Enumerations
/// <summary>Class of Precedence</summary>
public enum PrecedenceClass
{
    /// <summary>subscribed: Class of Precedence</summary>
    GPRS_PRECED_CLASS_SUBSCRIBED   = 0,
    /// <summary>Class 1 (high priority): Class of Precedence</summary>
    GPRS_PRECED_CLASS_1            = 1,
    /// <summary>Class 2 (normal priority): Class of Precedence</summary>
    GPRS_PRECED_CLASS_2            = 2,
    /// <summary>Class 3 (low priority): Class of Precedence</summary>
    GPRS_PRECED_CLASS_3            = 3,
    /// <summary>reserved: Class of Precedence</summary>
    GPRS_PRECED_CLASS_RESERVED     = 7
}

/// <summary>Class of Reliability</summary>
public enum ReliabilityClass
{
    /// <summary>subscribed: Class of Reliability</summary>
    GPRS_RELIAB_CLASS_SUBSCRIBED   = 0,
    /// <summary>Acknowledged GTP, LLC and RLC, Protected data: Class of Reliability</summary>
    GPRS_RELIAB_CLASS_1            = 1,
    /// <summary>Unacknowledged GTP, Acknowledged LLC and RLC, Protected data: Class of Reliability</summary>
    GPRS_RELIAB_CLASS_2            = 2,
    /// <summary>Unacknowledged GTP and LLC, Acknowledged RLC, Protected data: Class of Reliability</summary>
    GPRS_RELIAB_CLASS_3            = 3,
    /// <summary>Unacknowledged GTP and LLC, Unacknowledge RLC ,Protected data: Class of Reliability</summary>
    GPRS_RELIAB_CLASS_4            = 4,
    /// <summary>Unacknowledged GTP and LLC, Unacknowledge RLC, Unprotected data: Class of Reliability</summary>
    GPRS_RELIAB_CLASS_5            = 5,
    /// <summary>reserved: Class of Reliability</summary>
    GPRS_RELIAB_CLASS_RESERVED     = 7
}

/// <summary>Class of Throughput</summary>
public enum MeanThroughput
{
    /// <summary>subscribed: Class of Throughput</summary>
    GPRS_MEAN_THRPT_SUBSCRIBED     = 0,
    /// <summary>100 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_100_OPH        = 1,
    /// <summary>200 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_200_OPH        = 2,
    /// <summary>500 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_500_OPH        = 3,
    /// <summary>1000 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_1K_OPH         = 4,
    /// <summary>2000 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_2K_OPH         = 5,
    /// <summary>5000 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_5K_OPH         = 6,
    /// <summary>10,000 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_10K_OPH        = 7,
    /// <summary>20,000 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_20K_OPH        = 8,
    /// <summary>50,000 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_50K_OPH        = 9,
    /// <summary>100,000 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_100K_OPH       = 10,
    /// <summary>200,000 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_200K_OPH       = 11,
    /// <summary>500,000 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_500K_OPH       = 12,
    /// <summary>1,000,000 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_1M_OPH         = 13,
    /// <summary>2,000,000 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_2M_OPH         = 14,
    /// <summary>5,000,000 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_5M_OPH         = 15,
    /// <summary>10,000,000 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_10M_OPH        = 16,
    /// <summary>20,000,000 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_20M_OPH        = 17,
    /// <summary>50,000,000 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_50M_OPH        = 18,
    /// <summary>reserved: Class of Throughput</summary>
    GPRS_MEAN_THRPT_RESERVED       = 30,
    /// <summary>best effort 30 octets per hour: Class of Throughput</summary>
    GPRS_MEAN_THRPT_BEST_EFFORT    = 31,
}

/// <summary>Delivery order class of R99</summary>
public enum DeliveryOrder2
{
    /// <summary>subscribed: Delivery order class of R99</summary>
    GPRS_DLV_ORDER_SUBSCRIBED      = 0,
    /// <summary>with: Delivery order class of R99</summary>
    GPRS_DLV_ORDER_WITH            = 1,
    /// <summary>without: Delivery order class of R99</summary>
    GPRS_DLV_ORDER_WITHOUT         = 2,
    /// <summary>reserved: Delivery order class of R99</summary>
    GPRS_DLV_ORDER_RESERVED        = 3,
}

/// <summary>Residual BER class of R99</summary>
public enum ResidualBitErrorRatio2
{
    /// <summary>subscribed: Residual BER class of R99</summary>
    GPRS_RESIDUAL_BER_SUBSCRIBED   = 0,
    /// <summary>5 x 10-2: Residual BER class of R99</summary>
    GPRS_RESIDUAL_BER_5102         = 1,
    /// <summary>1 x 10-2: Residual BER class of R99</summary>
    GPRS_RESIDUAL_BER_1102         = 2,
    /// <summary>5 x 10-3: Residual BER class of R99</summary>
    GPRS_RESIDUAL_BER_5103         = 3,
    /// <summary>4 x 10-3: Residual BER class of R99</summary>
    GPRS_RESIDUAL_BER_4103         = 4,
    /// <summary>1 x 10-3: Residual BER class of R99</summary>
    GPRS_RESIDUAL_BER_1103         = 5,
    /// <summary>1 x 10-4: Residual BER class of R99</summary>
    GPRS_RESIDUAL_BER_1104         = 6,
    /// <summary>1 x 10-5: Residual BER class of R99</summary>
    GPRS_RESIDUAL_BER_1105         = 7,
    /// <summary>1 x 10-6: Residual BER class of R99</summary>
    GPRS_RESIDUAL_BER_1106         = 8,
    /// <summary>6 x 10-8: Residual BER class of R99</summary>
    GPRS_RESIDUAL_BER_6108         = 9,
    /// <summary>reserved: Residual BER class of R99</summary>
    GPRS_RESIDUAL_BER_RESERVED     = 15
}

/// <summary>Traffic priority class of R99</summary>
public enum TrafficPriorityLevel
{
    /// <summary>subscribed: Traffic priority class of R99</summary>
    GPRS_TRAFFIC_PRIORITY_LEVEL_SUBSCRIBED  = 0,
    /// <summary>1: Traffic priority class of R99</summary>
    GPRS_TRAFFIC_PRIORITY_LEVEL_1           = 1,
    /// <summary>2: Traffic priority class of R99</summary>
    GPRS_TRAFFIC_PRIORITY_LEVEL_2           = 2,
    /// <summary>3: Traffic priority class of R99</summary>
    GPRS_TRAFFIC_PRIORITY_LEVEL_3           = 3
}

/// <summary>Version number of the structure passed over for the overlapped IoCtls.</summary>
public enum BusIoctlVersion
{
    /// <summary>
    /// Version reserved.
    /// </summary>
    BusIoctlVersionNull	= 0,

    /// <summary>
    /// The current version (Ver1.0).
    /// </summary>
    BusIoctlVersionA		= 1,
    
    /// <summary>
    /// The last IOCtlVersion plus one.
    /// </summary>
    BusIoctlVersionInvalid
}
/// <summary>
/// Each Send method stamps its own command here, and the version is always BusIoctlVersionA.
/// </summary>
public enum BusIoctlEnum {
	BusIoctlEnumNull = 0,
	BusIoctlEnumChannel = 101,
	BusIoctlEnumPort = 102,
	BusIoctlEnumApn = 103,
	BusIoctlEnumId = 104,
	BusIoctlEnumQos = 105,
	BusIoctlEnumR99Qos = 106,
	BusIoctlEnumIpAddr = 107,
	BusIoctlEnumDebugFlags = 108,
	BusIoctlEnumZoneDebug = 109,
	BusIoctlEnumInvalid = 110
}
#endregion //Enumerations

#region Structures
/// <summary>Port attach/detach descriptor structure</summary>
[StructLayout (LayoutKind.Sequential, Size=168)]
internal struct BusPortRequest
{
    /// <summary>
    /// Size=168 pads every request to at least 168 bytes. Marshal.SizeOf of that is the input
    /// length each send passes. Version and Command lead every request in this order.
    /// </summary>
    public BusIoctlVersion Version;
    public BusIoctlEnum Command;
    
    /// <summary>
    /// Field order is the marshaled layout sent to the driver, so reordering changes the bytes
    /// sent.
    /// </summary>
    public BusPortName PortName;
}

internal struct BusPortName
{
    public byte Length;
    
    /// <summary>
    /// ByValTStr marshals a fixed 20-byte field ending in a terminator, so at most 19 characters
    /// are sent.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValTStr, SizeConst=PortNameLength)]
    public string Name;
}

/// <summary>Channel attach/detach descriptor structure</summary>
[StructLayout (LayoutKind.Sequential, Size=168)]
internal struct BusChannelRequest
{
    public BusIoctlVersion Version;
    public BusIoctlEnum Command;
    
    public PortHeader Payload;
}

internal struct PortHeader
{
    public uint Value;
    public byte Index;
    
    public BusPortName PortName;
}

/// <summary>Access podint name descriptor structure</summary>
[StructLayout (LayoutKind.Sequential, Size=168)]
internal struct BusApnRequest
{
    public BusIoctlVersion Version;
    public BusIoctlEnum Command;
    
    public BusApnPayload Payload;
}

internal struct BusApnPayload
{
    public byte Length;
    
    /// <summary>
    /// The 100-byte field holds at most 99 characters plus the terminator.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValTStr, SizeConst=ApnLength)]
    public string Name;
    
    public PortHeader Header;
}

/// <summary>User identity descriptor structure</summary>
[StructLayout (LayoutKind.Sequential, Size=168)]
internal struct BusIdRequest
{
    public BusIoctlVersion Version;
    public BusIoctlEnum Command;
    
    public BusCredentials Credentials;
}

internal struct BusCredentials
{
    /// <summary>
    /// Here the header comes before Password and User, while the APN, QoS and IP payloads place it
    /// last. Keep this order.
    /// </summary>
    public PortHeader Header;
    
    public BusPasswordField Password;
    
    public BusUserName User;
}

internal struct BusUserName
{
    public byte Length;
    
    [MarshalAs (UnmanagedType.ByValTStr, SizeConst=UserNameLength)]
    public string Name;
}

internal struct BusPasswordField
{
    public byte Length;
    
    [MarshalAs (UnmanagedType.ByValTStr, SizeConst=PasswordLength)]
    public string Password;
}

/// <summary>QoS parameters structure</summary>
[StructLayout (LayoutKind.Sequential, Size=168)]
internal struct BusQosRequest
{
    public BusIoctlVersion Version;
    public BusIoctlEnum Command;
    
    public BusQosPayload Payload;
}

internal struct BusQosPayload
{
    public BusQos Qos;
    
    public PortHeader Header;
}

internal struct BusQos
{
    public PrecedenceClass Precedence;
    public DelayClass Delay;
    public ReliabilityClass Reliability;
    /// <summary>
    /// GPRS_PEAK_THRPT_HIGHEST and GPRS_PEAK_THRPT_UPTO_256KOCT both equal 9, so either name sends
    /// the same code.
    /// </summary>
    public PeakThroughput Peak;
    public MeanThroughput Mean;
}

/// <summary>R99 QoS parameters structure</summary>
[StructLayout (LayoutKind.Sequential, Size=168)]
internal struct BusR99QosRequest
{
    public BusIoctlVersion Version;
    public BusIoctlEnum Command;
    
    public BusQosR99Payload Payload;
}

internal struct BusQosR99Payload
{
    public BusQosR99 Qos;
    
    public PortHeader Header;
}

internal struct BusQosR99
{
    /// <summary>
    /// Marshaled in this field order, with each enum and uint taking 4 bytes.
    /// </summary>
    public TrafficClass2 TrafficClass;
    public DeliveryOrder2 DeliveryOrder;
    public DeliveryOfErroneousSdus2 ErroneousSduDelivery;
    public uint MaximumSduSize;
    public uint MaximumBitrateUpload;
    public uint MaximumBitrateDownload;
    public ResidualBitErrorRatio2 ResidualBitErrorRatio;
    public SduErrorRatio2 SduErrorRatio;
    public uint TransferDelay;
    public TrafficPriorityLevel TrafficPriority;
    public uint GuaranteedBitrateUpload;
    public uint GuaranteedBitrateDownload;
}

[StructLayout (LayoutKind.Sequential, Size=168)]
internal struct BusUintRequest
{
    public BusIoctlVersion Version;
    public BusIoctlEnum Command;
    
    public BusUintPayload Payload;
}

internal struct BusUintPayload
{
    public uint Value;
}

/// <summary>IP address descriptor structure</summary>
[StructLayout (LayoutKind.Sequential, Size=168)]
internal struct BusIpRequest
{
    public BusIoctlVersion Version;
    public BusIoctlEnum Command;
    
    public BusIpPayload Payload;
}

internal struct BusIpPayload
{
    public BusIpAddress Address;
    
    public PortHeader Header;
}

internal struct BusIpAddress
{
    public byte Length;
    
    /// <summary>
    /// All 16 bytes are always marshaled, and ToIpAddress fills at most the first six.
    /// </summary>
    [MarshalAs (UnmanagedType.ByValArray, SizeConst=IpAddressLength)]
    public byte[] Octets;
}

[StructLayout (LayoutKind.Sequential, Size=168)]
internal struct BusCountRequest
{
    public BusIoctlVersion Version;
    public BusIoctlEnum Command;
    
    public BusUintValue Payload;
}

internal struct BusUintValue
{
    public uint Value;
}

/// <summary>Delay class</summary>
public enum DelayClass
{
    /// <summary>subscribed: Delay class</summary>
    GPRS_DELAY_CLASS_SUBSCRIBED    = 0,
    /// <summary>Class 1 (maximum delay): Delay class</summary>
    GPRS_DELAY_CLASS_1             = 1,
    /// <summary>Class 2 (maximum delay): Delay class</summary>
    GPRS_DELAY_CLASS_2             = 2,
    /// <summary>Class 3 (maximum delay): Delay class</summary>
    GPRS_DELAY_CLASS_3             = 3,
    /// <summary>Class 4 (best effort delay): Delay class</summary>
    GPRS_DELAY_CLASS_4             = 4,
    /// <summary>reserved: Delay class</summary>
    GPRS_DELAY_CLASS_RESERVED      = 7
}
/// <summary>Class of Peak throughput</summary>
public enum PeakThroughput
{
    /// <summary>subscribed: Class of Peak throughput</summary>
    GPRS_PEAK_THRPT_SUBSCRIBED     = 0,
    /// <summary>Up to 1000 (8 kbit/s): Class of Peak throughput</summary>
    GPRS_PEAK_THRPT_UPTO_1KOCT     = 1,
    /// <summary>Up to 2000 (16 kbit/s): Class of Peak throughput</summary>
    GPRS_PEAK_THRPT_UPTO_2KOCT     = 2,
    /// <summary>Up to 4000 (32 kbit/s): Class of Peak throughput</summary>
    GPRS_PEAK_THRPT_UPTO_4KOCT     = 3,
    /// <summary>Up to 8000 (64 kbit/s): Class of Peak throughput</summary>
    GPRS_PEAK_THRPT_UPTO_8KOCT     = 4,
    /// <summary>Up to 16000 (128 kbit/s): Class of Peak throughput</summary>
    GPRS_PEAK_THRPT_UPTO_16KOCT    = 5,
    /// <summary>Up to 32000 (256 kbit/s): Class of Peak throughput</summary>
    GPRS_PEAK_THRPT_UPTO_32KOCT    = 6,
    /// <summary>Up to 64000 (512 kbit/s): Class of Peak throughput</summary>
    GPRS_PEAK_THRPT_UPTO_64KOCT    = 7,
    /// <summary>Up to 128000 (1024 kbit/s): Class of Peak throughput</summary>
    GPRS_PEAK_THRPT_UPTO_128KOCT   = 8,
    /// <summary>Up to 256000 (2048 kbit/s): Class of Peak throughput</summary>
    GPRS_PEAK_THRPT_UPTO_256KOCT   = 9,
    /// <summary>reserved: Class of Peak throughput</summary>
    GPRS_PEAK_THRPT_RESERVED		= 15,
    /// <summary>Highest UMTS bitrate: Class of Peak throughput</summary>
    GPRS_PEAK_THRPT_HIGHEST        = 9,
}
/// <summary>Traffic class of R99</summary>
public enum TrafficClass2
{
    /// <summary>subscribed: Traffic class of R99</summary>
    GPRS_TRAFFIC_CLASS_SUBSCRIBED  = 0,
    /// <summary>conversational: Traffic class of R99</summary>
    GPRS_TRAFFIC_CLASS_CONVERSATIONAL = 1,
    /// <summary>streaming: Traffic class of R99</summary>
    GPRS_TRAFFIC_CLASS_STREAMING   = 2,
    /// <summary>interactive: Traffic class of R99</summary>
    GPRS_TRAFFIC_CLASS_INTERACTIVE = 3,
    /// <summary>background: Traffic class of R99</summary>
    GPRS_TRAFFIC_CLASS_BACKGROUND  = 4,
    /// <summary>reserved: Traffic class of R99</summary>
    GPRS_TRAFFIC_CLASS_RESERVED    = 7
}

/// <summary>Delivery error SDU class of R99</summary>
public enum DeliveryOfErroneousSdus2
{
    /// <summary>subscribed: Delivery error SDU class of R99</summary>
    GPRS_DLV_ERROR_SDU_SUBSCRIBED  = 0,
    /// <summary>no detect: Delivery error SDU class of R99</summary>
    GPRS_DLV_ERROR_SDU_NODETECT    = 1,
    /// <summary>yes: Delivery error SDU class of R99</summary>
    GPRS_DLV_ERROR_SDU_YES         = 2,
    /// <summary>yes No: Delivery error SDU class of R99</summary>
    GPRS_DLV_ERROR_SDU_NO          = 3,
    /// <summary>reserved: Delivery error SDU class of R99</summary>
    GPRS_DLV_ERROR_SDU_RESERVED    = 7,
}

/// <summary>SDU ratio error class of R99</summary>
public enum SduErrorRatio2
{
    /// <summary>subscribed: SDU ratio error class of R99</summary>
    GPRS_SDU_ERROR_RATIO_SUBSCRIBED= 0,
    /// <summary>1 x 10-2: SDU ratio error class of R99</summary>
    GPRS_SDU_ERROR_RATIO_1102      = 1,
    /// <summary>7 x 10-3: SDU ratio error class of R99</summary>
    GPRS_SDU_ERROR_RATIO_7103      = 2,
    /// <summary>1 x 10-3: SDU ratio error class of R99</summary>
    GPRS_SDU_ERROR_RATIO_1103      = 3,
    /// <summary>1 x 10-4: SDU ratio error class of R99</summary>
    GPRS_SDU_ERROR_RATIO_1104      = 4,
    /// <summary>1 x 10-5: SDU ratio error class of R99</summary>
    GPRS_SDU_ERROR_RATIO_1105      = 5,
    /// <summary>1 x 10-6: SDU ratio error class of R99</summary>
    GPRS_SDU_ERROR_RATIO_1106      = 6,
    /// <summary>1 x 10-1: SDU ratio error class of R99</summary>
    GPRS_SDU_ERROR_RATIO_1101      = 7,
    /// <summary>reserved: SDU ratio error class of R99</summary>
    GPRS_SDU_ERROR_RATIO_RESERVED  = 15
}
#endregion //Structures
#endregion //Structure

#region Static Members

private static global::App.Obex.ILogger sLog= global::App.Contacts2.Log.GetLogger ("Ndis");

#endregion

#region Interop P/Invoke
/// <summary>
/// AsAny marshals the request struct by value as input. No output buffer is passed, so the returned
/// bool is the only result.
/// </summary>
[DllImport("Kernel32.dll", CharSet=CharSet.Auto)]
protected static extern bool DeviceIoControl (System.IntPtr hDevice, uint IoControlCode, [In] [MarshalAs (UnmanagedType.AsAny)] object InBuffer, uint nInBufferSize, [Out] [MarshalAs (UnmanagedType.AsAny)] object OutBuffer, uint nOutBufferSize, ref uint pBytesReturned, System.IntPtr lpOverlapped);
#endregion

protected static void LogInfo (string iLog, params object[] args)
{
  if (sLog != null)
    sLog.Warning (string.Format (iLog, args));
}

protected static void LogDetail (string iLog, params object[] args)
{
  if (sLog != null)
    sLog.Warning (string.Format (iLog, args));
}

protected static void LogError (string iLog, params object[] args)
{
  if (sLog != null)
    sLog.Debug (string.Format (iLog, args));
}

protected static void LogWarning (string iLog, params object[] args)
{
  if (sLog != null)
    sLog.Error (string.Format (iLog, args));
}

#region Public Members
public override bool Released {
  get {
    // True while no bus handle is held; -1 also counts as none.
    return mBusHandle == System.IntPtr.Zero || mBusHandle.ToInt32 () == -1;
  }
}
#endregion //Public Members

#region Private Members
/// <summary>
/// Zero means no bus handle. OpenIceraBus stores a failed open as zero as well.
/// </summary>
System.IntPtr mBusHandle= System.IntPtr.Zero;
uint mPortId;
string mLockedPort;
bool mSharedChannelSuspended;
#endregion //Private Members

#region Constructors
public NdisIceraApi (global :: App.Ndis.NdisDriver iDriver)
:
base (iDriver)
{
}

public NdisIceraApi (global :: App.Ndis.NdisDriver iDriver, global :: App.Configuration.IConfigStore iCfg)
:
base (iDriver, iCfg)
{
}

~NdisIceraApi ()
{
}
#endregion //Constructors

/// <summary>
/// Reports whether a present device of class lClass has an ICERABUS instance ID naming this port
/// number. iNetworkInterfaceName is only logged.
/// </summary>
public override bool MatchesPort (int iPortId, string iNetworkInterfaceName)
{
  LogInfo ("NdisIceraApi::CanAttachNetworkInterface({0}, {1})", iPortId, iNetworkInterfaceName);
  bool lResult= false;

  System.Guid lClass= new System.Guid (0x4d36e972, 0xe325, 0x11ce, 0xbf, 0xc1, 0x08, 0x00, 0x2b, 0xe1, 0x03, 0x18);

  System.IntPtr lHDevInfo= global :: ActiveSync.NativeMethods.SetupDiGetClassDevs (ref lClass, System.IntPtr.Zero, System.IntPtr.Zero, 0x2);
  var error= System.Runtime.InteropServices.Marshal.GetLastWin32Error ();

  if (lHDevInfo!=System.IntPtr.Zero && lHDevInfo.ToInt64 ()!=-1) {
    uint MemberIndex= 0;

    global :: ActiveSync.NativeMethods.SpDevinfoData lDeviceInterfaceData= new global :: ActiveSync.NativeMethods.SpDevinfoData ();
    // SetupDiEnumDeviceInfo requires CbSize to hold the structure size before it fills the record.
    lDeviceInterfaceData.CbSize= System.Runtime.InteropServices.Marshal.SizeOf (typeof (global :: ActiveSync.NativeMethods.SpDevinfoData));
    // Loops until a match, the end of the list (error 259), or any enumeration or instance-ID
    // failure. A failure just ends the search with false.
    do {
      if (global :: ActiveSync.NativeMethods.SetupDiEnumDeviceInfo (lHDevInfo, MemberIndex++, ref lDeviceInterfaceData)==false) {
				error= System.Runtime.InteropServices.Marshal.GetLastWin32Error ();
				if (error==/*ERROR_NO_MORE_ITEMS*/259) {
          //no more items found
          break;
				}
				LogError ("NdisIceraApi::CanAttachNetworkInterface SetupDiEnumDeviceInfo failed({0})", error);
        break;
      }
      // This is the buffer size passed to SetupDiGetDeviceInstanceId. An ID longer than it makes
      // the call fail, which ends the search.
      uint bufferCharCount= 1000;
      System.Text.StringBuilder sb= new System.Text.StringBuilder ((int)(bufferCharCount));

      int iRequiredSize= 0;
      if (global :: ActiveSync.NativeMethods.SetupDiGetDeviceInstanceId (lHDevInfo, ref lDeviceInterfaceData, sb, bufferCharCount, ref iRequiredSize)==false) { 
				error= System.Runtime.InteropServices.Marshal.GetLastWin32Error ();
				LogWarning ("NdisIceraApi::CanAttachNetworkInterface SetupDiGetDeviceInstanceId failed({0})", error);
        break;
      }
      string sDeviceId= sb.ToString ();
      // Only instance IDs containing "ICERABUS" are examined; all others are skipped and
      // enumeration continues.
      if (sDeviceId.IndexOf ("ICERABUS")>=0) {
        int iComIndex= sDeviceId.IndexOf ("_COM");
        if (iComIndex >= 0) {
          string sComPortName= sDeviceId.Substring (iComIndex+4);
          string sPortIdString= "";
          foreach (char c in sComPortName) {
            if (c>=48 && c<=57)
              sPortIdString+= c;
            else
              break;
          }
          // The digits right after "_COM" are the port number, so an ID containing "_COM12&"
          // yields 12. With no digit there, Convert.ToInt32 gets an empty string and throws
          // FormatException out of this method.
          if (System.Convert.ToInt32 (sPortIdString)==iPortId) {
            lResult= true;
            LogInfo ("NdisIceraApi::CanAttachNetworkInterface found");
          }
        }
      }
    } while (lResult!=true);
  }

  return lResult;
}

public override bool PrepareProfile (global :: App.Contacts.DeviceCatalog.Port NdisPort, Quasato.Connection.ConnectionProfileUmtsEdgeGprs profile)
{
  LogInfo ("NdisIceraApi::PrepareProfile({0})", profile.Name);
  // Stored first, so every later step and the teardown address the same port.
  mPortId= (uint)NdisPort.Id;
  bool lResult= false;

  try {
    // The flag records that this instance took the shared lock, so teardown releases it only in
    // that case. A throw here is logged and connecting goes on.
    if (((global :: SmartConnect.PhoneDriver)Driver).TryLockSharedChannel (NdisPort.Id))
      mSharedChannelSuspended= true;
  } catch (System.Exception ex) {
    LogWarning ("NdisIceraApi::SuspendSharedChannelOnPortIdValue fails with Exception "+ex);
  }
  try {
    // Any failure opening or writing this command channel is swallowed, and connecting continues
    // without it.
    global :: App.Contacts2.Channel mNmeaConnection= Driver.OpenChannelOnPort (global :: App.Contacts.DeviceCatalog.PortFeatures.Ndis, "NDISCMD", NdisPort.Name);
    string command= "ATE1\r";
	  mNmeaConnection.WriteBytes (System.Text.Encoding.ASCII.GetBytes (command), 0, 4, 2000);
    mNmeaConnection.Close ();
  } catch {}

  try {
    mLockedPort= global :: App.Contacts.DeviceCatalog.LockDeviceForcing (Driver.SerialNumber, global :: App.Contacts.DeviceCatalog.PortFeatures.Ndis, Driver.IsMultiplexAllowed (global :: App.Contacts.DeviceCatalog.PortFeatures.Ndis), "NDIS", "COM"+mPortId, true);
    // The lock is tried a second time when the first attempt returns null or an empty name.
    if (mLockedPort==null || mLockedPort.Length==0) {
      mLockedPort= global :: App.Contacts.DeviceCatalog.LockDeviceForcing (Driver.SerialNumber, global :: App.Contacts.DeviceCatalog.PortFeatures.Ndis, Driver.IsMultiplexAllowed (global :: App.Contacts.DeviceCatalog.PortFeatures.Ndis), "NDIS", "COM"+mPortId, true);
    }
  } catch (System.Exception ex) {
    LogWarning ("NdisIceraApi::PrepareProfile Exception({0})", ex);
  }
  if (mLockedPort==null)
    LogError ("NdisIceraApi::PrepareProfile Port {0} can not be locked", mPortId);

  // Without a locked port or an open bus, nothing is sent to the driver and the result stays
  // false.
  if (mLockedPort!=null && mLockedPort.Length>0 && this.OpenIceraBus ()) {
    bool lMuxIsActive= this.IsMuxActive (mPortId);
    // The mux is started only when it is inactive and CanStartMux succeeds. Otherwise the settings
    // are sent only if the mux was already active.
    if (lMuxIsActive==false && this.CanStartMux (mPortId)) {
      LogInfo ("NdisIceraApi::PrepareProfile StartMux");
      bool lStartMux= this.StartMux (mPortId);
      if (lStartMux==false)
        LogError ("NdisIceraApi::PrepareProfile StartMux failed");

      // Polls up to 1000 times with 10 ms sleeps, about 10 seconds plus ioctl time. Polling runs
      // even when StartMux reported failure, so the outcome is read only through IsMuxActive.
      for (int i= 0; i<1000; ++i) {
        lMuxIsActive= this.IsMuxActive (mPortId);
        if (lMuxIsActive) {
          LogInfo ("NdisIceraApi::PrepareProfile Mux is Active");
          break;
        }
        System.Threading.Thread.Sleep (10);
      }
    }

    if (lMuxIsActive) {
		  bool lSetApn= this.SetApn (mPortId, profile.AccessPointName);
      if (lSetApn==false)
        LogError ("NdisIceraApi::PrepareProfile SetApn failed");

		  bool lSetId= this.SetCredentials (mPortId, profile.Login, profile.Password);
		  if (lSetId==false)
			  LogWarning ("NdisIceraApi::PrepareProfile SetId failed");
      bool lSetMinQos= this.SetMinimumQos (mPortId, profile.MinimumQualityOfService);
			if (lSetMinQos==false)
				LogWarning ("NdisIceraApi::PrepareProfile SetMinimumQos failed");

      bool lSetReqQos= this.SetRequiredQos (mPortId, profile.RequestedQualityOfService);
			if (lSetReqQos==false)
				LogWarning ("NdisIceraApi::PrepareProfile SetRequiredQos failed");

      bool lSetMinQosR99= this.SetMinimumR99Qos (mPortId, profile.MinimumQualityOfServiceR99);
			if (lSetMinQosR99==false)
				LogWarning ("NdisIceraApi::PrepareProfile SetMinimumR99Qos failed");

      bool lSetReqQosR99= this.SetRequiredR99Qos (mPortId, profile.RequestedQualityOfServiceR99);
			if (lSetReqQosR99==false)
				LogWarning ("NdisIceraApi::PrepareProfile SetRequiredR99Qos failed");

		  bool lSetDns= this.SetPrimaryDns (mPortId, profile.DnsAddress);
			if (lSetDns==false)
				LogWarning ("NdisIceraApi::PrepareProfile SetPrimaryDns failed");
		  bool lSetDns2= this.SetSecondaryDns (mPortId, profile.DnsAddress);
			if (lSetDns2==false)
				LogWarning ("NdisIceraApi::PrepareProfile SetSecondaryDns failed");

      bool lSetIpAddress= this.SetIpAddress (mPortId, profile.IPAddress);
			if (lSetIpAddress==false)
				LogWarning ("NdisIceraApi::PrepareProfile SetIpAddress failed");

			// Only the APN outcome decides success. The credential, QoS, DNS and IP steps are
			// logged on failure and otherwise ignored.
			lResult= lSetApn;
    }
  }

  // On failure, Release undoes whatever was done. It stops the packet channel and mux if they
  // are active, closes the bus, unlocks the port and releases the shared lock.
  if (lResult==false)
    this.Release ();
     
  return lResult;
}

public override bool ConnectProfile (Quasato.Connection.ConnectionProfileUmtsEdgeGprs profile)
{
  LogInfo ("NdisIceraApi::ConnectProfile({0})", profile.Name);
  bool lResult= false;
  // Starts the packet channel on the port chosen by PrepareProfile. This needs an active mux, and the
  // method returns whether the channel ended up active.
  bool lMuxIsActive= this.IsMuxActive (mPortId);
  if (lMuxIsActive) {
    LogInfo ("NdisIceraApi::ConnectProfile Mux is Active");
    bool lPacketChanActive= IsPacketChanActive (mPortId);
    if (lPacketChanActive==false) {
      LogInfo ("NdisIceraApi::ConnectProfile Starting PacketChan");
      bool lPacketChanStarted= this.StartPacketChan (mPortId);
      if (lPacketChanStarted==false)
        LogError ("NdisIceraApi::ConnectProfile StartPacketChan failed");
      // Same poll as the mux start: up to 1000 checks, 10 ms apart.
      for (int i= 0; i<1000; ++i) {
        lPacketChanActive= IsPacketChanActive (mPortId);
        if (lPacketChanActive) {
          LogInfo ("NdisIceraApi::ConnectProfile PacketChan is Active");
          break;
        }
        System.Threading.Thread.Sleep (10);
      }
    }
    lResult= lPacketChanActive;
  } else {
    LogError ("NdisIceraApi::ConnectProfile Failed (Mux is not active)");
  }

  if (lResult==false)
    this.Release ();

  return lResult;
}

/// <summary>
/// Tears down in this order: packet channel, mux, bus handle, port lock, shared lock. Each step
/// runs only if its resource is held.
/// </summary>
public override bool Release ()
{
  LogInfo ("NdisIceraApi::Release");
  // mPortId stays 0 until Connect runs. Before that, no device request is sent, and only the bus
  // close, the port unlock and the shared-lock release happen.
  if (mPortId>0) {
    bool lPacketChanActive= IsPacketChanActive (mPortId);
    if (lPacketChanActive) {
      LogInfo ("NdisIceraApi::Release Stopping PacketChan");
      bool lPacketChanStopPosted= this.StopPacketChan (mPortId);
      if (lPacketChanStopPosted==false)
        LogError ("NdisIceraApi::Release StopPacketChan failed");
      for (int i= 0; i<1000; ++i) {
        lPacketChanActive= IsPacketChanActive (mPortId);
        if (lPacketChanActive==false) {
          LogInfo ("NdisIceraApi::Release PacketChan is no more active");
          break;
        }
        System.Threading.Thread.Sleep (10);
      }
    }
    // The mux is stopped only after the packet channel has been stopped and polled, the reverse of
    // the order used to start them.
    bool lMuxActive= this.IsMuxActive (mPortId);
    if (lMuxActive) {
      LogInfo ("NdisIceraApi::Release Stopping Mux");
      bool lMuxStopPosted= this.StopMux (mPortId);
      if (lMuxStopPosted==false)
        LogError ("NdisIceraApi::Release StopMux failed");
      for (int i= 0; i<1000; ++i) {
        lMuxActive= this.IsMuxActive (mPortId);
        if (lMuxActive==false) {
          LogInfo ("NdisIceraApi::Release Mux is no more active");
          break;
        }
        System.Threading.Thread.Sleep (10);
      }
    }
  }

  LogInfo ("NdisIceraApi::Release Closing Icera Bus");
  bool lCloseBusResult= this.CloseIceraBus ();
  if (mLockedPort!=null && mLockedPort.Length>0) {
    LogInfo ("NdisIceraApi::Unlocking port "+mLockedPort);
    global :: App.Contacts.DeviceCatalog.ReleasePort (mLockedPort);
    mLockedPort= null;
  }
  try {
    if (mSharedChannelSuspended) {
      Driver.ReleaseSharedLock ();
      mSharedChannelSuspended= false;
    }
  } catch (System.Exception ex) {
   LogWarning ("NdisIceraApi::Release ResumeSharedChannel failed "+ex);
  }

  // Only the bus close result is returned. Failed stop requests and a failed shared-lock release
  // are just logged.
  return lCloseBusResult;
}

public override bool DisconnectProfile (Quasato.Connection.ConnectionProfileUmtsEdgeGprs profile)
{
  LogInfo ("NdisIceraApi::DisconnectProfile({0})", profile.Name);
  // Runs the full teardown, so the mux and bus are closed too.
  return this.Release ();
}
   
#region Protected Icera-Methods
protected bool OpenIceraBus ()
{
  LogInfo ("NdisIceraApi::OpenIceraBus");
  // An existing valid handle is reused, so repeated calls open the bus only once.
  if (mBusHandle==System.IntPtr.Zero || mBusHandle.ToInt32 ()==-1) {
    mBusHandle= global :: ActiveSync.NativeMethods.CreateFile ("\\\\.\\ICERABUS", global :: ActiveSync.NativeMethods.DesiredAccess.GENERIC_READ | global :: ActiveSync.NativeMethods.DesiredAccess.GENERIC_WRITE, global :: ActiveSync.NativeMethods.ShareMode.FILE_ACTION_MODIFIED, System.IntPtr.Zero, global :: ActiveSync.NativeMethods.CreationDisposition.OPEN_EXISTING, 0x80, System.IntPtr.Zero);
    if (mBusHandle.ToInt32 ()==-1) {
      // A failed open yields -1. It is stored as zero so that the zero checks in every Send
      // method, SetApn and SetCredentials skip the ioctl instead of passing -1 to the driver.
      mBusHandle= System.IntPtr.Zero;
      LogError ("NdisIceraApi::OpenIceraBus failed ("+System.Runtime.InteropServices.Marshal.GetLastWin32Error ()+")");
    }
  }
  return mBusHandle!=System.IntPtr.Zero && mBusHandle.ToInt32 ()!=-1;
}

protected bool CloseIceraBus ()
{
  LogInfo ("NdisIceraApi::CloseIceraBus");
  if (mBusHandle!=System.IntPtr.Zero && mBusHandle.ToInt32 ()!=-1) {
    try {
      if (global :: ActiveSync.NativeMethods.CloseHandle (mBusHandle))
        mBusHandle= System.IntPtr.Zero;
      else
        LogError ("NdisIceraApi::CloseIceraBus failed ("+System.Runtime.InteropServices.Marshal.GetLastWin32Error ()+")");
    } catch (System.Exception ex) {
      LogWarning ("NdisIceraApi::CloseIceraBus exception: "+ex);
      // If CloseHandle throws, the handle is dropped anyway and Released turns true. If it only
      // returns false, the handle is kept and Released stays false.
      mBusHandle= System.IntPtr.Zero;
    }
  }
  return mBusHandle==System.IntPtr.Zero || mBusHandle.ToInt32 ()==-1;
}
    
protected bool SendPortIoctl (uint IOCtl, uint portId)
{
  bool lResult= false;
  if (mBusHandle!=System.IntPtr.Zero) {
    BusPortRequest portIDDescriptorStruct= new BusPortRequest ();
    portIDDescriptorStruct.Version= BusIoctlVersion.BusIoctlVersionA;
    portIDDescriptorStruct.Command= BusIoctlEnum.BusIoctlEnumPort;
    // The port is addressed by name, so 12 becomes "COM12" with Length 5.
    portIDDescriptorStruct.PortName.Name= "COM"+portId;
    portIDDescriptorStruct.PortName.Length= (byte)(portIDDescriptorStruct.PortName.Name.Length);
		uint lBytesReturned= 0;
    lResult= DeviceIoControl (mBusHandle, IOCtl, portIDDescriptorStruct, (uint)Marshal.SizeOf (portIDDescriptorStruct), System.IntPtr.Zero, 0, ref lBytesReturned, System.IntPtr.Zero);
  }
  return lResult;
}

/// <summary>
/// Every shown caller passes index 0 and data 0, so only the port name varies.
/// </summary>
protected bool SendChannelIoctl (uint IOCtl, uint portId, int index, int data)
{
  bool lResult= false;
  if (mBusHandle!=System.IntPtr.Zero) {
    BusChannelRequest channelIDDescriptorStruct= new BusChannelRequest ();
    channelIDDescriptorStruct.Version= BusIoctlVersion.BusIoctlVersionA;
    channelIDDescriptorStruct.Command= BusIoctlEnum.BusIoctlEnumChannel;
    channelIDDescriptorStruct.Payload.PortName.Name= "COM"+portId;
    channelIDDescriptorStruct.Payload.PortName.Length= (byte)(channelIDDescriptorStruct.Payload.PortName.Name.Length);
    channelIDDescriptorStruct.Payload.Value= (uint)data;
    channelIDDescriptorStruct.Payload.Index= (byte)index;
		uint lBytesReturned= 0;
    lResult= DeviceIoControl (mBusHandle, IOCtl, channelIDDescriptorStruct, (uint)Marshal.SizeOf (channelIDDescriptorStruct), System.IntPtr.Zero, 0, ref lBytesReturned, System.IntPtr.Zero);
  }
  return lResult;
}

private BusQos ToBusQos (Quasato.Connection.QualityOfService QoS)
{
  BusQos lQoSStruct= new BusQos ();
  // Each profile number is cast unchanged, so the profile must use the same numbering as these
  // enums. Nothing checks the range.
  lQoSStruct.Delay= (DelayClass)QoS.Delay;
  lQoSStruct.Mean= (MeanThroughput)QoS.Mean;
  lQoSStruct.Peak= (PeakThroughput)QoS.Peak;
  lQoSStruct.Precedence= (PrecedenceClass)QoS.Precedence;
  lQoSStruct.Reliability= (ReliabilityClass)QoS.Reliability;

  return lQoSStruct;
}

private BusQosR99 ToBusQosR99 (Quasato.Connection.QualityOfServiceR99 QoS)
{
  BusQosR99 lQoSR99Struct= new BusQosR99 ();
  // Enum and numeric fields pass through as plain casts. Only the two error ratios are translated
  // from strings.
  lQoSR99Struct.ErroneousSduDelivery= (DeliveryOfErroneousSdus2)QoS.DeliveryOfErroneousSdus;
  lQoSR99Struct.DeliveryOrder= (DeliveryOrder2)QoS.DeliveryOrder;
  lQoSR99Struct.GuaranteedBitrateDownload= (uint)QoS.GuaranteedBitrateDownload;
  lQoSR99Struct.GuaranteedBitrateUpload= (uint)QoS.GuaranteedBitrateUpload;
  lQoSR99Struct.MaximumBitrateDownload= (uint)QoS.MaximumBitrateDownload;
  lQoSR99Struct.MaximumBitrateUpload= (uint)QoS.MaximumBitrateUpload;
  lQoSR99Struct.MaximumSduSize= (uint)QoS.MaximumSduSize;
  lQoSR99Struct.TrafficClass= (TrafficClass2)QoS.TrafficClass;
  lQoSR99Struct.TrafficPriority= (TrafficPriorityLevel)QoS.TrafficHandlingPriority;
  lQoSR99Struct.TransferDelay= (uint)QoS.TransferDelay;
  // Each string gives a mantissa and a negative exponent: "5E2" is 5 x 10^-2 and maps to code 1.
  // Any value not listed, including null and "0E0", sends the subscribed value 0.
  switch (QoS.ResidualBitErrorRatio) {
  case "5E2":
    lQoSR99Struct.ResidualBitErrorRatio= ResidualBitErrorRatio2.GPRS_RESIDUAL_BER_5102;
    break;
  case "1E2":
    lQoSR99Struct.ResidualBitErrorRatio= ResidualBitErrorRatio2.GPRS_RESIDUAL_BER_1102;
    break;
  case "5E3":
    lQoSR99Struct.ResidualBitErrorRatio= ResidualBitErrorRatio2.GPRS_RESIDUAL_BER_5103;
    break;
  case "4E3":
    lQoSR99Struct.ResidualBitErrorRatio= ResidualBitErrorRatio2.GPRS_RESIDUAL_BER_4103;
    break;
  case "1E3":
    lQoSR99Struct.ResidualBitErrorRatio= ResidualBitErrorRatio2.GPRS_RESIDUAL_BER_1103;
    break;
  case "1E4":
    lQoSR99Struct.ResidualBitErrorRatio= ResidualBitErrorRatio2.GPRS_RESIDUAL_BER_1104;
    break;
  case "1E5":
    lQoSR99Struct.ResidualBitErrorRatio= ResidualBitErrorRatio2.GPRS_RESIDUAL_BER_1105;
    break;
  case "1E6":
    lQoSR99Struct.ResidualBitErrorRatio= ResidualBitErrorRatio2.GPRS_RESIDUAL_BER_1106;
    break;
  case "6E8":
    lQoSR99Struct.ResidualBitErrorRatio= ResidualBitErrorRatio2.GPRS_RESIDUAL_BER_6108;
    break;
  case "0E0":
  default:
    lQoSR99Struct.ResidualBitErrorRatio= ResidualBitErrorRatio2.GPRS_RESIDUAL_BER_SUBSCRIBED;
    break;
  }
  // "1E1" (1 x 10^-1) maps to code 7, after the smaller ratios, following the enum numbering.
  switch (QoS.SduErrorRatio) {
  case "1E2":
    lQoSR99Struct.SduErrorRatio= SduErrorRatio2.GPRS_SDU_ERROR_RATIO_1102;
    break;
  case "7E3":
    lQoSR99Struct.SduErrorRatio= SduErrorRatio2.GPRS_SDU_ERROR_RATIO_7103;
    break;
  case "1E3":
    lQoSR99Struct.SduErrorRatio= SduErrorRatio2.GPRS_SDU_ERROR_RATIO_1103;
    break;
  case "1E4":
    lQoSR99Struct.SduErrorRatio= SduErrorRatio2.GPRS_SDU_ERROR_RATIO_1104;
    break;
  case "1E5":
    lQoSR99Struct.SduErrorRatio= SduErrorRatio2.GPRS_SDU_ERROR_RATIO_1105;
    break;
  case "1E6":
    lQoSR99Struct.SduErrorRatio= SduErrorRatio2.GPRS_SDU_ERROR_RATIO_1106;
    break;
  case "1E1":
    lQoSR99Struct.SduErrorRatio= SduErrorRatio2.GPRS_SDU_ERROR_RATIO_1101;
    break;
  case "0E0":
  default:
    lQoSR99Struct.SduErrorRatio= SduErrorRatio2.GPRS_SDU_ERROR_RATIO_SUBSCRIBED;
    break;
  }

  return lQoSR99Struct;
}

protected bool SendQosIoctl (uint IOCtl, uint portId, BusQos QoS)
{
  bool lResult= false;
  if (mBusHandle!=System.IntPtr.Zero) {
    BusQosRequest QoSStruct= new BusQosRequest ();
    QoSStruct.Version= BusIoctlVersion.BusIoctlVersionA;
    QoSStruct.Command= BusIoctlEnum.BusIoctlEnumQos;
    QoSStruct.Payload.Header.PortName.Name= "COM"+portId;
    QoSStruct.Payload.Header.PortName.Length= (byte)(QoSStruct.Payload.Header.PortName.Name.Length);
    // In this payload the QoS block precedes the header.
    QoSStruct.Payload.Qos= QoS;
		uint lBytesReturned= 0;
    lResult= DeviceIoControl (mBusHandle, IOCtl, QoSStruct, (uint)Marshal.SizeOf (QoSStruct), System.IntPtr.Zero, 0, ref lBytesReturned, System.IntPtr.Zero);
  }
  return lResult;
}

protected bool SendQosR99Ioctl (uint IOCtl, uint portId, BusQosR99 QoS)
{
  bool lResult= false;
  if (mBusHandle!=System.IntPtr.Zero) {
    BusR99QosRequest QoSStruct= new BusR99QosRequest ();
    QoSStruct.Version= BusIoctlVersion.BusIoctlVersionA;
    QoSStruct.Command= BusIoctlEnum.BusIoctlEnumR99Qos;
    QoSStruct.Payload.Header.PortName.Name= "COM"+portId;
    QoSStruct.Payload.Header.PortName.Length= (byte)(QoSStruct.Payload.Header.PortName.Name.Length);
    QoSStruct.Payload.Qos= QoS;
		uint lBytesReturned= 0;
    lResult= DeviceIoControl (mBusHandle, IOCtl, QoSStruct, (uint)Marshal.SizeOf (QoSStruct), System.IntPtr.Zero, 0, ref lBytesReturned, System.IntPtr.Zero);
  }
  return lResult;
}

private BusIpAddress ToIpAddress (string ipAddress)
{
  BusIpAddress lIPAddress= new BusIpAddress ();
  lIPAddress.Octets= new byte[IpAddressLength];
  try {
    string[] lParts= ipAddress.Split ('.');
    if (lParts.Length>0) lIPAddress.Octets[0]= System.Convert.ToByte (lParts[0]);
    if (lParts.Length>1) lIPAddress.Octets[1]= System.Convert.ToByte (lParts[1]);
    if (lParts.Length>2) lIPAddress.Octets[2]= System.Convert.ToByte (lParts[2]);
    if (lParts.Length>3) lIPAddress.Octets[3]= System.Convert.ToByte (lParts[3]);
    if (lParts.Length>4) lIPAddress.Octets[4]= System.Convert.ToByte (lParts[4]);
    if (lParts.Length>5) lIPAddress.Octets[5]= System.Convert.ToByte (lParts[5]);
    lIPAddress.Length= (byte)(lParts.Length);
  } catch (System.Exception ex) {
    LogWarning ("NdisIceraApi: ToIpAddress failed: "+ex);
  }
  return lIPAddress;
}

protected bool SendIpAddressIoctl (uint IOCtl, uint portId, BusIpAddress addr)
{
  bool lResult= false;
  if (mBusHandle!=System.IntPtr.Zero) {
    BusIpRequest AddressStruct= new BusIpRequest ();
    AddressStruct.Version= BusIoctlVersion.BusIoctlVersionA;
    AddressStruct.Command= BusIoctlEnum.BusIoctlEnumIpAddr;
    AddressStruct.Payload.Header.PortName.Name= "COM"+portId;
    AddressStruct.Payload.Header.PortName.Length= (byte)(AddressStruct.Payload.Header.PortName.Name.Length);
    // An address with Length 0 is not copied, so the request carries only the port name and an
    // unset Address.
    if (addr.Length > 0)
      AddressStruct.Payload.Address= addr;
		uint lBytesReturned= 0;
    lResult= DeviceIoControl (mBusHandle, IOCtl, AddressStruct, (uint)Marshal.SizeOf (AddressStruct), System.IntPtr.Zero, 0, ref lBytesReturned, System.IntPtr.Zero);
  }
  return lResult;
}

private const uint IcerabusDeviceType		= 0xb104;
private const uint IoctlIsMuxActive 		= 0xb104005c;
private const uint IoctlCanStartMux 		= 0xb104006c;
private const uint IoctlStartMux 		= 0xb1040010;
private const uint IoctlStopMux 		= 0xb1040014;
private const uint IoctlCode1C 		= 0xb104001c;
private const uint IoctlIsPacketChanActive 		= 0xb1040068;
private const uint IoctlQueryPacketChanStatus 		= 0xb10400a8;
private const uint IoctlStartPacketChan 		= 0xb104004c;
private const uint IoctlStopPacketChan 		= 0xb1040050;
private const uint IoctlActivateSharedChannel 		= 0xb1040058;
private const uint IoctlDeactivateSharedChannel 		= 0xb1040060;
private const uint IoctlReadModemState 		= 0xb1040064;
private const uint IoctlCode70 		= 0xb1040070;
private const uint IoctlSetApn 		= 0xb1040074;
private const uint IoctlSetId 		= 0xb1040078;
private const uint IoctlCode7C 		= 0xb104007c;
private const uint IoctlSetMinimumQos 		= 0xb1040080;
private const uint IoctlSetRequiredQos 		= 0xb1040084;
private const uint IoctlSetMinimumR99Qos 		= 0xb1040088;
private const uint IoctlSetRequiredR99Qos 		= 0xb104008c;
private const uint IoctlSetPrimaryDns 		= 0xb1040090;
private const uint IoctlSetSecondaryDns 		= 0xb1040094;
private const uint IoctlSetIpAddress 		= 0xb1040098;
private const uint IoctlCode9C 		= 0xb104009c;
private const uint IoctlCodeA0 		= 0xb10400a0;
private const uint IoctlCodeA4 		= 0xb10400a4;
/// <summary>
/// Each query returns the DeviceIoControl result, with no output buffer. "Active" means the driver
/// completed the request successfully, and any failure or missing handle reads as inactive.
/// </summary>
protected bool IsMuxActive (uint iPortId)
{
  return this.SendPortIoctl (IoctlIsMuxActive, iPortId);
}
protected bool CanStartMux (uint iPortId)
{
  return this.SendPortIoctl (IoctlCanStartMux, iPortId);
}
protected bool StartMux (uint iPortId)
{
  return this.SendPortIoctl (IoctlStartMux, iPortId);
}
protected bool StopMux (uint iPortId)
{
  return this.SendChannelIoctl (IoctlStopMux, iPortId, 0, 0);
}
protected bool IsPacketChanActive (uint iPortId)
{
  return this.SendChannelIoctl (IoctlIsPacketChanActive, iPortId, 0, 0);
}
protected bool StartPacketChan (uint iPortId)
{
  return this.SendChannelIoctl (IoctlStartPacketChan, iPortId, 0, 0);
}
protected bool StopPacketChan (uint iPortId)
{
  return this.SendChannelIoctl (IoctlStopPacketChan, iPortId, 0, 0);
}
protected bool QueryPacketChanStatus (uint iPortId)
{
  return this.SendChannelIoctl (IoctlQueryPacketChanStatus, iPortId, 0, 0);
}
protected bool ActivateSharedChannel (uint iPortId)
{
  return this.SendChannelIoctl (IoctlActivateSharedChannel, iPortId, 0, 0);
}
protected bool DeactivateSharedChannel (uint iPortId)
{
  return this.SendChannelIoctl (IoctlDeactivateSharedChannel, iPortId, 0, 0);
}
protected bool ReadModemState (uint iPortId)
{
  return this.SendChannelIoctl (IoctlReadModemState, iPortId, 0, 0);
}

protected bool SetPrimaryDns (uint iPortId, string ipAddress)
{
  return this.SendIpAddressIoctl (IoctlSetPrimaryDns, iPortId, this.ToIpAddress (ipAddress));
}

protected bool SetSecondaryDns (uint iPortId, string ipAddress)
{
  return this.SendIpAddressIoctl (IoctlSetSecondaryDns, iPortId, this.ToIpAddress (ipAddress));
}

protected bool SetIpAddress (uint iPortId, string ipAddress)
{
  return this.SendIpAddressIoctl (IoctlSetIpAddress, iPortId, this.ToIpAddress (ipAddress));
}

protected bool SetMinimumR99Qos (uint iPortId, Quasato.Connection.QualityOfServiceR99 QoS)
{
  return this.SendQosR99Ioctl (IoctlSetMinimumR99Qos, iPortId, this.ToBusQosR99 (QoS));
}

protected bool SetRequiredR99Qos (uint iPortId, Quasato.Connection.QualityOfServiceR99 QoS)
{
  return this.SendQosR99Ioctl (IoctlSetRequiredR99Qos, iPortId, this.ToBusQosR99 (QoS));
}

protected bool SetMinimumQos (uint iPortId, Quasato.Connection.QualityOfService QoS)
{
  return this.SendQosIoctl (IoctlSetMinimumQos, iPortId, this.ToBusQos (QoS));
}

protected bool SetRequiredQos (uint iPortId, Quasato.Connection.QualityOfService QoS)
{
  return this.SendQosIoctl (IoctlSetRequiredQos, iPortId, this.ToBusQos (QoS));
}

protected bool SetApn (uint iPortId, string accessPointName)
{
  bool lResult= false;
  if (mBusHandle!=System.IntPtr.Zero) {
    BusApnRequest AccessPointStruct= new BusApnRequest ();
    AccessPointStruct.Version= BusIoctlVersion.BusIoctlVersionA;
    AccessPointStruct.Command= BusIoctlEnum.BusIoctlEnumApn;
    AccessPointStruct.Payload.Name= accessPointName;
    // A null accessPointName throws NullReferenceException here, and Connect does not catch it.
    AccessPointStruct.Payload.Length= (byte)(accessPointName.Length);
    AccessPointStruct.Payload.Header.Value= 0;
    AccessPointStruct.Payload.Header.Index= 0;
    AccessPointStruct.Payload.Header.PortName.Name= "COM"+iPortId;
    AccessPointStruct.Payload.Header.PortName.Length= (byte)(AccessPointStruct.Payload.Header.PortName.Name.Length);
		uint lBytesReturned= 0;
    lResult= DeviceIoControl (mBusHandle, IoctlSetApn, AccessPointStruct, (uint)Marshal.SizeOf (AccessPointStruct), System.IntPtr.Zero, 0, ref lBytesReturned, System.IntPtr.Zero);
  }
  return lResult;
}

protected bool SetCredentials (uint iPortId, string user, string password)
{
  bool lResult= false;
  if (mBusHandle!=System.IntPtr.Zero) {
    BusIdRequest IdStruct= new BusIdRequest ();
    IdStruct.Version= BusIoctlVersion.BusIoctlVersionA;
    IdStruct.Command= BusIoctlEnum.BusIoctlEnumId;
    IdStruct.Credentials.User.Name= user;
    // A null user or password throws NullReferenceException, which escapes Connect. Each 64-byte
    // field holds at most 63 characters.
    IdStruct.Credentials.User.Length= (byte)(user.Length);
    IdStruct.Credentials.Password.Password= password;
    IdStruct.Credentials.Password.Length= (byte)(password.Length);
    IdStruct.Credentials.Header.Value= 0;
    IdStruct.Credentials.Header.Index= 0;
    IdStruct.Credentials.Header.PortName.Name= "COM"+iPortId;
    IdStruct.Credentials.Header.PortName.Length= (byte)(IdStruct.Credentials.Header.PortName.Name.Length);
		uint lBytesReturned= 0;
    lResult= DeviceIoControl (mBusHandle, IoctlSetId, IdStruct, (uint)Marshal.SizeOf (IdStruct), System.IntPtr.Zero, 0, ref lBytesReturned, System.IntPtr.Zero);
  }
  return lResult;
}
#endregion //Protected Icera-Methods
       
}
}
