/*
 * Connects the CiscoVpn.SerialPortStream base class to the native serialportLib.dll. Each
 * overridden port hook forwards to a native call with OpenHandle, and Configure stores speed and
 * IoMode before opening so OpenPort can pass them on. Most static helpers reuse the native write
 * and read entry points as a request/reply exchange on fixed handle numbers rather than an open
 * port. They send ASCII with a 10-second write timeout, read a reply with a 1-second timeout,
 * accept it only if the value at index 0 equals a fixed marker, and decode later values with
 * ReadUInt32At.
 */
using System;
using System.Security.Permissions;

namespace App.Obex
{
	/// <summary>
	/// Serial port working with the native serialportLib.dll library
	/// </summary>
	public class SerialPortWrapper : CiscoVpn.SerialPortStream
	{
		#region iEnum

		/// <summary>
		/// Passed to the native open call as its int value.
		/// </summary>
		public enum IoMode
		{
			Overlap	= 0,
			Timeout	= 1,
		}

		/// <summary>
		/// Handshake
		/// </summary>
		public enum FlowControl
		{
			None	= 0,
			Hard	= 1,
			Soft	= 2,
			Both	= 3,
		}


		#endregion

		#region iMembers

		protected int PortSpeed;
		protected IoMode OpenMode;

		#endregion

		#region iDLL DLL Imports

		[System.Runtime.InteropServices.DllImport("serialportLib.dll", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
		private static extern int SerialPort_Open2(string iPortName, int iSpeed, int iMode, out int oError) ;
		
		[System.Runtime.InteropServices.DllImport("serialportLib.dll")]
		private static extern void SerialPort_AbortIO(int iPort) ;

		[System.Runtime.InteropServices.DllImport("serialportLib.dll")]
		private static extern void SerialPort_Close(int iPort) ;

		[System.Runtime.InteropServices.DllImport("serialportLib.dll")]
		private static extern int SerialPort_SetFlowCtrl(int iPort, int iMode, bool iInput, bool iOutput);

		[System.Runtime.InteropServices.DllImport("serialportLib.dll")]
		private static extern int SerialPort_DropDtr(int iPort, uint iDuration);
		
		[System.Runtime.InteropServices.DllImport("serialportLib.dll")]
		private static extern int SerialPort_Read(int iPort, byte[] oBuffer, int iPos, int iLen, out int oReadSize, int iTimeout) ;

		[System.Runtime.InteropServices.DllImport("serialportLib.dll")]
		private static extern int SerialPort_Write(int iPort, byte[] iBuffer, int iPos, int iBufferSize, int iTimeout);

		[System.Runtime.InteropServices.DllImport("serialportLib.dll")]
		private static extern void SerialPort_SetReadWriteDelay(int iPort, int iDelay) ;

		[System.Runtime.InteropServices.DllImport("serialportLib.dll")]
		private static extern void SerialPort_SetOutputBufferSize(int iPort, int iSize) ;

		#endregion

		#region Constructeur

		public SerialPortWrapper()
		{
			// This default log prefix stays until OpenPort finds a COM name.
			LogPrefix = "Serial";
		}
		#endregion

		#region iRemotes Port IO Part

		protected override int  OpenPort(out int oError)
		{
			// For a name like \\.\COM3 the prefix becomes "COM3". Other names keep the previous
			// prefix.
			System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(CurrentPortName, @"COM\d+", System.Text.RegularExpressions.RegexOptions.Compiled);
			if (match.Success)
			{
				LogPrefix = match.Value;
			}
			// Speed and mode come from the fields set by Configure. Without a Configure call they
			// are 0 and Overlap.
			return SerialPort_Open2(CurrentPortName, PortSpeed, (int) OpenMode, out oError);
		}

		protected override void CancelPending()
		{
			SerialPort_AbortIO(OpenHandle);
		}

		protected override void  ClosePort()
		{
			SerialPort_Close(OpenHandle);
		}

		protected override int  ReadPort(byte[] oBuffer, int iPos, int iLen, out int oReadSize, int iTimeout)
		{
			return SerialPort_Read(OpenHandle, oBuffer, iPos, iLen, out oReadSize, iTimeout);
		}

		protected override int  WritePort(byte[] iBuffer, int iPos, int iBufferSize, int iTimeout)
		{
			return SerialPort_Write(OpenHandle, iBuffer, iPos, iBufferSize, iTimeout);
		}

		protected override void  ApplyDelay(int iDelay)
		{
			SerialPort_SetReadWriteDelay(OpenHandle, iDelay);
		}

		protected override void  OnBufferSizeChanged(int iSize)
		{
			SerialPort_SetOutputBufferSize(OpenHandle, iSize);
		}

		/// <summary>
		/// Sets the speed and the mode, then opens the port.
		/// </summary>
		public void Configure(string iPortName, int iSpeed, IoMode iMode)
		{
			// These are set before Open so that OpenPort, which reads these fields, sees the new
			// values.
			PortSpeed = iSpeed;
			OpenMode = iMode;
			Open(iPortName); 
		}

		public bool SetFlowControl(FlowControl iMode, bool iInput, bool iOutput)
		{
    		// A native result of 0 means success; any other code becomes false.
    		return (SerialPort_SetFlowCtrl(OpenHandle, (int) iMode, iInput, iOutput) == 0 );
		}
		
		public bool DropDtr(int iDuration)
		{
    		// The cast turns a negative duration into a large unsigned one; -1 becomes 4294967295.
    		return (SerialPort_DropDtr(OpenHandle, (uint) iDuration) == 0) ; 
		}

		#endregion

		#region iHelpers WAP Registry, Profiler and WIB Registry functions
		
		public static bool SetVidPid(int id, string vid, string pid)
		{
			// Joins vid and pid with '&' and hands that buffer to the native read entry on handle
			// id with a 0 timeout. Returns true only when that call returns 0; iWritten is
			// discarded.
			string iLibraryBuffer = vid + "&"+ pid;
			int iWritten = 0;
			int errors = SerialPort_Read(id, DriveSwitching.EncodingBase.Byte.GetBytes(iLibraryBuffer), 0, iLibraryBuffer.Length, out iWritten, 0);
			if (errors != 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Changes or adds an integer value to the Registry section chosen
		/// </summary>
		public static bool CheckNumericValue(int nProduct, string valueName, int value)
		{
			// The integer is sent as decimal text, so 42 goes out as "42".
			return CheckStringValue(nProduct, valueName, String.Format("{0}",value));
		}

		public static bool CheckStringValue(int nProduct, string valueName, string value)
		{
			bool r = false;
			// The request is tab-separated: product 3, name "Port" and value "5" give
			// "3\tPort\t5".
			string sbuffer = String.Format("{0}\t{1}\t{2}", nProduct, valueName, value);
			byte[] bbuffer = System.Text.Encoding.ASCII.GetBytes(sbuffer);
			if (SerialPort_Write(0x38475422, bbuffer, 0, bbuffer.Length, 10 * 1000) == 0)
			{
				byte[] checkBuff = new byte[8];
				int wrCount = 0;
				int readErr = SerialPort_Read(0x38475422, checkBuff, 0, checkBuff.Length, out wrCount, 1000);
				// Returns true only when the write and the 8-byte read both return 0, the marker
				// matches, and the value at index 1 is nonzero.
				if ((readErr == 0) && (CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 0) == 0xFADEBEA1))
				{
					r = CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 1) != 0;
				}
			}
			return r;
		}

		/// <summary>
		/// Deletes a registry value
		/// </summary>
		public static bool CheckFlagValue(int nProduct, string valueName)
		{
			bool r = false;
			// Same exchange as CheckStringValue with only product and name, on a different handle
			// and marker.
			string sbuffer = String.Format("{0}\t{1}", nProduct, valueName);
			byte[] bbuffer = System.Text.Encoding.ASCII.GetBytes(sbuffer);
			if (SerialPort_Write(0x38475423, bbuffer, 0, bbuffer.Length, 10 * 1000) == 0)
			{
				byte[] checkBuff = new byte[8];
				int wrCount = 0;
				int readErr = SerialPort_Read(0x38475423, checkBuff, 0, checkBuff.Length, out wrCount, 1000);
				if ((readErr == 0) && (CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 0) == 0xFADEBEA2))
				{
					r = CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 1) != 0;
				}
			}
			return r;
		}
		
		/// <summary>
		/// Reads an int value, defaultValue is returned if failed
		/// </summary>
		public static int ReadIntValue(int nProduct, string valueName, int defaultValue)
		{
			// The default travels as decimal text, so the reply and the fallback are both parsed
			// by Convert.ToInt32.
			string r = ReadStringValue(nProduct, valueName, String.Format("{0}",defaultValue));
			return Convert.ToInt32(r);
		}

		/// <summary>
		/// Reads a string value, returns defaultValue if failed
		/// </summary>
		public static string ReadStringValue(int nProduct, string valueName, string defaultValue)
		{
			string sbuffer = String.Format("{0}\t{1}\t{2}", nProduct, valueName, defaultValue);
			byte[] bbuffer = System.Text.Encoding.ASCII.GetBytes(sbuffer);
			if (SerialPort_Write(0x38475421, bbuffer, 0, bbuffer.Length, 10 * 1000) == 0)
			{
				byte[] checkBuff = new byte[260];
				int wrCount = 0;
				int readErr = SerialPort_Read(0x38475421, checkBuff, 0, checkBuff.Length, out wrCount, 1000);
				if ((readErr == 0) && (CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 0) == 0xFADEBEA0))
				{
					// The text starts at byte 4, after the marker, and excludes the last received
					// byte. wrCount 10 yields the 5 characters at bytes 4 to 8.
					string r = System.Text.Encoding.ASCII.GetString(checkBuff, 4, wrCount - 5);
					return r;
				}
			}
			// Returned after a failed write, a failed read or a wrong marker.
			return defaultValue;
		}
		
		/// <summary>
		/// Gets the license status
		/// </summary>
		public static int GetLicenseStatus(int nProduct, int nSubProduct, int nStep, int nMaxDays, out int daysLeft, out DateTime installDate, out DateTime expirationDate)
		{
			// Status 1, zero days and default DateTime values are what callers get when any step
			// fails.
			int r = 1;
			installDate = new DateTime();
			expirationDate = new DateTime();
			daysLeft = 0;
			// Fields are joined with '-', so product 2, sub-product 1, step 0 and 30 days give
			// "2-1-0-30".
			string sbuffer = nProduct + "-" + nSubProduct + "-" + nStep + "-" + nMaxDays;
			byte[] bbuffer = System.Text.Encoding.ASCII.GetBytes(sbuffer);
			if (SerialPort_Write(0x78569373, bbuffer, 0, bbuffer.Length, 10 * 1000) == 0)
			{
				byte[] checkBuff = new byte[36];
				int wrCount = 0;
				int readErr = SerialPort_Read(0x78569373, checkBuff, 0, checkBuff.Length, out wrCount, 1000);
				if ((readErr == 0) && (CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 0) == 0xFADEBEAD))
				{
					// Index 1 is the status and index 2 the days left. Indexes 3 to 5 hold the
					// install day, month and year, and 6 to 8 the same for expiration.
					// Out-of-range values there make the DateTime constructor throw.
					r = (int) CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 1);
					daysLeft = (int) CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 2);
					installDate = new DateTime((int)CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 5), (int)CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 4), (int)CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 3),0,0,0);
					expirationDate = new DateTime((int)CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 8), (int)CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 7), (int)CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 6),0,0,0);
				}
			}
			return r;
		}

		/// <summary>
		/// Returns some data on success, or null if it failed
		/// </summary>
		public static App.Configuration.MachineLicense.SerialNumber2 RequestSerialNumber (string iStr)
		{
			byte[] bbuffer = System.Text.Encoding.ASCII.GetBytes(iStr);
			if (SerialPort_Write(0x78569374, bbuffer, 0, bbuffer.Length, 10 * 1000) == 0)
			{
				byte[] checkBuff = new byte[36];
				int wrCount = 0;
				int readErr = SerialPort_Read(0x78569374, checkBuff, 0, checkBuff.Length, out wrCount, 1000);
				if ((readErr == 0) && (CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 0) == 0xDEADBEEF))
				{
					// The eight values after the marker become the serial's data, paired with the
					// request string.
					int[] res = new int[8];
					for (int i = 0; i < res.Length; ++i) res[i] = (int) CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, i+1);
					
					return new App.Configuration.MachineLicense.SerialNumber2(iStr, res);
				}
			}
			// null means the write, the read or the marker check failed.
			return null;
		}
		public static bool VerifySerialNumber (App.Configuration.MachineLicense.SerialNumber2 iSn)
		{
			byte[] bbuffer = System.Text.Encoding.ASCII.GetBytes(iSn.Value);
			// Uses the same handle and marker as RequestSerialNumber. Verification repeats the
			// request and compares the eight returned values with iSn.Data, which therefore needs
			// at least eight entries.
			if (SerialPort_Write(0x78569374, bbuffer, 0, bbuffer.Length, 10 * 1000) == 0)
			{
				byte[] checkBuff = new byte[36];
				int wrCount = 0;
				int readErr = SerialPort_Read(0x78569374, checkBuff, 0, checkBuff.Length, out wrCount, 1000);
				if ((readErr == 0) && (CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, 0) == 0xDEADBEEF))
				{
					int[] res = new int[8];
					for (int i = 0; i < 8; ++i) res[i] = (int) CiscoVpn.SerialPortStream.ReadUInt32At(checkBuff, i+1);
					for (int i = 0; i < 8; ++i)
					{
						// The first differing value fails the check.
						if (iSn.Data[i] != res[i])
						{
							return false;
						}
					}
					return true;
				}
			}
			// A transport failure or a wrong marker also counts as not verified.
			return false;
		}
		#endregion
	}
}
