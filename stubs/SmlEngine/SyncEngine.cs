// Stand-in for the SyncML engine ("WPII-smlM-Component") that the SyncML driver loads through
// SAF.ClassFactory. The engine and the phone's SyncML server are stood in together: the datastores
// of the phone (contacts, calendar...) are kept here, by location, for the life of the program.
// A sync applies the queued Add, Replace and Remove operations to them, reports each result, and
// returns the datastore's items: all of them for a slow or refresh sync, the changes since the
// client's anchor otherwise.
using System;
using System.Collections.Generic;

using ISMLImpl;
using smlW;

namespace SmlEngine
{
    /// <summary>
    /// The SyncML engine named in the program's class-factory table.
    /// </summary>
    public class SyncEngine : ISMLWrapper
    {
        /// <summary>
        /// One item of a datastore and the anchor of its last change.
        /// </summary>
        private class StoredItem
        {
            public string Guid;
            public string Data;
            public string ContentType;
            public SyncFlags Type;
            public int Anchor;
            public bool Deleted;
        }

        /// <summary>
        /// A datastore of the phone: its items by Guid and its anchor, raised by every change.
        /// </summary>
        private class Store
        {
            public readonly Dictionary<string, StoredItem> Items = new Dictionary<string, StoredItem>();
            public int Anchor;
            public int NextGuid = 1;
        }

        private static readonly Dictionary<string, Store> stores = new Dictionary<string, Store>();
        private readonly Dictionary<int, List<Element>> pending = new Dictionary<int, List<Element>>();
        private readonly Dictionary<int, string> targets = new Dictionary<int, string>();
        private int nextSession = 1;

        public override bool Create()
        {
            return true;
        }

        public override bool Destroy()
        {
            return true;
        }

        public override int SessionInit(SyncSession Session)
        {
            lock (pending)
            {
                Session.SessionID = nextSession++;
                pending[Session.SessionID] = new List<Element>();
            }
            Fire_Log(LogLevel.INFO, "Session " + Session.SessionID + " opened.");
            return 0;
        }

        public override int SessionTerm(SyncSession Session)
        {
            lock (pending)
            {
                pending.Remove(Session.SessionID);
                targets.Remove(Session.SessionID);
            }
            return 0;
        }

        public override int Connect(SyncSession Session, string SourceUri, string TargetUri)
        {
            lock (pending)
            {
                targets[Session.SessionID] = SourceUri;
            }
            return 0;
        }

        public override int Disconnect(SyncSession Session)
        {
            return 0;
        }

        public override int Abort(SyncSession Session)
        {
            lock (pending)
            {
                if (pending.ContainsKey(Session.SessionID))
                {
                    pending[Session.SessionID].Clear();
                }
            }
            return 0;
        }

        /// <summary>
        /// The phone's datastores, one per known location.
        /// </summary>
        public override int GetDeviceCaps(SyncSession Session, SyncResults Results)
        {
            if (Results.Datastores == null)
            {
                Results.Datastores = new Datastores();
            }
            lock (stores)
            {
                foreach (string location in stores.Keys)
                {
                    Datastore ds = new Datastore();
                    ds.Location = location;
                    Results.Datastores.Add(ds);
                }
            }
            return 0;
        }

        public override int Add(SyncSession Session, Element Element)
        {
            return Queue(Session, Element, DSChangeType.ADDED);
        }

        public override int Replace(SyncSession Session, Element Element)
        {
            return Queue(Session, Element, DSChangeType.MODIFIED);
        }

        public override int Remove(SyncSession Session, Element Element)
        {
            return Queue(Session, Element, DSChangeType.DELETED);
        }

        /// <summary>
        /// Runs the sync of the datastores named in Results. Returns 0, or -1 when the session is
        /// not open.
        /// </summary>
        public override int Sync(SyncSession Session, SyncResults Results)
        {
            List<Element> operations;
            lock (pending)
            {
                if (!pending.TryGetValue(Session.SessionID, out operations))
                {
                    return -1;
                }
                pending[Session.SessionID] = new List<Element>();
            }

            List<Datastore> requested = new List<Datastore>();
            for (Datastore ds = Results.Datastores.First; ds != null; ds = Results.Datastores.Next)
            {
                requested.Add(ds);
            }

            SyncEventSync started = new SyncEventSync();
            started.m_NumChanges = operations.Count;
            FireOwned(Session.SessionID, SyncEventOwner.SYNC_OWNER_SYNC, started);

            Datastores answer = new Datastores();
            foreach (Datastore request in requested)
            {
                Store store = GetStore(request.Location);
                Datastore reply = new Datastore();
                reply.Location = request.Location;
                reply.ContentType = request.ContentType;
                lock (store)
                {
                    int lastAnchor;
                    bool knownAnchor = int.TryParse(request.LastAnchor, out lastAnchor) && lastAnchor <= store.Anchor;
                    reply.AlertType = request.AlertType;
                    if (!knownAnchor && request.AlertType != SyncAlertType.OXP_ALERT_SYNC_REFRESH_FROM_SERVER)
                    {
                        reply.AlertType = SyncAlertType.OXP_ALERT_SYNC_SLOW;
                    }
                    int sinceAnchor = store.Anchor;

                    foreach (Element operation in operations)
                    {
                        if (operation.Location == request.Location)
                        {
                            reply.Add(Apply(Session.SessionID, store, operation));
                        }
                    }

                    bool full = reply.AlertType == SyncAlertType.OXP_ALERT_SYNC_SLOW
                        || reply.AlertType == SyncAlertType.OXP_ALERT_SYNC_REFRESH_FROM_SERVER;
                    if (operations.Count == 0)
                    {
                        foreach (StoredItem item in store.Items.Values)
                        {
                            if (full ? !item.Deleted : (item.Anchor > lastAnchor && item.Anchor <= sinceAnchor))
                            {
                                reply.Add(ToElement(item, full));
                            }
                        }
                    }
                    reply.NextAnchor = store.Anchor.ToString();
                }
                answer.Add(reply);
            }
            Results.Datastores = answer;
            return 0;
        }

        protected override void Dispose(bool calledByUser)
        {
        }

        private int Queue(SyncSession Session, Element Element, DSChangeType change)
        {
            Element.ChangeType = change;
            lock (pending)
            {
                List<Element> list;
                if (!pending.TryGetValue(Session.SessionID, out list))
                {
                    return -1;
                }
                list.Add(Element);
            }
            return 0;
        }

        private static Store GetStore(string location)
        {
            lock (stores)
            {
                Store store;
                if (!stores.TryGetValue(location ?? "", out store))
                {
                    store = new Store();
                    stores.Add(location ?? "", store);
                }
                return store;
            }
        }

        /// <summary>
        /// Applies one operation and gives back its result: the item's Guid, the client's Luid and
        /// the status code.
        /// </summary>
        private Element Apply(int sessionId, Store store, Element operation)
        {
            Element result = new Element();
            result.Luid = operation.Luid;
            result.Location = operation.Location;
            result.ContentType = operation.ContentType;
            result.Type = operation.Type;
            StoredItem item;
            switch (operation.ChangeType)
            {
                case DSChangeType.ADDED:
                    item = new StoredItem();
                    item.Guid = (store.NextGuid++).ToString();
                    item.Data = operation.Data;
                    item.ContentType = operation.ContentType;
                    item.Type = operation.Type;
                    item.Anchor = ++store.Anchor;
                    store.Items[item.Guid] = item;
                    result.Guid = item.Guid;
                    result.Error = SyncErrorType.SYNC_QUEUE_ADDED;
                    break;
                case DSChangeType.MODIFIED:
                    if (store.Items.TryGetValue(operation.Guid ?? "", out item) && !item.Deleted)
                    {
                        item.Data = operation.Data;
                        item.Anchor = ++store.Anchor;
                        result.Error = SyncErrorType.SYNC_QUEUE_SUCCESS;
                    }
                    else
                    {
                        result.Error = SyncErrorType.SYNC_QUEUE_FILENOTFOUND;
                    }
                    result.Guid = operation.Guid;
                    break;
                default:
                    if (store.Items.TryGetValue(operation.Guid ?? "", out item) && !item.Deleted)
                    {
                        item.Deleted = true;
                        item.Data = "";
                        item.Anchor = ++store.Anchor;
                        result.Error = SyncErrorType.SYNC_QUEUE_SUCCESS;
                    }
                    else
                    {
                        result.Error = SyncErrorType.SYNC_QUEUE_FILENOTFOUND;
                    }
                    result.Guid = operation.Guid;
                    break;
            }
            result.ChangeType = operation.ChangeType;
            result.Data = operation.Data ?? "";

            SyncEventChange change = new SyncEventChange();
            change.m_Uid = operation.Luid;
            change.m_Error = (result.Error == SyncErrorType.SYNC_QUEUE_ADDED || result.Error == SyncErrorType.SYNC_QUEUE_SUCCESS)
                ? SyncErrorType.NONE : result.Error;
            FireOwned(sessionId, SyncEventOwner.SYNC_OWNER_CHANGE, change);
            return result;
        }

        private static Element ToElement(StoredItem item, bool full)
        {
            Element element = new Element();
            element.Guid = item.Guid;
            element.Data = item.Data;
            element.Size = item.Data.Length;
            element.ContentType = item.ContentType;
            element.Type = item.Type;
            element.ChangeType = item.Deleted ? DSChangeType.DELETED : (full ? DSChangeType.ADDED : DSChangeType.MODIFIED);
            element.Error = SyncErrorType.NONE;
            return element;
        }

        private void FireOwned(int sessionId, SyncEventOwner owner, object data)
        {
            SyncEvent se = new SyncEvent();
            se.m_Owner = owner;
            se.m_Private = data;
            Fire_Event(sessionId, se);
        }
    }
}
