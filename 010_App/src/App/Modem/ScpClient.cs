/*
 * Exposes the exports of a native library through one shared instance whose calls all go over a
 * single binding handle. The constructor loads the library, turns five named exports into
 * delegates, then calls the init export over "ncalrpc" to get the binding. If init is missing or
 * fails, every delegate is cleared, so Ping, SendData and GetData return false. Instance is null
 * when construction threw. Dispose or the finalizer releases the binding and unloads the library,
 * at most once.
 */
using System;
using System.Runtime.InteropServices;
using App.Contacts2;
using App.Obex2;

namespace App.Modem
{
    internal class ScpClient : IDisposable
    {
        #region Members
        /// <summary>
        /// Handle from LoadLibrary; it is IntPtr.Zero when loading failed, and in that case no
        /// delegate is set.
        /// </summary>
        protected IntPtr libraryHandle;
        protected InitFunction initFunction;
        protected PingFunction pingFunction;
        protected GetDataFunction getDataFunction;
        protected SendDataFunction sendDataFunction;
        protected ReleaseFunction releaseFunction;
        /// <summary>
        /// Binding filled in by the init export and passed to every later call.
        /// </summary>
        protected IntPtr bindingHandle;
        /// <summary>
        /// 128-byte unmanaged block passed as the string-binding argument to both init and release.
        /// </summary>
        protected IntPtr bufferPointer;
        /// <summary>
        /// Set by the first Dispose so that release and FreeLibrary run at most once.
        /// </summary>
        protected Boolean disposed;
        static ScpClient instance;
        #endregion

        #region Native Delegates
        [return: MarshalAs(UnmanagedType.I1)]
        protected delegate bool InitFunction([MarshalAs(UnmanagedType.LPWStr)] string szProtocol, uint dwAuthenticationLevel, ref IntPtr ophBinding, IntPtr oszStringBinding);

        [return: MarshalAs(UnmanagedType.I1)]
        protected delegate bool PingFunction(IntPtr hBinding);

        /// <summary>
        /// pCommand is marshalled as a fixed 16-element array, and ulBufferLength is passed by
        /// reference so the native side can report a length back.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        protected delegate bool GetDataFunction(IntPtr hBinding, [MarshalAs(UnmanagedType.LPWStr)] string szDevicePath, [MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] pCommand, byte[] pBuffer, ref uint ulBufferLength);

        protected delegate void ReleaseFunction(ref IntPtr phBinding, IntPtr szStringBinding);

        [return: MarshalAs(UnmanagedType.I1)]
        protected delegate bool SendDataFunction(IntPtr hBinding, [MarshalAs(UnmanagedType.LPWStr)] string szDevicePath, [MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] pCommand, byte[] pBuffer, uint ulBufferLength);
        #endregion

        #region Constructor - Destructor
        /// <summary>
        /// Builds the single instance when the type is first used; if the constructor throws, the
        /// exception is logged and Instance stays null, so callers must check for null.
        /// </summary>
        static ScpClient()
        {
            try
            {
                instance = new ScpClient();
            }
            catch (Exception e)
            {
                Log.LogError("Unable to initialize QuasatoSCPLib : {0}", new object[] { e.Message });
            }
        }

        public static ScpClient Instance
        {
            get
            {
                return instance;
            }
        }

        protected ScpClient()
        {
            bindingHandle = IntPtr.Zero;
            // bindingHandle starts at zero so the init export's output parameter begins empty.
            bufferPointer = Marshal.AllocHGlobal(128);

            libraryHandle = FileTypeNames.LoadLibrary("QuasatoSCPLib.dll");
            if (libraryHandle != IntPtr.Zero)
            {
                IntPtr ptrFunc;

                // Init function
                ptrFunc = FileTypeNames.GetProcAddress(libraryHandle, "SCPInit");
                if (ptrFunc != IntPtr.Zero)
                    initFunction = (InitFunction)Marshal.GetDelegateForFunctionPointer(ptrFunc, typeof(InitFunction));

                // Ping
                ptrFunc = FileTypeNames.GetProcAddress(libraryHandle, "SCPPing");
                if (ptrFunc != IntPtr.Zero)
                    pingFunction = (PingFunction)Marshal.GetDelegateForFunctionPointer(ptrFunc, typeof(PingFunction));

                // Get Data
                ptrFunc = FileTypeNames.GetProcAddress(libraryHandle, "SCPGetData");
                if (ptrFunc != IntPtr.Zero)
                    getDataFunction = (GetDataFunction)Marshal.GetDelegateForFunctionPointer(ptrFunc, typeof(GetDataFunction));

                // Send Data
                ptrFunc = FileTypeNames.GetProcAddress(libraryHandle, "SCPSendData");
                if (ptrFunc != IntPtr.Zero)
                    sendDataFunction = (SendDataFunction)Marshal.GetDelegateForFunctionPointer(ptrFunc, typeof(SendDataFunction));

                // Release
                ptrFunc = FileTypeNames.GetProcAddress(libraryHandle, "SCPRelease");
                if (ptrFunc != IntPtr.Zero)
                    releaseFunction = (ReleaseFunction)Marshal.GetDelegateForFunctionPointer(ptrFunc, typeof(ReleaseFunction));
            }

            // Init is tried only when its export was found. On failure all delegates are nulled,
            // so the proxies behave as if the library were absent and release is never called for
            // a binding that was never made.
            if (initFunction == null || initFunction("ncalrpc", 1, ref bindingHandle, bufferPointer) == false)
            {
                // Unable to initialize SCP Interface
                Log.LogError("Unable to initialize QuasatoSCP API");
                initFunction = null;
                pingFunction = null;
                getDataFunction = null;
                sendDataFunction = null;
                releaseFunction = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Shared by Dispose and the finalizer; release runs only when init succeeded, because a
        /// failed init nulls releaseFunction.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (releaseFunction != null)
                    releaseFunction(ref bindingHandle, bufferPointer);

                if (libraryHandle != IntPtr.Zero)
                    FileTypeNames.FreeLibrary(libraryHandle);

                disposed = true;
            }
        }

        ~ScpClient()
        {
            Dispose(false);
        }
        #endregion

        #region Proxy Functions
        /// <summary>
        /// Returns the native result, or false when the API is unavailable or the call throws, in
        /// which case the error is logged.
        /// </summary>
        public bool Ping()
        {
            if (pingFunction != null)
            {
                try
                {
                    return pingFunction(bindingHandle);
                }
                catch (Exception e)
                {
                    Log.LogError("QuasatoSCPLib::Ping() fatal error {0}", new object[] { e.Message });
                }
            }
            return false;
        }

        /// <summary>
        /// Follows Ping's pattern: false means the native call reported failure, the API is
        /// unavailable, or an exception was logged.
        /// </summary>
        public bool SendData(string strDevicePath, byte[] pCommand, byte[] pBuffer, UInt32 ulBufferLength)
        {
            if (sendDataFunction != null)
            {
                try
                {
                    return sendDataFunction(bindingHandle, strDevicePath, pCommand, pBuffer, ulBufferLength);
                }
                catch (Exception e)
                {
                    Log.LogError("QuasatoSCPLib::SendData() fatal error {0}", new object[] { e.Message });
                }
            }
            return false;
        }

        /// <summary>
        /// ulBufferLength goes in as the size of pBuffer and may come back changed by the native
        /// call; it is left unchanged when the API is unavailable.
        /// </summary>
        public bool GetData(string strDevicePath, byte[] pCommand, byte[] pBuffer, ref UInt32 ulBufferLength)
        {
            if (getDataFunction != null)
            {
                try
                {
                    return getDataFunction(bindingHandle, strDevicePath, pCommand, pBuffer, ref ulBufferLength);
                }
                catch (Exception e)
                {
                    Log.LogError("QuasatoSCPLib::GetData() fatal error {0}", new object[] { e.Message });
                }
            }
            return false;
        }
        #endregion
    }
}
