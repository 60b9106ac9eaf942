/*
 * Holds one process-wide connection manager created lazily under a lock on the holder's type; both
 * accessors share the same field, so whichever runs first decides how it is built.
 */
using System;
using Quasato.Connection;
using App.CallHistory;

namespace Connections
{
    public sealed class ConnectionManagerHolder
    {
        private static IConnectionManager mIConnectionManager = null;
        
        private ConnectionManagerHolder()
        {
        }

        /// <summary>
        /// loadWirelesss only matters on the call that creates the manager; once it exists, every
        /// later call from either accessor returns it unchanged regardless of the argument.
        /// </summary>
        public static IConnectionManager GetConnectionManager(bool loadWirelesss)
        {
            lock (typeof(ConnectionManagerHolder))
            {
                if (mIConnectionManager == null)
                {
                    try
                    {
                        mIConnectionManager =
                            new ConnectionManager("", ProductSettings.InternalPath, loadWirelesss);
                    }
                    catch (OutOfMemoryException)
                    {
                        // On out-of-memory during construction the field stays null and null is
                        // returned, so a later call retries.
                        mIConnectionManager = null;
                    }
                }
            }
            return mIConnectionManager;
        }

        public static IConnectionManager GetDefaultConnectionManager()
        {
            lock (typeof(ConnectionManagerHolder))
            {
                if (mIConnectionManager == null)
                {
                    try
                    {
                        // Builds with an empty session path and wireless loading off, the same as
                        // GetConnectionManager(false).
                        string sessionPath = "";
                        mIConnectionManager =
                            new ConnectionManager(sessionPath, ProductSettings.InternalPath, false);
                    }
                    catch (OutOfMemoryException)
                    {
                        mIConnectionManager = null;
                    }
                }
            }
            return mIConnectionManager;
        }
    }
}
