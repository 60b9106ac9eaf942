/*
 * Implements the inherited serial stream over a native Bluetooth socket library. The port name is
 * a device address written as six colon-separated hex bytes. OpenPort parses it into the six-byte
 * array that the native open call takes, together with the stack type and service chosen in the
 * constructor. The other overrides pass the base class handle straight to the matching native
 * abort, close, read, write and delay calls. SetBdAddress turns a byte address into that text form
 * and opens the port with it.
 */
using System;

using System.Runtime.InteropServices;

namespace App.Ndis
{
    /// <summary>
    /// Serial port provider over a Bluetooth socket.
    /// </summary>
    public class BluetoothSocketPort : CiscoVpn.SerialPortStream
    {
        #region Interop
        [DllImport("serialportLib.dll", EntryPoint = "BTSocketPort_Open2", CharSet = CharSet.Unicode)]
        private static extern int BTSocketPort_Open2(byte[] bdAddr, int stackType, byte obexFtpService, int bdAddrSize, out int oError);
        [DllImport("serialportLib.dll", EntryPoint = "BTSocketPort_AbortIO", CharSet = CharSet.Unicode)]
        private static extern void BTSocketPort_AbortIO(int iPort);
        [DllImport("serialportLib.dll", EntryPoint = "BTSocketPort_Close", CharSet = CharSet.Unicode)]
        private static extern void BTSocketPort_Close(int iPort);
        [DllImport("serialportLib.dll", EntryPoint = "BTSocketPort_Read", CharSet = CharSet.Unicode)]
        private static extern int BTSocketPort_Read(int iPort, byte[] oBuffer, int iPos, int iLen, out int oReadSize, int iTimeout);
        [DllImport("serialportLib.dll", EntryPoint = "BTSocketPort_Write", CharSet = CharSet.Unicode)]
        private static extern int BTSocketPort_Write(int iPort, byte[] iBuffer, int iPos, int iBufferSize, int iTimeout);
        [DllImport("serialportLib.dll", EntryPoint = "BTSocketPort_SetReadWriteDelay", CharSet = CharSet.Unicode)]
        private static extern void BTSocketPort_SetReadWriteDelay(int iPort, int iDelay);
        #endregion


        /// <summary>
        /// Passed to the native open call as an int holding the enum's numeric value.
        /// </summary>
        private StackType mStackType;
        /// <summary>
        /// Stack type for Bluetooth connection.
        /// </summary>
        public enum StackType
        {
            None = 0,   // Default
            MS = 1,
            Widcomm = 2,
            Toshiba = 3,
            BlueSoleil = 4
        }


        /// <summary>
        /// Passed to the native open call as a byte.
        /// </summary>
        private ObexFtpService mObexFtpService;
        /// <summary>
        /// Obex Ftp service for Nokia connection
        /// Assumed default is Generic service
        /// </summary>
        public enum ObexFtpService : byte
        {
            Generic = 0,            // Default
            NokiaObexPCSuite = 1,
            NokiaSyncML = 2
        }


        public BluetoothSocketPort(StackType stackType, ObexFtpService obexFtpService) : base()
        {
            // Sets zero delay and a log prefix for this port type on the base stream before any
            // open.
            DelayMilliseconds = 0;
            LogPrefix = "BTSocket";
            mStackType = stackType;
            mObexFtpService = obexFtpService;
        }


        #region implementation of SerialPortStream
        protected override int OpenPort(out int oError)
        {
            // Address text such as "0:1A:7D:DA:71:13" splits into six parts, each parsed as hex
            // into one byte. With fewer parts, the error is set to -1 and 0 is returned without a
            // native call.
            string[] s = CurrentPortName.Split(':');
            if (s.Length < 6)
            {
                oError = -1;
                return 0;
            }

            byte[] bd = new byte[6];
            for (int i = 0; i < s.Length; i++)
                bd[i] = Convert.ToByte(int.Parse(s[i], System.Globalization.NumberStyles.HexNumber));

            // The address length is passed alongside the array and is always 6 here.
            return BTSocketPort_Open2(bd, (int)mStackType, (byte)mObexFtpService, bd.Length, out oError);
        }

        protected override void CancelPending()
        {
            // These overrides use OpenHandle from the base class for every native call.
            BTSocketPort_AbortIO(OpenHandle);
        }

        protected override void ClosePort()
        {
            BTSocketPort_Close(OpenHandle);
        }

        protected override int ReadPort(byte[] oBuffer, int iPos, int iLen, out int oReadSize, int iTimeout)
        {
            return BTSocketPort_Read(OpenHandle, oBuffer, iPos, iLen, out oReadSize, iTimeout);
        }

        protected override int WritePort(byte[] iBuffer, int iPos, int iBufferSize, int iTimeout)
        {
            return BTSocketPort_Write(OpenHandle, iBuffer, iPos, iBufferSize, iTimeout);
        }

        protected override void ApplyDelay(int iDelay)
        {
            BTSocketPort_SetReadWriteDelay(OpenHandle, iDelay);
        }
        #endregion

        /// <summary>
        /// Helper method for device addresses as byte array
        /// </summary>
        public void SetBdAddress(byte[] bdAddr)
        {
            // A valid address has 6 bytes
            if (bdAddr.Length < 6)
                return;

            // {0:X} writes no leading zeros, so byte 0x0A becomes "A", which OpenPort's hex parse
            // turns back into the same byte.
            String formatString = "{0:X}:{1:X}:{2:X}:{3:X}:{4:X}:{5:X}";
            String bdAddrString = String.Format(formatString, bdAddr[0], bdAddr[1], bdAddr[2], bdAddr[3], bdAddr[4], bdAddr[5]);
            this.SetBdAddressText(bdAddrString);
        }

        /// <summary>
        /// Helper method for device addresses as string
        /// </summary>
        public void SetBdAddressText(string iBdAddr)
        {
            // The address text is handed to the base Open as the port name.
            Open(iBdAddr);
        }
    }
}
