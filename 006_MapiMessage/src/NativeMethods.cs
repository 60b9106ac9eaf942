// Stand-in for the host: the native half of the Outlook .msg reader (its message functions are
// not available here). No message is ever read: ReadContactFromMessage returns false and the
// other calls do nothing.
using System;
using MapiLibrary;

namespace MapiMessage
{
    /// <summary>
    /// The native .msg reader's functions that <see cref="MapiMessageWrapper"/> calls.
    /// </summary>
    internal static class NativeMethods
    {
        internal static void UninitializeMessage(IntPtr message)
        {
        }

        internal static void DeleteMessage(IntPtr message, uint flags)
        {
        }

        internal static bool ReadContactFromMessage(IntPtr message, string fileName, ContactItem contact)
        {
            return false;
        }
    }
}
