namespace q
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Simple MAPI (mapi32.dll): a session with the user's mail program, and a message with one
    /// attachment that the user completes and sends from the mail program. Where the mail program
    /// or mapi32.dll is missing, Logon returns false and GetLastError() tells why.
    /// </summary>
    public class SimpleMapi
    {
        private const int SuccessSuccess = 0;
        private const int MapiLogonUi = 0x00000001;
        private const int MapiDialog = 0x00000008;
        private const int MapiNewSession = 0x00000002;

        private IntPtr session = IntPtr.Zero;
        private IntPtr window = IntPtr.Zero;
        private string lastError = "";

        /// <summary>
        /// Opens the MAPI session of the window iHandle; false when there is none.
        /// </summary>
        public bool Logon(IntPtr iHandle)
        {
            window = iHandle;
            try
            {
                int result = MAPILogon(iHandle, null, null, MapiLogonUi | MapiNewSession, 0, out session);
                if (result != SuccessSuccess)
                {
                    lastError = "MAPILogon " + result;
                    session = IntPtr.Zero;
                    return false;
                }
                return true;
            }
            catch (DllNotFoundException e)
            {
                lastError = e.Message;
                return false;
            }
            catch (EntryPointNotFoundException e)
            {
                lastError = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Why the last call failed.
        /// </summary>
        public string GetLastError()
        {
            return lastError;
        }

        /// <summary>
        /// Opens a new message of the mail program with iSubject, iBody and the file iAttachment;
        /// false when it could not.
        /// </summary>
        public bool SendMail(string iSubject, string iBody, string iAttachment)
        {
            MapiFileDesc file = new MapiFileDesc();
            file.position = -1;
            file.path = iAttachment;
            file.name = Path.GetFileName(iAttachment);
            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            IntPtr files = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(file, files, false);
                MapiMessage message = new MapiMessage();
                message.subject = iSubject;
                message.noteText = iBody;
                message.fileCount = 1;
                message.files = files;
                int result = MAPISendMail(session, window, message, MapiDialog | MapiLogonUi, 0);
                if (result != SuccessSuccess)
                {
                    lastError = "MAPISendMail " + result;
                    return false;
                }
                return true;
            }
            catch (DllNotFoundException e)
            {
                lastError = e.Message;
                return false;
            }
            finally
            {
                Marshal.DestroyStructure(files, typeof(MapiFileDesc));
                Marshal.FreeHGlobal(files);
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }

        [DllImport("mapi32.dll", CharSet = CharSet.Ansi)]
        private static extern int MAPILogon(IntPtr hwnd, string profileName, string password, int flags, int reserved, out IntPtr session);

        [DllImport("mapi32.dll", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);
    }
}
