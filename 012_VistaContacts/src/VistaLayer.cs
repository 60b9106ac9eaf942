/*
 * Adapts the host's IMapi contract to two Windows back ends: a WindowsContacts object for contact
 * folders and a WindowsCalendars object for calendar and task folders. The constructor records the
 * static instance and wires two paths into the base class: back-end events travel through
 * DlgtEvent to RaiseStatus, and this layer's own log messages travel through LogEvent to RaiseLog.
 * Initialize must run before the item methods do anything, because it creates both back ends, and
 * only when the OS check passes. Until then, every forwarding method returns false, null or an
 * empty string. Uninitialize disposes both back ends and clears the fields, which lets Initialize
 * run again.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using System.Diagnostics;

using MapiModule;
using MapiLibrary;

namespace VistaContacts
{
	 /// <summary>
	 /// Layer between Vista MAPI and public
	 /// </summary>
     public class VistaLayer : MapiModule.IMapi
    {
        /// <summary>
        /// Category for logging
        /// </summary>
	    private const string categorie = "Vista";

        /// <summary>
        /// Interface to the contacts
        /// </summary>
        private WindowsContacts wincontacts;

        /// <summary>
        /// Interface to the calendar
        /// </summary>
        private WindowsCalendars wincalendars;

        /// <summary>
        /// MAPI event handler
        /// </summary>
        private DelegateEvent DlgtEvent;

        /// <summary>
        /// Instance of the class
        /// </summary>
        public static VistaLayer instance;
        
        /// <summary>
        /// Log event
        /// </summary>
        private event Log.LogHandler LogEvent;

        /// <summary>
        /// Structure of the folders
        /// </summary>
        private Folders Folders;

        /// <summary>
        /// Constructor
        /// </summary>
        public VistaLayer()
            : base()
        {
            // Static reference returned by GetInstance; each new VistaLayer replaces it, so the
            // last one constructed wins.
            instance = this;
            // LogEvent has no subscriber yet at this point, so this message reaches only Trace,
            // not RaiseLog.
            Info("VistaLayer()");
            
            // This single Folders object is reused: EnumerateFolders clears and refills it, and
            // GetFolderCollection hands out its list.
            Folders = new Folders();

            // Stored once so that both back ends receive the same delegate, which forwards their
            // events to RaiseStatus.
            DlgtEvent = RaiseEvent;

            LogEvent += new Log.LogHandler(VistaLayer_LogEvent);
        }

        /// <summary>
        /// Initialization
        /// </summary>
        /// <returns>0L or the handle of the MAPI session</returns>
        public override long Initialize()
        {
            // The overload below never reads profileName, so passing null makes both overloads
            // behave the same.
            return Initialize(null);
        }
        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="profileName">profile for MAPI</param>
        /// <returns>0L or the handle of the MAPI session</returns>
        public override long Initialize(string profileName)
        {
            // Stays NotInitialized when the OS check fails, so on such hosts the failure is logged
            // and NotInitialized is returned.
            long sc = MapiErrorLevel.NotInitialized;
            
            Info("Vista Initializing...");
            
            if (IsWinVistaOrAbove)
            { 
                try
                {
                    // Either back end being set counts as already initialized; Uninitialize nulls
                    // both, so this branch can be taken again afterwards.
                    if (wincontacts == null && wincalendars == null)
                    {
                        wincontacts = new WindowsContacts(DlgtEvent);
                        wincalendars = new WindowsCalendars(DlgtEvent);

                        // Constructing the objects is not enough; success needs both to report
                        // IsInitialized, as combined in the IsInitialized property.
                        if (this.IsInitialized)
                        {
                            sc = MapiErrorLevel.Successful;
                        }
                        else
                        {
                            sc = MapiErrorLevel.NotInitialized;
                        }
                    }
                    else
                    {
                        sc = MapiErrorLevel.AlreadyInitialized;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from either constructor is logged and turned into
                    // NotInitialized instead of propagating to the caller.
                    Error(string.Format("VistaContacts failed: {0}", ex.Message));
                    sc = MapiErrorLevel.NotInitialized;
                }
            }

            // Only Successful logs completion; AlreadyInitialized and NotInitialized both log the
            // failure message.
            if (sc == MapiErrorLevel.Successful)
            {
                Info("Vista Initialize() = completed");
            }
            else
            {
                Error("Vista Initialize() = failed");
            }

            return sc;
        }

        public override long Uninitialize()
        {
            // Disposes and nulls both back ends; the result is Successful even when nothing had
            // been initialized.
            Dispose(true);
            return MapiErrorLevel.Successful;
        }

        public override bool IsInitialized
        {
            get
            {
                // True only when both back ends exist and both report initialized; one working
                // back end alone gives false, which also makes ClientVersion return
                // OutlookUnknown.
                return (((wincontacts != null) && (wincontacts.IsInitialized))
                    && ((wincalendars != null) && (wincalendars.IsInitialized)));
                
            }
        }

        public override bool IsSupported(Folders.FolderItem folder)
        {
            // Contact goes to wincontacts, Calendar and Task to wincalendars, anything else gives
            // false. For example, Contact with wincontacts null falls into the second branch and
            // returns false, since Contact is neither Calendar nor Task.
            if (wincontacts != null && (folder == Folders.FolderItem.Contact))
            {
                return wincontacts.IsSupported(folder);
            }
            else if (wincalendars != null)
            {
                if (folder == Folders.FolderItem.Calendar || folder == Folders.FolderItem.Task)
                {
                    return wincalendars.IsSupported(folder);
                }
            }
            return false;
        }

        public override string DefaultProfile
        {
            get
            {
                // Before Initialize, or after Uninitialize, there is no back end to ask, so an
                // empty string is returned.
                if (wincontacts == null)
                {
                    return "";
                }
                return wincontacts.GetDefaultProfile;
            }
        }

        public override Profiles Profiles
        {
            get
            {
                // Returns null rather than an empty collection when uninitialized, so callers must
                // check for it.
                if (wincontacts == null)
                {
                    return null;
                }
                return wincontacts.GetProfiles;
            }
        }

        /// <summary>
        /// While initialized this is WAB, the client type that the contacts and calendars carry in
        /// their folders and events, so that the host can match those events to this layer.
        /// </summary>
        public override Folders.Pim ClientVersion
        {
            get
            {
                // Follows IsInitialized, so it needs both back ends, not just one.
                if (IsInitialized)
                {
                    return Folders.Pim.WAB;
                }
                else
                {
                    return Folders.Pim.OutlookUnknown;
                }
            }
        }

        public override bool EnumerateFolders(int folderRestrict)
        {
            // Both the structure and its collection are emptied first, so a false result leaves
            // GetFolderCollection empty rather than holding the previous enumeration.
            Folders.Clear();
            Folders.GetCollection.Clear();

            // A mask with the Contacts bit goes to contacts only, even if Calendar or Tasks bits
            // are also set; for example, Contacts|Calendar enumerates contacts and returns their
            // result. Only without the Contacts bit does wincalendars get the request, and it
            // receives the whole mask.
            if (wincontacts != null && ((folderRestrict & (int)Folders.Restrict.Contacts) == (int)Folders.Restrict.Contacts))
            {
                return wincontacts.EnumerateFolders(Folders, folderRestrict);
            }
            else if (wincalendars != null)
            {
                if (((folderRestrict & (int)Folders.Restrict.Calendar) == (int)Folders.Restrict.Calendar)
                    || ((folderRestrict & (int)Folders.Restrict.Tasks) == (int)Folders.Restrict.Tasks))
                {
                    return wincalendars.EnumerateFolders(Folders, folderRestrict);
                }
            }
            
            return false;
        }
        public override ArrayList GetFolderCollection
        {
            get
            {
                // The list is owned by Folders and is cleared by the next EnumerateFolders call.
                return Folders.GetCollection;
            }
        }

        public override bool GetContents(Component icomponent)
        {
            bool retVal = false;
            if (icomponent != null)
            {
                // ObjectType is compared against FolderItem values to pick the back end, the same
                // split as IsSupported uses.
                int objType = icomponent.ObjectType;

                if (this.wincontacts != null && objType == (int)Folders.FolderItem.Contact)
                {
                    retVal = this.wincontacts.GetContents(icomponent);
                }
                else if (this.wincalendars != null)
                {
                    if (objType == (int)Folders.FolderItem.Calendar || objType == (int)Folders.FolderItem.Task)
                    {
                        retVal = this.wincalendars.GetContents(icomponent);
                    }
                }
            }
            return retVal;
        }

        public override bool UpdateContents(int eventType, string fileName)
        {
            bool retVal = false;
            // Only the contacts back end receives these updates; nothing is passed to wincalendars
            // here.
            if (this.wincontacts != null)
            {
                retVal = this.wincontacts.UpdateContents(eventType, fileName);
            }

            return retVal;
        }

        public override bool ReadContact(ContactItem ci)
        {
            bool retVal = false;
            if (this.wincontacts != null)
            {
                // Contact operations all go to wincontacts and return false while it is null.
                retVal = this.wincontacts.ReadContact(ci);
            }
            return retVal;
        }

        public override bool WriteContact(ContactItem ci)
        {
            bool retVal = false;
            if (this.wincontacts != null)
            {
                retVal = this.wincontacts.WriteContact(ci);
            }
            return retVal;
        }

        public override bool DeleteContact(ContactItem ci, Component icomponent)
        {
			bool retVal = false;
			if (this.wincontacts != null)
			{
				retVal = this.wincontacts.DeleteContact(ci, icomponent);
			}
			return retVal;	
        }

        public override bool CreateContact(ContactItem ci, Component icomponent)
        {
			bool retVal = false;
			if (this.wincontacts != null)
			{
				retVal = this.wincontacts.CreateContact(ci, icomponent);
			}
			return retVal;	
        }

        public override bool ReadContactFromMessage(string filename, ContactItem ci)
        {
            // Always false, whatever the arguments.
            return false;
        }

        public override bool ReadTask(TaskItem ti)
        {
            bool retVal = false;
            if (this.wincalendars != null)
            {
                // Task and calendar operations all go to wincalendars and return false while it is
                // null.
                retVal = this.wincalendars.ReadTask(ti);
            }
            return retVal;
        }

        public override bool WriteTask(TaskItem ti)
        {
            bool retVal = false;
            if (this.wincalendars != null)
            {
                retVal = this.wincalendars.WriteTask(ti);
            }
            return retVal;
        }

        public override bool DeleteTask(TaskItem ti, Component icomponent)
        {
			bool retVal = false;
			if (this.wincalendars != null)
			{
				retVal = this.wincalendars.DeleteTask(ti, icomponent);
			}
			return retVal;	
        }

        public override bool CreateTask(TaskItem ti, Component icomponent)
        {
			bool retVal = false;
			if (this.wincalendars != null)
			{
				retVal = this.wincalendars.CreateTask(ti, icomponent);
			}
			return retVal;	
        }

        public override bool ReadCalendar(CalendarItem ci)
        {
            bool retVal = false;
            if (this.wincalendars != null)
            {
                retVal = this.wincalendars.ReadCalendar(ci);
            }
            return retVal;
        }

        public override bool WriteCalendar(CalendarItem ci)
        {
            bool retVal = false;
            if (this.wincalendars != null)
            {
                retVal = this.wincalendars.WriteCalendar(ci);
            }
            return retVal;
        }

        public override bool DeleteCalendar(CalendarItem ci, Component icomponent)
        {
			bool retVal = false;
			if (this.wincalendars != null)
			{
				retVal = this.wincalendars.DeleteCalendar(ci, icomponent);
			}
			return retVal;	
        }

        public override bool CreateCalendar(CalendarItem ci, Component icomponent)
        {
            bool retVal = false;
            if (this.wincalendars != null)
            {
                retVal = this.wincalendars.CreateCalendar(ci, icomponent);
            }
            return retVal;
        }

        protected override void Dispose(bool calledByUser)
        {
            // Each back end is disposed when present and its field nulled either way, so repeated
            // calls are harmless and IsInitialized turns false afterwards.
            if (wincontacts != null)
            {
                this.wincontacts.Dispose();
            }
            wincontacts = null;

            if (wincalendars != null)
            {
                this.wincalendars.Dispose();
            }
            wincalendars = null;
        }

        /// <summary>
        /// Raise an Mapi event to the module Mapi
        /// </summary>
        /// <param name="evt"></param>
        private void RaiseEvent(MapiEvent evt)
        {
            // Target of DlgtEvent: back-end events reach the host through the base class's
            // RaiseStatus.
            base.RaiseStatus(evt);
        }
        private void VistaLayer_LogEvent(string iCategory, Log.ESeverity iSeverity, string iText)
        {
            // Subscribed to LogEvent in the constructor; passes the "Vista" category, severity and
            // text on to the base class.
            base.RaiseLog(iCategory, iSeverity, iText);
        }

        /// <summary>
        /// Logging
        /// </summary>
        /// <param name="theString"></param>
        public void Debug(string theString)
        {
            // Every message goes to Trace first, even without a handler; the prefix marks the
            // severity in trace output.
            Trace.WriteLine("Debug: " + theString);
            // Covers the window in the constructor before the handler is attached.
            if (LogEvent != null)
            {
                LogEvent(categorie, Log.ESeverity.DEBUG, theString);
            }
        }
        /// <summary>
        /// Logging
        /// </summary>
        /// <param name="theString"></param>
        public void Info(string theString)
        {
            Trace.WriteLine("Info: " + theString);
            if (LogEvent != null)
            {
                LogEvent(categorie, Log.ESeverity.INFO, theString);
            }
        }
        /// <summary>
        /// Logging
        /// </summary>
        /// <param name="theString"></param>
        public void Warning(string theString)
        {
            Trace.WriteLine("Warning: " + theString);
            if (LogEvent != null)
            {
                LogEvent(categorie, Log.ESeverity.WARNING, theString);
            }
        }
        /// <summary>
        /// Logging
        /// </summary>
        /// <param name="theString"></param>
        public void Error(string theString)
        {
            Trace.WriteLine("Error: " + theString);
            if (LogEvent != null)
            {
                LogEvent(categorie, Log.ESeverity.ERROR, theString);
            }

        }
        public static VistaLayer GetInstance()
        {
            // Null until a VistaLayer has been constructed.
            return instance;
        }
        private static bool IsWinVista
        {
            get
            {
                // Matches exactly version 6.0 on Win32NT; Initialize uses IsWinVistaOrAbove
                // instead.
                return System.Environment.OSVersion.Platform == PlatformID.Win32NT &&
                    System.Environment.OSVersion.Version.Major == 6 &&
                    System.Environment.OSVersion.Version.Minor == 0;
            }
        }
        /// <summary>
        /// Version 6 and above are accepted, so later Windows versions pass as well; IsWinVista
        /// matches only 6.0. A Unix host is accepted too: there the contacts and calendar
        /// libraries' stand-ins serve what Windows would.
        /// </summary>
        private static bool IsWinVistaOrAbove
        {
            get
            {
                // The && binds tighter than ||, so this reads Unix || (Win32NT && Major >= 6). For
                // example, Win32NT 5.1 gives false and Win32NT 6.1 gives true.
                return System.Environment.OSVersion.Platform == PlatformID.Unix ||
                    System.Environment.OSVersion.Platform == PlatformID.Win32NT &&
                    System.Environment.OSVersion.Version.Major >= 6;
            }
        }
    }
}
