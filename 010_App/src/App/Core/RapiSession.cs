using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using ActiveSync;
using App.Contacts2;
using App.Ndis;
using App.Storage;
using CiscoVpn;


namespace App.Core
{

    #region RapiSession

    /// <summary>
    /// Wrapper for the Rapi API object, version V2 with Windows Mobile support
    /// <seealso cref="IChannelPort"/>
    /// </summary>
    public class RapiSession : IChannelPort, IDisposable
    {
        #region members and properties
        /// <summary>
        /// Initializes a new instance of the <see cref="RapiSession"/> class.
        /// </summary>
        /// <param name="ceRapiDevice">The parent <see cref="RapiDevice"/> object.</param>
        internal RapiSession(RapiDevice ceRapiDevice) 
        {
        	m_ceRapiDevice = ceRapiDevice;
        	m_bIsOpenRapiSession = false;
		}

        /// <summary>
        /// Gets whether Rapi session is established with the device.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return m_bIsOpenRapiSession;
            }
        }
        #endregion

        #region session handling methods
        /// <summary>
        /// Initializes the session without a timeout value.<br/>
        /// <i> Actually NOT implemented, don't use bWaitForInit = false.</i>
        /// </summary>
        /// <param name="bWaitForInit">Set to True for ActiveSync to negotiate the connection.</param>
        /// <returns>True when session is established, else false.<br/>
        /// Throws an exception in case of session could not be opened.
        /// </returns>
        public bool Open(bool bWaitForInit)
        {
            return OpenWithTimeout(bWaitForInit, Timeout.Infinite);
        }

        /// <summary>
        /// Initializes the session and waits for the communication channel to be available.<br/>
        /// <i> Actually NOT implemented, don't use bWaitForInit = false.</i>
        /// </summary>
        /// <param name="bWaitForInit">Set to True for ActiveSync to negotiate the connection.</param>
        /// <param name="nTimeoutSeconds">Number of seconds to wait for the connection.</param>
        /// <returns>True when session is established, else false.<br/>
        /// Throws an exception in case of session could not be opened.
        /// </returns>
        /// <remarks>
        /// Uses CeRapiInitEx to initialize the session and waits on the returned event handle.<br/>
        /// On timeout the session is closed.
        /// </remarks>
        public bool OpenWithTimeout(bool bWaitForInit, int nTimeoutSeconds)
        {
            // Only the waiting path is supported. Passing false always throws, and no native call
            // is made.
            if (bWaitForInit)
            {
                RapiInit stCERapiNtfy = new RapiInit();
                // The size field must be set before the call, as with other Win32 structures that
                // carry their own size.
                stCERapiNtfy.Size = Marshal.SizeOf(stCERapiNtfy);
            	// A failing HRESULT throws here, before any wait, and the open flag stays false.
            	Marshal.ThrowExceptionForHR(RapiNativeMethods.CeRapiInitEx(ref stCERapiNtfy));
            	
            	ManualResetEvent oEvent = new ManualResetEvent(false);
            	// The handle returned in the init structure replaces the event's own handle.
            	// Because ownsHandle is true, the SafeWaitHandle closes that handle when it is
            	// released.
            	oEvent.SafeWaitHandle = new SafeWaitHandle(stCERapiNtfy.ConnectionHandle, true);

                // The timeout is in milliseconds, so 30 seconds becomes 30000. Open passes
                // Timeout.Infinite, so the wait has no time limit. Keep
                // nTimeoutSeconds at or below 2147483, or the product no longer fits an int.
                if (!oEvent.WaitOne(nTimeoutSeconds == Timeout.Infinite ? Timeout.Infinite : nTimeoutSeconds * 1000, true))
                {
                    // The open flag is still false at this point, so Close makes no native call
                    // and the method returns false.
                    Close();
                }
                else
                {
                	// Handlers run before the flag is set, so IsOpen still reads false inside a
                	// RapiSessionOpen handler.
                	if (RapiStatus != null)
                		RapiStatus(RapiSessionEvent.RapiSessionOpen);
                    m_bIsOpenRapiSession = true;
                }
            }
            else
            {
                throw new Exception("IRapiSessionExt.InitSession(false... is not implemented!");
            }
            return m_bIsOpenRapiSession;
        }


        /// <summary>
        /// Closes Rapi Session
        /// </summary>
        /// <returns>True on success.<br/>
        /// Throws an exception in case of session could not be closed.
        /// </returns>
        public bool Close()
        {
            // When the session is not open, this returns true without a native call, so Close and
            // Dispose may be called repeatedly.
            bool bResult = true;
            if (this.IsOpen)
            {
                // end rapi session
                int hResult = RapiNativeMethods.CeRapiUninit();
            	// Zero means success. The flag is cleared either way, so after a failed uninit the
            	// session still counts as closed.
            	bResult = (hResult != 0) ? false : true;
            	m_bIsOpenRapiSession = false;
            	
            	// The close event is raised only when uninit succeeded.
            	if (bResult && RapiStatus != null)
            		RapiStatus(RapiSessionEvent.RapiSessionClose);
            	
            	// A failing HRESULT throws after the state has been updated, so the caller gets an
            	// exception rather than a false return.
            	Marshal.ThrowExceptionForHR(hResult);
            }
        	return bResult;        
        }
        #endregion
        
        #region IDisposable

		/// <summary>
		/// Cleanup used objects and close Rapi session.
        /// </summary>
        /// <remarks>
		/// This is used to IDispose pattern, executes Close().<br/>
		/// Please handle exceptions here before calling!<br/>
		/// <seealso cref="Close"/>
		/// </remarks>
        /// <seealso cref="System.IDisposable.Dispose"/>
		public void Dispose()
		{
			// Exceptions from Close are not caught here and reach the caller of Dispose.
			Close();
		}

        /// <summary>
        /// Raised when the Rapi session is opened or closed.
        /// </summary>
        public event RapiStatusHandler RapiStatus;

        /// <summary>
        /// Handler for Rapi session status changes.
        /// </summary>
        public delegate void RapiStatusHandler(RapiSessionEvent eRapiStatus);
        #endregion

        /// <summary> Reference to parent Device </summary>
        private RapiDevice m_ceRapiDevice;
        /// <summary> true, if Rapi connection was opened </summary>
        private bool m_bIsOpenRapiSession;
    }

    #endregion //RapiSession
}
