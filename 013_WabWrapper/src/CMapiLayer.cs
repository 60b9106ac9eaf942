/*
 * Adapts a contact-store wrapper to the IMapi base class. Each contact, folder and profile member
 * forwards to the CWabWrapper held in m_WabWrapper, and returns false or null while that field is
 * null. Task, calendar, message-import and update members return false without touching the
 * wrapper, so only contacts are served. Both Initialize overloads funnel into Init, passing null
 * when no profile is given. Status and log events from the wrapper are relayed through the base
 * class's RaiseStatus and RaiseLog.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using MapiModule;
using MapiLibrary;

namespace WabWrapper
{
    public partial class CMapiLayer : MapiModule.IMapi
    {
        #region Variables
        
        /// <summary>
        /// Returned unchanged by IsInitialized.
        /// </summary>
        private bool m_bComponentInitialized = false;
        private bool m_bDisposed = false;
        private string m_categoryID;
        private CWabWrapper m_WabWrapper;
        private bool m_bLogged = false;        
        private MapiLibrary.Log m_Logger;

        #endregion

        #region Methods

        /// <summary>
        /// Delegates to Init with the caller's profile name and returns Init's long result
        /// unchanged.
        /// </summary>
        public override long Initialize(string profileName)
        {
            return Init(profileName);
        }
        /// <summary>
        /// Same as Initialize(profileName) with a null profile name.
        /// </summary>
        public override long Initialize()
        {
            return Init(null);
        }
        public override bool IsInitialized
        {
            // U1 marshals the bool as a single byte for interop callers, as on the other bool
            // members here.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bComponentInitialized;
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsSupported(MapiLibrary.Folders.FolderItem folder)
        {
            // The wrapper alone decides whether a folder is supported; with no wrapper, every
            // folder is reported unsupported.
            return (m_WabWrapper != null) ? m_WabWrapper.IsSupported(folder) : false;
        }
        public override string DefaultProfile
        {
            get
            {
                // Gives null, not an empty string, when no wrapper is present.
                return (m_WabWrapper != null) ? m_WabWrapper.GetDefaultProfile() : null;
            }
        }
        public override MapiLibrary.Profiles Profiles
        {
            get
            {
                return (m_WabWrapper != null) ? m_WabWrapper.GetProfiles() : null;
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool EnumerateFolders(int folderRestrict)
        {
            // folderRestrict is passed through unchanged, so its meaning is whatever the wrapper
            // gives it.
            return (m_WabWrapper != null) ? m_WabWrapper.EnumerateFolders(folderRestrict) : false;
        }
        public override ArrayList GetFolderCollection
        {
            get
            {
                // Returns the wrapper's collection as it stands, or null when there is no wrapper.
                return (m_WabWrapper != null) ? m_WabWrapper.GetFolderCollection() : null;
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool GetContents(MapiLibrary.Component icomponent)
        {
            // Contents are filled through the wrapper's contact listing, so a component receives
            // only contacts.
            return (m_WabWrapper != null) ? m_WabWrapper.ListContact(icomponent) : false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool UpdateContents(int eventType, string fileName)
        {
            // Reports false for any event type and file name.
            return false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool ReadContact(MapiLibrary.ContactItem contact)
        {
            return (m_WabWrapper != null) ? m_WabWrapper.ReadContact(contact) : false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool WriteContact(MapiLibrary.ContactItem contact)
        {
            return (m_WabWrapper != null) ? m_WabWrapper.WriteContact(contact) : false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool DeleteContact(MapiLibrary.ContactItem contact, MapiLibrary.Component icomponent)
        {
            return (m_WabWrapper != null) ? m_WabWrapper.DeleteContact(contact, icomponent) : false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool CreateContact(MapiLibrary.ContactItem contact, MapiLibrary.Component icomponent)
        {
            return (m_WabWrapper != null) ? m_WabWrapper.CreateContact(contact, icomponent) : false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool ReadContactFromMessage(string filename, MapiLibrary.ContactItem contact)
        {
            // Message files are not read here, and the result is always false.
            return false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool ReadTask(MapiLibrary.TaskItem task)
        {
            // This and every task and calendar member below return false, leaving the item and
            // icomponent untouched.
            return false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool WriteTask(MapiLibrary.TaskItem task)
        {
            return false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool DeleteTask(MapiLibrary.TaskItem task, MapiLibrary.Component icomponent)
        {
            return false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool CreateTask(MapiLibrary.TaskItem task, MapiLibrary.Component icomponent)
        {
            return false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool ReadCalendar(MapiLibrary.CalendarItem calendar)
        {
            return false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool WriteCalendar(MapiLibrary.CalendarItem calendar)
        {
            return false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool DeleteCalendar(MapiLibrary.CalendarItem calendar, MapiLibrary.Component icomponent)
        {
            return false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool CreateCalendar(MapiLibrary.CalendarItem calendar, MapiLibrary.Component icomponent)
        {
            return false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsWinVistaOrAbove()
        {
            // True only when the platform is Win32NT and the major version is at least 6; for
            // example, 6.1 passes and 5.1 fails.
            return ((Environment.OSVersion.Platform == PlatformID.Win32NT) &&
                (Environment.OSVersion.Version.Major >= 6));
        }

        #region Events from CWabWrapper
        protected void mapiWrapper_Status(MapiLibrary.MapiEvent mevent)
        {
            // Handler for the wrapper's status event; it re-raises the same MapiEvent to this
            // layer's subscribers.
            base.RaiseStatus(mevent);
        }

        protected void mapiWrapper_Log(string category, MapiLibrary.Log.ESeverity severity,string text)
        {
            // Relays a wrapper log entry with its category, severity and text unchanged.
            base.RaiseLog(category, severity, text);
        }
        #endregion
        
        #endregion
    }
}
