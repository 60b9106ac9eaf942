using System;
using System.Threading;

using MapiLibrary;
using static MapiLibrary.Folders;
using MapiModule;

namespace MapiModule
{
    /// <summary>
    /// Methods for operation.
    /// </summary>
    public enum TSCallMethodsId
    {
        kUnknown = 0,
        kCreateComponent,
        kDestroyComponent,
        kInitialize,
        kInitializeWithProfileName,
        kUninitialize,
        kIsSupported,
        kDefaultProfile,
        kProfiles,
        kEnumerateFolders,
        kGetContents,
        kUpdateContents,
        kReadContact,
        kWriteContact,
        kDeleteContact,
        kCreateContact,
        kReadMessage,
        kReadTask,
        kWriteTask,
        kDeleteTask,
        kCreateTask,
        kReadCalendar,
        kWriteCalendar,
        kDeleteCalendar,
        kCreateCalendar
    };

    /// <summary>
    /// Thread Safe Implementation. Machine dependent wrapper.
    /// </summary>
    public partial class ITSMapi : IDisposable
    {
        private IMapi m_iMapi;

        /// <summary>
        /// How many times constructor and Dispose was called.  When it drops
        /// to 0(zero) the call thread is stopped.
        /// </summary>
        private static int _refCount = 0;
        /// <summary>
        /// This is the thread that runs the calls.
        /// </summary>
        private static Thread _callThread = null;
        /// <summary>
        /// This causes the call thread to wake up and do a call.
        /// </summary>
        private static volatile EventWaitHandle _eWakeUp = new AutoResetEvent(false);
        /// <summary>
        /// This event signals to the parent thread that the call has finished.
        /// </summary>
        private static volatile EventWaitHandle _eDone = new AutoResetEvent(false);
        /// <summary>
        /// This holds the method we have to call and the parameters.  When
        /// this is set, then the _eWakeUp event is also set.
        /// </summary>
        private static volatile object[] _oCall = new object[5];

        #region Property interface methods
        /// <summary>
        /// Object is Valid or not.
        /// </summary>
        /// <returns>bool</returns>
        public bool IsValid()
        {
            return (m_iMapi != null);
        }
        #endregion
        #region Call interface methods
        /// <summary>
        /// Initialize
        /// </summary>
        /// <returns>0 Success</returns>
        public Int64 Initialize()
        {
            // Without a loaded component no call is posted. The methods return Unknown (-1), false
            // or null instead.
            if (m_iMapi == null)
            {
                return MapiErrorLevel.Unknown;
            }
            else
            {
                Int64 error;

                // Every public call locks on the shared thread object. This lets only one caller
                // at a time use the shared _oCall slots, so two callers cannot overwrite each
                // other's arguments or result.
                Monitor.Enter(_callThread);
                try
                {
                    error = (Int64)Call(TSCallMethodsId.kInitialize);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return error;

            }
        }

        /// <summary>
        /// Initialize with profile Name.
        /// </summary>
        /// <param name="profileName">select the profile name</param>
        /// <returns>0 Success</returns>
        public Int64 Initialize(string profileName)
        {
            if (m_iMapi == null)
            {
                return MapiErrorLevel.Unknown;
            }
            else
            {
                Int64 error;

                Monitor.Enter(_callThread);
                try
                {
                    // Slots 3 and 4 carry arguments and must be filled before Call wakes the
                    // thread. Slots 0 to 2 belong to Call and DoCall.
                    _oCall[3] = profileName;
                    error = (Int64)Call(TSCallMethodsId.kInitializeWithProfileName);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return error;

            }
        }

        /// <summary>
        /// UnInitialize
        /// </summary>
        /// <returns>0 Success</returns>
        public Int64 Uninitialize()
        {
            if (m_iMapi == null)
            {
                return MapiErrorLevel.Unknown;
            }
            else
            {
                Int64 error;

                Monitor.Enter(_callThread);
                try
                {
                    error = (Int64)Call(TSCallMethodsId.kUninitialize);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return error;
            }
        }

        /// <summary>
        /// Is folder supported
        /// </summary>
        /// <param name="folder">folder</param>
        /// <returns>true success</returns>
        public bool IsSupported(FolderItem folder)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = folder;
                    success = (bool)Call(TSCallMethodsId.kIsSupported);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }
        }

        /// <summary>
        /// Profiles name
        /// </summary>
        public string DefaultProfile
        {
            get
            {
                if (m_iMapi == null)
                {
                    return null;
                }
                else
                {
                    string profileName;

                    Monitor.Enter(_callThread);
                    try
                    {
                        profileName = (string)Call(TSCallMethodsId.kDefaultProfile);
                    }
                    finally
                    {
                        Monitor.Exit(_callThread);
                    }
                    return profileName;
                }
            }
        }

        /// <summary>
        /// Profiles
        /// </summary>
        public Profiles Profiles
        {
            get
            {
                if (m_iMapi == null)
                {
                    return null;
                }
                else
                {
                    Profiles pro;

                    Monitor.Enter(_callThread);
                    try
                    {
                        pro = (Profiles)Call(TSCallMethodsId.kProfiles);
                    }
                    finally
                    {
                        Monitor.Exit(_callThread);
                    }
                    return pro;
                }
            }
        }

        /// <summary>
        /// List the folders
        /// </summary>
        /// <param name="folderRestrict">restriction of list.</param>
        public bool EnumerateFolders(int folderRestrict)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = folderRestrict;
                    success = (bool)Call(TSCallMethodsId.kEnumerateFolders);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }
        }

        /// <summary>
        /// Get content from component.
        /// </summary>
        /// <param name="icomponent">component</param>
        /// <returns>true success</returns>
        public bool GetContents(Component icomponent)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = icomponent;
                    success = (bool)Call(TSCallMethodsId.kGetContents);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;
            }
        }

        /// <summary>
        /// update contents from component.
        /// </summary>
        /// <param name="eventType">add, modify, delete</param>
        /// <param name="fileName">file name</param>
        public bool UpdateContents(Int32 eventType, string fileName)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = eventType;
                    _oCall[4] = fileName;
                    success = (bool)Call(TSCallMethodsId.kUpdateContents);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }
        }

        /// <summary>
        /// Read info of a contact.
        /// </summary>
        /// <param name="ci">Contact info, initialized.</param>
        /// <returns>true success.</returns>
        public bool ReadContact(ContactItem ci)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = ci;
                    success = (bool)Call(TSCallMethodsId.kReadContact);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }
        }

        /// <summary>
        /// Write info of a contact.
        /// if Failed, check ci.EntryError for the system error
        /// code.
        /// </summary>
        /// <param name="ci">Contact info, initialized.</param>
        /// <returns>true success.</returns>
        public bool WriteContact(ContactItem ci)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = ci;
                    success = (bool)Call(TSCallMethodsId.kWriteContact);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }
        }

        /// <summary>
        /// Delete info of a contact.
        /// if Failed, check ci.EntryError for the system error
        /// code.
        /// </summary>
        /// <param name="ci">Contact info, initialized.</param>
        /// <param name="icomponent">component</param>
        /// <returns>true success.</returns>
        public bool DeleteContact(ContactItem ci, Component icomponent)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = ci;
                    _oCall[4] = icomponent;
                    success = (bool)Call(TSCallMethodsId.kDeleteContact);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }
        }

        /// <summary>
        /// Create a contact.
        /// if Failed, check ci.EntryError for the system error
        /// code.
        /// </summary>
        /// <param name="ci">Contact info, initialized.</param>
        /// <param name="icomponent">component</param>
        /// <returns>true success.</returns>
        public bool CreateContact(ContactItem ci, Component icomponent)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = ci;
                    _oCall[4] = icomponent;
                    success = (bool)Call(TSCallMethodsId.kCreateContact);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }
        }

        /// <summary>
        /// Read contact info from a message file.
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="ci">Contact info, initialized.</param>
        /// <returns>true success.</returns>
        public bool ReadMessage(string fileName, ContactItem ci)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = fileName;
                    _oCall[4] = ci;
                    success = (bool)Call(TSCallMethodsId.kReadMessage);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }
        }
        #endregion
        #region Task Interface
        /// <summary>
        /// Read info of a task.
        /// </summary>
        /// <param name="ci">Task info, initialized.</param>
        /// <returns>true success.</returns>
        public bool ReadTask(TaskItem ci)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = ci;
                    success = (bool)Call(TSCallMethodsId.kReadTask);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }
        }
        /// <summary>
        /// Write info of a task.
        /// </summary>
        /// <param name="ci">Task info, initialized.</param>
        /// <returns>true success.</returns>
        public bool WriteTask(TaskItem ci)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = ci;
                    success = (bool)Call(TSCallMethodsId.kWriteTask);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }
        }
        /// <summary>
        /// Delete info of a task.
        /// </summary>
        /// <param name="ci">Task info, initialized.</param>
        /// <param name="icomponent">component</param>
        /// <returns>true success.</returns>
        public bool DeleteTask(TaskItem ci, Component icomponent)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = ci;
                    _oCall[4] = icomponent;
                    success = (bool)Call(TSCallMethodsId.kDeleteTask);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }
        }
        /// <summary>
        /// Create a task.
        /// </summary>
        /// <param name="ci">Task info, initialized.</param>
        /// <param name="icomponent">component</param>
        /// <returns>true success.</returns>
        public bool CreateTask(TaskItem ci, Component icomponent)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = ci;
                    _oCall[4] = icomponent;
                    success = (bool)Call(TSCallMethodsId.kCreateTask);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }
        }
        #endregion
        #region calendar Interface
        /// <summary>
        /// Read info of a appointment.
        /// </summary>
        /// <param name="ci">Appointment info, initialized.</param>
        /// <returns>true success.</returns>
        public bool ReadCalendar(CalendarItem ci)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = ci;
                    success = (bool)Call(TSCallMethodsId.kReadCalendar);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }

        }
        /// <summary>
        /// Write info of a appointment.
        /// </summary>
        /// <param name="ci">Appointment info, initialized.</param>
        /// <returns>true success.</returns>
        public bool WriteCalendar(CalendarItem ci)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = ci;
                    success = (bool)Call(TSCallMethodsId.kWriteCalendar);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }
        }
        /// <summary>
        /// Delete info of a appointment.
        /// </summary>
        /// <param name="ci">Appointment info, initialized.</param>
        /// <param name="icomponent">component</param>
        /// <returns>true success.</returns>
        public bool DeleteCalendar(CalendarItem ci, Component icomponent)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = ci;
                    _oCall[4] = icomponent;
                    success = (bool)Call(TSCallMethodsId.kDeleteCalendar);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }
        }
        /// <summary>
        /// Create a appointment.
        /// </summary>
        /// <param name="ci">Appointment info, initialized.</param>
        /// <param name="icomponent">component</param>
        /// <returns>true success.</returns>
        public bool CreateCalendar(CalendarItem ci, Component icomponent)
        {
            if (m_iMapi == null)
            {
                return false;
            }
            else
            {
                bool success;

                Monitor.Enter(_callThread);
                try
                {
                    _oCall[3] = ci;
                    _oCall[4] = icomponent;
                    success = (bool)Call(TSCallMethodsId.kCreateCalendar);
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
                return success;

            }
        }

        #endregion
        #region Some methods to manipulate threads

        /// <summary>
        /// Post a call to the Mapi thread and wait for it.  This function does
        /// not check if the parameters passed in are valid.  The call method should
        /// also refectify the parameters.  The IMapi must already be loaded.
        /// </summary>
        /// <param name="id">Method Id</param>
        /// <returns>The return value of the call</returns>
        private object Call(TSCallMethodsId id)
        {
            // Slot 0 is the component, slot 1 is the method id and slot 2 receives the result.
            // Arguments must already be in slots 3 and 4 before the wake-up event is set.
            _oCall[0] = m_iMapi;
            _oCall[1] = id;
            _eWakeUp.Set();
            // This blocks until DoCall signals done. If the call failed, DoCall leaves the
            // exception in slot 2 and it is raised here on the caller's thread.
            _eDone.WaitOne();
            Exception callError = _oCall[2] as Exception;
            if (callError != null)
            {
                _oCall[2] = null;
                throw new InvalidOperationException(callError.Message, callError);
            }
            // A stale value from a previous call stays in slot 2 for kDestroyComponent, which
            // never writes a result.
            return _oCall[2];
        }

        /// <summary>
        /// Reference count the thread.  When there are no heirs to a thread
        /// then the call thread would stop.
        /// </summary>
        private void Ref()
        {
            // The first reference creates the single static call thread, and later instances reuse
            // it.
            Monitor.Enter(typeof(ITSMapi));
            try
            {
                _refCount++;
                if (_refCount == 1)
                {
                    _callThread = new Thread(new ThreadStart(DoCall));
                    _callThread.IsBackground = true;
                    _callThread.Name = "IMapi";
                    // The thread runs in a single-threaded apartment, so every call into the
                    // component happens on that one STA thread.
                    _callThread.SetApartmentState(ApartmentState.STA);
                    _callThread.Start();
                }
            }
            finally
            {
                Monitor.Exit(typeof(ITSMapi));
            }
            return;
        }

        /// <summary>
        /// Dereference the count.  When it hits zero, the call thread is
        /// destroyed.
        /// </summary>
        private void Deref()
        {
            // The thread is captured before locking, because _callThread is set to null inside the lock and
            // Exit must use the same object that Enter used.
            Thread thread = _callThread;
            Monitor.Enter(thread);
            try
            {
                // The last Deref aborts the shared call thread. Any instance still alive would
                // then block forever in Call.
                _refCount--;
                if (_refCount == 0)
                {
                    _callThread.Abort();
                    _callThread = null;
                }
            }
            finally
            {
                Monitor.Exit(thread);
            }
            return;
        }
        /// <summary>
        /// The function that does the calls on the Mapi thread.
        /// It waits for a posted call, runs it on the component and
        /// signals the caller when it is done.
        /// </summary>
        private static void DoCall()
        {
            // IsAlive is always true for the running thread itself, so this loop only ends when
            // the thread is aborted in Deref.
            while (Thread.CurrentThread.IsAlive == true)
            {
                _eWakeUp.WaitOne();
                try
                {
                IMapi mapi = (IMapi)_oCall[0];
                TSCallMethodsId callId = (TSCallMethodsId)_oCall[1];
                // Only kCreateComponent may run without a component, because it produces the
                // component.
                if ((callId != TSCallMethodsId.kCreateComponent) && mapi == null)
                {
                    throw new Exception("MAPI component is not created");
                }
                switch (callId)
                {
                    case (TSCallMethodsId.kCreateComponent):
                        // The component is loaded and cached on the call thread, so it is created
                        // in the same apartment that later uses it.
                        _oCall[2] = GetIMapi.GetInstance((string)_oCall[3]);
                        break;
                    case (TSCallMethodsId.kDestroyComponent):
                        mapi.Dispose();
                        break;
                    case (TSCallMethodsId.kInitialize):
                        _oCall[2] = mapi.Initialize();
                        break;
                    case (TSCallMethodsId.kInitializeWithProfileName):
                        _oCall[2] = mapi.Initialize((string)_oCall[3]);
                        break;
                    case (TSCallMethodsId.kUninitialize):
                        _oCall[2] = mapi.Uninitialize();
                        break;
                    case (TSCallMethodsId.kIsSupported):
                        _oCall[2] = mapi.IsSupported((FolderItem)_oCall[3]);
                        break;
                    case (TSCallMethodsId.kDefaultProfile):
                        _oCall[2] = mapi.DefaultProfile;
                        break;
                    case (TSCallMethodsId.kProfiles):
                        _oCall[2] = mapi.Profiles;
                        break;
                    case (TSCallMethodsId.kEnumerateFolders):
                        _oCall[2] = mapi.EnumerateFolders((int)_oCall[3]);
                        break;
                    case (TSCallMethodsId.kGetContents):
                        _oCall[2] = mapi.GetContents((Component)_oCall[3]);
                        break;
                    case (TSCallMethodsId.kUpdateContents):
                        _oCall[2] = mapi.UpdateContents((Int32)_oCall[3], (string)_oCall[4]);
                        break;
                    case (TSCallMethodsId.kReadContact):
                        _oCall[2] = mapi.ReadContact((ContactItem)_oCall[3]);
                        break;
                    case (TSCallMethodsId.kWriteContact):
                        _oCall[2] = mapi.WriteContact((ContactItem)_oCall[3]);
                        break;
                    case (TSCallMethodsId.kDeleteContact):
                        _oCall[2] = mapi.DeleteContact((ContactItem)_oCall[3], (Component)_oCall[4]);
                        break;
                    case (TSCallMethodsId.kCreateContact):
                        _oCall[2] = mapi.CreateContact((ContactItem)_oCall[3], (Component)_oCall[4]);
                        break;
                    case (TSCallMethodsId.kReadMessage):
                        _oCall[2] = mapi.ReadContactFromMessage((string)_oCall[3], (ContactItem)_oCall[4]);
                        break;
                    case (TSCallMethodsId.kReadTask):
                        _oCall[2] = mapi.ReadTask((TaskItem)_oCall[3]);
                        break;
                    case (TSCallMethodsId.kWriteTask):
                        _oCall[2] = mapi.WriteTask((TaskItem)_oCall[3]);
                        break;
                    case (TSCallMethodsId.kDeleteTask):
                        _oCall[2] = mapi.DeleteTask((TaskItem)_oCall[3], (Component)_oCall[4]);
                        break;
                    case (TSCallMethodsId.kCreateTask):
                        _oCall[2] = mapi.CreateTask((TaskItem)_oCall[3], (Component)_oCall[4]);
                        break;
                    case (TSCallMethodsId.kReadCalendar):
                        _oCall[2] = mapi.ReadCalendar((CalendarItem)_oCall[3]);
                        break;
                    case (TSCallMethodsId.kWriteCalendar):
                        _oCall[2] = mapi.WriteCalendar((CalendarItem)_oCall[3]);
                        break;
                    case (TSCallMethodsId.kDeleteCalendar):
                        _oCall[2] = mapi.DeleteCalendar((CalendarItem)_oCall[3], (Component)_oCall[4]);
                        break;
                    case (TSCallMethodsId.kCreateCalendar):
                        _oCall[2] = mapi.CreateCalendar((CalendarItem)_oCall[3], (Component)_oCall[4]);
                        break;
                    default:
                        throw new Exception("Invalid call method ID");
                }
                }
                catch (Exception ex)
                {
                    _oCall[2] = ex;
                }
                // Set only after slot 2 is written, so the waiting caller reads this call's
                // result.
                _eDone.Set(); // go to the next call!
            }
            return;
        }


        #endregion
    }
}
