using System;
using System.IO;
using System.Drawing.Imaging;
using MapiLibrary;
using DDay.iCal;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using DDay.iCal.Serialization;
using Event = DDay.iCal.Components.Event;

namespace VistaContacts
{
    public class WindowsCalendars
    {
        /// <summary>
        /// Path relative to the local application data folder. It is combined with that folder in
        /// UserCalendarsFolder and again in UpdateCalendarsCollection, so both must keep using the
        /// same constant.
        /// </summary>
        private const string CalendarsFolder = @"Microsoft\Windows Calendar\Calendars";
        private const string CalendarsSearch = "*.ics";
        private const string CalendarExt = ".ics";

        /// <summary>
        /// Gates creation of the FileSystemWatcher in CheckCalendars. The watcher is only built
        /// when this is true at construction time, because CheckCalendars runs from the
        /// constructor.
        /// </summary>
        private bool UseNotifications = false;
        private bool windowsCalendarsInitialized = false;
        private string userCalendarsFolder;
        /// <summary>
        /// Shared in-memory copy of the loaded calendars. It is rebuilt from disk by each
        /// EnumerateFolders call and searched by GetContents and GetCurrentCalendar. Edits are made
        /// to these objects and then serialized back to each calendar's FullName.
        /// </summary>
        private iCalendarCollection calendarsCol = new iCalendarCollection();
        /// <summary>
        /// Set only when UpdateCalendarsCollection adds a calendar that exists in memory but not on
        /// disk. SaveCalendars writes the collection only while this is true.
        /// </summary>
        private bool calendarsUpdated;
        private System.IO.FileSystemWatcher filesWatcher;
        /// <summary>
        /// Receives a MapiEvent for each create, modify or delete reported by the watcher. It may
        /// be null, in which case CalendarChanged builds the event and drops it.
        /// </summary>
        private DelegateEvent Dlgtcallback = null;

        /// <summary>
        /// The callback is stored before CheckCalendars runs because CheckCalendars may start the
        /// watcher, whose handlers read Dlgtcallback. The initialized flag stays false if the
        /// folder cannot be found or the default calendar cannot be written, and IsSupported then
        /// rejects every folder type.
        /// </summary>
        public WindowsCalendars(DelegateEvent callback)
        {
            this.windowsCalendarsInitialized = false;

            VistaLayer.GetInstance().Info("WindowsCalendars Initializing...");

            Dlgtcallback = callback;
            this.windowsCalendarsInitialized = CheckCalendars();

            VistaLayer.GetInstance().Info("WindowsCalendars Initialized = " + this.windowsCalendarsInitialized.ToString());
        }

        /// <summary>
        /// Tears down in three steps. It unhooks and disposes the watcher so no more callbacks
        /// arrive, then saves any unsaved calendars, then empties the collection and clears the
        /// initialized flag. After this, IsSupported returns false and lookups find nothing until
        /// EnumerateFolders reloads the collection.
        /// </summary>
        public void Dispose()
        {
            if (filesWatcher != null)
            {
                // Removing a newly constructed delegate works because delegate equality compares
                // target and method, so these lines undo the matching += lines in CheckCalendars.
                filesWatcher.Changed -= new FileSystemEventHandler(filesWatcher_Changed);
                filesWatcher.Created -= new FileSystemEventHandler(filesWatcher_Created);
                filesWatcher.Renamed -= new RenamedEventHandler(filesWatcher_Renamed);
                filesWatcher.Deleted -= new FileSystemEventHandler(filesWatcher_Deleted);
                filesWatcher.Dispose();
                filesWatcher = null;
            }

            // SaveCalendars writes to disk only when calendarsUpdated is set, so in most sessions
            // this step writes nothing and returns true. Edits made through the Write, Create and
            // Delete methods have already been saved one by one.
            if (!SaveCalendars())
                VistaLayer.GetInstance().Error("Error when saving calendars.");

            // Clearing here drops the loaded calendar objects. A later lookup returns null until
            // EnumerateFolders reloads them.
            calendarsCol.Clear();
            windowsCalendarsInitialized = false;
        }

        /// <summary>
        /// Returns true only when construction succeeded and the folder type is CALENDAR or TASK.
        /// Any other type, or any call after Dispose, returns false.
        /// </summary>
        public bool IsSupported(Folders.FolderItem folder)
        {
            if (this.windowsCalendarsInitialized)
            {
                if (folder == Folders.FolderItem.CALENDAR || folder == Folders.FolderItem.TASK)
                { 
                    return true;
                }
            }
            return false;

        }
        /// <summary>
        /// Builds the calendar folder path under local application data and creates the directory
        /// when it is missing. Reading this property therefore has a side effect on disk. Any
        /// exception from the path lookup or from directory creation makes it return null instead
        /// of throwing.
        /// </summary>
        public string UserCalendarsFolder
        {
            get
            {
                string userCalendars = null;
                try
                {
                    string localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    userCalendars = Path.Combine(localApplicationData, CalendarsFolder);
                    if (!Directory.Exists(userCalendars))
                        Directory.CreateDirectory(userCalendars);
                }
                catch
                {
                    // A null result reaches CheckCalendars, where Directory.Exists(null) returns
                    // false, so initialization reports failure.
                    userCalendars = null;
                }
                return userCalendars;
            }
        }

        /// <summary>
        /// Adds one folder per loaded .ics file to the folders list, and returns true when at least
        /// one was added. folderRestrict is a bit mask of FolderItem values. It reloads
        /// calendarsCol from disk on every call, replacing the objects that later lookups use.
        /// </summary>
        public bool EnumerateFolders(Folders folders, int folderRestrict)
        {
            bool bOK = false;

            VistaLayer.GetInstance().Info(">>> WindowsCalendars.EnumerateFolders()");

            int folderType = 0;
            // When both the CALENDAR and TASK bits are set, CALENDAR wins, so a single call lists
            // the files as one type only. A mask with neither bit leaves folderType at 0, which
            // takes the warning branch below.
            if ((folderRestrict & (int)Folders.FolderItem.CALENDAR) == (int)Folders.FolderItem.CALENDAR)
                folderType = (int)Folders.FolderItem.CALENDAR;
            else if ((folderRestrict & (int)Folders.FolderItem.TASK) == (int)Folders.FolderItem.TASK)
                folderType = (int)Folders.FolderItem.TASK;

            if (folderType == (int)Folders.FolderItem.CALENDAR || folderType == (int)Folders.FolderItem.TASK)
            {
                // The reload clears calendarsCol first. If it fails, the collection is left empty
                // or partly filled and no folders are added. If no file loads, the collection
                // holds one unsaved calendar, which is still listed.
                if (this.UpdateCalendarsCollection())
                {
                    foreach (iCalendar iCal in calendarsCol)
                    {
                        if (iCal != null)
                        {
                            try
                            {
                                // The folder key is the calendar's full file path. GetContents,
                                // DeleteTask, CreateTask, DeleteCalendar and CreateCalendar later
                                // match this EntryId against iCal.FullName without regard to case.
                                // For a file named Work.ics, the folder is named Work, EntryId is
                                // the full path of Work.ics, and ParentEntryId is the calendar
                                // directory.
                                string strCalFullName = System.IO.Path.GetFullPath(iCal.FullName);
                                string strCalFolderPath = System.IO.Path.GetDirectoryName(strCalFullName);
                                string strCalName = System.IO.Path.GetFileNameWithoutExtension(strCalFullName);

                                VistaKey folderKey = new VistaKey();
                                folderKey.EntryId = strCalFullName;
                                folderKey.ParentEntryId = strCalFolderPath;

                                // The trailing arguments mark the folder as belonging to the
                                // Windows PIM. The same calendar file is listed as a calendar
                                // folder or as a task folder depending on folderType.
                                folders.AddFolder(strCalName, folderKey, folderType, true, Folders.Pim.Windows);

                                // Success is per file: one bad calendar is logged and skipped, and
                                // the call still returns true if another file was added.
                                bOK = true;
                            }
                            catch (System.Exception ex)
                            { 
                                VistaLayer.GetInstance().Error("Error in EnumerateFolders(): " + ex.Message);
                            }
                        }
                    }

                }
            }
            else
            {
                VistaLayer.GetInstance().Warning("Invalid folder type: " + folderType);
            }

            VistaLayer.GetInstance().Info("<<< WindowsCalendars.EnumerateFolders()=" + bOK.ToString());
            return bOK;
        }
        public bool GetContents(Component icomponent)
        {
            bool bOK = false;
            int count = 0;

            VistaLayer.GetInstance().Info(">>> WindowsCalendars.GetContents()");

            if (icomponent != null && icomponent.ItemKey != null)
            {
                int iType = icomponent.ObjectType;
                if (iType == (int)Folders.FolderItem.CALENDAR || iType == (int)Folders.FolderItem.TASK)
                {
                    ItemsCol entryCol = (ItemsCol)icomponent.ItemsList;
                    // The list is cleared before the lookup, so on any failure the caller sees an
                    // empty list rather than stale items.
                    entryCol.Clear();

                    VistaKey folderKey = (VistaKey)icomponent.ItemKey;
                    if (folderKey != null && folderKey.EntryId != null)
                    {
                        try
                        {
                            // Every calendar is checked, not only the first match. If two loaded
                            // calendars share a path, differing only in case, items from both are
                            // added.
                            foreach (iCalendar iCal in calendarsCol)
                            {
                                if (iCal != null && iCal.FullName != null && iCal.FullName.Length > 0)
                                {
                                    string calendarFilename = iCal.FullName;
                                    // Both sides are lower-cased before comparing, so the match
                                    // ignores case. C:\Cal\Work.ics and c:\cal\work.ics are
                                    // treated as the same file.
                                    if (string.Compare(folderKey.EntryId.ToLower(), calendarFilename.ToLower()) == 0)
                                    {
                                        if (iType == (int)Folders.FolderItem.CALENDAR)
                                        {
                                            foreach (Event evt in iCal.Events)
                                            {
                                                CalendarItem contactItem = new CalendarItem();
                                                if (GetEvent(calendarFilename, evt, contactItem))
                                                {
                                                    entryCol.Add(contactItem);
                                                    bOK = true;
                                                }
                                            }
                                        }
                                        else if (iType == (int)Folders.FolderItem.TASK)
                                        {
                                            foreach (Todo todo in iCal.Todos)
                                            {
                                                TaskItem taskItem = new TaskItem();
                                                if (GetTask(calendarFilename, todo, taskItem))
                                                {
                                                    entryCol.Add(taskItem);
                                                    bOK = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            VistaLayer.GetInstance().Error("Error in GetContents(): " + ex.Message);
                        }

                        // count only feeds the closing log line. It stays 0 when nothing
                        // converted.
                        if (bOK)
                            count = entryCol.GetCollection.Count;
                    }
                    else
                    {
                        VistaLayer.GetInstance().Error("Invalid icomponent.ItemKey.");
                    }
                }
                else
                {
                    VistaLayer.GetInstance().Warning("Invalid object type: " + iType);
                }
            }
            else
            {
                VistaLayer.GetInstance().Error("Invalid icomponent.");
            }

            VistaLayer.GetInstance().Info("<<< WindowsCalendars.GetContent()=" + bOK.ToString() + " " + count.ToString() + " event(s) found");
            return bOK;
        }

        public bool ReadTask(TaskItem ti)
        {
            bool bOK = false;

            VistaLayer.GetInstance().Info(">>> WindowsCalendars.ReadTask()");

            if (ti != null)
            {
                try
                {
                    if (ti.ItemKey != null)
                    {
                        string calendarFullname = ((VistaKey)ti.ItemKey).ParentEntryId;
                        // A null ParentEntryId throws inside GetCurrentCalendar on ToLower. The
                        // surrounding catch logs that and returns false.
                        iCalendar iCal = GetCurrentCalendar(calendarFullname);

                        if (iCal != null && iCal.Todos != null && iCal.Todos.Count > 0)
                        {
                            string uid = ((VistaKey)ti.ItemKey).EntryId;
                            Todo todo = iCal.Todos[uid];
                            // string.Compare here is case-sensitive, unlike the case-insensitive
                            // file path match used to find the calendar.
                            if (todo != null && string.Compare(todo.UID, uid) == 0)
                            {
                                if (GetTask(iCal.FullName, todo, ti))
                                { 
                                    bOK = true;
                                }
                                else
                                {
                                    VistaLayer.GetInstance().Error("GetTask() failed.");
                                }
                            }
                            else
                            {
                                VistaLayer.GetInstance().Error("Invalid Todo or UID.");
                            }
                        }
                        else
                        {
                            VistaLayer.GetInstance().Error("iCalendar object no found : <" + calendarFullname + ">");
                        }
                    }
                    else
                    {
                        VistaLayer.GetInstance().Error("Invalid ItemKey.");
                    }
                }
                catch (System.Exception ex)
                {
                    VistaLayer.GetInstance().Error("WindowsCalendars.ReadTask(): Error when reading task=" + ex.Message);
                    bOK = false;
                }
            }
            else
            {
                VistaLayer.GetInstance().Error("Invalid TaskItem.");
            }

            VistaLayer.GetInstance().Info("<<< WindowsCalendars.ReadTask()=" + bOK.ToString());
            return bOK;
        }
        public bool WriteTask(TaskItem ti)
        {
            bool bOK = false;

            VistaLayer.GetInstance().Info(">>> WindowsCalendars.WriteTask()");

            if (ti != null)
            {
                try
                {
                    if (ti.ItemKey != null)
                    {
                        string calendarFullname = ((VistaKey)ti.ItemKey).ParentEntryId;
                        iCalendar iCal = GetCurrentCalendar(calendarFullname);

                        if (iCal != null && iCal.Todos != null && iCal.Todos.Count > 0)
                        {
                            string uid = ((VistaKey)ti.ItemKey).EntryId;
                            Todo todo = iCal.Todos[uid];
                            if (todo != null && string.Compare(todo.UID, uid) == 0)
                            {
                                if (SetTask(iCal, todo, ti))
                                {
                                    bOK = SaveCalendar(iCal);
                                }
                                else
                                {
                                    VistaLayer.GetInstance().Error("SetTask() failed.");
                                }
                            }
                            else
                            {
                                VistaLayer.GetInstance().Error("Invalid Todo or UID.");
                            }
                        }
                        else
                        {
                            VistaLayer.GetInstance().Error("iCalendar object no found : <" + calendarFullname + ">");
                        }
                    }
                    else
                    {
                        VistaLayer.GetInstance().Error("Invalid ItemKey.");
                    }
                }
                catch (System.Exception ex)
                {
                    VistaLayer.GetInstance().Error("WindowsCalendars.WriteTask(): Error when writing task=" + ex.Message);
                    bOK = false;
                }
            }
            else
            {
                VistaLayer.GetInstance().Error("Invalid TaskItem.");
            }

            VistaLayer.GetInstance().Info("<<< WindowsCalendars.WriteTask()=" + bOK.ToString());
            return bOK;
        }
        public bool DeleteTask(TaskItem ti, Component icomponent)
        {
            bool bOK = false;

            VistaLayer.GetInstance().Info(">>> WindowsCalendars.DeleteTask()");

            if (ti != null && icomponent != null && icomponent.ItemKey != null)
            {
                int iType = icomponent.ObjectType;
                if (iType == (int)Folders.FolderItem.TASK)
                {
                    try
                    {
                        VistaKey folderKey = (VistaKey)icomponent.ItemKey;
                        if (folderKey != null && folderKey.EntryId != null)
                        {
                            // For a folder key, EntryId is the full file path, as set in
                            // EnumerateFolders.
                            iCalendar iCal = GetCurrentCalendar(folderKey.EntryId);

                            if (iCal != null && iCal.Todos != null && iCal.Todos.Count > 0)
                            {
                                if (ti.ItemKey != null)
                                {
                                    string uid = ((VistaKey)ti.ItemKey).EntryId;
                                    Todo todo = iCal.Todos[uid];
                                    if (todo != null && string.Compare(todo.UID, uid) == 0)
                                    {
                                        iCal.RemoveChild(todo);
                                        bOK = SaveCalendar(iCal);
                                    }
                                    else
                                    {
                                        VistaLayer.GetInstance().Error("Invalid Task or UID.");
                                    }
                                }
                            }
                            else
                            {
                                VistaLayer.GetInstance().Error("iCalendar object no found or Tasks collection empty : <" + folderKey.EntryId + ">");
                            }
                        }
                        else
                        {
                            VistaLayer.GetInstance().Error("Invalid icomponent.ItemKey.");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        VistaLayer.GetInstance().Error("WindowsCalendars.DeleteTask(): Error when deleting task=" + ex.Message);
                        bOK = false;
                    }
                }
                else
                {
                    VistaLayer.GetInstance().Warning("Invalid object type: " + iType);
                }
            }
            else
            {
                VistaLayer.GetInstance().Error("Invalid icomponent.");
            }

            VistaLayer.GetInstance().Info("<<< WindowsCalendars.DeleteTask()=" + bOK.ToString());
            return bOK;
        }
        public bool CreateTask(TaskItem ti, Component icomponent)
        {
            bool bOK = false;

            VistaLayer.GetInstance().Info(">>> WindowsCalendars.CreateTask()");

            if (ti != null && icomponent != null && icomponent.ItemKey != null)
            {
                int iType = icomponent.ObjectType;
                if (iType == (int)Folders.FolderItem.TASK)
                {
                    try
                    {
                        VistaKey folderKey = (VistaKey)icomponent.ItemKey;
                        if (folderKey != null && folderKey.EntryId != null)
                        {
                            iCalendar iCal = GetCurrentCalendar(folderKey.EntryId);

                            if (iCal != null)
                            {
                                Todo todo = iCal.Create<Todo>();
                                if (todo != null)
                                {
                                    if (SetTask(iCal, todo, ti))
                                    {
                                        VistaKey key = new VistaKey();
                                        key.EntryId = todo.UID;
                                        key.ParentEntryId = folderKey.EntryId;

                                        ti.ItemKey = key;
                                        bOK = SaveCalendar(iCal);
                                    }
                                    else
                                    {
                                        VistaLayer.GetInstance().Error("SetTask() failed.");
                                    }
                                }
                                else
                                {
                                    VistaLayer.GetInstance().Error("Create <Todo> failed.");
                                }

                            }
                            else
                            {
                                VistaLayer.GetInstance().Error("iCalendar object no found : <" + folderKey.EntryId + ">");
                            }
                        }
                        else
                        {
                            VistaLayer.GetInstance().Error("Invalid icomponent.ItemKey.");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        VistaLayer.GetInstance().Error("WindowsCalendars.CreateTask(): Error when creating task=" + ex.Message);
                        bOK = false;
                    }
                }
                else
                {
                    VistaLayer.GetInstance().Warning("Invalid object type: " + iType);
                }
            }
            else
            {
                VistaLayer.GetInstance().Error("Invalid icomponent.");
            }

            VistaLayer.GetInstance().Info("<<< WindowsCalendars.CreateTask()=" + bOK.ToString());
            return bOK;
        }
        /// <summary>
        /// Refreshes ci from the event named by its key. It is the event counterpart of ReadTask.
        /// It returns false when the calendar is missing, holds no events, or has no event with
        /// that UID.
        /// </summary>
        public bool ReadCalendar(CalendarItem ci)
        {
            bool bOK = false;

            VistaLayer.GetInstance().Info(">>> WindowsCalendars.ReadCalendar()");

            if (ci != null)
            {
                try
                {
                    if (ci.ItemKey != null)
                    {
                        string calendarFullname = ((VistaKey)ci.ItemKey).ParentEntryId;
                        iCalendar iCal = GetCurrentCalendar(calendarFullname);

                        if (iCal != null && iCal.Events != null && iCal.Events.Count > 0)
                        {
                            string uid = ((VistaKey)ci.ItemKey).EntryId;
                            // Lookup by UID through the Events indexer, followed by an exact,
                            // case-sensitive UID check before the result is used.
                            Event evt = iCal.Events[uid];
                            if (evt != null && string.Compare(evt.UID, uid) == 0)
                            {
                                // A GetEvent failure is already logged inside GetEvent, so no
                                // extra error is written here.
                                if (GetEvent(iCal.FullName, evt, ci))
                                { 
                                    bOK = true;
                                }
                            }
                            else
                            {
                                VistaLayer.GetInstance().Error("Invalid Event or UID.");
                            }
                        }
                        else
                        {
                            VistaLayer.GetInstance().Error("iCalendar object no found : <" + calendarFullname + ">");
                        }
                    }
                    else
                    {
                        VistaLayer.GetInstance().Error("Invalid ItemKey.");
                    }
                }
                catch (System.Exception ex)
                {
                    VistaLayer.GetInstance().Error("WindowsCalendars.ReadCalendar(): Error when reading event=" + ex.Message);
                    bOK = false;
                }
            }
            else
            {
                VistaLayer.GetInstance().Error("Invalid CalendarItem.");
            }

            VistaLayer.GetInstance().Info("<<< WindowsCalendars.ReadCalendar()=" + bOK.ToString());
            return bOK;
        }
        /// <summary>
        /// Applies ci to the existing event named by its key and rewrites the calendar file.
        /// SetEvent returns false when ci carries no usable start date, and in that case nothing is
        /// saved.
        /// </summary>
        public bool WriteCalendar(CalendarItem ci)
        {
            bool bOK = false;

            VistaLayer.GetInstance().Info(">>> WindowsCalendars.WriteCalendar()");

            if (ci != null)
            {
                try
                {
                    if (ci.ItemKey != null)
                    {
                        string calendarFullname = ((VistaKey)ci.ItemKey).ParentEntryId;
                        iCalendar iCal = GetCurrentCalendar(calendarFullname);

                        if (iCal != null && iCal.Events != null && iCal.Events.Count > 0)
                        {
                            string uid = ((VistaKey)ci.ItemKey).EntryId;
                            Event evt = iCal.Events[uid];
                            if (evt != null && string.Compare(evt.UID, uid) == 0)
                            {
                                // SetEvent may have changed the summary, description and alarms
                                // before it returned false. Those changes stay in memory unsaved.
                                if (SetEvent(iCal, evt, ci))
                                {
                                    bOK = SaveCalendar(iCal);
                                }
                                else
                                {
                                    VistaLayer.GetInstance().Error("SetEvent() failed.");
                                }
                            }
                            else
                            {
                                VistaLayer.GetInstance().Error("Invalid Event or UID.");
                            }
                        }
                        else
                        {
                            VistaLayer.GetInstance().Error("iCalendar object no found : <" + calendarFullname + ">");
                        }
                    }
                    else
                    {
                        VistaLayer.GetInstance().Error("Invalid ItemKey.");
                    }
                }
                catch (System.Exception ex)
                {
                    VistaLayer.GetInstance().Error("WindowsCalendars.WriteCalendar(): Error when writing event=" + ex.Message);
                    bOK = false;
                }
            }
            else
            {
                VistaLayer.GetInstance().Error("Invalid CalendarItem.");
            }

            VistaLayer.GetInstance().Info("<<< WindowsCalendars.WriteCalendar()=" + bOK.ToString());
            return bOK;
        }
        /// <summary>
        /// Removes the event named by ci's key from the calendar named by the folder key, then
        /// saves. It mirrors DeleteTask, and accepts only CALENDAR folders.
        /// </summary>
        public bool DeleteCalendar(CalendarItem ci, Component icomponent)
        {
            bool bOK = false;

            VistaLayer.GetInstance().Info(">>> WindowsCalendars.DeleteCalendar()");

            if (ci != null && icomponent != null && icomponent.ItemKey != null)
            {
                int iType = icomponent.ObjectType;
                if (iType == (int)Folders.FolderItem.CALENDAR)
                {
                    try
                    {
                        VistaKey folderKey = (VistaKey)icomponent.ItemKey;
                        if (folderKey != null && folderKey.EntryId != null)
                        {
                            // The folder key's EntryId is the calendar file path, matched without
                            // regard to case.
                            iCalendar iCal = GetCurrentCalendar(folderKey.EntryId);

                            if (iCal != null && iCal.Events != null && iCal.Events.Count > 0)
                            {
                                if (ci.ItemKey != null)
                                {
                                    string uid = ((VistaKey)ci.ItemKey).EntryId;
                                    Event evt = iCal.Events[uid];
                                    if (evt != null && string.Compare(evt.UID, uid) == 0)
                                    {
                                        // RemoveChild drops the event from the loaded calendar,
                                        // and the save then rewrites the file without it.
                                        iCal.RemoveChild(evt);
                                        bOK = SaveCalendar(iCal);
                                    }
                                    else
                                    {
                                        VistaLayer.GetInstance().Error("Invalid Event or UID.");
                                    }
                                }
                            }
                            else
                            {
                                VistaLayer.GetInstance().Error("iCalendar object no found or Events collection empty : <" + folderKey.EntryId + ">");
                            }
                        }
                        else
                        {
                            VistaLayer.GetInstance().Error("Invalid icomponent.ItemKey.");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        VistaLayer.GetInstance().Error("WindowsCalendars.DeleteCalendar(): Error when deleting event=" + ex.Message);
                        bOK = false;
                    }
                }
                else
                {
                    VistaLayer.GetInstance().Warning("Invalid object type: " + iType);
                }
            }
            else
            {
                VistaLayer.GetInstance().Error("Invalid icomponent.");
            }

            VistaLayer.GetInstance().Info("<<< WindowsCalendars.DeleteCalendar()=" + bOK.ToString());
            return bOK;
        }
        /// <summary>
        /// Creates an event in the calendar named by the folder key, fills it from ci, sets ci's
        /// key to the new UID and the file path, and saves. An empty calendar is accepted.
        /// </summary>
        public bool CreateCalendar(CalendarItem ci, Component icomponent)
        {
            bool bOK = false;

            VistaLayer.GetInstance().Info(">>> WindowsCalendars.CreateCalendar()");

            if (ci != null && icomponent != null && icomponent.ItemKey != null)
            {
                int iType = icomponent.ObjectType;
                if (iType == (int)Folders.FolderItem.CALENDAR)
                {
                    try
                    {
                        VistaKey folderKey = (VistaKey)icomponent.ItemKey;
                        if (folderKey != null && folderKey.EntryId != null)
                        {
                            iCalendar iCal = GetCurrentCalendar(folderKey.EntryId);

                            if (iCal != null)
                            {
                                // Create<Event> makes the event as a child of the calendar. Its
                                // UID becomes ci's EntryId.
                                Event evt = iCal.Create<Event>();
                                if (evt != null)
                                {
                                    if (SetEvent(iCal, evt, ci))
                                    {
                                        // Same item key layout as GetEvent produces, so
                                        // ReadCalendar and WriteCalendar can find the event
                                        // through ParentEntryId.
                                        VistaKey key = new VistaKey();
                                        key.EntryId = evt.UID;
                                        key.ParentEntryId = folderKey.EntryId;

                                        ci.ItemKey = key;
                                        bOK = SaveCalendar(iCal);
                                    }
                                    else
                                    {
                                        VistaLayer.GetInstance().Error("SetEvent() failed.");
                                    }
                                }
                                else
                                {
                                    VistaLayer.GetInstance().Error("Create <Event> failed.");
                                }

                            }
                            else
                            {
                                VistaLayer.GetInstance().Error("iCalendar object no found : <" + folderKey.EntryId + ">");
                            }
                        }
                        else
                        {
                            VistaLayer.GetInstance().Error("Invalid icomponent.ItemKey.");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        VistaLayer.GetInstance().Error("WindowsCalendars.CreateCalendar(): Error when creating event=" + ex.Message);
                        bOK = false;
                    }
                }
                else
                {
                    VistaLayer.GetInstance().Warning("Invalid object type: " + iType);
                }
            }
            else
            {
                VistaLayer.GetInstance().Error("Invalid icomponent.");
            }

            VistaLayer.GetInstance().Info("<<< WindowsCalendars.CreateCalendar()=" + bOK.ToString());
            return bOK;
        }

        public bool UpdateContents(int eventType, string fileName)
        {
            if (fileName != null)
            {
                int l = fileName.Length;
            }
            return true;
        }

        /// <summary>
        /// Reflects the result of the constructor's CheckCalendars. Dispose sets it back to false.
        /// </summary>
        public bool IsInitialized
        {
            get { return this.windowsCalendarsInitialized; }
        }

         /// <summary>
         /// Linear search of calendarsCol for the calendar whose FullName equals entryID, ignoring
         /// case. It returns null when none matches, including when EnumerateFolders has not loaded
         /// the collection yet.
         /// </summary>
         private iCalendar GetCurrentCalendar(string entryID)
        {
            iCalendar iCal = null;
            foreach (iCalendar calendar in calendarsCol)
            {
                if (calendar != null && calendar.FullName != null && calendar.FullName.Length > 0)
                {
                    string strCalendarFilename = calendar.FullName;
                    // A null entryID throws NullReferenceException here. Every caller runs this
                    // inside a try block that logs the exception and returns false.
                    if (string.Compare(entryID.ToLower(), strCalendarFilename.ToLower()) == 0)
                    {
                        iCal = calendar;
                        break;
                    }
                }
            }
            return iCal;
         }

         /// <summary>
         /// Makes sure the calendar folder exists and holds at least one .ics file, and starts the
         /// watcher when notifications are enabled. It returns false on any exception or when the
         /// folder path cannot be resolved. It does not fill calendarsCol.
         /// </summary>
         private bool CheckCalendars()
         {
             bool bOK = false;
             
             VistaLayer.GetInstance().Info(">>> WindowsCalendars.CheckCalendars()");
             try
             {
                 // Reading the property also creates the directory when it is missing.
                 string userCalendars = this.UserCalendarsFolder;
                 if (Directory.Exists(userCalendars)) 
                 {
                     DirectoryInfo calFolder = new DirectoryInfo(userCalendars);
                     FileInfo[] calFiles = calFolder.GetFiles(CalendarsSearch);
                     // Only the top folder is searched for *.ics here, although the watcher below
                     // also watches subfolders.
                     if (calFiles == null || calFiles.Length == 0)
                     {
                         // Create new calendar
                         iCalendar newCal = new iCalendar();
                         // The default calendar is named after the Windows user account, for
                         // example a user named jsmith gets jsmith.ics. It is written to disk so
                         // that a later EnumerateFolders finds a file to load.
                         newCal.FullName = Path.Combine(userCalendars, Environment.UserName + CalendarExt);

                         bOK = SaveCalendar(newCal);
                     }
                     else
                     {
                         bOK = true;
                     }

                     // The null check keeps a repeat call from creating a second watcher with
                     // duplicate handlers.
                     if (this.filesWatcher == null && UseNotifications) 
                     {
                         filesWatcher = new FileSystemWatcher(userCalendars, CalendarsSearch);
                         // Subfolders are watched and changes to names, attributes and last write
                         // time raise events. One save can raise several Changed events, each
                         // forwarded as a separate callback.
                         filesWatcher.IncludeSubdirectories = true;
                         filesWatcher.NotifyFilter = NotifyFilters.FileName
                             | NotifyFilters.Attributes
                             | NotifyFilters.LastWrite;

                         filesWatcher.Changed += new FileSystemEventHandler(filesWatcher_Changed);
                         filesWatcher.Created += new FileSystemEventHandler(filesWatcher_Created);
                         filesWatcher.Renamed += new RenamedEventHandler(filesWatcher_Renamed);
                         filesWatcher.Deleted += new FileSystemEventHandler(filesWatcher_Deleted);
                         filesWatcher.EnableRaisingEvents = true;
                     }
                 }
             }
             catch
             {
                 bOK = false;
             }

             VistaLayer.GetInstance().Info("<<< WindowsCalendars.CheckCalendars()=" + bOK.ToString());
             return bOK;
         }
         
         /// <summary>
         /// Rebuilds calendarsCol from every *.ics file in the calendar folder, creating the folder
         /// when missing. Files that fail to load are logged and skipped. When nothing loads, a
         /// single in-memory calendar is added so callers always get a non-empty collection on
         /// success.
         /// </summary>
         private bool UpdateCalendarsCollection()
         {
             bool bOK = false;
             // Clearing happens before the try block, so even a failed reload leaves no calendars
             // from the previous load.
             calendarsCol.Clear();
             try
             {
                 // Any unsaved default calendar from an earlier reload is forgotten here, so only
                 // the collection built by this call can be saved by SaveCalendars.
                 calendarsUpdated = false;
                 string localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                 userCalendarsFolder = Path.Combine(localApplicationData, CalendarsFolder);
                 if (!Directory.Exists(userCalendarsFolder))
                     Directory.CreateDirectory(userCalendarsFolder);

                 if (Directory.Exists(userCalendarsFolder)) 
                 {
                     DirectoryInfo calFolder = new DirectoryInfo(userCalendarsFolder);
                     FileInfo[] calFiles = calFolder.GetFiles(CalendarsSearch);
                     foreach (FileInfo fi in calFiles)
                     {
                         try
                         {
                             // Each file loads in its own try block, so a single unparsable file
                             // does not stop the others from loading.
                             iCalendar iCal = iCalendar.LoadFromFile(fi.FullName);
                             if (iCal != null)
                             {
                                 // FullName is set from the file path so later lookups and saves
                                 // use the path the file was read from. Lookups compare on this
                                 // value.
                                 iCal.FullName = fi.FullName;
                                 calendarsCol.Add(iCal);
                             }
                         }
                         catch (System.Exception ex)
                         {
                             VistaLayer.GetInstance().Error("Error when loading calendar file <" + fi.FullName + "> : " + ex.Message);
                         }
                     }

                     // If no calendar was found, create one
                     if (calendarsCol.Count == 0)
                     {
                         iCalendar newCal = new iCalendar();
                         newCal.FullName = Path.Combine(userCalendarsFolder, Environment.UserName + CalendarExt);
                         calendarsCol.Add(newCal);
                         // The flag tells SaveCalendars to write the collection on Dispose.
                         this.calendarsUpdated = true;
                     }

                     bOK = true;
                 }
                 else
                 {
                     VistaLayer.GetInstance().Error("WindowsCalendars folder not found: " + userCalendarsFolder);
                 }
             }
             catch (System.Exception ex)
             {
                 VistaLayer.GetInstance().Error("Error in WindowsCalendars initializing: " + ex.Message);
                 bOK = false;
             }
             return bOK;
         }

         /// <summary>
         /// Serializes one calendar to the path in its FullName, replacing the file. It returns
         /// false and logs when iCal is null or serialization throws.
         /// </summary>
         private bool SaveCalendar(iCalendar iCal)
         {
             bool bOK = false;
             if (iCal != null)
             {
                 try
                 {
                     // The serializer is built around this calendar and writes straight to the
                     // file path. The caller must have set FullName, as UpdateCalendarsCollection
                     // and CheckCalendars do.
                     iCalendarSerializer calSerializer = new iCalendarSerializer(iCal);
                     calSerializer.Serialize(iCal.FullName);
                     VistaLayer.GetInstance().Info("Calendar <" + iCal.FullName + "> saved.");
                     bOK = true;
                 }
                 catch (System.Exception ex)
                 {
                     VistaLayer.GetInstance().Error("Error in SaveCalendar(): " + ex.Message);
                     bOK = false;
                 }
             }
             else
             {
                 VistaLayer.GetInstance().Error("Error when saving calendar: invalid iCal object.");
             }
             return bOK;
         }
         /// <summary>
         /// Writes every loaded calendar to its file, but only when calendarsUpdated is set. It
         /// returns true when there was nothing to write. An exception on one calendar stops the
         /// loop, so later calendars are not written and the method returns false.
         /// </summary>
         private bool SaveCalendars()
         {
             bool bOK = false;
             try
             {
                 // Saving the whole collection replaces every loaded file with its in-memory
                 // state.
                 if (this.calendarsUpdated)
                 {
                     foreach (iCalendar iCal in calendarsCol)
                     {
                         iCalendarSerializer calSerializer = new iCalendarSerializer(iCal);
                         calSerializer.Serialize(iCal.FullName);
                         VistaLayer.GetInstance().Info("Calendar <" + iCal.FullName + "> saved.");
                     }
                 }
                 bOK = true;
                 // Clearing the flag after a successful pass means a second Dispose does not write
                 // again.
                 this.calendarsUpdated = false;
             }
             catch (System.Exception ex)
             {
                 VistaLayer.GetInstance().Error("Error in SaveCalendars(): " + ex.Message);
                 bOK = false;
             }
             return bOK;
         }

         /// <summary>
         /// Converts one DDay.iCal event into calendarItem and sets its key to the event UID and
         /// calendarFilename. Dates become FILETIME values, with 0 meaning absent. Recurrence and
         /// categories are always reset, and only the first alarm is read.
         /// </summary>
         private bool GetEvent(string calendarFilename, Event evt, CalendarItem calendarItem)
         {
             bool bOK = false;

             VistaLayer.GetInstance().Info(">>> WindowsCalendars.GetEvent()");

             if (calendarItem != null && evt != null)
             {
                 try
                 {
                     // This key layout is what ReadCalendar and WriteCalendar expect: EntryId is
                     // the UID and ParentEntryId is the calendar path.
                     VistaKey key = new VistaKey();
                     key.EntryId = evt.UID;
                     key.ParentEntryId = calendarFilename;
                     calendarItem.ItemKey = key;

                     // Tags the item as coming from the Windows calendar, the same value SetEvent
                     // writes back.
                     calendarItem.CalendarType = (int)Folders.Pim.Windows;

                     calendarItem.Subject = "";
                     if (evt.Summary != null && evt.Summary.Value != null)
                         calendarItem.Subject = evt.Summary.Value;

                     calendarItem.Body = "";
                     if (evt.Description != null && evt.Description.Value != null)
                         calendarItem.Body = evt.Description.Value;

                     // All-day events map to the Event appointment type and timed ones to
                     // Appointment. SetEvent branches on this same value when writing back.
                     if (evt.IsAllDay)
                         calendarItem.AppointmentType = CalendarItem.AppType.Event;
                     else
                         calendarItem.AppointmentType = CalendarItem.AppType.Appointment;

                     // DateTime.MinValue is treated like a missing date and leaves the field at 0.
                     // ToFileTime converts the value as local time into 100-nanosecond ticks since
                     // 1601.
                     calendarItem.StartDate = 0;
                     calendarItem.EndDate = 0;
                     if (evt.DTStart != null && evt.DTStart.Value != DateTime.MinValue)
                         calendarItem.StartDate = evt.DTStart.Value.ToFileTime();

                     if (evt.DTEnd != null && evt.DTEnd.Value != DateTime.MinValue)
                         calendarItem.EndDate = evt.DTEnd.Value.ToFileTime();

                     calendarItem.Recurring = false;
                     calendarItem.ReminderTime = 0;
                     calendarItem.ReminderMinutesBeforeStart = 0;
                     calendarItem.FlagDueBy = 0;
                     // Reminder fields are reset first so an event without alarms clears any
                     // earlier reminder on a reused item. ReminderSet itself is only ever set to
                     // true here, never reset.
                     if (evt.Alarms != null && evt.Alarms.Count > 0)
                     {
                         Alarm alarm = evt.Alarms[0];
                         if (alarm != null && alarm.Trigger != null)
                         {
                             calendarItem.ReminderSet = true;

                             // TotalMinutes is cast to int, so a trigger of minus 90 seconds
                             // becomes -1 minute. The sign of the duration is kept.
                             if (alarm.Trigger.Duration != null)
                                 calendarItem.ReminderMinutesBeforeStart = (int)alarm.Trigger.Duration.Value.TotalMinutes;

                             // FlagDueBy is only computed when a start date exists, since the due
                             // time is derived from that start.
                             if (calendarItem.StartDate > 0)
                             {
                                 // The reminder due time is computed as start plus the trigger
                                 // minutes. Because a "before" trigger is usually a negative
                                 // duration, a trigger of -15 minutes on a 10:00 start gives
                                 // 09:45. Like StartDate, this value is stored with local
                                 // ToFileTime.
                                 DateTime dueDate = evt.DTStart.Value.AddMinutes(calendarItem.ReminderMinutesBeforeStart);
                                 calendarItem.FlagDueBy = dueDate.ToFileTime();
                             }
                         }
                     }

                     // Categories are not read from the event and are always reset to empty.
                     calendarItem.Category = 0;
                     calendarItem.CategoryString = "";

                     bOK = true;
                 }
                 catch (System.Exception ex)
                 {
                     VistaLayer.GetInstance().Error("Error on WindowsCalendars.GetEvent(): " + ex.Message);
                 }
             }

             VistaLayer.GetInstance().Info("<<< WindowsCalendars.GetEvent()=" + bOK.ToString());
             return bOK;
         }
         /// <summary>
         /// Copies ci onto evt. All-day items get whole-day start and end dates, and timed items
         /// get exact start and end times. The alarms are then rebuilt from the reminder fields. It
         /// returns true only when a start date was applied, because the all-day branch also needs
         /// an end date.
         /// </summary>
         private bool SetEvent(iCalendar iCal, Event evt, CalendarItem ci)
         {
             bool bOK = false;

             if (evt != null && ci != null)
             {
                 try
                 {
                     ci.CalendarType = (int)Folders.Pim.Windows;

                     // A null subject or body leaves the event's existing value in place, while an
                     // empty string overwrites it.
                     if (ci.Subject != null)
                         evt.Summary = ci.Subject;

                     if (ci.Body != null)
                         evt.Description = ci.Body;

                     // duration stays zero unless the timed branch below computes one.
                     TimeSpan duration = new TimeSpan();
                     // The Event appointment type is the all-day form, matching the IsAllDay test
                     // in GetEvent.
                     if (ci.AppointmentType == CalendarItem.AppType.Event)
                     {
                         if (ci.StartDate > 0 && ci.EndDate > 0)
                         {
                             DateTime dtStart = DateTime.FromFileTime(ci.StartDate);
                             DateTime dtEnd = DateTime.FromFileTime(ci.EndDate);
                             TimeSpan durationInDays = dtEnd.Subtract(dtStart);

                             evt.Start = new DDay.iCal.DataTypes.Date_Time(dtStart.Year, dtStart.Month, dtStart.Day);
                             // The day count is truncated. A start at 10:00 and an end two days
                             // later at 14:00 differ by about 2.17 days, giving an end two days
                             // after the start date.
                             evt.End = evt.Start.AddDays((int)durationInDays.TotalDays);
                             evt.IsAllDay = true;

                             bOK = true;
                         }

                         // In the all-day branch duration is still zero here.
                         evt.Duration.Value = duration;
                     }
                     else
                     {
                         evt.IsAllDay = false;
                         // A missing start leaves bOK false, so WriteCalendar and CreateCalendar
                         // skip the save even though summary and description were already set.
                         if (ci.StartDate > 0)
                         {
                             evt.DTStart = DateTime.FromFileTime(ci.StartDate);
                             bOK = true;
                         }

                         if (ci.EndDate > 0)
                             evt.DTEnd = DateTime.FromFileTime(ci.EndDate);

                         // The duration is the exact difference between end and start, for example
                         // 10:00 to 11:30 gives 1 hour 30 minutes.
                         if (ci.StartDate > 0 && ci.EndDate > 0)
                         {
                             DateTime start = DateTime.FromFileTime(ci.StartDate);
                             duration = DateTime.FromFileTime(ci.EndDate).Subtract(start);
                         }

                         evt.Duration.Value = duration;
                     }

                     // All alarms are dropped before the new one is built, so an event with
                     // ReminderSet false ends up with no alarms at all.
                     evt.Alarms.Clear();

                     if (ci.ReminderSet)
                     {
                         Alarm alarm = new Alarm(evt);
                         // A reminder needs a nonzero offset and a start date. A zero offset means
                         // no alarm is added even when ReminderSet is true.
                         if (alarm != null && ci.ReminderMinutesBeforeStart != 0 && ci.StartDate > 0)
                         {
                             DateTime dueDate;
                             // With no explicit due time, the due time is derived from the start
                             // and the signed offset. Otherwise the FlagDueBy value from GetEvent
                             // or the caller is used, and the offset only gates the branch.
                             if (ci.FlagDueBy == 0)
                                 dueDate = evt.DTStart.Value.AddMinutes(ci.ReminderMinutesBeforeStart);
                             else
                                 dueDate = DateTime.FromFileTime(ci.FlagDueBy);

                             // Seconds are dropped from both times before subtracting, so the
                             // trigger is a whole number of minutes. A start of 10:00:30 and a due
                             // time of 09:45:10 give a span of minus 15 minutes.
                             DateTime taskStart = DateTime.FromFileTime(ci.StartDate);
                             DateTime start = new DateTime(taskStart.Year, taskStart.Month, taskStart.Day, taskStart.Hour, taskStart.Minute, 0);
                             DateTime due = new DateTime(dueDate.Year, dueDate.Month, dueDate.Day, dueDate.Hour, dueDate.Minute, 0);
                             TimeSpan span = due.Subtract(start);

                             alarm.Trigger = new DDay.iCal.DataTypes.Trigger();
                             if (alarm.Trigger != null)
                             {
                                 // The trigger is relative to the event start, so a negative span
                                 // fires before it. GetEvent reads this duration back as
                                 // ReminderMinutesBeforeStart.
                                 alarm.Trigger.Duration = new DDay.iCal.DataTypes.Duration(span);
                                 alarm.Trigger.Related = DDay.iCal.DataTypes.Trigger.TriggerRelation.Start;

                                 alarm.Action = DDay.iCal.DataTypes.AlarmAction.Display;
                                 alarm.Description = new DDay.iCal.DataTypes.Text("Reminder");

                                 evt.Alarms.Add(alarm);
                             }
                         }
                     }

                 }
                 catch (System.Exception ex)
                 {
                     VistaLayer.GetInstance().Error("Error in SetEvent(): " + ex.Message);
                     bOK = false;
                 }
             }
             return bOK;
         }

         private bool GetTask(string calendarFilename, Todo todo, TaskItem taskItem)
         {
             bool bOK = false;

             VistaLayer.GetInstance().Info(">>> WindowsCalendars.GetTask()");

             if (taskItem != null && todo != null)
             {
                 try
                 {
                     VistaKey key = new VistaKey();
                     key.EntryId = todo.UID;
                     key.ParentEntryId = calendarFilename;
                     taskItem.ItemKey = key;

                     taskItem.TaskType = (int)Folders.Pim.Windows;

                     taskItem.Subject = "";
                     if (todo.Summary != null && todo.Summary.Value != null)
                         taskItem.Subject = todo.Summary.Value;

                     taskItem.Body = "";
                     if (todo.Description != null && todo.Description.Value != null)
                         taskItem.Body = todo.Description.Value;

                     // DateTime.MinValue counts as no date and leaves the field at 0.
                     taskItem.StartDate = 0;
                     taskItem.DueDate = 0;
                     if (todo.DTStart != null && todo.DTStart.Value != DateTime.MinValue)
                         taskItem.StartDate = todo.DTStart.Value.ToFileTime();

                     if (todo.Due != null && todo.Due.Value != DateTime.MinValue)
                         taskItem.DueDate = todo.Due.Value.ToFileTime();

                     taskItem.Recurring = false;
                     taskItem.ReminderTime = 0;
                     taskItem.ReminderMinutesBeforeStart = 0;
                     // Only the first alarm is read. A relative, duration-only trigger has no
                     // DateTime and is ignored, so ReminderSet keeps its previous value.
                     if (todo.Alarms != null && todo.Alarms.Count > 0)
                     {
                         Alarm alarm = todo.Alarms[0];
                         // Task reminders use an absolute trigger time, the form SetTask writes,
                         // unlike event alarms, which are read as an offset.
                         if (alarm != null && alarm.Trigger != null && alarm.Trigger.DateTime != null)
                         {
                             taskItem.ReminderSet = true;
                             taskItem.ReminderTime = alarm.Trigger.DateTime.Value.ToFileTime();
                         }
                     }

                     taskItem.Category = 0;
                     taskItem.CategoryString = "";

                     bOK = true;
                 }
                 catch (System.Exception ex)
                 {
                     VistaLayer.GetInstance().Error("Error on WindowsCalendars.GetTask(): " + ex.Message);
                 }
             }

             VistaLayer.GetInstance().Info("<<< WindowsCalendars.GetTask()=" + bOK.ToString());
             return bOK;
         }
         private bool SetTask(iCalendar iCal, Todo todo, TaskItem taskItem)
         {
             bool bOK = false;

             if (todo != null && taskItem != null)
             {
                 try
                 {
                     taskItem.TaskType = (int)Folders.Pim.Windows;

                     if (taskItem.Subject != null)
                         todo.Summary = taskItem.Subject;

                     if (taskItem.Body != null)
                         todo.Description = taskItem.Body;

                     // A start of 14:30 on some day becomes midnight of that day. GetTask then
                     // reads it back as midnight, so the time of day is lost.
                     if (taskItem.StartDate > 0)
                     {
                         DateTime fromTaskItem = DateTime.FromFileTime(taskItem.StartDate);
                         // The constructed DateTime is assigned straight to DTStart, relying on
                         // the library's conversion from DateTime.
                         todo.DTStart = new DateTime(fromTaskItem.Year, fromTaskItem.Month, fromTaskItem.Day);
                     }

                     if (taskItem.DueDate > 0)
                     {
                         DateTime taskItemDue = DateTime.FromFileTime(taskItem.DueDate);
                         todo.Due = new DateTime(taskItemDue.Year, taskItemDue.Month, taskItemDue.Day);
                     }

                     todo.Alarms.Clear();

                     if (taskItem.ReminderSet)
                     {
                         Alarm alarm = new Alarm(todo);
                         // A reminder needs a positive ReminderTime. With ReminderSet true and
                         // ReminderTime 0, the alarms stay cleared.
                         if (alarm != null && taskItem.ReminderTime > 0)
                         {
                             alarm.Trigger = new DDay.iCal.DataTypes.Trigger();
                             if (alarm.Trigger != null)
                             {
                                 DateTime dt = DateTime.FromFileTime(taskItem.ReminderTime);
                                 // Seconds are dropped, so a reminder at 08:59:45 is stored as
                                 // 08:59.
                                 alarm.Trigger.DateTime = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
                                 // Marks the trigger value as an absolute DATE-TIME rather than
                                 // the default duration form, so GetTask can read it back through
                                 // Trigger.DateTime.
                                 alarm.Trigger.Parameters.Add("VALUE", new DDay.iCal.Components.Parameter("VALUE", "DATE-TIME"));

                                 alarm.Trigger.Related = DDay.iCal.DataTypes.Trigger.TriggerRelation.Start;
                                 alarm.Action = DDay.iCal.DataTypes.AlarmAction.Display;
                                 alarm.Description = new DDay.iCal.DataTypes.Text("Reminder");

                                 todo.Alarms.Add(alarm);
                             }
                         }
                     }

                     bOK = true;
                 }
                 catch (System.Exception ex)
                 {
                     VistaLayer.GetInstance().Error("Error in SetTask(): " + ex.Message);
                     bOK = false;
                 }
             }
             return bOK;
         }

         /// <summary>
         /// A deleted calendar file is reported as a delete event with the file's full path.
         /// </summary>
         private void filesWatcher_Deleted(object sender, FileSystemEventArgs e)
         {
             VistaLayer.GetInstance().Info("filesWatcher_Deleted: " + e.ChangeType.ToString() + " " + e.Name);
             CalendarChanged((int)MapiEvent.EventTypeItem.MAPI_DELETE, e.FullPath);  
         }
         private void filesWatcher_Renamed(object sender, RenamedEventArgs e)
         {
             VistaLayer.GetInstance().Info("filesWatcher_Renamed: " + e.ChangeType.ToString() + " " + e.Name);
             // A rename is reported as a modify, carrying only the new path. The old name is not
             // passed on.
             CalendarChanged((int)MapiEvent.EventTypeItem.MAPI_MODIFY, e.FullPath);
         }
         private void filesWatcher_Created(object sender, FileSystemEventArgs e)
         {
             VistaLayer.GetInstance().Info("filesWatcher_Created: " + e.ChangeType.ToString() + " " + e.Name);
             CalendarChanged((int)MapiEvent.EventTypeItem.MAPI_CREATE, e.FullPath);
         }
         private void filesWatcher_Changed(object sender, FileSystemEventArgs e)
         {
             string strTrace;
             DateTime now = DateTime.Now;
             strTrace = string.Format("filesWatcher_Changed: {0} in <{1}> at {2}", e.ChangeType.ToString(), e.Name, now.ToLongTimeString());
             VistaLayer.GetInstance().Info(strTrace);
             CalendarChanged((int)MapiEvent.EventTypeItem.MAPI_MODIFY, e.FullPath);
         }

         /// <summary>
         /// Wraps a file change in a MapiEvent tagged as a Windows calendar message and hands it to
         /// the constructor's callback. Only create, modify and delete types produce a
         /// notification, and any other eventType is dropped.
         /// </summary>
         private void CalendarChanged(int eventType, string fileName)
         {
             bool bNotify = false;

             // All three known types set the same flag, so the switch only filters out unknown
             // values.
             switch (eventType)
             { 
                 case (int)MapiEvent.EventTypeItem.MAPI_CREATE:
                     bNotify = true;
                     break;
                 case (int)MapiEvent.EventTypeItem.MAPI_MODIFY:
                     bNotify = true;
                     break;
                 case (int)MapiEvent.EventTypeItem.MAPI_DELETE:
                     bNotify = true;
                     break;
             }

             if (bNotify)
             {
                 // The MapiEvent carries the raw event type in CallEvent and the changed file in
                 // FileName. The receiver decides what to reload.
                 MapiEvent evt = new MapiEvent();
                 evt.ClientType = Folders.Pim.Windows;
                 evt.PimEvent = MapiEvent.PimEventType.Calendar;
                 evt.ObjType = (int)MapiLibrary.MapiEvent.ObjectType.CALENDAR;
                 evt.EventType = (int)MapiLibrary.MapiEvent.FlagType.MESSAGE;
                 evt.CallEvent = eventType;
                 evt.FileName = fileName;

                 // With no callback the event is built and discarded. The callback runs on the
                 // thread that raised the watcher event, not on the caller's thread.
                 if (Dlgtcallback != null)
                 {
                     Dlgtcallback(evt);
                 }
             }
         }
    }
}
