namespace App.Printing
{
    using System;
    using System.Collections;
    using System.IO;
    using App.CallLists;
    using k;
    using h;
    using l;
    using M;
    using g;
    using Connections;
    using App.CallHistory;
    using App.Sims;
    using System.Xml.Serialization;
    using Repository = Connections.Repository;

    public class DeviceSyncStore : Repository
    {
        protected const int STEP_READINGMD5 = 1;
        protected const int STEP_UPDATINGCONTENT = 2;
        protected const int PROGRESSMULT = 100;
        private const int CACHE_CAPS = 1;
        private const int CACHE_MD5 = 2;
        /// <summary>
        /// Paired store (calendar or task); its fingerprint is kept in step with this one after
        /// writes and reloads.
        /// </summary>
        private DeviceSyncStore sibling;
        protected PhoneBase device;
        private DateTime lastSyncChange;
        private bool isSynchronized;
        protected ICapabilities capabilities;
        protected IEventApi api;
        protected ChannelHandle channel;
        protected int progressBase;
        protected int progressScale;
        /// <summary>
        /// Counts upward while the total is unknown, and is reset whenever a real total is given.
        /// </summary>
        protected int progressStep;
        protected EventCache store;
        protected bool dirty;
        protected int lockDepth;
        protected ArrayList events;

        /// <summary>
        /// Store of the events (iClassName "VEVENT") or to-dos ("VTODO") of a phone. The cached
        /// capabilities and events are loaded at once; the store is synchronized only after a
        /// reload from the phone.
        /// </summary>
        public DeviceSyncStore(PhoneBase iDevice, string iClassName, string iKind)
            : base(null, iClassName, iClassName, iKind)
        {
            this.device = iDevice;
            this.events = new ArrayList();
            this.store = new EventCache(Path.Combine(iDevice.CacheFolder, iClassName.ToLowerInvariant() + ".cache"));
            this.capabilities = H.CapabilitySet.Load(this.store.Read(CACHE_CAPS));
            foreach (int id in this.store.Ids)
            {
                DeviceEvent oEvent = new DeviceEvent(iClassName);
                oEvent.Restore(this.store.Read(id));
                oEvent.TeId = id;
                this.events.Add(oEvent);
            }
        }
        /// <summary>
        /// La restitore est-elle modifiable par l'utilisateur.
        /// Les restitore des téléphones read-only ne sont ainsi pas modifiables.
        /// </summary>
        public override bool CanWriteEvent
        {
            get 
            { 
                // Writing is allowed only once the cache matches the phone.
                return this.Synchronized; 
            }
        }

        /// <summary>
        /// Indique si la restitore est à jour avec les informations du téléphone.
        /// </summary>
        public override bool Synchronized
        {
          get 
          {
              return this.isSynchronized;
          }
          set 
          {
              this.isSynchronized = value;
              if (this.isSynchronized) this.lastSyncChange = DateTime.Now; 
          }
        }

        public override void RefreshChildren()
        {
          base.RefreshChildren ();
          this.store.Load();
        }

        public override bool CanBeSynchronized
        {
          get
          {
            if (this.ClassName == "VTODO") {
              return (this.device.IsConnected && this.VEventApi != null && ((this.device.DeviceFeatures & SessionHandler.ChannelUsageType.PIMTask) != 0));                          
            }
            else {
              return (this.device.IsConnected && this.VEventApi != null && ((this.device.DeviceFeatures & SessionHandler.ChannelUsageType.PIMEvent) != 0));                          
            }
          }
        }

        /// <summary>
        /// Suppression des événements dans le cache.
        /// </summary>
        public override void Flush()
        {
          // The id counter is reset and the in-memory list emptied; entries already in the store
          // are not taken here.
          this.store.Reset();
          this.events.Clear();
        }

        /// <summary>
        /// L'agenda ou l'antispoire frere
        /// </summary>
        public DeviceSyncStore SiblingResitory
        {
          get
          {
            return this.sibling;
          }
          set
          {
            this.sibling = value;
          }
        }

        /// <summary>
        /// Met à jour le cache associé à la restitore avec les
        /// informations provenant du téléphone.
        /// </summary>
        public override bool Refresh()
        {
          return this.Reload(false);
        }

        /// <summary>
        /// Met à jour le cache associé à la restitore avec les
        /// informations provenant du téléphone.
        /// </summary>
        /// <param name="iEraseAlea"> TRUE si départ à partir d'un cache corrompu</param>
        public override bool Reload(bool iEraseAlea)
        {
          return this.refreshResitory(iEraseAlea, true);
        }
        /// <summary>
        /// Tries a delta read based on the stored fingerprint first, and falls back to reading
        /// every event from the phone.
        /// </summary>
        private bool refreshResitory(bool iEraseAlea, bool iSyncSibling)
        {
          DeviceDriver driver = this.device.Driver;
          if (driver == null) {
              return false;
          }
          IEventApi oApi = this.VEventApi;
          if (oApi == null) {
              return false;
          }
          bool success = false;
          this.OpenChannel();
          try {
            // Dropping the fingerprint here forces the full read below.
            if (iEraseAlea) {
                // Vide le cache spécifique MD5
                this.store.Take(CACHE_MD5);
            }
            this.progressBase = 0;
            this.progressScale = 2;
            if (oApi.SupportsFingerprint()) {
                // The fingerprint is taken out before the delta read, so if the read fails or
                // throws, the next refresh starts from scratch.
                byte[] res = this.store.Take(CACHE_MD5);
                if (res != null) {
                    this.store.Take(CACHE_MD5);
                    string cacheMD5 = System.Text.Encoding.UTF8.GetString(res);
                    ArrayList rgIds = new ArrayList();
                    ArrayList rgChanges = new ArrayList();
                    int fromScratch;
                    if (oApi.GetChanges(this.channel, cacheMD5, rgChanges, rgIds, out fromScratch)) {
                        // Récupère les deltas
                        Hashtable cacheTable = new Hashtable();
                        // Only events with a phone id can be matched against the changes; if two
                        // share an id, the first one wins.
                        foreach(DeviceEvent e in this.events) {
                            if (e.MeId != null) {
                                if (cacheTable[e.MeId] == null) {
                                    cacheTable.Add(e.MeId, e);
                                }
                            }
                        }
                        events.Clear();
                        // Supprime du cache les éléments modifiés ou supprimés
                        foreach (string id in rgChanges) {
                            // Changed ids count as removed too, so their stale cache entries are
                            // dropped before they are read again.
                            rgIds.Add(id);
                        }
                        foreach (string id in rgIds) {
                            DeviceEvent e = (DeviceEvent)cacheTable[id];
                            if (e != null) {
                                // Elément supprimé
                                this.store.Take(e.TeId);
                                cacheTable.Remove(id);
                            }
                        }
                        // Met les élements restant dans la liste
                        events.AddRange(cacheTable.Values);
                        cacheTable.Clear();
                        // Met a jour les elements modifies ou ajoutes
                        int max = rgChanges.Count;
                        int i = 0;
                        this.progressBase = 1;
                        // The channel's own progress is turned off so that only the per-event
                        // count drives the second half of the bar.
                        this.channel.SetProgressHandler(null);
                        this.ReportProgress2(0, max);


                        foreach (string id in rgChanges) {
                            VCalendarEntry oVEvent = oApi.ReadEvent(channel, id);
                            DeviceEvent oEvent = new DeviceEvent(oVEvent, id); 
                            oEvent.TeId = this.store.NewId();
                            this.store.Write(oEvent.TeId, oEvent.ToBytes());
                            this.events.Add(oEvent);
                            // Progress
                            this.ReportProgress2(++i, max);
                        }
                        // The new fingerprint is stored only after every change has been applied.
                        cacheMD5 = oApi.GetFingerprint(this.channel);
                        this.store.Write(CACHE_MD5, (cacheMD5!=null)?System.Text.Encoding.UTF8.GetBytes(cacheMD5):new byte[]{});
                        success = true;
                    }
                }
            }
            if (!success) {
              // The full read rebuilds everything with fresh cache ids.
              this.store.Reset();
              this.events.Clear();
              ArrayList rgIds = new ArrayList();
              // On recupere les Ids de tous les evenements
              oApi.GetAllIds(this.channel, rgIds);
              int max = rgIds.Count;
              int i = 0;
              this.progressBase = 1;
              this.channel.SetProgressHandler(null);
              this.ReportProgress2(0, max);

              foreach (string id in rgIds) {
                VCalendarEntry oVEvent = oApi.ReadEvent(channel, id);
                DeviceEvent oEvent = new DeviceEvent(oVEvent, id); 
                oEvent.TeId = this.store.NewId();
                this.store.Write(oEvent.TeId, oEvent.ToBytes());
                this.events.Add(oEvent);
                // Progress
                this.ReportProgress2(++i, max);
              }
              if (oApi.SupportsFingerprint()) {
                  this.store.Take(CACHE_MD5);
                  string cacheMD5 = oApi.GetFingerprint(this.channel);
                  // A null fingerprint is stored as an empty byte array, so the record exists even
                  // with no fingerprint.
                  this.store.Write(CACHE_MD5, (cacheMD5!=null)?System.Text.Encoding.UTF8.GetBytes(cacheMD5):new byte[]{});
              }
              success = true;
            }
            if (success) {
              this.capabilities = oApi.GetCapabilities();

              // Flush dans le cache
              MemoryStream oCapsCache = new MemoryStream();
              this.capabilities.Save(oCapsCache);
              this.store.Write(CACHE_CAPS, oCapsCache.ToArray());
              this.store.Flush();

              // Synchronized is set only after the capabilities are cached and the store is
              // flushed.
              this.Synchronized = true;
              // Reset de la restitore frère
              if (iSyncSibling && SiblingResitory != null) {
                // The sibling's fingerprint is replaced with a marker before its reload, and its
                // reload is told not to reload this store back, which avoids a loop.
                SiblingResitory.store.Write(CACHE_MD5, System.Text.Encoding.UTF8.GetBytes("GET_CACHED_ELEMENTS"));
                SiblingResitory.refreshResitory(false, false);
              }
            }
          } catch (Exception exception) {
              // After a failure the fingerprint is dropped so that the next refresh cannot trust a
              // partial delta.
              if (oApi.SupportsFingerprint()) {
                  this.store.Take(CACHE_MD5);
              }
              // Rethrowing the caught object this way resets its stack trace.
              throw exception;
          } finally {
              this.CloseChannel();
          }
          return success;
        }

        /// <summary>
        /// Force la MAJ des infos en mémoire.
        /// </summary>
        public override void Commit()
        {
          ChannelHandle ch = this.channel;
          if (ch != null) 
          {
            ch.Commit();
          }
        }

        /// <summary>
        /// Callback de progression
        /// </summary>
        /// <param name="pos">Le numéro en cours</param>
        /// <param name="max">Le numéro maximum</param>
        protected void ReportProgress2(int pos, int max)
        {
            this.ReportProgressDetailed(pos, max, 0, 0);
        }

        /// <summary>
        /// Callback de progression
        /// </summary>
        /// <param name="pos">Le numéro en cours</param>
        /// <param name="max">Le numéro maximum</param>
        /// <param name="target">Dummy</param>
        /// <param name="unit">Dummy</param>
        protected void ReportProgressDetailed(int pos, int max, int target, int unit)
        {
            // Progress is in thousandths: each phase spans 1000 and progressBase picks the phase.
            // For example, pos 5 of max 10 in phase 1 gives 1500 out of 2000.
            if (this.progressCallback != null)
            {
                if (max == -1)
                {
                    // With an unknown total (-1), the bar creeps forward by 10 per call.
                    if (pos < 990)
                    {
                        pos = this.progressStep += 10;
                    }
                } 
                else 
                {
                    // pos is clamped to max, so a phase never goes past 1000.
                    if (pos > max)
                    {
                        pos = max;
                    }
                    if (pos > 0)
                    {
                        pos = pos * 1000 / max;
                    }
                    this.progressStep = 0;
                }
                this.progressCallback(this.progressBase * 1000 + pos, 1000 * this.progressScale, target, unit);
            }
        }

        public ChannelHandle Channel
        {
            get
            {
                return this.channel;
            }
        }

        protected void OpenChannel()
        {
            // Inside a batch the channel is already open and shared, so nothing is acquired again.
            if (this.lockDepth != 0) return;
            SessionHandler.ChannelUsageType access = (this.className == "VEVENT") ?
                SessionHandler.ChannelUsageType.PIMEvent
                : SessionHandler.ChannelUsageType.PIMTask;
            this.channel = this.device.ChannelProvider.Acquire(access, this.className);
            this.channel.SetProgressHandler(new ChannelHandle.ChannelStateHandler(this.ReportProgressDetailed));
            this.api = this.VEventApi;
        }

        protected void CloseChannel()
        {
            if (this.lockDepth != 0) return;
            this.device.ChannelProvider.Release(this.channel);
            this.channel = null;
            this.api = null;
        }

        public override void BeginBatch()
        {
            // The channel is opened only by the outermost BeginBatch and closed by the matching
            // EndBatch.
            if (this.lockDepth == 0)
                OpenChannel();
            this.lockDepth++;
        }
        public override void EndBatch()
        {
            if (this.lockDepth > 0)
                this.lockDepth--;
            if (this.lockDepth == 0) {
                try {
                   // The fingerprint is refreshed only if this batch wrote to the phone, and it is
                   // copied to the sibling because both read the same phone data.
                   if (this.dirty) {
                    this.store.Take(CACHE_MD5);
                    string cacheMD5 = this.api.GetFingerprint(this.channel);
                    this.store.Write(CACHE_MD5, (cacheMD5!=null)?System.Text.Encoding.UTF8.GetBytes(cacheMD5):new byte[]{});
                    this.store.Flush();
                    this.dirty = false;
                    if (SiblingResitory != null) 
                    {
                    SiblingResitory.store.Write(CACHE_MD5, (cacheMD5!=null)?System.Text.Encoding.UTF8.GetBytes(cacheMD5):new byte[]{});
                    SiblingResitory.store.Flush();
                    }
                } 
                } finally {
                    // The channel is released even when the fingerprint update throws.
                    this.CloseChannel();
                }
            }
        }

        /// <summary>
        /// L'identifiant d'un événement dans les sessions désynchronisées.
        /// </summary>
        public override string Id
        {
            get
            {
                return "PHONE_" + ClassName + ":" + this.device.SerialNumber;
            }
        }

        /// <summary>
        /// Opérations en bloc sur les événements.
        /// </summary>
        /// <param name="iOperations">Un tableau d'opérations</param>
        /// <param name="iProgress">La callback de progression</param>
        public override void ApplyOperations(Repository.Operation[] iOperations, Repository.OperationProgressHandler iProgress)
        {
            this.BeginBatch();
            try {
                K.IEventOperation[] iiOps = new K.IEventOperation[iOperations.Length];
                for(int i=0; i<iOperations.Length; i++) {
                    iiOps[i] = new OperationAdapter(iOperations[i]);
                }
                ProgressForwarder fe = new ProgressForwarder(iProgress);
                this.api.ApplyOperations(this.channel, iiOps, new M.OperationCallback(fe.Forward));
                // Each operation's Error, set through the adapter, decides whether the cache takes
                // the change or rolls it back.
                foreach(Repository.Operation oper in iOperations) {
                    if (Repository.Operation.OperationType.Delete == oper.Type) {
                        // Traitement des effacements
                        if (oper.Error == null) {
                            dirty = true;
                            events.Remove(oper.Event);
                            if (((DeviceEvent)oper.Event).TeId != 0) {
                                store.Take(((DeviceEvent)oper.Event).TeId);
                            }
                        }
                    } else {
                        // Traitement des ajouts et des modifs
                        if (oper.Error == null) {
                            dirty = true;
                            if (store != null) {
                                // Met à jour l'événement en cache a partir de ses propriétés
                                if (((DeviceEvent)oper.Event).TeId == 0) {
                                    ((DeviceEvent)oper.Event).TeId = store.NewId();
                                }
                                store.Write(((DeviceEvent)oper.Event).TeId, ((DeviceEvent)oper.Event).ToBytes());
                                oper.Event.ClearDirty();
                            }
                        } else {
                            // A failed edit of a cached event is reverted from the cache; a failed
                            // add that was never cached is dropped.
                            if (((DeviceEvent)oper.Event).TeId != 0) {
                                // Remet à jour l'événement à partir du cache
                                ((DeviceEvent)oper.Event).Restore(store.Read(((DeviceEvent)oper.Event).TeId));
                            } else {
                                // En erreur et jamais mis en cache : on l'enleve de events
                                events.Remove(oper.Event);
                            }
                        }
                    }
                }
            } finally {
                this.EndBatch();
            }
        }

        /// <summary>
        /// Maj sénsible d'un événement (ajout ou modification).
        /// </summary>
        /// <param name="iEvent">Un événement Vcalendar</param>
        public override void AddEvent(global::Configuration.RepositoryEvent iEvent)
        {
          this.BeginBatch();
            try {
                dirty = true;
                // An event with neither a summary nor a description gets a localized placeholder
                // title before it is written.
                if ((((DeviceEvent)iEvent).Summary == null || ((DeviceEvent)iEvent).Summary.Length == 0)
                && (((DeviceEvent)iEvent).Description == null || ((DeviceEvent)iEvent).Description.Length == 0))
                {
                    // Pas de titre ni de commentaire ==> on balance un "Pas de titre"
                    iEvent.Summary = LocalizedStrings.GetInstance().GetString("LB_NO_SUBJECT");
                } 
                string oldId = ((DeviceEvent)iEvent).MeId; 
                ((DeviceEvent)iEvent).MeId = this.api.WriteEvent(this.channel, ((DeviceEvent)iEvent).VEvent, oldId);
                if (store != null) {
                    // Met à jour l'événement en cache a partir de ses propriétés
                    if (((DeviceEvent)iEvent).TeId == 0) {
                        ((DeviceEvent)iEvent).TeId = store.NewId();
                    }
                    store.Write(((DeviceEvent)iEvent).TeId, ((DeviceEvent)iEvent).ToBytes());
                }
          } finally {
                this.EndBatch();
          }
        }

        /// <summary>
        /// Suppression d'un événement Vcalendar dans le cache associé.
        /// </summary>
        /// <param name="iEvent">Un événement Vcalendar</param>
        public override void DeleteEvent(global::Configuration.RepositoryEvent iEvent)
        {

          // An event with no phone id was never written to the phone, so it is only removed from
          // memory.
          if (string.IsNullOrEmpty(((DeviceEvent)iEvent).MeId))
          {
            // Cas spécial jamais flushé
            events.Remove(iEvent);
            return;
          }
            this.BeginBatch();
            try {
                dirty = true; 
                this.api.DeleteEvent(this.channel, ((DeviceEvent)iEvent).MeId);
                if (store != null && ((DeviceEvent)iEvent).TeId != 0) {
                    store.Take(((DeviceEvent)iEvent).TeId);
                }
                events.Remove(iEvent);
          } finally {
                this.EndBatch();
          }
        }

        /// <summary>
        /// Implémentation de la méthode abstraite de la classe Repository.
        /// </summary>
        /// <returns>Une nouvelle instance d'un objet de type DeviceEvent</returns>
        /// <remarks>Méthode abstraite. Cette méthode doit être surchargée par les
        /// classes filles (ou abstraites) de la classe Repository</remarks>
        public override global::Configuration.RepositoryEvent NewEvent()
        {
          // Returns null once the phone's limit is reached; the limit is zero when no event API is
          // available.
          if (this.events.Count >= this.MaxEvents) {
            return null;
          }
          global::Configuration.RepositoryEvent oEvent = new DeviceEvent(this.className);
          this.events.Add(oEvent);
          return oEvent;
        }

        /// <summary>
        /// Implementation de la méthode Repository.CloneEvent()
        /// </summary>
        public override global::Configuration.RepositoryEvent CloneEvent(global::Configuration.RepositoryEvent iCopyOf)
        {
            if (this.events.Count >= this.MaxEvents) {
              return null;
          }
          global::Configuration.RepositoryEvent oEvent = new DeviceEvent(this.className, iCopyOf);
          this.events.Add(oEvent);
          return oEvent;
        }

        /// <summary>
        /// Implementation de la methode CloneEventChecked()
        /// </summary>
        public override global::Configuration.RepositoryEvent CloneEventChecked(global::Configuration.RepositoryEvent iCopyOf, bool iCheckMax)
        {
            // Unlike CloneEvent, the limit can be bypassed by passing iCheckMax as false.
            if (iCheckMax && this.events.Count >= this.MaxEvents) {
              return null;
          }
          global::Configuration.RepositoryEvent oEvent = new DeviceEvent(this.className, iCopyOf);
          this.events.Add(oEvent);
          return oEvent;
        }

        /// <summary>
        /// Implémentation de la méthode abstraite de la classe Repository.
        /// </summary>
        /// <returns>Un table de tous les événements</returns>
        public override global::Configuration.RepositoryEvent[] Events
        {
          get 
          {
            return ((global::Configuration.RepositoryEvent[])this.events.ToArray(typeof(global::Configuration.RepositoryEvent)));
          }
        }

        /// <summary>
        /// Implémentation de la méthode abstraite de la classe Repository.
        /// </summary>
        /// <returns>Le nb maximal d'événements dans la restitore</returns>
        public override int MaxEvents
        {
          get 
          {
            IEventApi oApi = this.VEventApi;
            if (oApi == null) {
              return 0;
            }
            return oApi.GetMaxEvents();
          }
        }

        /// <summary>
        /// Obtient l'API de gestion des evenements de ce telephone
        /// </summary>
        public IEventApi VEventApi
        {
            get
            {
                if (this.device.Driver == null || this.device.ChannelProvider == null)
                {
                    return null;
                }

                // Task stores use the task API and all others the event API; null means no driver
                // or no channel provider.
                if (this.IsTask == false)
                {
                    return this.device.Driver.GetEventApi();
                }
                else
                {
                    return this.device.Driver.GetTaskApi();
                }
            }
        }

        public override ICapabilities Caps
        {
            get
            {
                return this.capabilities;
            }
        }

        /// <summary>
        /// Implémentation de la méthode abstraite de la classe Repository.
        /// </summary>
        public override string Name
        {
          get
          {
            return this.className;
          }
        }

        /// <summary>
        /// Return the device memory class of the product
        /// </summary>
        public DeviceKind DeviceMemoryClass
        {
            get
            {
                if (this.device == null)
                {
                    return DeviceKind.Peripheral;
                }

                return this.device.DeviceMemoryClass;
            }
        }

        protected class DeviceEvent : CalendarEvent
        {
            /// <summary>
            /// meId is the phone-side id and teIdValue the cache-side id; zero means the event is
            /// not cached.
            /// </summary>
            protected string meId;
            protected int teIdValue;

            public DeviceEvent(VCalendarEntry iVEvent, string iMeId) : base(iVEvent)
            {
                this.meId = iMeId;
            }

            public DeviceEvent(string iClassName) : base(iClassName)
            { }

            public DeviceEvent(string iClassName, global::Configuration.RepositoryEvent iCopyOf) : base(iClassName, iCopyOf)
            {}

            public override string MeId
            {
                get
                {
                    return this.meId;
                }
                set
                {
                    this.meId = value;
                }
            }

            public int TeId
            {
                get
                {
                    return this.teIdValue;
                }
                set
                {
                    this.teIdValue = value;
                }
            }
        }

        /// <summary>
        /// Implementation de l'interface d'opération d'un événement VCalendar
        /// dans un contexte de MAJ sensible.
        /// </summary>
        private class OperationAdapter : K.IEventOperation
        {
            private Repository.Operation oper;

            public OperationAdapter(Repository.Operation iOper)
            {
                this.oper = iOper;
            }

            public Repository.Operation Source
            {
                get
                {
                    return this.oper;
                }
            }

            /// <summary>
            /// The ME identifier of the event. This is null for new item or cache/restore
            /// fault recovery.
            /// </summary>
            public string Id 
            {
                get
                {
                    return this.oper.Event.MeId;
                }
                set
                {
                    this.oper.Event.MeId = value;
                }
            }

            /// <summary>
            /// The VEvent header instance on which the operation is applied.
            /// </summary>
            public VCalendarEntry VEvent
            { 
                get
                {
                    // Delete operations carry no entry; for the others, reading VEvent first
                    // copies the current properties into it.
                    if (this.oper.Type == Repository.Operation.OperationType.Delete) return null;
                    else return ((CalendarEvent)(DeviceEvent)this.oper.Event).VEvent;
                }
            }

            public System.Exception Error
            {
                set
                {
                    this.oper.Error = value;
                }
            }
        }

        /// <summary>
        /// Adaptation de la notification de progression
        /// </summary>
        private class ProgressForwarder
        {
            private Repository.OperationProgressHandler progress;

            public ProgressForwarder(Repository.OperationProgressHandler iSource)
            {
                this.progress = iSource;
            }
            public void Forward(K.IEventOperation iOp, int iVal, int iMax)
            {
              if (this.progress != null) {
                this.progress(((OperationAdapter)iOp).Source, iVal, iMax);
              }
            }
        }
    }
}
