using System;
using System.Threading;

using MapiLibrary;
using static MapiLibrary.Folders;
using static MapiLibrary.Log;

namespace MapiModule
{
    /// <summary>
    /// Thread Safe Implementation. Machine dependent wrapper.
    /// </summary>
    public partial class ITSMapi : IDisposable
    {
        private int m_released;

        /// <summary>
        /// Start the call thread and create the component on it.
        /// </summary>
        /// <param name="componentName">Componant Name</param>
        public ITSMapi(string componentName)
        {
            // Ref must run first, because _callThread is null until the first reference starts the thread
            // and Enter would throw on it.
            Ref();
            Monitor.Enter(_callThread);
            try
            {
                _oCall[3] = componentName;
                // This is null when the factory fails. The instance still holds a thread
                // reference, so Dispose is still required.
                m_iMapi = (IMapi)Call(TSCallMethodsId.kCreateComponent);
            }
            finally
            {
                Monitor.Exit(_callThread);
            }
        }

        /// <summary>
        /// Destroys the component on the call thread and releases
        /// the reference to the call thread.
        /// </summary>
        public void Dispose()
        {
            // unload the component.
            if (m_iMapi != null)
            {
                // Destroying runs on the call thread, like creation, before the thread reference
                // is released.
                Monitor.Enter(_callThread);
                try
                {
                    Call(TSCallMethodsId.kDestroyComponent);
                    m_iMapi = null;
                }
                finally
                {
                    Monitor.Exit(_callThread);
                }
            }

            // Deref runs even when the component was never created, which balances the Ref made in
            // the constructor.
            if (Interlocked.Exchange(ref m_released, 1) == 0)
            {
                Deref();
            }
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nothing further to release.
        /// </summary>
        /// <param name="calledByUser">True when called from Dispose.</param>
        protected void Dispose(bool calledByUser)
        {
            return;
        }
    }
}
