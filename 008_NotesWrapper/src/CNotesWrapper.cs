using System;
using System.Collections;
using MapiLibrary;
using NNotes;

namespace NotesWrapper
{
    /// <summary>
    /// The Notes half of the Notes layer, which CNotesLayer forwards to: it starts the Notes
    /// runtime (nnotes). The runtime can't be had here (its stand-in reports no Notes client), so
    /// no session is ever open and the reading of Notes documents is not written: the wrapper
    /// offers no folder and profile, and every read or write reports false.
    /// </summary>
    public class CNotesWrapper : IDisposable
    {
        public event StatusEventHandler Status;

        private readonly MapiLibrary.Log m_Logger;
        private readonly Folders m_Folders = new Folders();
        private readonly Profiles m_Profiles = new Profiles();
        private bool m_bSession = false;

        public CNotesWrapper(string categoryID)
        {
            m_Logger = new MapiLibrary.Log(categoryID);
        }

        /// <summary>
        /// Starts the Notes runtime.
        /// </summary>
        /// <returns>0 when a session is open, else the runtime's status</returns>
        public long Open()
        {
            ushort status = NotesRuntime.NotesInitExtended(new string[0]);
            if (status != NotesRuntime.NoError)
            {
                m_Logger.Error("Lotus Notes is not available: status " + status);
                return status;
            }
            m_bSession = true;
            return MapiModule.MapiErrorLevel.Successful;
        }

        public bool IsSupported(Folders.FolderItem folder)
        {
            return m_bSession && (folder == Folders.FolderItem.Contacts || folder == Folders.FolderItem.Events || folder == Folders.FolderItem.Tasks);
        }

        public string GetDefaultProfile()
        {
            return null;
        }

        public Profiles GetProfiles()
        {
            m_Profiles.Clear();
            return m_Profiles;
        }

        public bool EnumerateFolders(int folderRestrict)
        {
            m_Folders.Clear();
            return false;
        }

        public ArrayList GetFolderCollection()
        {
            return m_Folders.GetCollection;
        }

        public bool ListContact(Component icomponent)
        {
            return false;
        }

        public bool ReadContact(ContactItem contact)
        {
            return false;
        }

        public bool WriteContact(ContactItem contact)
        {
            return false;
        }

        public bool DeleteContact(ContactItem contact, Component icomponent)
        {
            return false;
        }

        public bool CreateContact(ContactItem contact, Component icomponent)
        {
            return false;
        }

        public bool ReadTask(TaskItem task)
        {
            return false;
        }

        public bool WriteTask(TaskItem task)
        {
            return false;
        }

        public bool DeleteTask(TaskItem task, Component icomponent)
        {
            return false;
        }

        public bool CreateTask(TaskItem task, Component icomponent)
        {
            return false;
        }

        public bool ReadCalendar(CalendarItem calendar)
        {
            return false;
        }

        public bool WriteCalendar(CalendarItem calendar)
        {
            return false;
        }

        public bool DeleteCalendar(CalendarItem calendar, Component icomponent)
        {
            return false;
        }

        public bool CreateCalendar(CalendarItem calendar, Component icomponent)
        {
            return false;
        }

        public void Dispose()
        {
            if (m_bSession)
            {
                NotesRuntime.NotesTerm();
                m_bSession = false;
            }
        }
    }
}
