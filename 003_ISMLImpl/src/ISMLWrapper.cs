/*
 * Defines the abstract contract a SyncML engine wrapper fulfils: lifecycle through Create, Destroy
 * and Dispose, per-session operations that return int codes, and three events through which
 * subclasses report transport requests, sync progress and log lines. Subclasses implement the
 * operations and call the protected Fire_ methods, while callers subscribe to the events, whose
 * add and remove accessors are synchronized on the instance.
 */
using System;
using System.Runtime.CompilerServices;
using smlW;

namespace ISMLImpl
{
    public abstract class ISMLWrapper : IDisposable
    {
        /// <summary>
        /// A handler returns whether it dealt with the transport event; with several subscribers,
        /// only the last one's return value reaches Fire_CustomTransport.
        /// </summary>
        public delegate bool CustomTransportEventHandler(int SessionID, CustomTransportEvent cte, int timeout);

        public delegate void SyncEventHandler(int SessionID, SyncEvent se);

        public delegate void LogEventHandler(LogLevel level, string log);

        private CustomTransportEventHandler customTransportHandler;
        private SyncEventHandler syncEventHandler;
        private LogEventHandler logEventHandler;

        public event CustomTransportEventHandler CustomTransport
        {
            // Synchronized locks on this instance, so concurrent subscribe and unsubscribe calls
            // do not lose handlers from the combined delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.customTransportHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.customTransportHandler -= value;
            }
        }

        public event SyncEventHandler SyncEventRaised
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.syncEventHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.syncEventHandler -= value;
            }
        }

        public event LogEventHandler LogRaised
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.logEventHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.logEventHandler -= value;
            }
        }

        public abstract bool Create();
        public abstract bool Destroy();

        public abstract int SessionInit(SyncSession Session);

        public abstract int SessionTerm(SyncSession Session);

        public abstract int Connect(SyncSession Session, string SourceUri, string TargetUri);

        public abstract int Disconnect(SyncSession Session);

        public abstract int Abort(SyncSession Session);

        public abstract int GetDeviceCaps(SyncSession Session, SyncResults Results);

        public abstract int Add(SyncSession Session, Element Element);

        public abstract int Replace(SyncSession Session, Element Element);

        public abstract int Remove(SyncSession Session, Element Element);

        public abstract int Sync(SyncSession Session, SyncResults Results);

        /// <summary>
        /// Returns false when nobody has subscribed, so the caller sees the same result as a
        /// declined request.
        /// </summary>
        protected bool Fire_CustomTransport(int SessionID, CustomTransportEvent cte, int timeout)
        {
            if (customTransportHandler != null)
            {
                return customTransportHandler(SessionID, cte, timeout);
            }
            return false;
        }

        protected void Fire_Event(int SessionID, SyncEvent se)
        {
            if (syncEventHandler != null)
            {
                syncEventHandler(SessionID, se);
            }
        }

        /// <summary>
        /// Log lines with no LogRaised subscriber are dropped without notice.
        /// </summary>
        protected void Fire_Log(LogLevel level, string log)
        {
            if (logEventHandler != null)
            {
                logEventHandler(level, log);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Dispose pattern: the subclass releases its resources in Dispose(true), and
        /// SuppressFinalize tells the GC not to run a finalizer for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// calledByUser is true on the path through the public Dispose().
        /// </summary>
        protected abstract void Dispose(bool calledByUser);

        #endregion
    }
}
