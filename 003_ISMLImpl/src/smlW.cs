namespace smlW
{
    /// <summary>
    /// A sync session of the SyncML engine, passed to every <see cref="ISMLImpl.ISMLWrapper"/> call.
    /// </summary>
    public class SyncSession
    {
        /// <summary>
        /// Set by SessionInit; -1 when no session could be opened.
        /// </summary>
        public int SessionID = -1;

        /// <summary>
        /// The device description (transport, protocol, datastores) the session is opened with.
        /// </summary>
        public xmlDriver Driver;
    }

    /// <summary>
    /// A device description for the SyncML engine, as XML text.
    /// </summary>
    public class xmlDriver
    {
        public string m_doc;
    }

    /// <summary>
    /// What a sync or a device capabilities request of the SyncML engine returns.
    /// </summary>
    public class SyncResults
    {
        /// <summary>
        /// The datastores to sync; the engine fills each with the elements the device returned.
        /// </summary>
        public Datastores Datastores;
    }

    /// <summary>
    /// An ordered list walked with First and Next.
    /// </summary>
    public class Datastores
    {
        private System.Collections.Generic.List<Datastore> items = new System.Collections.Generic.List<Datastore>();
        private int current = -1;

        public void Add(Datastore iDatastore)
        {
            items.Add(iDatastore);
        }

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// The first datastore, or null when there is none; Next then walks on from it.
        /// </summary>
        public Datastore First
        {
            get
            {
                current = 0;
                return current < items.Count ? items[current] : null;
            }
        }

        /// <summary>
        /// The datastore after the last one returned, or null at the end.
        /// </summary>
        public Datastore Next
        {
            get
            {
                current++;
                return current < items.Count ? items[current] : null;
            }
        }
    }

    /// <summary>
    /// One datastore of a sync: where it is on the device, what it holds, the anchors (LastAnchor is
    /// the anchor of the previous sync, NextAnchor the one the device returns) and its elements,
    /// walked with First and Next.
    /// </summary>
    public class Datastore
    {
        public string Location;
        public string ContentType;
        public SyncAlertType AlertType;
        public string LastAnchor;
        public string NextAnchor;

        private System.Collections.Generic.List<Element> items = new System.Collections.Generic.List<Element>();
        private int current = -1;

        public void Add(Element iElement)
        {
            items.Add(iElement);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public Element First
        {
            get
            {
                current = 0;
                return current < items.Count ? items[current] : null;
            }
        }

        public Element Next
        {
            get
            {
                current++;
                return current < items.Count ? items[current] : null;
            }
        }
    }

    /// <summary>
    /// SyncML alert codes of a datastore sync.
    /// </summary>
    public enum SyncAlertType
    {
        OXP_ALERT_SYNC_TWO_WAY = 200,
        OXP_ALERT_SYNC_SLOW = 201,
        OXP_ALERT_SYNC_ONE_WAY_FROM_CLIENT = 202,
        OXP_ALERT_SYNC_REFRESH_FROM_CLIENT = 203,
        OXP_ALERT_SYNC_ONE_WAY_FROM_SERVER = 204,
        OXP_ALERT_SYNC_REFRESH_FROM_SERVER = 205,
        /// <summary>
        /// A two-way sync of the changes since LastAnchor only.
        /// </summary>
        OXP_ALERT_SYNC_INCREMENTAL = 206
    }

    /// <summary>
    /// One item that the SyncML engine adds, replaces or removes.
    /// </summary>
    public class Element
    {
        /// <summary>
        /// Device-side id of the item.
        /// </summary>
        public string Guid;

        /// <summary>
        /// Client-side id of an item sent to the device, returned with its outcome.
        /// </summary>
        public string Luid;

        public string Data;
        public int Size;
        public SyncFlags Type;
        public string ContentType;
        public string Location;
        public string TargetParent;
        public DSChangeType ChangeType;
        public SyncErrorType Error;
    }

    /// <summary>
    /// What happened to an element on the device since the last sync.
    /// </summary>
    public enum DSChangeType
    {
        NONE,
        ADDED,
        MODIFIED,
        DELETED
    }

    /// <summary>
    /// Item categories of a sync (flags); each has the names its callers use.
    /// </summary>
    [System.Flags]
    public enum SyncFlags
    {
        NONE = 0,
        SYNC_JOB1 = 1,
        SYNC_JOB2 = 2,
        SYNC_JOB4 = 4,
        SYNC_JOB8 = 8,
        VCARD = SYNC_JOB1,
        VEVENT = SYNC_JOB2,
        VTODO = SYNC_JOB4,
        VNOTE = SYNC_JOB8,
        BOTH = VCARD | VEVENT,
        srfVCard = VCARD,
        srfEvent = VEVENT,
        srfTodo = VTODO
    }

    /// <summary>
    /// Outcome of one element or of a sync: NONE, or a SyncML status code.
    /// </summary>
    public enum SyncErrorType
    {
        NONE = 0,
        SYNC_QUEUE_INPROGRESS = 101,
        SYNC_QUEUE_SUCCESS = 200,
        SYNC_QUEUE_ADDED = 201,
        SYNC_QUEUE_ACCEPTED = 202,
        SYNC_QUEUE_NONAUTH = 203,
        SYNC_QUEUE_NOCONTENT = 204,
        SYNC_QUEUE_RESETCONTENT = 205,
        SYNC_QUEUE_PARTIAL = 206,
        SYNC_QUEUE_CONFLMERGE = 207,
        SYNC_QUEUE_CONFLCLNTWINS = 208,
        SYNC_QUEUE_CONFLDUPLICATE = 209,
        SYNC_QUEUE_NOTARCHIVED = 210,
        SYNC_QUEUE_NOTDELETED = 211,
        SYNC_QUEUE_AUTHACCEPT = 212,
        SYNC_QUEUE_CHUNKACCEPT = 213,
        SYNC_QUEUE_CANCELSUCCESS = 214,
        SYNC_QUEUE_CANCELNOTEXECUTED = 215,
        SYNC_QUEUE_ATOMICROLLBACKOK = 216,
        SYNC_QUEUE_RETRY = 300,
        SYNC_QUEUE_RETRYAFTER = 301,
        SYNC_QUEUE_RETRYOTHERURI = 302,
        SYNC_QUEUE_RETRYOTHERURIGET = 303,
        SYNC_QUEUE_NOTMODIFIED = 304,
        SYNC_QUEUE_REDIRECTTOPROXY = 305,
        SYNC_QUEUE_BADREQUEST = 400,
        SYNC_QUEUE_AUTHREJECTED = 401,
        SYNC_QUEUE_AUTHNOTGRANTED = 403,
        SYNC_QUEUE_OPTIONNOTAVAILABLE = 404,
        SYNC_QUEUE_NOTSUPPORTED = 406,
        SYNC_QUEUE_AUTHREQUIRED = 407,
        SYNC_QUEUE_OPERATIONTIMEOUT = 408,
        SYNC_QUEUE_FILENOTFOUND = 410,
        SYNC_QUEUE_TOOBIG = 416,
        SYNC_QUEUE_PERMDENIED = 417,
        SYNC_QUEUE_NOMEMORY = 420,
        /// <summary>
        /// The device has no room left: the same status as SYNC_QUEUE_NOMEMORY.
        /// </summary>
        stcDeviceFull = SYNC_QUEUE_NOMEMORY,
        SYNC_QUEUE_SERVERERROR = 500,
        SYNC_QUEUE_NO_CONNECT = 503,
        SYNC_QUEUE_REFRESH = 508,
        SYNC_QUEUE_IOERROR = 510,
        SYNC_QUEUE_MISCONFIGURATION = 511,
        SYNC_QUEUE_INITIAL = 512,
        SYNC_QUEUE_EXPULSION = 513,
        SYNC_QUEUE_SKIPPED = 514,
        SYNC_QUEUE_NOT_APPLICABLE = 515
    }

    /// <summary>
    /// Transport of a device's SyncML (a .drv SYNCML section's TRANSPORT_Type).
    /// </summary>
    public enum SyncMLTransportType
    {
        HTTP_SERVER = 0,
        HTTP_CLIENT = 1,
        OBEX_CLIENT = 2,
        OBEX_SERVER = 3
    }

    /// <summary>
    /// SyncML protocol version (PROTOCOL_NotificationVersion).
    /// </summary>
    public enum SyncMLVersion
    {
        V_1_0 = 0,
        V_1_1 = 1,
        V_1_2 = 2
    }

    /// <summary>
    /// SyncML message encoding (PROTOCOL_MimeType).
    /// </summary>
    public enum SyncMLMimeType
    {
        Xml = 0,
        WbXml = 1
    }

    /// <summary>
    /// A request of the SyncML engine to its custom transport: send or receive bytes.
    /// </summary>
    public class CustomTransportEvent
    {
        public CustomTransportType m_Type;

        /// <summary>
        /// For a Receive, the most bytes the engine takes.
        /// </summary>
        public uint m_MaxSize;

        private byte[] buffer;
        private uint size;

        /// <summary>
        /// Hands bytes to the engine (the answer to a Receive, or the bytes of a Send).
        /// </summary>
        public void Set(byte[] iBuffer, uint iSize)
        {
            buffer = iBuffer;
            size = iSize;
        }

        /// <summary>
        /// Takes the bytes set with Set.
        /// </summary>
        public void Get(ref byte[] oBuffer, ref uint oSize)
        {
            oBuffer = buffer;
            oSize = size;
        }
    }

    /// <summary>
    /// Direction of a custom transport request.
    /// </summary>
    public enum CustomTransportType
    {
        Send,
        Receive
    }

    /// <summary>
    /// An event of the SyncML engine during a sync.
    /// </summary>
    public class SyncEvent
    {
        public SyncEventOwner m_Owner;

        /// <summary>
        /// The event's details: a SyncEventManager, SyncEventChange or SyncEventSync after
        /// m_Owner.
        /// </summary>
        public object m_Private;
    }

    /// <summary>
    /// Which part of the engine raised a sync event.
    /// </summary>
    public enum SyncEventOwner
    {
        SYNC_OWNER_MANAGER,
        SYNC_OWNER_CHANGE,
        SYNC_OWNER_SYNC
    }

    /// <summary>
    /// A session state event of the engine.
    /// </summary>
    public class SyncEventManager
    {
    }

    /// <summary>
    /// One element was handled: its id and outcome.
    /// </summary>
    public class SyncEventChange
    {
        public string m_Uid;
        public SyncErrorType m_Error;
    }

    /// <summary>
    /// A datastore sync starts: how many changes it carries.
    /// </summary>
    public class SyncEventSync
    {
        public int m_NumChanges;
    }
}
