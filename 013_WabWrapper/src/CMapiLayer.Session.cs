using System;
using MapiModule;
using MapiLibrary;

namespace WabWrapper
{
    /// <summary>
    /// The session half of the WAB layer: opening and closing the address book.
    /// </summary>
    public partial class CMapiLayer
    {
        /// <summary>
        /// Opens the address book of the profile (the default one for null).
        /// </summary>
        /// <returns>0 when it is open, AlreadyInitialized when it was, else the address book's error</returns>
        private long Init(string profileName)
        {
            if (m_bComponentInitialized)
            {
                return MapiErrorLevel.AlreadyInitialized;
            }

            m_categoryID = "WAB";
            m_Logger = new MapiLibrary.Log(m_categoryID);
            // The address book logs through MapiLibrary.Log; its messages reach the host through
            // this layer's log event.
            if (!m_bLogged)
            {
                MapiLibrary.Log.Handler += new MapiLibrary.Log.LogHandler(Logger_Handler);
                m_bLogged = true;
            }

            m_WabWrapper = new CWabWrapper(m_categoryID);
            m_WabWrapper.Status += new WabWrapper.StatusEventHandler(mapiWrapper_Status);
            long result = m_WabWrapper.Open(profileName);
            if (result != MapiErrorLevel.Successful)
            {
                m_Logger.Error("WAB initialization failed: " + result);
                ReleaseWrapper();
                return result;
            }

            m_bComponentInitialized = true;
            m_bDisposed = false;
            m_Logger.Info("WAB initialized");
            return result;
        }

        public override long Uninitialize()
        {
            ReleaseWrapper();
            return MapiErrorLevel.Successful;
        }

        public override MapiLibrary.Folders.Pim ClientVersion
        {
            get
            {
                return m_bComponentInitialized ? MapiLibrary.Folders.Pim.WAB : MapiLibrary.Folders.Pim.Unknown;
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
            if (m_WabWrapper != null)
            {
                m_WabWrapper.Status -= new WabWrapper.StatusEventHandler(mapiWrapper_Status);
                m_WabWrapper.Dispose();
                m_WabWrapper = null;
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
