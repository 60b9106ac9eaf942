using System;
using MapiModule;
using MapiLibrary;

namespace NotesWrapper
{
    /// <summary>
    /// The session half of the Notes layer: starting and stopping the Notes wrapper.
    /// </summary>
    public partial class CNotesLayer
    {
        /// <summary>
        /// Starts the Notes wrapper.
        /// </summary>
        /// <returns>0 when a Notes session is open, AlreadyInitialized when it was, else the Notes status</returns>
        private long Init()
        {
            if (m_bComponentInitialized)
            {
                return MapiErrorLevel.AlreadyInitialized;
            }

            m_categoryID = "Notes";
            m_Logger = new MapiLibrary.Log(m_categoryID);
            // The wrapper logs through MapiLibrary.Log; its messages reach the host through this
            // layer's log event.
            if (!m_bLogged)
            {
                MapiLibrary.Log.Handler += new MapiLibrary.Log.LogHandler(Logger_Handler);
                m_bLogged = true;
            }

            m_NotesWrapper = new CNotesWrapper(m_categoryID);
            m_NotesWrapper.Status += new NotesWrapper.StatusEventHandler(mapiWrapper_Status);
            long result = m_NotesWrapper.Open();
            if (result != MapiErrorLevel.Successful)
            {
                m_Logger.Error("Notes initialization failed: " + result);
                ReleaseWrapper();
                return result;
            }

            m_bComponentInitialized = true;
            m_bDisposed = false;
            m_Logger.Info("Notes initialized");
            return result;
        }

        public override long Uninitialize()
        {
            ReleaseWrapper();
            return MapiErrorLevel.Successful;
        }

        /// <summary>
        /// Notes 8, the version this layer supports, while a session is open.
        /// </summary>
        public override MapiLibrary.Folders.Pim ClientVersion
        {
            get
            {
                return m_bComponentInitialized ? MapiLibrary.Folders.Pim.Notes8x : MapiLibrary.Folders.Pim.Unknown;
            }
        }

        protected override void Dispose(bool calledByUser)
        {
            if (!m_bDisposed)
            {
                ReleaseWrapper();
                if (m_bLogged)
                {
                    MapiLibrary.Log.Handler -= new MapiLibrary.Log.LogHandler(Logger_Handler);
                    m_bLogged = false;
                }
                m_bDisposed = true;
            }
        }

        private void ReleaseWrapper()
        {
            if (m_NotesWrapper != null)
            {
                m_NotesWrapper.Status -= new NotesWrapper.StatusEventHandler(mapiWrapper_Status);
                m_NotesWrapper.Dispose();
                m_NotesWrapper = null;
            }
            m_bComponentInitialized = false;
        }

        /// <summary>
        /// Passes on the log messages of this layer's category only.
        /// </summary>
        private void Logger_Handler(string category, MapiLibrary.Log.ESeverity severity, string text)
        {
            if (category == m_categoryID)
            {
                mapiWrapper_Log(category, severity, text);
            }
        }
    }
}
