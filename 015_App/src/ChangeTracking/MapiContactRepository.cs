/*
 * Exposes a tree of MAPI contact folders as Repository objects and keeps that tree current from
 * MAPI status events. A root instance with no folder component enumerates the top-level folders.
 * Each instance builds child instances for its own sub-folders and loads its contact list lazily
 * through the Contacts getter. A static handler matches each status event to a managed component's
 * root, then either rebuilds the tree when the folder hash changed or flags a folder or contact;
 * RefreshPending later applies those flags and raises ContactChanged. The debounce timer,
 * echo-suppression fields and disable flags are static and shared by every instance.
 */
using System;
using System.Collections.Generic;

using MapiLibrary;
using MapiModule;
using static MapiLibrary.Folders;

using System.Timers;

using App.CallHistory;
using App.CallLists;
using Drivers;

using FieldKind = l.CapabilityBase.FieldKind;
using CapabilityFlag = k.Capabilities.CapabilityFlag;

namespace ChangeTracking
{
    public class MapiContactRepository : Repository
    {
        /// <summary>
        /// Handlers get null as the contact when a whole folder was invalidated (Reset and the
        /// reload path of RefreshPending), and the refreshed contact when only one contact was
        /// re-read.
        /// </summary>
        public delegate void ContactChangedHandler(MapiContactRepository iRep, OutlookContact iContact);
 
        /// <summary>
        /// Raised with null sender and null arguments after the folder tree has been rebuilt, from
        /// the status handler, Purge and IsAvailable.
        /// </summary>
        public static event EventHandler HierarchyChanged;
        public static event ContactChangedHandler ContactChanged;

        /// <summary>
        /// Event type that MapiRep_Status sends straight to UpdateContents, without any entry-id
        /// lookup.
        /// </summary>
        private const int EventOrderChanged = 512;
        /// <summary>
        /// Compared with the event's ObjType to tell folder events from message events; any other
        /// object type is ignored.
        /// </summary>
        private const int ObjectTypeFolder = 257;
        private const int ObjectTypeMessage = 262;

        protected static O.Logger session = null;
        protected static System.Timers.Timer debounceTimer = null;
        /// <summary>
        /// RememberEntryId stores the entry id of the folder this code just wrote to. Status events
        /// on that id that arrive within 0.3 s of the last stamped time are dropped.
        /// </summary>
        protected static string lastEntryId;
        protected static long lastEventTicks = 0;
        /// <summary>
        /// Set by RememberEntryId and cleared by the next accepted status event, which also stamps
        /// lastEventTicks. The suppression window therefore starts at the first event after a
        /// write, not at the write itself.
        /// </summary>
        protected static bool timestampPending = false;

        /// <summary>
        /// Either flag makes MapiRep_Status drop every event. eventsDisabled is toggled by
        /// DisableEvents and EnableEvents; statusSuspended is toggled by Initialize and Reset.
        /// </summary>
        protected static bool eventsDisabled = false;
        protected static bool statusSuspended = false;

        protected ITSMapi mapi;
        protected string folderName;
        /// <summary>
        /// Set by the status handler when the whole folder must be reloaded; RefreshPending
        /// consumes it and clears it.
        /// </summary>
        protected bool needsReload;
        protected MapiLibrary.Component folderComponent;
        /// <summary>
        /// Null means not loaded yet. The Contacts getter fills it, and InvalidateContacts sets it
        /// back to null.
        /// </summary>
        protected List<OutlookContact> contacts;
        protected k.Capabilities capabilities;
        /// <summary>
        /// Gate for InvalidateContacts. The cache is cleared only when this is false, which the
        /// Contacts getter sets after every read. Repeated invalidations without a read in between
        /// therefore do nothing.
        /// </summary>
        protected bool cacheFresh;

        /// <summary>
        /// Subscribes MapiRep_Status to ComponentManager status events, so no event reaches this
        /// class before this runs. Uninitialize removes that subscription.
        /// </summary>
        public static void Initialize2()
        {
            ComponentManager.Initialize();

            if (session == null)
            {
                session = k.Logger.Log("MapiRep");
            }

            // Subscribe to status events
            ComponentManager.Status += MapiRep_Status;
        }


        public static void Uninitialize()
        {
            // Unsubscribe from status events
            ComponentManager.Status -= MapiRep_Status;
        }

        /// <summary>
        /// Collects, in the enumeration order of the Components dictionary, the names of components
        /// that have a non-null component reporting support for the folder. Returns an empty array
        /// if none qualify.
        /// </summary>
        public static string[] GetSupportedComponents(MapiLibrary.Folders.FolderItem folder)
        {
            List<string> names = new List<string>();

            foreach (ComponentManager.ManagedComponent component in ComponentManager.Components.Values)
            {
                if (component.Component != null)
                {
                    if (component.Component.IsSupported(folder))
                    {
                        if (component.Component != null)
                        {
                            names.Add(component.Name);
                        }
                    }
                }
            }

            return names.ToArray();
        }



        /// <summary>
        /// Only replaces lastError with a new SyncException; no folder or contact data is touched.
        /// </summary>
        public override void Refresh()
        {
            lastError = new l.SyncException();
        }

        /// <summary>
        /// The four static helpers pass straight through to the ComponentManager profile calls
        /// named in their bodies.
        /// </summary>
        public static string[] GetStoredValues(string iName)
        {
            return ComponentManager.GetProfiles(iName);
        }
        public static string GetValue(string iName)
        {
            return ComponentManager.GetDefaultProfile(iName);
        }
        public static string ReadSetting(string iName)
        {
            return ComponentManager.GetCurrentProfile(iName);
        }
        public static void StoreValue(string iName, string iValue)
        {
            ComponentManager.SetCurrentProfile(iName, iValue);
        }
        /// <summary>
        /// Returns null when no component is registered under the name; otherwise returns that
        /// component's RootContact, which may itself be null.
        /// </summary>
        public static MapiContactRepository FindRootContact(string iName)
        {
            ComponentManager.ManagedComponent iComponent = null;

            if (ComponentManager.Components.TryGetValue(iName, out iComponent))
            {
                return iComponent.RootContact;
            }

            return null;
        }

        /// <summary>
        /// Two null arrays count as equal and one null array as unequal; otherwise length and then
        /// each byte are compared. For example, {1,2} against {1,3} gives false at index 1.
        /// </summary>
        static bool ByteCompare(byte[] a, byte[] b)
        {
            if (a == null || b == null)
                return a == null && b == null;
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }

        /// <summary>
        /// The key must be a BaseKey, because its EntryIdString is read without a null check.
        /// </summary>
        protected static void RememberEntryId(object itemKey)
        {
            timestampPending = true;
            BaseKey _itemKey = itemKey as BaseKey;
            lastEntryId = _itemKey.EntryIdString;

        }

        /// <summary>
        /// Hash of the live folder tree as MAPI currently reports it. MapiRep_Status compares it
        /// with root.ComputeHash(), which hashes the cached repository tree.
        /// </summary>
        protected static long ComputeStateHash(MapiModule.ITSMapi iImapi)
        {
            return ComputeComponentHash(iImapi, null);
        }

        /// <summary>
        /// With a null component it refreshes the top-level folder list and sums their hashes.
        /// Otherwise it adds the folder's Name hash code plus the hashes of all its children,
        /// recursively. Because this is a sum, reordering folders leaves it unchanged: folder A
        /// with child B gives hash(A)+hash(B) in either order.
        /// </summary>
        protected static long ComputeComponentHash(MapiModule.ITSMapi iImapi, MapiLibrary.Component iComponent)
        {
            long result = 0;

            if (iComponent == null)
            {
                iImapi.EnumerateFolders(1);

                foreach (MapiLibrary.Component component2 in iImapi.GetFolderCollection)
                {
                    result += ComputeComponentHash(iImapi, component2);
                }
            }
            else
            {

                result += iComponent.Name.GetHashCode();
                for (int i = 0; i < iComponent.GetCount; i++)
                {
                    result += ComputeComponentHash(iImapi, iComponent.Get(i));
                }
            }

            return result;
        }

        /// <summary>
        /// Mutes MapiRep_Status for every instance until EnableEvents runs. Note that the
        /// constructor calls EnableEvents, so building any repository unmutes events again.
        /// </summary>
        public static void DisableEvents()
        {
            eventsDisabled = true;
            k.Logger.Debug("JaldeVel.Contact.MapiRep.DisableEvent()");
        }
        public static void EnableEvents()
        {       
            eventsDisabled = false;
            k.Logger.Debug("JaldeVel.Contact.MapiRep.EnableEvent()");
        }

        /// <summary>
        /// One child repository per sub-folder. RebuildSubRepositories discards and recreates the
        /// whole list, losing any cached contacts and flags held by the old children.
        /// </summary>
        protected List<MapiContactRepository> subRepositories = new List<MapiContactRepository>();
        /// <summary>
        /// The shared debounce timer is created once, with a 200 ms interval, and its handler is
        /// bound to the first instance constructed. Because RebuildSubRepositories runs here,
        /// constructing a node recursively constructs its entire subtree.
        /// </summary>
        public MapiContactRepository(ITSMapi iComponent, MapiContactRepository iParent, MapiLibrary.Component iMapiFolder, string iKind)
            : base(iParent, iKind)
        {
            cacheFresh = false;

            if (debounceTimer == null)
            {
                debounceTimer = new System.Timers.Timer();
                debounceTimer.Interval = 200;
                debounceTimer.Elapsed += new ElapsedEventHandler(OnDebounceElapsed);
            }

            mapi = iComponent;
            folderComponent = iMapiFolder;

            RebuildSubRepositories();

            EnableEvents();
        }

        /// <summary>
        /// Runs on a timer thread. Each flagged event calls Stop then Start, so a burst of events
        /// yields a single call 200 ms after the last one. Stopping the timer here keeps it from
        /// firing again every 200 ms.
        /// </summary>
        protected  void OnDebounceElapsed(object sender, ElapsedEventArgs e)
        {
            foreach (ComponentManager.ManagedComponent component in ComponentManager.Components.Values)
            {
                component.ResetRootContact();
            }

            debounceTimer.Stop();
        }

        /// <summary>
        /// statusSuspended is static, so this suspends event handling for all repositories until
        /// Reset is called.
        /// </summary>
        public override void Initialize()
        {
            statusSuspended = true;
        }

        /// <summary>
        /// Resumes event handling, drops this node's cache and tells listeners with a null contact
        /// that the whole folder changed.
        /// </summary>
        public override void Reset()
        {
            statusSuspended = false;
            InvalidateContacts();

            if (ContactChanged != null)
            {
                ContactChanged(this, null);
            }
        }

        /// <summary>
        /// Depth-first pass. A folder flagged needsReload is invalidated as a whole, and its
        /// per-contact refresh is skipped because the next Contacts read reloads everything.
        /// Otherwise only contacts marked NeedRefresh are re-read. Each flag is cleared after it is
        /// handled, then every sub-folder is processed the same way.
        /// </summary>
        public void RefreshPending()
        {
            if (needsReload)
            {
                InvalidateContacts();
                if (ContactChanged != null)
                {
                    ContactChanged(this, null);
                }
                needsReload = false;
            }
            else
            {
                // Refresh contact
                if (contacts != null)
                {
                    foreach (OutlookContact ctc in contacts)
                    {
                        if (ctc.NeedRefresh)
                        {
                            // The contact is read from the store first, so PullFromOutlook copies
                            // current data into the model.
                            mapi.ReadContact(ctc.OutlookCtc);
                            ctc.PullFromOutlook();
                            if (ContactChanged != null)
                            {
                                ContactChanged(this, ctc);
                            }

                            ctc.NeedRefresh = false;
                        }
                    }
                }
            }

            // Recurse into sub-folders
            foreach (MapiContactRepository rep in subRepositories)
            {
                rep.RefreshPending();
            }
        }

        /// <summary>
        /// Searches only the cached list. It returns null when contacts are not loaded, even if the
        /// store holds the item.
        /// </summary>
        protected OutlookContact FindContactByEntryId(string EntryId)
        {
            if (contacts != null)
            {
                foreach (OutlookContact ctc in contacts)
                {
                    BaseKey _key = ctc.OutlookCtc.ItemKey as BaseKey;
                    if (EntryId == _key.EntryIdString)
                    {
                        return ctc;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Checks this folder before its sub-folders, depth-first. The root has no folder
        /// component, so it can only match through its children.
        /// </summary>
        protected MapiContactRepository FindRepositoryByEntryId(string EntryId)
        {
            if (folderComponent != null)
            {
                if (folderComponent.ItemKey != null)
                {
                    BaseKey _key = folderComponent.ItemKey as BaseKey;
                    if (EntryId == _key.EntryIdString)
                    {
                        return this;
                    }
                }
            }

            foreach (MapiContactRepository rep in subRepositories)
            {
                MapiContactRepository resultFromSubFolder = rep.FindRepositoryByEntryId(EntryId);
                if (resultFromSubFolder != null)
                {
                    return resultFromSubFolder;
                }
            }
            return null;
        }
        /// <summary>
        /// Matches when a loaded contact has the same entry id as the item. Folders whose contacts
        /// are not loaded are skipped, but their sub-folders are still searched.
        /// </summary>
        protected MapiContactRepository FindRepositoryForItem(object itemKey)
        {

            if (contacts != null)
            {
                BaseKey _key = itemKey as BaseKey;
                string EntryId = _key.EntryIdString;
              
                foreach (OutlookContact ctc in contacts)
                {
                    BaseKey _keyClt = ctc.OutlookCtc.ItemKey as BaseKey;
                    if (EntryId == _keyClt.EntryIdString)
                    {
                        return this;
                    }
                }
            }

            foreach (MapiContactRepository rep in subRepositories)
            {
                MapiContactRepository resultFromSubFolder = rep.FindRepositoryForItem(itemKey);
                if (resultFromSubFolder != null)
                {
                    return resultFromSubFolder;
                }
            }
            return null;
        }

        /// <summary>
        /// Mirrors ComputeComponentHash over the cached tree. The root adds nothing, and each
        /// folder adds the hash of folderName, which RebuildSubRepositories sets from the component
        /// Name. The two hashes match while the set of folder names is unchanged.
        /// </summary>
        protected long ComputeHash()
        {
            long h = 0;

            if (folderComponent != null)
            {
                h += folderName.GetHashCode();
            }

            foreach (MapiContactRepository sub in subRepositories)
            {
                h += sub.ComputeHash();
            }

            return h;
        }

        protected void RebuildSubRepositories()
        {
            // needed to synchro folder
            if (ModificationEventsLocked)
            {
                // While modification events are locked, the existing tree, cached contacts and
                // flags are kept as they are.
                return;
            }

            subRepositories.Clear();

            // Root case: the root name comes from the client version. Versions not listed in the
            // switch leave folderName unchanged, which is null on the first build.
            if (folderComponent == null)
            {
                switch (mapi.ClientVersion)
                {
                    case Pim.LotusNotes50:
                    case Pim.LotusNotes501:
                    case Pim.LotusNotes6:
                    case Pim.LotusNotes65:
                        folderName = "NOTES";
                        break;
                    case Pim.OE_4:
                    case Pim.OE_5:
                    case Pim.OE_6:
                    case Pim.Outlook_97:
                    case Pim.Outlook_98:
                        folderName = "OUTLOOK";
                        break;
                    case Pim.WAB:
                        folderName = "WAB";
                        break;
                    case Pim.Outlook_Vista:
                        folderName = "VISTA";
                        break;
                }
                k.Logger.Debug( "MapiRep.RefreshSubFolders: EnumerateFolders()" );
                // Refreshes GetFolderCollection before it is enumerated; ComputeComponentHash does
                // the same.
                mapi.EnumerateFolders(1);
                foreach (MapiLibrary.Component component2 in mapi.GetFolderCollection)
                {
                    subRepositories.Add(new MapiContactRepository(mapi, this, component2, "FOLDER"));
                }
            }
            else
            {
                folderName = folderComponent.Name;
                for (int i = 0; i < folderComponent.GetCount; i++)
                {
                    subRepositories.Add(new MapiContactRepository(mapi, this, folderComponent.Get(i), "FOLDER"));
                }
            }

            // After a rebuild this node's own contact cache is also dropped, subject to the
            // cacheFresh gate.
            InvalidateContacts();
        }

        /// <summary>
        /// Example: a new instance has cacheFresh false, so the first call nulls contacts and sets
        /// it true. A second call is then a no-op until a Contacts read sets it false again.
        /// </summary>
        protected void InvalidateContacts()
        {
            if (!cacheFresh)
            {
                contacts = null;
                cacheFresh = true;
            }
        }


        private static void MapiRep_Status(MapiEvent iEvent)
        {
            // Dropped events are not queued, so changes made while events are disabled or
            // suspended are only picked up by a later reload.
            if (eventsDisabled || statusSuspended)
            {
                k.Logger.Debug("JaldeVel.Contact.MapiRep.MapiRep_Status(): Disabled");
                return;
            }

            if (iEvent.PimEvent != MapiLibrary.MapiEvent.PimEventType.ContactEvent)
            {
                k.Logger.Debug("JaldeVel.Event.MapiRep.MapiRep_Status(): Status event not for this repository.");
                return;
            }

            k.Logger.Log(">>> JaldeVel.Contact.MapiRep.MapiRep_Status()");

            // First accepted event after a write by this code starts the 0.3 s suppression window.
            if (timestampPending)
            {
                lastEventTicks = DateTime.Now.Ticks;
                timestampPending = false;
            }

            MapiContactRepository root = null;
            ITSMapi component2 = null;
            // Takes the first component whose client version matches and whose root is non-null.
            // If no matching component has a root, the event is ignored.
            foreach (ComponentManager.ManagedComponent component in ComponentManager.Components.Values)
            {
                if (component.HasClientVersion(iEvent.ClientType))
                {
                    root = component.RootContact;
                    component2 = component.Component;

                    if (root != null)
                    {
                        break;
                    }
                }
            }

            if (root == null)
            {
                k.Logger.Log("<<< JaldeVel.Contact.MapiRep.MapiRep_Status(): Ignored");
                return;
            }

            // On ordering/counting event we dont care about event kind
            if (iEvent.EventType == EventOrderChanged)
            {
                // For this event type the component's UpdateContents receives the event's
                // CallEvent and FileName; the tree is not searched.
                if (component2 != null)
                {
                    component2.UpdateContents(iEvent.CallEvent, iEvent.FileName);
                }
            }  
            else
            {

                BaseKey _key = iEvent.ItemKey as BaseKey;

                if (_key != null)
                {
                    // Folder events are identified by the folder's own entry id and message events
                    // by their parent folder's id, so both can be compared with lastEntryId, which
                    // holds a folder id.
                    string EntryId = "";
                    if (iEvent.ObjType == ObjectTypeFolder)
                    {
                        EntryId = _key.EntryIdString;
                    }
                    else
                    {
                        EntryId = _key.ParentEntryIdString;
                    }

                    if (lastEntryId == EntryId)
                    {
                        // A tick is 100 ns, so 3,000,000 ticks is 0.3 s. Each dropped event moves
                        // the timestamp forward, so a stream of events on that folder spaced under
                        // 0.3 s apart keeps being dropped.
                        if (DateTime.Now.Ticks - lastEventTicks < 3000000L)
                        {
                            lastEventTicks = DateTime.Now.Ticks;
                            k.Logger.Log("<<< JaldeVel.Contact.MapiRep.MapiRep_Status(): Ignored");
                            return;
                        }
                    }

                    if (iEvent.ObjType == ObjectTypeFolder)
                    {
                        // Different hashes mean folders were added, removed or renamed, so the
                        // whole tree is rebuilt and listeners are told. Equal hashes mean only the
                        // matching folder is flagged for reload.
                        if (ComputeStateHash(component2) != root.ComputeHash())
                        {

                            root.RebuildSubRepositories();

                            if (HierarchyChanged != null)
                            {
                                HierarchyChanged(null, null);
                            }
                        }
                        else
                        {
                            BaseKey _ikey = iEvent.ItemKey as BaseKey;
                            MapiContactRepository folderToReload = root.FindRepositoryByEntryId(_ikey.EntryIdString);

                            if (folderToReload != null)
                            {
                                folderToReload.needsReload = true;
                                // Restarting the timer postpones OnDebounceElapsed until 200 ms
                                // after this event.
                                debounceTimer.Stop();
                                debounceTimer.Start();
                            }
                        }
                    }
                    else if (iEvent.ObjType == ObjectTypeMessage)
                    {
                        MapiContactRepository folderToReload = null;
                        BaseKey _ikey = iEvent.ItemKey as BaseKey;

                        // The parent folder id is tried first. An empty or unmatched id falls back
                        // to scanning the loaded contact lists.
                        if (_ikey.ParentEntryIdString.Length > 0)
                        {
                            folderToReload = root.FindRepositoryByEntryId(_ikey.ParentEntryIdString);
                        }

                        if (folderToReload == null)
                        {
                            folderToReload = root.FindRepositoryForItem(_ikey);
                        }

                        if (folderToReload != null)
                        {
                            switch (iEvent.EventType)
                            {
                                // These event types flag the whole folder for reload. Type 5 flags
                                // a single cached contact, and any other type is ignored.
                                case 1:
                                case 2:
                                case 3:
                                case 4:
                                case 6:
                                    folderToReload.needsReload = true;
                                    debounceTimer.Stop();
                                    debounceTimer.Start();
                                    break;
                                case 5:
                                    BaseKey __key = iEvent.ItemKey as BaseKey;
                                    OutlookContact ctc = folderToReload.FindContactByEntryId(__key.EntryIdString);

                                    // A contact that is not in the cache has nothing to refresh,
                                    // so the timer is left alone.
                                    if (ctc == null)
                                    {
                                        break;
                                    }

                                    ctc.NeedRefresh = true;
                                    debounceTimer.Stop();
                                    debounceTimer.Start();
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    k.Logger.Warn("MapiWrapper_Status: iEvent.ItemKey is null");
                }
            }

            k.Logger.Log("<<< JaldeVel.Contact.MapiRep.MapiRep_Status()");
        }

        // IRepository implementation
        public override void SaveContact(Configuration.Contact iContact)
        {
            // The cast requires an OutlookContact. The folder's entry id is remembered before and
            // after the write, so events raised by this write are suppressed.
            OutlookContact ctc = (OutlookContact)iContact;

            RememberEntryId(folderComponent.ItemKey);

            // update every addresses of the contact
            ctc.PushToOutlook();

            // A contact without an item key is created in this folder; one with a key is
            // overwritten in place. Either failure throws ContactException with
            // ErrorCode.Unexpected.
            if (ctc.OutlookCtc.ItemKey == null)
            {
                if (mapi.CreateContact(ctc.OutlookCtc, folderComponent))
                {
                    // A newly created contact is added only if the cache is loaded; otherwise it
                    // appears on the next load.
                    if (contacts != null)
                    {
                        contacts.Add(ctc);
                    }
                }
                else
                {
                    throw new l.ContactException(q.ErrorCode.Unexpected, "");
                }
            }
            else
            {
                if (!mapi.WriteContact(ctc.OutlookCtc))
                {
                    throw new l.ContactException(q.ErrorCode.Unexpected, "");
                }
            }

            // Pulls back what the store now holds, then calls ResetOriginalNodes on that state.
            ctc.PullFromOutlook();
            ctc.ResetOriginalNodes();

            RememberEntryId(folderComponent.ItemKey);
        }

        public override void DeleteContact(Configuration.Contact iContact)
        {
            // The contact is removed from the cache before the store delete is issued.
            RememberEntryId(folderComponent.ItemKey);

            OutlookContact ctc = (OutlookContact)iContact;
            if (contacts != null)
            {
                contacts.Remove(ctc);
            }
            mapi.DeleteContact(ctc.OutlookCtc, folderComponent);
        }

        /// <summary>
        /// Builds an in-memory contact bound to this folder with a placeholder last name. Nothing
        /// is written to the store until SaveContact runs.
        /// </summary>
        public override Configuration.Contact CreateContact()
        {
            ContactItem newCtc = new ContactItem();
            newCtc.Lastname = "<new_contact>";

            return new OutlookContact(newCtc, folderComponent);
        }

        public override Configuration.Contact CopyContact(Configuration.Contact iCopyOf)
        {
            return new OutlookContact(iCopyOf, folderComponent);
        }

        /// <summary>
        /// Only recurses into the children; this level does no flushing of its own.
        /// </summary>
        public override void FlushSubRepositories()
        {
            foreach (Repository rep in SubRepositories)
            {
                rep.FlushSubRepositories();
            }
        }

        /// <summary>
        /// A folder can be synchronized exactly when it is writable.
        /// </summary>
        public override bool CanBeSynchronized
        {
            get { return CanWriteContact; }
        }

        /// <summary>
        /// Delegates to Purge(false), so asking for pending changes also rebuilds the tree and
        /// raises HierarchyChanged.
        /// </summary>
        public override bool HasPendingChanges()
        {
            return Purge(false);
        }

        /// <summary>
        /// The rebuild already invalidates the cache, so the second InvalidateContacts only has an
        /// effect when the rebuild returned early because events were locked. Reading Contacts in
        /// the return expression reloads this folder's list.
        /// </summary>
        public override bool Purge(bool iEraseAlea)
        {
            RebuildSubRepositories();
            // reload the entire repository
            if (HierarchyChanged != null)
            {
                HierarchyChanged(null, null);
            }
            InvalidateContacts();

            return (Contacts != null);
        }



        /// <summary>
        /// Rebuilds the tree and notifies listeners before returning true.
        /// </summary>
        public override bool IsAvailable()
        {
            RebuildSubRepositories();
            if (HierarchyChanged != null)
            {
                HierarchyChanged(null, null);
            }

            return true;
        }

        /// <summary>
        /// Set by RebuildSubRepositories: the component name for a folder, or the client-based name
        /// for the root.
        /// </summary>
        public override string Name
        {
            get
            {
                return folderName;
            }
        }

        /// <summary>
        /// Loads on first read: GetContents fills the folder's item list, each ContactItem is
        /// wrapped with this folder, then ReleaseContacts is called. The root, or a failed
        /// GetContents, caches an empty list until the next invalidation. Each read sets cacheFresh
        /// to false so a later InvalidateContacts clears the cache, and returns a copied array.
        /// </summary>
        public override Configuration.Contact[] Contacts
        {
            get
            {
                // load the contacts if they are not cached
                if (contacts == null)
                {
                    contacts = new List<OutlookContact>();
                    if (folderComponent != null)
                    {
                        if (mapi.GetContents(folderComponent))
                        {
                            MapiLibrary.ItemsCol folder = (ItemsCol)folderComponent.ItemsList;

                            foreach (ContactItem outlookCtc in folder.GetCollection)
                            {
                                contacts.Add(new OutlookContact(outlookCtc, folderComponent));
                            }

                            ReleaseContacts();
                        }
                    }
                }

                cacheFresh = false;

                return contacts.ToArray();
            }
        }

        /// <summary>
        /// Only a real folder reporting HasCanWrite is writable; the root is not. CanBeSynchronized
        /// and IsSyncSource follow this value.
        /// </summary>
        public override bool CanWriteContact
        {
            get
            {
                if (folderComponent != null)
                    return folderComponent.HasCanWrite;
                else
                    return false;
            }
        }

        /// <summary>
        /// Built on the first read and cached for the instance's lifetime; the root, having no
        /// folder, returns null. For each field group, SetItem receives an array with one kind per
        /// supported field, SetItemCount receives that count, and SetItem is called again with the
        /// same flag and the OR of those kinds. Example: home and mobile phones supported gives
        /// [TEL_INT_HOME, TEL_INT_MOBILE], count 2, and TEL_INT_HOME|TEL_INT_MOBILE.
        /// </summary>
        public override k.Capabilities Caps
        {
            get
            {
                if (capabilities == null && folderComponent != null)
                {
                    capabilities = new k.Capabilities("Contact MAPIRep");

                    capabilities.CreateVirtualControl();

                    List<FieldKind> phoneFormat = new List<FieldKind>();
                    if (folderComponent.IsCompanyNumber != 0)
                    {
                        phoneFormat.Add(FieldKind.TEL_INT_OTHER);
                    }
                    if (folderComponent.IsBusinessTelephoneNumber != 0)
                    {
                        phoneFormat.Add(FieldKind.TEL_INT_BUS);
                    }
                    if (folderComponent.IsHomeTelephoneNumber != 0)
                        phoneFormat.Add(FieldKind.TEL_INT_HOME);
                    // A second home number adds TEL_INT_HOME again, and a car phone adds
                    // TEL_INT_MOBILE again. The count grows with each field, while the combined
                    // flag stays the same.
                    if (folderComponent.IsHomeTelephone2Number != 0)
                        phoneFormat.Add(FieldKind.TEL_INT_HOME);
                    if (folderComponent.IsHomeFaxNumber != 0)
                        phoneFormat.Add(FieldKind.TEL_INT_FAX);
                    if (folderComponent.IsBusinessFaxNumber != 0)
                        phoneFormat.Add(FieldKind.TEL_INT_FAX_BUS);
                    if (folderComponent.IsMobilePhoneNumber != 0)
                        phoneFormat.Add(FieldKind.TEL_INT_MOBILE);
                    if (folderComponent.IsCarTelephone != 0)
                        phoneFormat.Add(FieldKind.TEL_INT_MOBILE);

                    capabilities.SetItem(CapabilityFlag.PHONE, phoneFormat.ToArray());
                    capabilities.SetItemCount(CapabilityFlag.PHONE, phoneFormat.Count);
                    FieldKind phoneFormat2 = FieldKind.NONE;
                    if (folderComponent.IsCompanyNumber != 0)
                    {
                        phoneFormat2 |= FieldKind.TEL_INT_OTHER;
                    }
                    if (folderComponent.IsBusinessTelephoneNumber != 0)
                    {
                        phoneFormat2 |= FieldKind.TEL_INT_BUS;
                    }
                    if (folderComponent.IsHomeTelephoneNumber != 0)
                        phoneFormat2 |= FieldKind.TEL_INT_HOME;
                    if (folderComponent.IsHomeTelephone2Number != 0)
                        phoneFormat2 |= FieldKind.TEL_INT_HOME;
                    if (folderComponent.IsHomeFaxNumber != 0)
                        phoneFormat2 |= FieldKind.TEL_INT_FAX;
                    if (folderComponent.IsBusinessFaxNumber != 0)
                        phoneFormat2 |= FieldKind.TEL_INT_FAX_BUS;
                    if (folderComponent.IsMobilePhoneNumber != 0)
                        phoneFormat2 |= FieldKind.TEL_INT_MOBILE;
                    if (folderComponent.IsCarTelephone != 0)
                        phoneFormat2 |= FieldKind.TEL_INT_MOBILE;
                    capabilities.SetItem(CapabilityFlag.PHONE, phoneFormat2);

                    // The list is reused for addresses. Only the home and business city fields
                    // decide which address kinds are listed.
                    phoneFormat.Clear();
                    if (folderComponent.IsHomeAddressCity != 0)
                        phoneFormat.Add(FieldKind.ADDR_PERS);
                    if (folderComponent.IsBusinessAddressCity != 0)
                        phoneFormat.Add(FieldKind.ADDR_BUS);
                    capabilities.SetItem(CapabilityFlag.ADDR, phoneFormat.ToArray());
                    capabilities.SetItemCount(CapabilityFlag.ADDR, phoneFormat.Count);
                    phoneFormat2 = FieldKind.NONE;
                    if (folderComponent.IsHomeAddressCity != 0)
                        phoneFormat2 |= FieldKind.ADDR_PERS;
                    if (folderComponent.IsBusinessAddressCity != 0)
                        phoneFormat2 |= FieldKind.ADDR_BUS;
                    capabilities.SetItem(CapabilityFlag.ADDR, phoneFormat2);
                    capabilities.SetItem(CapabilityFlag.ADDR_DEFAULT, 0);
                    capabilities.SetItem(CapabilityFlag.ADDR_BROWSE, 0);

                    phoneFormat.Clear();
                    // The list is reused in turn for instant-messaging addresses, web pages and
                    // the three email fields. The IM and email entries use ADDR_NONE.
                    if (folderComponent.IsImaAdress != 0)
                        phoneFormat.Add(FieldKind.ADDR_NONE);
                    capabilities.SetItem(CapabilityFlag.IMADDRESS, phoneFormat.ToArray());
                    capabilities.SetItemCount(CapabilityFlag.IMADDRESS, phoneFormat.Count);

                    phoneFormat.Clear();
                    if (folderComponent.IsWebPage != 0)
                        phoneFormat.Add(FieldKind.ADDR_NONE);
                    if (folderComponent.IsHomeWebPage != 0)
                        phoneFormat.Add(FieldKind.ADDR_PERS);
                    if (folderComponent.IsBusinessWebPage != 0)
                        phoneFormat.Add(FieldKind.ADDR_BUS);
                    capabilities.SetItem(CapabilityFlag.WEBSITE, phoneFormat.ToArray());
                    capabilities.SetItemCount(CapabilityFlag.WEBSITE, phoneFormat.Count);

                    phoneFormat2 = FieldKind.NONE;
                    if (folderComponent.IsWebPage != 0)
                        phoneFormat2 = phoneFormat2 | FieldKind.ADDR_NONE;
                    if (folderComponent.IsHomeWebPage != 0)
                        phoneFormat2 |= FieldKind.ADDR_PERS;
                    if (folderComponent.IsBusinessWebPage != 0)
                        phoneFormat2 |= FieldKind.ADDR_BUS;
                    capabilities.SetItem(CapabilityFlag.WEBSITE, phoneFormat2);

                    phoneFormat.Clear();
                    if (folderComponent.IsEmailAddress1 != 0)
                        phoneFormat.Add(FieldKind.ADDR_NONE);
                    if (folderComponent.IsEmailAddress2 != 0)
                        phoneFormat.Add(FieldKind.ADDR_NONE);
                    if (folderComponent.IsEmailAddress3 != 0)
                        phoneFormat.Add(FieldKind.ADDR_NONE);
                    capabilities.SetItem(CapabilityFlag.EMAIL, phoneFormat.ToArray());
                    capabilities.SetItemCount(CapabilityFlag.EMAIL, phoneFormat.Count);

                    capabilities.SetItem(CapabilityFlag.JANUSPOST, 0);

                    // Attach capabilities
                    capabilities.SetImageSupport(0);

                    // Picture support copies the folder's maximum size into both the max and the
                    // best size; otherwise the image limit is set to 0.
                    if (folderComponent.IsImageSupported != 0)
                    {
                        capabilities.SetImageMaxHeight(folderComponent.MaxPictureHeight);
                        capabilities.SetImageMaxWidth(folderComponent.MaxPictureWidth);
                        capabilities.SetImageBestHeight(folderComponent.MaxPictureHeight);
                        capabilities.SetImageBestWidth(folderComponent.MaxPictureWidth);
                    }
                    else
                    {
                        capabilities.SetImageLimit(0);
                    }

                    // The folder's own non-zero field values are passed through unchanged for the
                    // name and title fields.
                    if (folderComponent.IsFirstname != 0)
                        capabilities.SetItem(CapabilityFlag.PRENOM, folderComponent.IsFirstname);

                    if (folderComponent.IsLastname != 0)
                        capabilities.SetItem(CapabilityFlag.NOM, folderComponent.IsLastname);

                    if (folderComponent.IsCompany != 0)
                        capabilities.SetItem(CapabilityFlag.COMPANY, folderComponent.IsCompany);

                    if (folderComponent.IsDisplayName != 0)
                        capabilities.SetItem(CapabilityFlag.DISPLAYNAME, folderComponent.IsDisplayName);

                    if (folderComponent.IsNickname != 0)
                        capabilities.SetItem(CapabilityFlag.NOMINCOGNITO, folderComponent.IsNickname);

                    if (folderComponent.IsTitle != 0)
                        capabilities.SetItem(CapabilityFlag.TITRE, folderComponent.IsTitle);

                    if (folderComponent.IsSuffix != 0)
                        capabilities.SetItem(CapabilityFlag.SUFFIXE, folderComponent.IsSuffix);

                    if (folderComponent.IsPrefix != 0)
                        capabilities.SetItem(CapabilityFlag.PREFIXE, folderComponent.IsPrefix);

                    // For website and email, the first supported variant in the listed order
                    // supplies the value.
                    if (folderComponent.IsWebPage != 0)
                        capabilities.SetItem(CapabilityFlag.WEBSITE, folderComponent.IsWebPage);
                    else if (folderComponent.IsHomeWebPage != 0)
                        capabilities.SetItem(CapabilityFlag.WEBSITE, folderComponent.IsHomeWebPage);
                    else if (folderComponent.IsBusinessWebPage != 0)
                        capabilities.SetItem(CapabilityFlag.WEBSITE, folderComponent.IsBusinessWebPage);

                    if (folderComponent.IsEmailAddress1 != 0)
                        capabilities.SetItem(CapabilityFlag.EMAIL, folderComponent.IsEmailAddress1);
                    else if (folderComponent.IsEmailAddress2 != 0)
                        capabilities.SetItem(CapabilityFlag.EMAIL, folderComponent.IsEmailAddress2);
                    else if (folderComponent.IsEmailAddress3 != 0)
                        capabilities.SetItem(CapabilityFlag.EMAIL, folderComponent.IsEmailAddress3);

                    // Each default address sub-field prefers the home value and falls back to the
                    // business value.
                    if (folderComponent.IsHomeAddressStreet != 0)
                        capabilities.SetItem(CapabilityFlag.ADDRADDR1_DEFAULT, folderComponent.IsHomeAddressStreet);
                    else if (folderComponent.IsBusinessAddressStreet != 0)
                        capabilities.SetItem(CapabilityFlag.ADDRADDR1_DEFAULT, folderComponent.IsBusinessAddressStreet);

                    if (folderComponent.IsHomeAddressZipCode != 0)
                        capabilities.SetItem(CapabilityFlag.ADDRZIP_DEFAULT, folderComponent.IsHomeAddressZipCode);
                    else if (folderComponent.IsBusinessAddressZipCode != 0)
                        capabilities.SetItem(CapabilityFlag.ADDRZIP_DEFAULT, folderComponent.IsBusinessAddressZipCode);

                    if (folderComponent.IsHomeAddressCity != 0)
                        capabilities.SetItem(CapabilityFlag.ADDRCITY_DEFAULT, folderComponent.IsHomeAddressCity);
                    else if (folderComponent.IsBusinessAddressCity != 0)
                        capabilities.SetItem(CapabilityFlag.ADDRCITY_DEFAULT, folderComponent.IsBusinessAddressCity);

                    if (folderComponent.IsHomeAddressState != 0)
                        capabilities.SetItem(CapabilityFlag.ADDRSTATE_DEFAULT, folderComponent.IsHomeAddressState);
                    else if (folderComponent.IsBusinessAddressState != 0)
                        capabilities.SetItem(CapabilityFlag.ADDRSTATE_DEFAULT, folderComponent.IsBusinessAddressState);

                    if (folderComponent.IsHomeAddressCountry != 0)
                        capabilities.SetItem(CapabilityFlag.ADDRCOUNTRY_DEFAULT, folderComponent.IsHomeAddressCountry);
                    else if (folderComponent.IsBusinessAddressCountry != 0)
                        capabilities.SetItem(CapabilityFlag.ADDRCOUNTRY_DEFAULT, folderComponent.IsBusinessAddressCountry);

                    if (folderComponent.IsHomeAddressStreet != 0 || folderComponent.IsHomeAddressZipCode != 0
                    || folderComponent.IsHomeAddressCity != 0 || folderComponent.IsHomeAddressState != 0 || folderComponent.IsHomeAddressCountry != 0)
                    {
                        // ADDR gets the sum of the home sub-field values. For example, street, zip
                        // and city at 1 each gives 3. If any business field is non-zero, its sum
                        // is set afterwards under the same flag.
                        int n = folderComponent.IsHomeAddressStreet + folderComponent.IsHomeAddressZipCode
                        + folderComponent.IsHomeAddressCity + folderComponent.IsHomeAddressState + folderComponent.IsHomeAddressCountry;

                        capabilities.SetItem(CapabilityFlag.ADDR, n);
                    }

                    if (folderComponent.IsBusinessAddressStreet != 0 || folderComponent.IsBusinessAddressZipCode != 0
                    || folderComponent.IsBusinessAddressCity != 0 || folderComponent.IsBusinessAddressState != 0 || folderComponent.IsBusinessAddressCountry != 0)
                    {
                        int n = folderComponent.IsBusinessAddressStreet + folderComponent.IsBusinessAddressZipCode
                        + folderComponent.IsBusinessAddressCity + folderComponent.IsBusinessAddressState + folderComponent.IsBusinessAddressCountry;

                        capabilities.SetItem(CapabilityFlag.ADDR, n);
                    }
                }

                return capabilities;
            }
        }

        /// <summary>
        /// No upper bound is imposed on the number of contacts.
        /// </summary>
        public override int MaxContacts
        {
            get
            {
                return Int32.MaxValue;
            }
        }

        public override bool IsSyncSource
        {
            get
            {
                return CanWriteContact;
            }
        }

        /// <summary>
        /// A folder returns its entry id, and the root returns an empty string. The direct cast
        /// throws if the key is not a BaseKey.
        /// </summary>
        public override string Id
        {
            get
            {
                if (folderComponent != null)
                {
                    return ((BaseKey)folderComponent.ItemKey).EntryIdString;
                }

                return "";
            }
        }

        /// <summary>
        /// No repository in this tree can be deleted through this interface.
        /// </summary>
        public override bool CanDelete
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns a copy, so changing the array does not change the tree.
        /// </summary>
        public override Repository[] SubRepositories
        {
            get
            {
                return subRepositories.ToArray();
            }
        }

        // internal interface
        public MapiLibrary.ContactItem ReadContactFromMessage(string fileName)
        {
            // Wraps an empty ContactItem with this folder, has MAPI fill it from the named message
            // file, and returns the filled item.
            OutlookContact importedMessageContact = null;
            if (mapi != null)
            {
                MapiLibrary.ContactItem outlookMessageContact = new MapiLibrary.ContactItem();
                importedMessageContact = new OutlookContact(outlookMessageContact, folderComponent);
                mapi.ReadMessage(fileName, importedMessageContact.OutlookCtc);
            }
            return importedMessageContact.OutlookCtc;
        }
	}
}
