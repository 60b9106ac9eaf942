using System;
using System.Runtime.InteropServices;

using ActiveSync;
using DriveSwitching;

namespace Quasato.Protocol.WindowsMobile
{
    /// <summary>
    /// The remote stream a handheld function opens (CeRapiInvoke in stream mode): bytes written
    /// to it and read from it with a read timeout. Disposing it releases the COM object.
    /// </summary>
    public class ORAPIStream : IDisposable
    {
        protected IComStream stream;

        public ORAPIStream(IntPtr iStream)
        {
            stream = (IComStream)Marshal.GetObjectForIUnknown(iStream);
        }

        /// <summary>
        /// Seconds a read waits for data.
        /// </summary>
        public int ReadTimeOut
        {
            get
            {
                uint value;
                Marshal.ThrowExceptionForHR(stream.GetFlagValue(StreamOperation.STREAM_TIMEOUT_READ, out value));
                return (int)value;
            }
            set
            {
                Marshal.ThrowExceptionForHR(stream.SetFlagValue(StreamOperation.STREAM_TIMEOUT_READ, (uint)value));
            }
        }

        public void Write(byte[] iData, ulong iCount)
        {
            stream.WriteBytes(iData, (int)iCount, IntPtr.Zero);
        }

        /// <summary>
        /// Reads iCount bytes into oData.
        /// </summary>
        public void Read(byte[] oData, ulong iCount)
        {
            stream.ReadBytes(oData, (int)iCount, IntPtr.Zero);
        }

        public void Dispose()
        {
            if (stream != null)
            {
                Marshal.ReleaseComObject(stream);
                stream = null;
            }
        }
    }
}
