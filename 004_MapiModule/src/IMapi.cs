using System;
using System.Collections;

using MapiLibrary;
using static MapiLibrary.Folders;
using static MapiLibrary.Log;

namespace MapiModule
{
    /// <summary>
    /// Long type of error level.
    /// </summary>
    public sealed class MapiErrorLevel
    {
        public const Int64 Unknown = -1;
        public const Int64 Successful = 0;
        public const Int64 AlreadyInitialized = 1;
        public const Int64 NotInitialized = 2;
        public const Int64 LogError = 3;
    }
    /// <summary>
    /// Members that read from or hook into the component directly.
    /// </summary>
    public partial class ITSMapi : IDisposable
    {
        #region interface methods
        /// <summary>
        /// Object is Initialized or not.
        /// </summary>
        /// <returns>bool</returns>
        public bool IsInitialized
        {
            get
            {
                // These members bypass the call thread and touch the component directly on the
                // caller's thread, without the lock.
                return m_iMapi == null ? false : m_iMapi.IsInitialized;
            }
        }

        /// <summary>
        /// Get client version.
        /// </summary>
        /// <returns>pim client version</returns>
        public Pim ClientVersion
        {
            get
            {
                // When no component is loaded, this returns the zero value of Pim.
                return m_iMapi == null ? Pim.Unknown : m_iMapi.ClientVersion;
            }
        }

        /// <summary>
        /// Get a copy folder Collection
        /// </summary>
        /// <returns>collection handle</returns>
        public ArrayList GetFolderCollection
        {
            get
            {
                return m_iMapi == null ? null : m_iMapi.GetFolderCollection;
            }
        }

        /// <summary>
        /// Add Event handler.
        /// </summary>
        /// <param name="Status"></param>
        public void AddEventHandler(IMapi.StatusEventHandler Status)
        {
            if (m_iMapi != null)
            {
                // The handlers are attached directly to the component's events. Any events it
                // raises come on whatever thread raises them, which is not necessarily the
                // caller's.
                m_iMapi.Status += Status;
            }
        }

        /// <summary>
        /// Remove Event handler.
        /// </summary>
        /// <param name="Status"></param>
        public void RemoveEventHandler(IMapi.StatusEventHandler Status)
        {
            if (m_iMapi != null)
            {
                m_iMapi.Status -= Status;
            }
        }

        /// <summary>
        /// Add Log Status handler.
        /// </summary>
        /// <param name="Status"></param>
        public void AddLogStatus(LogHandler Status)
        {
            if (m_iMapi != null)
            {
                m_iMapi.LogStatus += Status;
            }
        }

        /// <summary>
        /// Remove Log Status handler.
        /// </summary>
        /// <param name="Status"></param>
        public void RemoveLogStatus(LogHandler Status)
        {
            if (m_iMapi != null)
            {
                m_iMapi.LogStatus -= Status;
            }
        }
        #endregion
    }
}
