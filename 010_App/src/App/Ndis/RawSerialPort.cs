using System;
using System.Runtime.InteropServices;
using CiscoVpn;

namespace App.Ndis {
    /// <summary>
    /// SerialPortStream backed by serialportLib.dll. The base class drives open, read, write and
    /// close through the overrides below.
    /// </summary>
    public class RawSerialPort : SerialPortStream {

        // Imports from serialportLib.dll
        protected bool useQualcommNdis = false; // QualcommNdis Flag

        /// <summary>
        /// Service type passed to RawPortQualcommNdis_Open.
        /// </summary>
        private const int QcNdisServiceType = 1;

        /// <summary>
        /// EntryPoint must match the exported name exactly. The port name is passed as UTF-16.
        /// </summary>
        [DllImport("serialportLib.dll", EntryPoint = "RawPort_Open2", CharSet = CharSet.Unicode)]
        static extern int RawOpen([MarshalAs(UnmanagedType.LPWStr)] String iPortName, out int oError); // Raw_Open, open serial port (Raw port)

        [DllImport("serialportLib.dll", EntryPoint = "RawPortQualcommNdis_Open", CharSet = CharSet.Unicode)]
        static extern int RawOpenQualcommNdis([MarshalAs(UnmanagedType.LPWStr)] String iPortName, int serviceType, out int oError); // Raw_Open, open serial port (Qualcomm Ndis)

        [DllImport("serialportLib.dll", EntryPoint = "RawPort_AbortIO")]
        static extern void RawAbortIO(int iPort); // Raw_AbortIO, abort I/O immediatly (without trying to send or receive data)

        [DllImport("serialportLib.dll", EntryPoint = "RawPort_Close")]
        static extern void RawClose(int iPort); // Raw_Close, close Serial port and unregister everything    

        [DllImport("serialportLib.dll", EntryPoint = "RawPort_Read")]
        static extern int RawRead(int iPort, byte[] oBuffer, int iPos, int iLen, out int oReadSize, int iTimeout); // Raw_Read, read data from serial port

        [DllImport("serialportLib.dll", EntryPoint = "RawPort_Write")]
        static extern int RawWrite(int iPort, byte[] iBuffer, int iPos, int iBufferSize, int iTimeout); // Raw_Write, write data to serial port

        [DllImport("serialportLib.dll", EntryPoint = "RawPort_SetReadWriteDelay")]
        static extern void RawSetReadWriteDelay(int iPort, int iDelay); // Raw_SetReadWriteDelay, set delay in ms between read and write operations

        public RawSerialPort() {
            DelayMilliseconds = 0;
            LogPrefix = "Raw";
        }

        /// <summary>
        /// Delay in milliseconds between read and write operations.
        /// </summary>
        public RawSerialPort(int iReadWriteDelay) {
            DelayMilliseconds = iReadWriteDelay;
            LogPrefix = "Raw";
        }

        // Constructor used when implementing an alternative implementation using Qualcomm Ndis
        public RawSerialPort(bool qualcommNdis) {
            this.useQualcommNdis = qualcommNdis;
            DelayMilliseconds = 0;
            LogPrefix = "Raw";
        }

        // Constructor used when implementing an alternative implementation using Qualcomm Ndis and Latency between Read Write 
        public RawSerialPort(int iReadWriteDelay, bool qualcommNdis) {
            this.useQualcommNdis = qualcommNdis;
            DelayMilliseconds = iReadWriteDelay;
            LogPrefix = "Raw";
        }

        /// <summary>
        /// The open variant is fixed at construction. The return value and oError come straight
        /// from the native call.
        /// </summary>
        protected override int OpenPort(out int oError) {
            if (this.useQualcommNdis)
                return RawOpenQualcommNdis(CurrentPortName, QcNdisServiceType, out oError);
            else
                return RawOpen(CurrentPortName, out oError);
        }
        /// <summary>
        /// Aborts immediately, without trying to send or receive pending data.
        /// </summary>
        protected override void CancelPending() {
            RawAbortIO(OpenHandle);
        }
        protected override void ClosePort() {
            RawClose(OpenHandle);
        }

        protected override int ReadPort(byte[] oBuffer, int iPos, int iLen, out int oReadSize, int iTimeout) {
            return RawRead(OpenHandle, oBuffer, iPos, iLen, out oReadSize, iTimeout);
        }

        protected override int WritePort(byte[] iBuffer, int iPos, int iBufferSize, int iTimeout) {
            return RawWrite(OpenHandle, iBuffer, iPos, iBufferSize, iTimeout);
        }

        protected override void ApplyDelay(int iDelay) {
            RawSetReadWriteDelay(OpenHandle, iDelay);
        }


        public void OpenDevice(string iDevicePath) {
            Open(iDevicePath);
        }

    }
}
