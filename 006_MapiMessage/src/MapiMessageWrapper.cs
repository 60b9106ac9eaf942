/*
 * Holds a pointer to a native message and passes work on it to NativeMethods. The pointer starts
 * at zero. Uninitialize hands a non-zero pointer to the native uninitialize and delete calls and
 * then zeroes it, and ReadContactFromMessage calls into native code only while the pointer is
 * non-zero.
 */
using System;
using System.Runtime.InteropServices;
using MapiLibrary;

namespace MapiMessage
{
    public class MapiMessageWrapper
    {
        protected bool m_bInitialized;
        protected IntPtr m_pMessage;

        //-------------------------------------------------------------------------
        // Function: MapiMessageWrapper()
        // Synopsis: Constructor
        //-------------------------------------------------------------------------
        public MapiMessageWrapper() 
        {
            m_bInitialized = false;
            m_pMessage = IntPtr.Zero;
        }

        //-------------------------------------------------------------------------
        // Function: Uninitialize()
        // Synopsis: Clean up.
        //-------------------------------------------------------------------------
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool Uninitialize()
        {
            if (m_pMessage != IntPtr.Zero)
            {
                NativeMethods.UninitializeMessage(m_pMessage);
                NativeMethods.DeleteMessage(m_pMessage, 1u);
                // Zeroing the pointer makes a second Uninitialize skip the native calls, and
                // ReadContactFromMessage returns false until the pointer is set again.
                m_pMessage = IntPtr.Zero;
            }

            m_bInitialized = false;

            return true;
        }

        //-------------------------------------------------------------------------
        // Function: ReadContactFromMessage()
        //-------------------------------------------------------------------------
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool ReadContactFromMessage(string fileName, ContactItem contact)
        {
            if (m_pMessage != IntPtr.Zero)
            {
               return NativeMethods.ReadContactFromMessage(m_pMessage, fileName, contact);
            }

            // With no message pointer, no native read is tried and this method leaves the contact
            // unchanged.
            return false;
        }

    }
}
