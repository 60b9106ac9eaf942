/*
 * Wraps a SyncML driver to list, read, write and delete the items of one category, the one given
 * to the constructor, in a device datastore. Each sync method first waits out a minimum gap since
 * the previous sync. It then connects, builds a single Datastore request with its own alert type
 * (incremental for ListChanges, refresh-from-server for ListIds, two-way for PerformOperations)
 * and runs Sync on the driver's session. It walks the returned elements and disconnects in a
 * finally block. Item bodies are kept in _ElementsCache for GetCachedData, elements failing the
 * type check are pushed back to the driver, and each returned anchor is stored through SetAlea.
 * While Sync runs, the client listens to the wrapper's SyncEventRaised to report per-item progress
 * to the caller's handler.
 */
using System;
using System.Threading;
using System.Text;

using System.Collections;
using System.Collections.Generic;

using smlW;
using App.Device;
using App.Contacts2;
using App.Configuration;
using App.Obex;
using App.Storage;
using CountedFields;

namespace DriveSwitching
{
    /// <summary>
    /// Holds state between calls: the datastore address found at construction, the times of the
    /// last sync and of the last successful listing, and the element cache. While a sync call runs,
    /// it also holds the progress handler and the operation list read by the event handler.
    /// </summary>
    public class ObjectSyncClient
    {
        /// <summary>
        /// Driver owning the session, wrapper, log, INI section and anchor store; every connect,
        /// sync and anchor step goes through it.
        /// </summary>
        private SyncMlDriver _Driver;
        private SyncFlags _OurCat;
        /// <summary>
        /// Set to the channel just before each Sync call and reset to null in that call's finally
        /// block.
        /// </summary>
        private Channel _Channel;

        /// <summary>
        /// Blocks the calling thread so that at least WAIT_MIN_VALUE milliseconds (5000 when the
        /// INI key is missing) pass between one sync and the next. With the default, a call 2 s
        /// after MarkSyncTime sleeps about 3000 ms. On the first call _LastSyncTime is
        /// DateTime.MinValue, so nextSync lies in the past and the method returns at once.
        /// </summary>
        private void WaitForNextSync()
        {
            int waitMin = _Driver.IniSection.ReadInt("WAIT_MIN_VALUE", 5000);
            DateTime nextSync = _LastSyncTime.AddMilliseconds(waitMin);
            DateTime now = DateTime.Now;
            if (nextSync < now)
            {
                return;
            }
            TimeSpan wait = nextSync - now;
            // The sleep is built from the Seconds and Milliseconds components of the TimeSpan: a
            // remaining wait of 3.25 s gives 3 * 1000 + 250 = 3250 ms.
            int sleep = wait.Seconds * 1000 + wait.Milliseconds;
            _Driver.Log.Warning("[OBJ] Wait for next sync (SLEEP[" + sleep + "])");
            Thread.Sleep(wait.Seconds * 1000 + wait.Milliseconds);
        }

        /// <summary>
        /// The sync methods call this after their finally block, so it is skipped whenever an
        /// exception leaves the method before that point.
        /// </summary>
        private void MarkSyncTime()
        {
            _LastSyncTime = DateTime.Now;
        }

        /// <summary>
        /// Field initializers run before this body, so the out values from FindDatastore replace
        /// the empty-string defaults of _Target, _Location and _ContentType. The lookup happens
        /// once, and every later call uses that address.
        /// </summary>
        public ObjectSyncClient(SyncMlDriver iConnector, SyncFlags iCategories)
        {
            _Driver = iConnector;
            _OurCat = iCategories;
            _Driver.FindDatastore(iCategories, out _Target, out _Location, out _ContentType);
        }

        /// <summary>
        /// The channel argument is ignored; the answer depends only on whether the driver supports
        /// this client's category.
        /// </summary>
        public bool CanSync(Channel iChannel) { return _Driver.SupportsCategory(_OurCat); }

        private string _Target = "";
        private string _Location = "";
        private string _ContentType = "";

        protected EncoderSettings encoderParams = new EncoderSettings();

        /// <summary>
        /// Maps the category to the vObject type name that PopElement and HasElementOfType match
        /// on. A category other than the four listed yields an empty string, and that empty string
        /// is what those calls then receive.
        /// </summary>
        private string OurType
        {
            get
            {
                string s_Type = "";
                switch(_OurCat)
                {
                    case SyncFlags.SYNC_JOB1:
                        s_Type = "VCARD";
                        break;
                    case SyncFlags.SYNC_JOB2:
                        s_Type = "VEVENT";
                        break;
                    case SyncFlags.SYNC_JOB4:
                        s_Type = "VTODO";
                        break;
                    case SyncFlags.SYNC_JOB8:
                        s_Type = "VMSG";
                        break;
                    default:
                        break;
                }
                return s_Type;
            }
        }
        /// <summary>
        /// _LastListTime marks the end of the last successful ListChanges so that an immediately
        /// following ListIds can reuse the cache. _LastSyncTime is the point WaitForNextSync
        /// measures from. Both start at MinValue, which means never.
        /// </summary>
        private DateTime _LastListTime = DateTime.MinValue;
        private DateTime _LastSyncTime = DateTime.MinValue;
        /// <summary>
        /// Reports what changed since anchor iAlea: Guids of added or modified items go to oUpdated
        /// with their bodies cached, and removed Guids go to oRemoved. It returns true only when at
        /// least one returned datastore had a non-initial alert. A false return can therefore mean
        /// a failure, an unexpected status, or a refresh or slow sync that rebuilt the cache
        /// without reporting anything. oTotalCount is always -1.
        /// </summary>
        public bool ListChanges(Channel iChannel, string iAlea, ArrayList oUpdated, ArrayList oRemoved, SyncProgressHandler iProgress, out int oTotalCount)
        {
            _Driver.Log.Warning("[OBJ] List changes (ALEA[" + iAlea + "])");
            oTotalCount = -1;
            bool ret = false;
            // This anchor skips the device: elements of our type are taken from the driver with
            // PopElement until it returns null, applied to the cache and reported. The method then
            // returns true without waiting, connecting or calling MarkSyncTime.
            if ("GET_CACHED_ELEMENTS" == iAlea)
            {
                Element Elm = null;
                while ((Elm = _Driver.PopElement(OurType)) != null)
                {
                    switch (Elm.ChangeType)
                    {
                        case DSChangeType.DELETED:
                            oRemoved.Add(Elm.Guid);
                            break;
                        case DSChangeType.ADDED:
                        case DSChangeType.MODIFIED:
                            // Removing before Add lets a later change for the same Guid overwrite
                            // the cached body instead of making Add throw on a duplicate key.
                            if (_ElementsCache.ContainsKey(Elm.Guid))
                            {
                                _ElementsCache.Remove(Elm.Guid);
                            }
                            _ElementsCache.Add(Elm.Guid, Elm.Data);
                            oUpdated.Add(Elm.Guid);
                            break;
                        default:
                            break;
                    }
                }
                return true;
            }

            WaitForNextSync();

            // Reset here and set again only on success, so after a failed run ListIds won't serve
            // its shortcut from an older listing.
            _LastListTime = DateTime.MinValue;

            // Connect sits outside the try blocks, so if it throws, nothing is unsubscribed or
            // disconnected and the exception reaches the caller.
            _Driver.Connect(iChannel, _Target, "/");

            try
            {
                try
                {
                    // Kept in a field because smlWSyncEventHandler, not this method, invokes the
                    // handler while Sync runs.
                    i_ProgressHnd = iProgress;

                    SyncSession currSession = _Driver.session;
                    SyncResults results = new SyncResults();
                    results.Datastores = new Datastores();

                    Datastore oDs = new Datastore();
                    oDs.Location = _Location;
                    oDs.ContentType = _ContentType;
                    // The incremental alert with iAlea as LastAnchor asks for changes since that
                    // anchor; the NextAnchor of each returned datastore is what gets stored
                    // afterwards.
                    oDs.AlertType = SyncAlertType.OXP_ALERT_SYNC_INCREMENTAL;
                    oDs.LastAnchor = iAlea;
                    oDs.NextAnchor = "";
                    results.Datastores.Add(oDs);

                    _Channel = iChannel;
                    // Subscribed only around Sync. A new delegate for the same instance and method
                    // compares equal, so the -= in the finally block detaches this subscription.
                    _Driver.SmlWrapper.SyncEventRaised += new ISMLImpl.ISMLWrapper.SyncEventHandler(smlWSyncEventHandler);
                    // The branches below treat 0 as success, -1 as failure and -2 as abort. Any
                    // other value falls through with ret false, leaves _LastListTime at MinValue
                    // and still records the sync time.
                    int i_Ret = _Driver.SmlWrapper.Sync(currSession, results);

                    if (i_Ret == 0)
                    {
                        _Driver.Log.Warning("[OBJ] List changes SUCCESS");

                        oDs = results.Datastores.First;
                        // Walks returned datastores while they belong to our location; the first
                        // one with another location ends the walk. The anchor is saved for each
                        // datastore walked, so the last one wins.
                        while (oDs != null && oDs.Location == _Location)
                        {
                            _Driver.SetAlea(_Location, oDs.NextAnchor);
                            // A refresh-from-server or slow alert rebuilds the cache from this
                            // reply, and none of its items is added to oUpdated or oRemoved.
                            bool isInitialSync = ((oDs.AlertType == SyncAlertType.OXP_ALERT_SYNC_REFRESH_FROM_SERVER) ||
                                                   (oDs.AlertType == SyncAlertType.OXP_ALERT_SYNC_SLOW));
                            if (isInitialSync == true)
                            {
                                _ElementsCache.Clear();
                            }

                            Element Elm = null;
                            Elm = oDs.First;
                            while (Elm != null)
                            {
                                // Deletions are taken without the type check. Any other element
                                // must match OurType, or it is handed back to the driver through
                                // PushElement.
                                if (Elm.ChangeType == DSChangeType.DELETED ||
                                    _Driver.HasElementOfType(OurType, Elm) == true)
                                {
                                    // Removing first means the switch below can Add without a
                                    // duplicate-key exception, and a deletion leaves the Guid out
                                    // of the cache.
                                    if (_ElementsCache.ContainsKey(Elm.Guid))
                                    {
                                        _ElementsCache.Remove(Elm.Guid);
                                    }
                                    switch(Elm.ChangeType)
                                    {
                                        case DSChangeType.DELETED:
                                            if (false == isInitialSync)
                                            {
                                                oRemoved.Add(Elm.Guid);
                                            }
                                            break;
                                        case DSChangeType.ADDED:
                                        case DSChangeType.MODIFIED:
                                            _ElementsCache.Add(Elm.Guid, Elm.Data);
                                            if (false == isInitialSync)
                                            {
                                                oUpdated.Add(Elm.Guid);
                                            }
                                            break;
                                        default:
                                        break;
                                    }
                                }
                                else
                                {
                                    _Driver.PushElement(Elm);
                                }
                                Elm = oDs.Next;
                            }
                            oDs = results.Datastores.Next;
                            // ret becomes true once any non-initial datastore has been processed
                            // and is never set back to false.
                            if (false == isInitialSync)
                                ret = true;
                        }
                        results = null;
                        _LastListTime = DateTime.Now;
                    }
                    else if (i_Ret == -1)
                    {
                        // On failure or abort the stored anchor is cleared. The next run then has
                        // no LastAnchor to resume from.
                        _Driver.Log.Debug("[OBJ] List changes FAILED");
                        _Driver.SetAlea(_Location, null);
                        throw new LowLevelException(FileErrorCode.ECONNECT, i_Ret, "");
                    }
                    else if (i_Ret == -2)
                    {
                        _Driver.Log.Debug("[OBJ] List changes ABORTED");
                        _Driver.SetAlea(_Location, null);
                        throw new GsmOtherException();
                    }
                }
                catch (Exception ex)
                {
                    // Every exception from the sync block ends here, including the two thrown just
                    // above for -1 and -2. It is logged and not rethrown, so the caller sees only
                    // a false return, with the anchor already cleared.
                    _Driver.Log.Debug("[OBJ] List changes FAIELD (ERROR[" + ex.ToString() + "])");
                }
            }
            finally
            {
                // Runs on every exit from the outer try. It unsubscribes, drops the channel and
                // disconnects, and nulls the handler so sync events outside this call don't reach
                // it.
                _Driver.SmlWrapper.SyncEventRaised -= new ISMLImpl.ISMLWrapper.SyncEventHandler(smlWSyncEventHandler);
                _Channel = null;
                _Driver.Disconnect(iChannel);
                i_ProgressHnd = null;
            }

            // The sync time is also set after a failed run. ListIds compares against
            // _LastListTime, which only a successful run sets, and WaitForNextSync against _LastSyncTime.
            MarkSyncTime();
            return ret;
        }
        /// <summary>
        /// Fills oIds with the Guid of every item of our type on the device and rebuilds
        /// _ElementsCache from the same listing. Unlike ListChanges, failures reach the caller: -1
        /// throws LowLevelException and -2 throws GsmOtherException, after the anchor is cleared
        /// and the finally block has disconnected.
        /// </summary>
        public void ListIds(Channel iChannel, ArrayList oIds, SyncProgressHandler iProgress)
        {
            _Driver.Log.Warning("[OBJ] List IDs");

            // Within 1000 ms of a successful ListChanges, the cache as that call left it is
            // returned without waiting or syncing. For example, if ListChanges ends at t, a
            // ListIds at t+0.4 s takes this path and one at t+1.2 s syncs again. _LastListTime is
            // reset, so only one call is served this way.
            TimeSpan oDt = DateTime.Now.Subtract(_LastListTime);
            if (oDt.TotalMilliseconds < 1000)
            {
                _Driver.Log.Warning("[OBJ] List IDs gets cached elements");
                _LastListTime = DateTime.MinValue;
                foreach (string id in _ElementsCache.Keys)
                {
                    oIds.Add(id);
                }
                return;
            }

            WaitForNextSync();

            // Cleared before connecting, so a failed listing leaves the cache empty, and
            // GetCachedData throws ENOFILE until the next successful list.
            _ElementsCache.Clear();

            _Driver.Connect(iChannel, _Target, "/");

            try
            {
                i_ProgressHnd = iProgress;
                SyncSession currSession = _Driver.session;
                SyncResults results = new SyncResults();
                results.Datastores = new Datastores();

                Datastore oDs = new Datastore();
                oDs.Location = _Location;
                oDs.ContentType = _ContentType;
                // Refresh-from-server asks for the full contents; the stored anchor is still sent
                // as LastAnchor.
                oDs.AlertType = SyncAlertType.OXP_ALERT_SYNC_REFRESH_FROM_SERVER;
                oDs.LastAnchor = _Driver.GetAlea(_Location);
                oDs.NextAnchor = "";
                results.Datastores.Add(oDs);

                _Channel = iChannel;
                _Driver.SmlWrapper.SyncEventRaised += new ISMLImpl.ISMLWrapper.SyncEventHandler(smlWSyncEventHandler);
                int ret = _Driver.SmlWrapper.Sync(currSession, results);

                if (ret == 0)
                {
                    _Driver.Log.Warning("[OBJ] List IDs SUCCEEDED");

                    oDs = results.Datastores.First;
                    while (oDs != null && oDs.Location == _Location)
                    {
                        // As in ListChanges, the anchor is replaced by each returned datastore of
                        // our location, in the order walked.
                        _Driver.SetAlea(_Location, oDs.NextAnchor);
                        Element Elm = null;
                        Elm = oDs.First;
                        while (Elm != null)
                        {
                            // Only elements of our type are cached; those of other types get
                            // pushed back. A duplicate Guid in the listing would make Add
                            // throw.
                            // Only items of our type are reported as IDs.
                            if (_Driver.HasElementOfType(OurType, Elm))
                            {
                                _ElementsCache.Add(Elm.Guid, Elm.Data);
                                oIds.Add(Elm.Guid);
                            }
                            else
                            {
                                _Driver.PushElement(Elm);
                            }
                            Elm = oDs.Next;
                        }
                        oDs = results.Datastores.Next;
                    }
                    results = null;
                }
                else if (ret == -1)
                {
                    _Driver.Log.Debug("[OBJ] List IDs FAILED");
                    _Driver.SetAlea(_Location, null);
                    throw new LowLevelException(FileErrorCode.ECONNECT, ret, "");
                }
                else if (ret == -2)
                {
                    _Driver.Log.Debug("[OBJ] List IDs ABORTED");
                    _Driver.SetAlea(_Location, null);
                    throw new GsmOtherException();
                }
            }
            finally
            {
                _Driver.SmlWrapper.SyncEventRaised -= new ISMLImpl.ISMLWrapper.SyncEventHandler(smlWSyncEventHandler);
                _Channel = null;
                _Driver.Disconnect(iChannel);
                i_ProgressHnd = null;
            }

            MarkSyncTime();
        }

        /// <summary>
        /// Sends the given adds, replaces and removes in one two-way sync and writes each outcome
        /// back onto the operation objects: the device Guid, and OperationError when the item
        /// failed. Per-item failures are never thrown from here, and the return value is always an
        /// empty string. RemoveObject and WriteObject inspect OperationError themselves.
        /// </summary>
        public string PerformOperations(Channel iChannel, SyncOperation[] iOperations, SyncProgressHandler iProgress)
        {
            _Driver.Log.Warning("[OBJ] Perform operations (OP_COUNT[" + iOperations.Length + "])");

            WaitForNextSync();
            
            // currSyncElements mirrors iOperations in the same order, so smlWSyncEventHandler can
            // turn an event's uid into a position in the caller's array.
            currSyncElements.Clear();
            i_ProgressHnd = iProgress;
            for (int n = 0; iOperations != null && n < iOperations.Length; n++)
            {
                currSyncElements.Add(iOperations[n]);

                // Each operation is stamped with this client's category, content type and
                // location. Its Luid becomes its array index as a string ("0", "1", ...), which is
                // how reply elements are matched below. For SYNC_JOB8, the Luid the SyncOperation
                // constructor set from the item id is kept.
                iOperations[n].Type = _OurCat;
                if (_OurCat != SyncFlags.SYNC_JOB8)
                {
                    iOperations[n].Luid = n.ToString();
                }
                iOperations[n].ContentType = _ContentType;
                iOperations[n].Location = _Location;
                // Calendar categories get a VCALENDAR envelope. Data such as
                // "BEGIN:VEVENT...END:VEVENT\r\n" becomes "BEGIN:VCALENDAR\r\nVERSION:1.0\r\n" +
                // data + "END:VCALENDAR\r\n", and Size is recomputed as the new character count.
                // Data already starting with BEGIN:VCALENDAR is left as is.
                if(_OurCat == SyncFlags.SYNC_JOB2 || _OurCat == SyncFlags.SYNC_JOB4)
                {
                    if (string.IsNullOrEmpty(iOperations[n].Data) == false)
                    {
                        if (iOperations[n].Data.StartsWith("BEGIN:VCALENDAR", StringComparison.Ordinal) == false)
                        {
                            StringBuilder s = new StringBuilder();
                            s.Append("BEGIN:VCALENDAR\r\nVERSION:1.0\r\n");
                            s.Append(iOperations[n].Data);
                            s.Append("END:VCALENDAR\r\n");
                            iOperations[n].Data = s.ToString();
                            iOperations[n].Size = iOperations[n].Data.Length;
                        }
                    }
                }

                // The command comes from Guid and Data: data without a Guid is an Add, no data
                // (with or without a Guid) is a Remove, and a Guid with data is a Replace. These
                // calls are made on the session before Connect, and their results are read from
                // the Sync reply below.
                if (string.IsNullOrEmpty(iOperations[n].Guid) == true && string.IsNullOrEmpty(iOperations[n].Data) == false)
                {
                    _Driver.SmlWrapper.Add(_Driver.session, iOperations[n]);
                }
                else if(string.IsNullOrEmpty(iOperations[n].Data) == true)
                {
                    _Driver.SmlWrapper.Remove(_Driver.session, iOperations[n]);
                }
                else
                {
                    _Driver.SmlWrapper.Replace(_Driver.session, iOperations[n]);
                }
            }

            // As in the list methods, Connect is outside the try, so if it throws, the operations
            // stay in currSyncElements and the handler stays set until the next call.
            _Driver.Connect(iChannel, _Target, "/");

            try
            {
                SyncSession currSession = _Driver.session;
                SyncResults results = new SyncResults();
                results.Datastores = new Datastores();

                Datastore oDs = new Datastore();
                oDs.Location = _Location;
                oDs.ContentType = _ContentType;
                oDs.AlertType = SyncAlertType.OXP_ALERT_SYNC_TWO_WAY;
                oDs.LastAnchor = _Driver.GetAlea(_Location);
                oDs.NextAnchor = "";
                results.Datastores.Add(oDs);

                _Channel = iChannel;
                _Driver.SmlWrapper.SyncEventRaised += new ISMLImpl.ISMLWrapper.SyncEventHandler(smlWSyncEventHandler);
                int i_Ret = _Driver.SmlWrapper.Sync(currSession, results);

                // The reply is walked whether Sync succeeded or not, so items the device did
                // answer keep their Guid and status even when the run as a whole failed.
                oDs = results.Datastores.First;
                while (oDs != null && oDs.Location == _Location)
                {
                    _Driver.SetAlea(_Location, oDs.NextAnchor);
                    Element Elm = null;
                    Elm = oDs.First;
                    while (Elm != null)
                    {
                        SyncOperation Op = null;
                        int opId = 0;
                        try
                        {
                            // A numeric Luid is used directly as an index into iOperations. If
                            // parsing or indexing fails, the Luid is searched for by string match.
                            // If neither finds a match, the element is skipped.
                            opId = Int32.Parse(Elm.Luid);
                            Op = iOperations[opId];
                        }
                        catch
                        {
                            opId = 0;
                            for (; opId < iOperations.Length; opId++)
                            {
                                if (iOperations[opId].Luid == Elm.Luid)
                                {
                                    Op = iOperations[opId];
                                    break;
                                }
                            }
                        }

                        if (Op == null)
                        {
                            Elm = oDs.Next;
                            continue;
                        }

                        // The device Guid is copied onto every matched operation, whatever its
                        // status; WriteObject returns it.
                        Op.Guid = Elm.Guid;
                        // Added and success statuses are not reported. For any other status,
                        // progress is sent here only if smlWSyncEventHandler has not already sent
                        // it for this operation, and an error is recorded unless the status is
                        // NONE.
                        if (Elm.Error != SyncErrorType.SYNC_QUEUE_ADDED &&
                            Elm.Error != SyncErrorType.SYNC_QUEUE_SUCCESS)
                        {
                            if (Op.ProgressSent == false && i_ProgressHnd != null)
                            {
                                // opId is the operation's position in the caller's array;
                                // _opCurrent counts reports against the total set by the last
                                // SYNC_OWNER_SYNC event.
                                i_ProgressHnd(opId, Elm.Error, _opCurrent++, _opNumChanges);
                            }
                            if (Elm.Error != SyncErrorType.NONE)
                            {
                                Op.OperationError = ToException(Elm.Error);
                            }
                        }

                        Elm = oDs.Next;
                    }
                    oDs = results.Datastores.Next;
                }
                results = null;

                if (i_Ret == 0)
                {
                    _Driver.Log.Warning("[OBJ] Perform operations SUCCEEDED");
                }
                else
                {
                    _Driver.Log.Debug("[OBJ] Perform operations FAILED");
                    // A failed two-way run clears the stored anchor, so the next sync sends none.
                    _Driver.SetAlea(_Location, null);

                    // After a failed run, each operation that carries no error yet, other than
                    // those with the added or success codes, is given a not-executed
                    // error (-1) or an abort error (-2).
                    foreach (SyncOperation Op in iOperations)
                    {
                        if (Op.OperationError == null &&
                            Op.Error != SyncErrorType.SYNC_QUEUE_ADDED &&
                            Op.Error != SyncErrorType.SYNC_QUEUE_SUCCESS)
                        {
                            // A non-zero return other than -1 or -2 clears the anchor but assigns
                            // no error here.
                            if (i_Ret == -1)
                            {
                                Op.OperationError = ToException(SyncErrorType.SYNC_QUEUE_CANCELNOTEXECUTED);
                            }
                            else if(i_Ret == -2)
                            {
                                Op.OperationError = new GsmOtherException();
                            }
                        }
                    }
                }
            }
            finally
            {
                // Also empties currSyncElements, so the operation list does not outlive this call.
                _Driver.SmlWrapper.SyncEventRaised -= new ISMLImpl.ISMLWrapper.SyncEventHandler(smlWSyncEventHandler);
                _Channel = null;
                _Driver.Disconnect(iChannel);
                currSyncElements.Clear();
                i_ProgressHnd = null;
            }

            MarkSyncTime();
            return "";
        }

        /// <summary>
        /// Returns the anchor that the sync methods store through SetAlea after each run; their
        /// failure paths store null instead.
        /// </summary>
        public string GetSyncAnchor(Channel iChannel)
        {
            return _Driver.GetAlea(_Location);
        }

        public void EndSession(Channel iChannel)
        {
        }

        /// <summary>
        /// Uses the same target and path as the sync methods, which also connect and disconnect by
        /// themselves on each call.
        /// </summary>
        public void OpenChannel(Channel iChannel)
        {
            _Driver.Connect(iChannel, _Target, "/");
        }

        public void CloseChannel(Channel iChannel)
        {
            _Driver.Disconnect(iChannel);
        }

        /// <summary>
        /// Always true; each sync stores its anchor per location through SetAlea.
        /// </summary>
        public bool HasAleaSupport
        {
            get { return true; }
        }

        public EncoderSettings EncoderParams
        {
            get { return encoderParams; }
        }

        /// <summary>
        /// Item bodies keyed by Guid, filled by ListChanges and ListIds and read by GetCachedData;
        /// ListIds and initial syncs clear it, while incremental syncs update it in place.
        /// </summary>
        Dictionary<string, string> _ElementsCache = new Dictionary<string, string>();

        /// <summary>
        /// Returns the body cached for this Guid by an earlier listing. An id that is not cached
        /// throws GsmErrorException with ENOFILE.
        /// </summary>
        public string GetCachedData(string iId)
        {
            if (_ElementsCache.ContainsKey(iId) == true)
            {
                return _ElementsCache[iId];
            }

            throw new GsmErrorException(FileErrorCode.ENOFILE, "");
        }

        /// <summary>
        /// Maps a SyncML status to a GsmErrorException. Most statuses, including informational ones
        /// such as success or added, map to UNKNOWN, and the retry family maps to EAGAIN.
        /// AUTHREQUIRED maps to EACCES, TOOBIG to E2BIG, IOERROR to EIO, FILENOTFOUND to ENOFILE
        /// and NOMEMORY to ENOMEM. The raw status is passed as the integer argument, so statuses
        /// sharing a code can still be told apart.
        /// </summary>
        public GsmErrorException ToException(SyncErrorType iError)
        {
            FileErrorCode oErr;
            // Every branch, default included, assigns both values, so this initial message is
            // never returned.
            string retMsg = "unknown error";
            switch (iError)
            {
                // Queued events

                case SyncErrorType.SYNC_QUEUE_INPROGRESS:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "In Progress";
                    break;
                case SyncErrorType.SYNC_QUEUE_SUCCESS:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "No error";
                    break;
                case SyncErrorType.SYNC_QUEUE_ADDED:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Requested item was added";
                    break;
                case SyncErrorType.SYNC_QUEUE_ACCEPTED:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Accepted for processing";
                    break;
                case SyncErrorType.SYNC_QUEUE_NONAUTH:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Non-authoritative response";
                    break;
                case SyncErrorType.SYNC_QUEUE_NOCONTENT:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "No content";
                    break;
                case SyncErrorType.SYNC_QUEUE_RESETCONTENT:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Reset content";
                    break;
                case SyncErrorType.SYNC_QUEUE_PARTIAL:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Partial content";
                    break;
                case SyncErrorType.SYNC_QUEUE_CONFLMERGE:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Conflict resolved with merge";
                    break;
                case SyncErrorType.SYNC_QUEUE_CONFLCLNTWINS:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Conflict resolved with client win";
                    break;
                case SyncErrorType.SYNC_QUEUE_CONFLDUPLICATE:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Conflict resolved with duplicate";
                    break;
                case SyncErrorType.SYNC_QUEUE_NOTARCHIVED:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Deleted without archiving";
                    break;
                case SyncErrorType.SYNC_QUEUE_NOTDELETED:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Item not deleted (not found)";
                    break;
                case SyncErrorType.SYNC_QUEUE_AUTHACCEPT:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Authentication accepted";
                    break;
                case SyncErrorType.SYNC_QUEUE_CHUNKACCEPT:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Chunked item accepted";
                    break;
                case SyncErrorType.SYNC_QUEUE_CANCELSUCCESS:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Operation cancelled";
                    break;
                case SyncErrorType.SYNC_QUEUE_CANCELNOTEXECUTED:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Not executed";
                    break;
                case SyncErrorType.SYNC_QUEUE_ATOMICROLLBACKOK:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Atomic rollback ok";
                    break;

                // Failures

                case SyncErrorType.SYNC_QUEUE_RETRY:
                    oErr = FileErrorCode.EAGAIN;
                    retMsg = "Retry";
                    break;
                case SyncErrorType.SYNC_QUEUE_RETRYAFTER:
                    oErr = FileErrorCode.EAGAIN;
                    retMsg = "Timeout Retry";
                    break;
                case SyncErrorType.SYNC_QUEUE_RETRYOTHERURI:
                    oErr = FileErrorCode.EAGAIN;
                    retMsg = "Found Retry";
                    break;
                case SyncErrorType.SYNC_QUEUE_RETRYOTHERURIGET:
                    oErr = FileErrorCode.EAGAIN;
                    retMsg = "See Other Retry";
                    break;
                case SyncErrorType.SYNC_QUEUE_NOTMODIFIED:
                    oErr = FileErrorCode.EAGAIN;
                    retMsg = "Not Modified";
                    break;
                case SyncErrorType.SYNC_QUEUE_REDIRECTTOPROXY:
                    oErr = FileErrorCode.EAGAIN;
                    retMsg = "Use Proxy";
                    break;

                case SyncErrorType.SYNC_QUEUE_BADREQUEST:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "BadRequest";
                    break;
                case SyncErrorType.SYNC_QUEUE_AUTHREJECTED:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "AuthRejected";
                    break;
                case SyncErrorType.SYNC_QUEUE_AUTHNOTGRANTED:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Forbidden";
                    break;
                case SyncErrorType.SYNC_QUEUE_OPTIONNOTAVAILABLE:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "NotFound";
                    break;
                case SyncErrorType.SYNC_QUEUE_AUTHREQUIRED:
                    oErr = FileErrorCode.EACCES;
                    retMsg = "AuthRequired";
                    break;
                case SyncErrorType.SYNC_QUEUE_PERMDENIED:
                    oErr = FileErrorCode.EAGAIN;
                    retMsg = "RetryLater";
                    break;
                case SyncErrorType.SYNC_QUEUE_TOOBIG:
                    oErr = FileErrorCode.E2BIG;
                    retMsg = "SizeMismatch";
                    break;

                case SyncErrorType.SYNC_QUEUE_SERVERERROR:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Generic";
                    break;
                case SyncErrorType.SYNC_QUEUE_IOERROR:
                    oErr = FileErrorCode.EIO;
                    retMsg = "IOError";
                    break;
                case SyncErrorType.SYNC_QUEUE_NOTSUPPORTED:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "NotSupported";
                    break;
                case SyncErrorType.SYNC_QUEUE_OPERATIONTIMEOUT:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Timeout";
                    break;
                case SyncErrorType.SYNC_QUEUE_NO_CONNECT:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Disconnected";
                    break;
                case SyncErrorType.SYNC_QUEUE_FILENOTFOUND:
                    oErr = FileErrorCode.ENOFILE;
                    retMsg = "FileNotFound";
                    break;
                case SyncErrorType.SYNC_QUEUE_MISCONFIGURATION:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Misconfiguration";
                    break;
                case SyncErrorType.SYNC_QUEUE_INITIAL:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Initialization";
                    break;
                case SyncErrorType.SYNC_QUEUE_REFRESH:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "RequireRefresh";
                    break;
                case SyncErrorType.SYNC_QUEUE_EXPULSION:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Expected";
                    break;
                case SyncErrorType.SYNC_QUEUE_SKIPPED:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "NoConnection";
                    break;
                case SyncErrorType.SYNC_QUEUE_NOT_APPLICABLE:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Temporary";
                    break;
                case SyncErrorType.SYNC_QUEUE_NOMEMORY:
                    oErr = FileErrorCode.ENOMEM;
                    retMsg = "NoMemory";
                    break;
                default:
                    oErr = FileErrorCode.UNKNOWN;
                    retMsg = "Unknown Error";
                    break;
            }

            return new GsmErrorException(oErr, (int)iError, retMsg);
        }

        /// <summary>
        /// Throws unless the element's status is the expected one, success or NONE; a null element
        /// throws GsmErrorException with UNKNOWN. For example, CheckElement(e, SYNC_QUEUE_ADDED)
        /// passes for ADDED, SUCCESS or NONE, and for SYNC_QUEUE_NOTDELETED throws ToException of
        /// that status.
        /// </summary>
        private void CheckElement(Element iElem, SyncErrorType iRequiredError)
        {
            if (iElem == null)
            {
                throw new GsmErrorException(FileErrorCode.UNKNOWN, "");
            }

            if (iElem.Error != iRequiredError &&
                iElem.Error != SyncErrorType.SYNC_QUEUE_SUCCESS &&
                iElem.Error != SyncErrorType.NONE)
            {
                throw ToException(iElem.Error);
            }
        }

        /// <summary>
        /// Sends one operation with null data, which PerformOperations turns into a Remove; an id
        /// written as parent#id is split by the SyncOperation constructor. The per-item error, if
        /// any, is rethrown, so a failed removal surfaces here as an exception.
        /// </summary>
        public void RemoveObject(Channel iChannel, string iId)
        {
            _Driver.Log.Warning("[OBJ] Remove object (ID[" + iId + "])");
            SyncOperation[] ops = { new SyncOperation(iId, _OurCat, null) };
            PerformOperations(iChannel, ops, null);
            if (ops[0].OperationError != null)
            {
                throw ops[0].OperationError;
            }
        }

        /// <summary>
        /// Replaces the item when iId names one and creates it when iId is empty, then returns the
        /// Guid from the reply. For SYNC_JOB8 every write goes out as an Add: with iId "A#B",
        /// TargetParent is "A", Luid is "B" and Guid is emptied. The reply element with Luid "B"
        /// then fails Int32.Parse and is found by the Luid search.
        /// </summary>
        public string WriteObject(Channel iChannel, string iObject, string iId)
        {
            _Driver.Log.Warning("[OBJ] Write object (OBJ[" + iObject + "] ID[" + iId + "])");

            SyncOperation[] ops = { new SyncOperation(iId, _OurCat, iObject) };
            PerformOperations(iChannel, ops, null);
            if (ops[0].OperationError != null)
            {
                throw ops[0].OperationError;
            }
            
            // Set from the matching reply element in PerformOperations; if none matched, it is
            // whatever the constructor left.
            return ops[0].Guid;
        }

        /// <summary>
        /// Listens only while a sync call is subscribed, and events without a payload are ignored.
        /// A SYNC_OWNER_SYNC event resets the progress counter and takes the total from
        /// m_NumChanges. A change event with a status other than NONE is reported to the progress
        /// handler together with the matching operation's position, and that operation is marked so
        /// PerformOperations doesn't report it twice.
        /// </summary>
        private void smlWSyncEventHandler(int SessionID, SyncEvent se)
        {
            if (se == null || se.m_Private == null)
            {
                return;
            }

            switch (se.m_Owner)
            {
                case SyncEventOwner.SYNC_OWNER_MANAGER:
                    SyncEventManager sm = (SyncEventManager)se.m_Private;
                    break;
                case SyncEventOwner.SYNC_OWNER_CHANGE:
                    SyncEventChange sc = (SyncEventChange)se.m_Private;
                    
                    if (i_ProgressHnd != null)
                    {
                        // i_Val counts positions while the list is scanned, so on a match it is
                        // that operation's index. The uid is compared with both Guid and Luid
                        // because Add operations go out without a Guid.
                        int i_Val = -1;
                        foreach (SyncOperation currentOp in currSyncElements)
                        {
                            i_Val++;
                            if(currentOp.Guid == sc.m_Uid || currentOp.Luid == sc.m_Uid)
                            {
                                if (sc.m_Error == SyncErrorType.NONE)
                                {
                                    break;
                                }
                                else
                                {
                                    currentOp.ProgressSent = true;
                                    break;
                                }
                            }
                        }
                        // A change with status NONE is not reported even when matched; any other
                        // status is reported here, and a matched operation is then skipped by
                        // PerformOperations through ProgressSent.
                        if (sc.m_Error != SyncErrorType.NONE)
                        {
                            i_ProgressHnd(i_Val, sc.m_Error, _opCurrent++, _opNumChanges);
                        }
                    }

                    break;
                case SyncEventOwner.SYNC_OWNER_SYNC:
                    SyncEventSync seSync = (SyncEventSync)se.m_Private;
                    // A new sync phase restarts the running count that each progress report
                    // increments.
                    _opCurrent = 0;
                    _opNumChanges = seSync.m_NumChanges;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// These fields mean something only while a sync call runs: i_ProgressHnd is set at its
        /// start and nulled in its finally block, and the two counters are driven by sync events.
        /// </summary>
        private SyncProgressHandler i_ProgressHnd;
        private int _opCurrent;
        private int _opNumChanges;
        /// <summary>
        /// Filled and emptied by PerformOperations; the list calls leave it empty.
        /// </summary>
        private List<SyncOperation> currSyncElements = new List<SyncOperation>();
        /// <summary>
        /// iId is the operation's position, iError its status, iVal the running count of reports
        /// and iMax the change total from the last SYNC_OWNER_SYNC event.
        /// </summary>
        public delegate void SyncProgressHandler(int iId, SyncErrorType iError, int iVal, int iMax);

        /// <summary>
        /// An Element that also carries its result from PerformOperations: the exception to raise
        /// and whether progress was already reported. Id returns the Guid.
        /// </summary>
        public class SyncOperation : Element
        {
            public string Id
            {
                get { return Guid; }
            }

            Exception _OperationError;

            public Exception OperationError
            {
                get { return _OperationError; }
                set { _OperationError = value; }
            }
            bool _ProgressSent;

            public bool ProgressSent
            {
                get { return _ProgressSent; }
                set { _ProgressSent = value; }
            }

            /// <summary>
            /// Splits an id at its first '#': "folder#42" gives TargetParent "folder" and Guid
            /// "42", and an id without '#' becomes the Guid unchanged. For SYNC_JOB8 the split id
            /// is also the Luid, and when data is present the Guid is emptied, so PerformOperations
            /// issues an Add. Size is the data's character count.
            /// </summary>
            public SyncOperation(string iId, SyncFlags iCateogory, string iData)
            {
                if (string.IsNullOrEmpty(iId) == false)
                {
                    if (iId.Contains("#"))
                    {
                        int pos = iId.IndexOf('#');
                        TargetParent = iId.Substring(0, pos);
                        iId = iId.Substring(pos + 1);
                    }
                    Guid = iId;
                }
                if (iCateogory == SyncFlags.SYNC_JOB8)
                {
                    Luid = iId;
                }
                Type = iCateogory;
                if (string.IsNullOrEmpty(iData) == false)
                {
                    Data = iData;

                    Size = Data.Length;
                    if(iCateogory == SyncFlags.SYNC_JOB8)
                    {
                        Guid = "";
                    }
                }
            }
        }
    }
}
