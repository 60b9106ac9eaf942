/*
 * Base for proxy managers. InitializeProxy stores the logger named "ProxyManager" in a static
 * field, and ReleaseProxy clears it.
 */
using System;
using App.Contacts2;
using App.Obex;

namespace CellBroadcast
{
    internal abstract class ProxyManagerBase
    {
        #region Methods
        /// <summary>
        /// Gets the logger of the proxy manager.
        /// </summary>
        protected void InitializeProxy()
        {
            try
            {
                Proxy = Log.GetLogger("ProxyManager");
            }
            catch
            {
                Proxy.Debug("Non-CLS compliant exception: " + new System.Diagnostics.StackTrace(true).ToString());
            }
        }


        /// <summary>
        /// Releases the logger.
        /// </summary>
        protected void ReleaseProxy()
        {
            Proxy = null;
        }

        #endregion

        #region Private members
        protected bool Initialized;

		protected static readonly string ProxyManagerName = @"ProxyManager";
		protected static readonly int ProxyDelay = 380;
		
        /// <summary>
        /// This field is static, so every instance of every subclass shares one logger.
        /// ReleaseProxy on any instance clears it for all of them.
        /// </summary>
        protected static ILogger Proxy;

        protected String Label;

        #endregion
    }
}
