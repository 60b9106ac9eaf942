/*
 * Captures an error code at construction time and turns it into text on demand through
 * FormatMessage. The code comes from CeRapiGetError, or from CeGetLastError when the first is
 * zero. Codes 2100 to 2999 are looked up in netmsg.dll when it can be loaded; all other codes use
 * the system message table. Message throws Win32Exception when no text is found.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace App.Obex
{
    /// <summary>
    ///  Describes a Win32 error code reported by the connected device.
    /// </summary>
    public class Win32ErrorInfo
    {
        // for FormatMessage
        const int FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;
        const int FORMAT_MESSAGE_FROM_HMODULE = 0x00000800;
        const int FORMAT_MESSAGE_FROM_STRING = 0x00000400;
        const int FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;
        const int FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x00000100;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern int FormatMessage(int dwFlags, IntPtr lpSource, int dwMessageId, int dwLanguageId, out IntPtr MsgBuffer, int nSize, IntPtr Arguments);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr LoadLibraryEx([MarshalAs(UnmanagedType.LPTStr)] string lpFileName,
            IntPtr hFile,
            int dwFlags);

        /// <summary>
        ///  Creates an instance holding the last remote API error.
        /// </summary>
        internal Win32ErrorInfo()
        {
            // The code is read once here, so later reads of Message describe this error even if
            // newer ones occur.
            this.errorCode = DetectLastErrorFacility();
            // Language 0 lets FormatMessage pick the language through its own fallback search.
            this.languageId = 0;
        }

        /// <summary>
        ///  Win32 error code.
        /// </summary>
        public int Id { get { return this.errorCode; } }

        /// <summary>
        ///  One-liner message describing the error code.
        /// </summary>
        public string Message
        {
            get
            {
                // IntPtr to the text message.
                IntPtr lpMsgBuf = IntPtr.Zero;
                IntPtr lpNetBuf = IntPtr.Zero;
                IntPtr lpImBuf = IntPtr.Zero;


                // ALLOCATE_BUFFER makes FormatMessage allocate the text and return its pointer in
                // lpMsgBuf. IGNORE_INSERTS leaves %n placeholders unexpanded, since no arguments
                // are passed.
                const int FLAGS = FORMAT_MESSAGE_ALLOCATE_BUFFER | FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS;
                string msg = "";

                int count = -1;
                // A code such as 2250 falls in this range and is looked up in netmsg.dll instead
                // of the system table.
                if ((this.errorCode >= 2100) && (this.errorCode <= 2999))
                {
                    //32 bits: NETMSG.DLL

                    lpNetBuf = LoadLibraryEx("netmsg.dll", IntPtr.Zero, 2);

                    // The value 2 passed to LoadLibraryEx is LOAD_LIBRARY_AS_DATAFILE, so the
                    // module is mapped only as a message source. If the load fails, lpImBuf stays
                    // zero and the system table is used.
                    if (IntPtr.Zero != lpNetBuf)
                    {
                        lpImBuf = lpNetBuf;
                    }
                }

                if (IntPtr.Zero != lpImBuf)
                {
                    // FLAGS already includes FROM_SYSTEM, so the module is searched first and the
                    // system table is searched next.
                    count = FormatMessage(FLAGS | (int)FORMAT_MESSAGE_FROM_HMODULE, lpImBuf,
                        this.errorCode, this.languageId, out lpMsgBuf, 0, IntPtr.Zero);
                }

                else
                {
                    // Here the source handle is zero, which FormatMessage ignores when only
                    // FROM_SYSTEM applies.
                    count = FormatMessage(FLAGS | (int)FORMAT_MESSAGE_FROM_SYSTEM, lpImBuf,
                        this.errorCode, this.languageId, out lpMsgBuf, 0, IntPtr.Zero);
                }

                // FormatMessage returns the number of characters written, or 0 on failure. In that
                // case the parameterless Win32Exception takes its code from the last error the
                // failed call set, which SetLastError = true preserves.
                if (0 != count)
                {
                    msg = Marshal.PtrToStringUni(lpMsgBuf);
                    Marshal.FreeHGlobal(lpMsgBuf);
                }
                else
                {
                    throw new Win32Exception();
                }
                return msg;
            }
        }

        /// <summary>
        /// A nonzero Remote API error takes precedence over the device's last error. If both are
        /// zero, Id is 0.
        /// </summary>
        private static int DetectLastErrorFacility()
        {
            //Remote API failure first
            int id = global::App.Storage.RapiNativeMethods.CeRapiGetError();
            if (id == 0)
                //Then the device's last error
                id = global::App.Storage.RapiNativeMethods.CeGetLastError();
            return id;
        }


        #region DataMembers
        /// <summary>Error code</summary>
        protected int errorCode;

        /// <summary>Language identifier for the returned message</summary>
        protected int languageId;
        #endregion
    }
}
