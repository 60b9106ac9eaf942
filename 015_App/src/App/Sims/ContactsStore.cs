namespace App.Sims
{
    using System;
    using App.CallLists;
    using App.Printing;
    using k;
    using M;

    /// <summary>
    /// Contacts kept in a phone memory (the phone's own or a SIM's), mirrored in a cache so that
    /// they can be shown while the phone is away. A session (BeginSession, EndSession) keeps the
    /// channel to the phone open across several operations.
    /// </summary>
    public abstract class ContactsStore : App.CallHistory.Repository
    {
        #region Fields

        /// <summary>
        /// The phone holding the contacts.
        /// </summary>
        protected PhoneBase ownerPhone;

        /// <summary>
        /// The SIM holding the contacts; for the phone memory, the SIM in the phone when the store
        /// was made (the store is synchronized only while that SIM is in this phone).
        /// </summary>
        protected ISimCard simCard;

        /// <summary>
        /// The channel of the open session.
        /// </summary>
        protected ChannelHandle sessionChannel;

        /// <summary>
        /// Error raised during the current session.
        /// </summary>
        protected Exception sessionError;

        private bool synchronizedFlag;

        #endregion

        #region Constructors

        protected ContactsStore(PhoneBase iPhone, string iKind)
            : base(null, iKind)
        {
            ownerPhone = iPhone;
            simCard = iPhone == null ? null : iPhone.ActiveSim;
        }

        protected ContactsStore(PhoneBase iPhone, ISimCard iSim, string iKind)
            : base(null, iKind)
        {
            ownerPhone = iPhone;
            simCard = iSim;
        }

        #endregion

        #region Factory

        /// <summary>
        /// The contacts of the phone's own memory.
        /// </summary>
        public static ContactsStore Create(PhoneBase iPhone)
        {
            return new ContactRepository(iPhone);
        }

        /// <summary>
        /// The contacts of a SIM.
        /// </summary>
        public static ContactsStore LoadSimContacts(PhoneBase iPhone, ISimCard iSim)
        {
            return new ContactRepository(iPhone, iSim);
        }

        /// <summary>
        /// The multimedia contacts of a SIM. No store of the engine reads them, so there are none.
        /// </summary>
        public static ContactsStore LoadMMSimContacts(PhoneBase iPhone, ISimCard iSim)
        {
            return null;
        }

        #endregion

        #region Properties

        public PhoneBase Phone
        {
            get { return ownerPhone; }
            set { ownerPhone = value; }
        }

        public ISimCard Sim
        {
            get { return simCard; }
        }

        /// <summary>
        /// What the channel to the phone is opened for.
        /// </summary>
        public SessionHandler.ChannelUsageType ChannelUsage
        {
            get { return SessionHandler.ChannelUsageType.Contacts; }
        }

        public override bool Synchronized
        {
            get { return synchronizedFlag; }
            set { synchronizedFlag = value; }
        }

        public override bool IsSyncSource
        {
            get { return true; }
        }

        public override bool CanWriteContact
        {
            get { return Synchronized && ownerPhone != null && ownerPhone.IsConnected; }
        }

        public override string Id
        {
            get { return ownerPhone == null ? "" : ownerPhone.SerialNumber; }
        }

        /// <summary>
        /// The error of the current session, null when none.
        /// </summary>
        public Exception SessionError
        {
            get { return sessionError; }
        }

        #endregion

        #region Store operations

        public abstract void Save(global::Configuration.Contact iContact);

        public abstract void Delete(global::Configuration.Contact iContact);

        public abstract global::Configuration.Contact CloneContact(global::Configuration.Contact iCopyOf);

        public abstract bool Synchronize();

        public abstract bool SynchronizeWithOptions(bool iEraseAlea);

        public abstract bool NeedsReload();

        public abstract void BeginSession();

        public abstract void EndSession();

        public abstract void CancelChannel();

        /// <summary>
        /// Releases what the contacts hold before the store is saved or dropped.
        /// </summary>
        public virtual void FlushStore()
        {
            ReleaseContacts();
        }

        /// <summary>
        /// Forgets that the store matches the phone.
        /// </summary>
        public virtual void ResetState()
        {
            Synchronized = false;
        }

        public override void SaveContact(global::Configuration.Contact iContact)
        {
            Save(iContact);
        }

        public override void DeleteContact(global::Configuration.Contact iContact)
        {
            Delete(iContact);
        }

        public override global::Configuration.Contact CopyContact(global::Configuration.Contact iCopyOf)
        {
            return CloneContact(iCopyOf);
        }

        public override bool HasPendingChanges()
        {
            return false;
        }

        /// <summary>
        /// Reads the contacts from the phone again when it is there.
        /// </summary>
        public override void Refresh()
        {
            if (CanBeSynchronized)
            {
                Synchronize();
            }
        }

        /// <summary>
        /// Reads the contacts from the phone again; iEraseAlea starts from an empty cache.
        /// </summary>
        public override bool Purge(bool iEraseAlea)
        {
            return SynchronizeWithOptions(iEraseAlea);
        }

        public override bool IsAvailable()
        {
            return ownerPhone != null && ownerPhone.IsConnected;
        }

        public override void BeginBatch()
        {
            base.BeginBatch();
            BeginSession();
        }

        public override void EndBatch()
        {
            EndSession();
            base.EndBatch();
        }

        /// <summary>
        /// Drops the contacts held in memory; the cache is read again on next use.
        /// </summary>
        public void Clear()
        {
            ReleaseContacts();
            ResetState();
        }

        /// <summary>
        /// Closes the store when its phone goes away.
        /// </summary>
        public void Close()
        {
            CancelChannel();
            FlushStore();
            Synchronized = false;
        }

        /// <summary>
        /// Reports progress of the current operation.
        /// </summary>
        protected void s(int iPos, int iMax, int target, int unit)
        {
            ReportProgress(iPos, iMax, target, unit);
        }

        #endregion
    }
}
