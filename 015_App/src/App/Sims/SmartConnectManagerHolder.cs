/*
 * Lazily creates one shared SmartConnectManager on first request, guarded by a lock on the
 * holder's type, and returns that same instance on later calls.
 */
using System;
using Quasato.SmartConnect;

namespace App.Sims
{
    public sealed class SmartConnectManagerHolder
    {
        private static ActiveSync.IConnectionService mISmartConnect = null;

        private SmartConnectManagerHolder()
        {
        }

        public static ActiveSync.IConnectionService GetSmartConnectManager()
        {
            lock (typeof(SmartConnectManagerHolder))
            {
                try
                {
                    if (mISmartConnect == null)
                    {
                        mISmartConnect =
                            new SmartConnectManager();
                    }
                }
                catch (OutOfMemoryException)
                { 
                    // An out-of-memory failure during construction leaves the field null, so this
                    // call returns null and the next one tries again.
                    mISmartConnect = null;
                }
            }
            return mISmartConnect;
        }
    }
}
