using System;
using System.Collections.Generic;
using System.Text;

using MapiLibrary;
using MapiModule;

using Configuration;
using App.Sims;
using App.Printing;
using Drivers;

namespace Connections
{
	/// <summary>
	/// MAPI calendar or task folder. The root instance (mapiFolder null) lists the session's top
	/// folders, and each child wraps one Component. The className passed in ("VEVENT" or "VTODO")
	/// decides which kind of item is handled.
	/// </summary>
	public class FolderRepository : Repository
	{
		// Class specific
		protected string folderKind;

		// Hierarchy items
		protected ITSMapi mapiSession;
		protected Component mapiFolder;
		protected List<FolderRepository> subFolders = new List<FolderRepository>();

		// Events about thoses items
		protected List<MapiAppointment> cachedEvents;
		/// <summary>
		/// A null cache means "not loaded". The Events getter fills it on first access and
		/// ClearCache resets it to null.
		/// </summary>
		protected List<MapiTaskAdapter> cachedTasks;

		protected bool needsRefresh = false;
		protected ICapabilities eventCaps = null;
		protected ICapabilities taskCaps = null;

		// Last item written by this instance (its own notifications are ignored)
		protected static long lastEventTicks;
		/// <summary>
		/// These statics are shared by every instance. They identify the folder of the last write
		/// so that the change notification caused by that write can be ignored.
		/// </summary>
		protected static bool timestampPending;
		protected static string lastEntryId;

		// It is possible only to detect modifications...
		public static event EventHandler HierarchyChanged;
		// ...of an item... In which folder ???
		public delegate void FolderChangedHandler(FolderRepository iRep, Object iEvent);
		public static event FolderChangedHandler EventChanged;

		/// <summary>
		/// Shared debounce timer. Each notification restarts it, so the reset runs 200 ms after the
		/// last notification of a burst.
		/// </summary>
		protected static System.Timers.Timer refreshTimer;

		// Context
		protected static O.Logger logChannel = null;
		/// <summary>
		/// Folder filter of this instance's class: 4 for calendars, 16 for tasks.
		/// </summary>
		protected int folderFilter = 0;

		// Inhibit event when WC has to write many events...
		protected static bool eventsDisabled = false;
		protected static bool eventsSuspended = false;

		public FolderRepository(ITSMapi iComponent, FolderRepository iParent, Component iMapiFolder, string iClassName, string iKind)
			: base(iParent, iClassName, "", iKind)
		{
			if (refreshTimer == null)
			{
				refreshTimer = new System.Timers.Timer();
				refreshTimer.Interval = 200;
				refreshTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnRefreshTimer);
			}

			mapiSession = iComponent;
			mapiFolder = iMapiFolder;

			// Child folders are created with the same className, so the whole tree shares one
			// filter value.
			if (this.className == "VEVENT")
				folderFilter = 4;
			else
				folderFilter = 16;

			// Recursively builds the whole subtree. Each child constructor enumerates its own
			// subfolders.
			RefreshSubFolders();
			// Construction always re-enables notifications globally, including any earlier
			// DisableEvents call.
			EnableEvents();
		}


		// Statics functions *************************************************************
		// Need of resource so as to decode the name... sad but true...
		public static void RegisterStatus()
		{
			ComponentManager.Initialize();

			if (logChannel == null)
			{
				logChannel = k.Logger.GetChannel("MapiEventRep");
			}

			ComponentManager.Status += new IMapi.StatusEventHandler(itsMapi_Status);
		}

		public static void UnregisterStatus()
		{
			ComponentManager.Status -= new IMapi.StatusEventHandler(itsMapi_Status);
		}

		public static FolderRepository FindRepository(string iName, string iClassName)
		{
			ComponentManager.ManagedComponent reps;
			if (ComponentManager.Components.TryGetValue(iName, out reps))
			{
				return reps.GetClassFolder(iClassName);
			}
			return null;
		}

		/// <summary>
		/// Get a unique number that depends on Mapi profile (at least the hierarchy of Component)
		/// </summary>
		protected static long ComputeFolderHash(ITSMapi iImapi, int folderFilter)
		{
			// Hashes the root folder list with the same filter that RefreshSubFolders uses. The
			// status handler compares it with GetContentHash to detect hierarchy changes.
			return ComputeFolderTreeHash(iImapi, null, folderFilter);
		}

		/// <summary>
		/// Get a unique number that depends on Mapi profile (at least the hierarchy of Component)
		/// </summary>
		protected static long ComputeFolderTreeHash(ITSMapi iImapi, Component iComponent, int folderFilter)
		{
			// Sums name hashes, so the result ignores order. Swapping two folders gives the same
			// value, and overflow simply wraps in an unchecked context.
			long result = 0;
			// Get root contents
			if (iComponent == null)
			{
				iImapi.EnumerateFolders(folderFilter);
				foreach (Component component in iImapi.GetFolderCollection)
				{
					// Adds "name token"
					result += ComputeFolderTreeHash(iImapi, component, folderFilter);
				}
			}
			else
			{
				// Component name
				result += iComponent.Name.GetHashCode();

				for (int i = 0; i < iComponent.GetCount; i++)
				{
					// Adds sub components "name" or other
					result += ComputeFolderTreeHash(iImapi, iComponent.Get(i), folderFilter);
				}
			}

			// Done
			return result;
		}

		protected static void RecordLastEntryId(object itemKey)
		{
			// Sets a flag so the next accepted notification stamps lastEventTicks. The suppression
			// window below starts from that notification, not from the write.
			timestampPending = true;
			BaseKey key = itemKey as BaseKey;
			// Requires a BaseKey. Any other key type or null throws NullReferenceException.
			lastEntryId = key.EntryIdString;
		}

		// Disable notification
		public static void DisableEvents()
		{
			eventsDisabled = true;
			k.Logger.Debug("JaldeVel.Event.MapiEventRep.DisableEvent()");
		}

		// Enable notification
		public static void EnableEvents()
		{
			eventsDisabled = false;
			k.Logger.Debug("JaldeVel.Event.MapiEventRep.EnableEvent()");
		}


		/// <summary>
		/// This methods handle "external" event such as : 
		/// - Modification of content of one folder (i.e. notification of modification from MAPI must be policered as soon as possible)
		/// - Modification of the folder hierarchy
		/// This handler refresh the list of event and raises an event so as to notify the model that there is something to do...
		/// </summary>
		private static void itsMapi_Status(MapiEvent iEvent)
		{
			// Two independent switches: DisableEvents/EnableEvents and SuspendEvents/ResumeEvents.
			// Either one drops the notification completely, and no refresh is queued later.
			if (eventsDisabled || eventsSuspended)
			{
				k.Logger.Debug("JaldeVel.Event.MapiEventRep.MapiEventRep_Status(): Disabled");
				return;
			}

			// Filter event modification = 2 (EventReceived) or 3 (EventSent)
			if (iEvent.PimEvent != MapiEvent.PimEventType.EventReceived && iEvent.PimEvent != MapiEvent.PimEventType.EventSent)
			{
				k.Logger.Info("JaldeVel.Event.MapiEventRep.MapiEventRep_Status(): Status event not for this repository.");
				return;
			}

			k.Logger.Debug(">>> JaldeVel.Event.MapiEventRep.MapiEventRep_Status()");

			// Time stamp of the first notification following a write of this instance
			if (timestampPending)
			{
				lastEventTicks = DateTime.Now.Ticks;
				timestampPending = false;
			}

			// Analyze the event (repository, folder...)
			FolderRepository modRepository = null;
			ITSMapi sourceItsMapi = null;

			foreach (ComponentManager.ManagedComponent contents in ComponentManager.Components.Values)
			{
				// Is modification of an object of a MAPI folder managed by this repository?
				if (contents.HasClientVersion(iEvent.ClientType))
				{
					// Takes the folder for whichever class is registered. The loop stops at the
					// first managed component for this client that has one.
					modRepository = contents.GetClassFolder(null);
					sourceItsMapi = contents.Component;
					if(modRepository != null)
						break;
				}
			}

			if (modRepository == null)
			{
				// Event from client... Ignored...
				k.Logger.Debug("JaldeVel.Event.MapiEventRep.MapiEventRep_Status(): Ignored");
				return;
			}

			// Event type 512 carries no item key. It is only forwarded to UpdateContents.
			if (iEvent.EventType != 512)
			{
				BaseKey key = iEvent.ItemKey as BaseKey;
				if (key != null)
				{
					// Object type 257 keys on the object's own entry id. Other types key on the
					// parent folder id, which matches the folder id that writes record.
					string entryId = (iEvent.ObjType == 257 ? key.EntryIdString : key.ParentEntryIdString);

					// Notification produced by this instance
					if (lastEntryId == entryId && DateTime.Now.Ticks - lastEventTicks < 3000000L)
					{
						lastEventTicks = DateTime.Now.Ticks;
						k.Logger.Debug("JaldeVel.Event.MapiEventRep.MapiEventRep_Status(): Ignored");
						return;
					}

					if (iEvent.ObjType == 257)
					{
						// A changed tree hash means folders were added, removed or renamed, so the
						// tree is rebuilt. Otherwise only the one folder is marked for refresh.
						if (ComputeFolderHash(sourceItsMapi, modRepository.folderFilter) != modRepository.GetContentHash())
						{
							// Hierarchy has changed
							modRepository.RefreshSubFolders();
							if (HierarchyChanged != null)
								HierarchyChanged(null, null);
						}
						else
						{
							FolderRepository rep = modRepository.FindFolderByEntryId(key.EntryIdString);
							if (rep != null)
							{
								rep.needsRefresh = true;
								refreshTimer.Stop();
								refreshTimer.Start();
							}
						}
					}
					else if (iEvent.ObjType == 262)
					{
						// => Find the folder no matter where it is...
						FolderRepository repository = null;

						// Without a parent id, the item is located by scanning the cached items of
						// every folder. An item that is not cached cannot be found.
						if (key.ParentEntryIdString.Length > 0)
							repository = modRepository.FindFolderByEntryId(key.ParentEntryIdString);
						else
							repository = modRepository.FindFolderByItemKey(key);

						if (repository != null)
						{
							switch (iEvent.EventType)
							{
								// These event types invalidate the whole folder. Type 5 refreshes
								// a single cached item.
								case 1:
								case 2:
								case 3:
								case 4:
								case 6:
									// Mark this repository as "to refresh on activation"
									repository.needsRefresh = true;
									refreshTimer.Stop();
									refreshTimer.Start();
									break;

								case 5:
									BaseKey itemKey = iEvent.ItemKey as BaseKey;
									// The branch depends on the kind of the folder that was
									// found.
									if (repository.IsEvent)
									{
										MapiAppointment appointment = (MapiAppointment)repository.FindCachedItem(itemKey.EntryIdString);
										if (appointment != null)
										{
											appointment.NeedRefresh = true;
											refreshTimer.Stop();
											refreshTimer.Start();
										}
									}
									else if (repository.IsTask)
									{
										MapiTaskAdapter task = (MapiTaskAdapter)repository.FindCachedItem(itemKey.EntryIdString);
										if (task != null)
										{
											task.NeedRefresh = true;
											refreshTimer.Stop();
											refreshTimer.Start();
										}
									}
									break;
							}
						}
					}
				}
				else
				{
					k.Logger.Warning("MapiWrapper_Status: iEvent.ItemKey is null");
				}
			}
			else if (sourceItsMapi != null)
			{
				sourceItsMapi.UpdateContents(iEvent.CallEvent, iEvent.FileName);
			}

			k.Logger.Debug("<<< JaldeVel.Event.MapiEventRep.MapiEventRep_Status()");
		}

		/// <summary>
		/// Runs on a thread-pool thread. It resets class folders on every managed component rather
		/// than consuming the needsRefresh flags set above.
		/// </summary>
		protected void OnRefreshTimer(object sender, System.Timers.ElapsedEventArgs e)
		{
			foreach (ComponentManager.ManagedComponent contents in ComponentManager.Components.Values)
				contents.ResetClassFolder();
			
			refreshTimer.Stop();
		}


		// Repository Object implementation ********************************************************
		// Repository type (Event or Task)
		public override bool IsTask { get { return (this.className == "VTODO"); } }
		protected bool IsEvent { get { return (this.className == "VEVENT"); } }

		/// <summary>
		/// Compute a folder context signature for quick check
		/// </summary>
		/// <returns>The signature value.</returns>
		protected long GetContentHash()
		{
			// Adds folderKind's hash for every non-root node. It must match ComputeFolderTreeHash,
			// which sums Component.Name hashes, so folderKind has to equal mapiFolder.Name for
			// child folders.
			long result = 0;

			// Folder name
			if (mapiFolder != null)
				result += folderKind.GetHashCode();

			// Sub folders
			foreach (FolderRepository sub in subFolders)
				result += sub.GetContentHash();

			// Done
			return result;
		}

		// Refresh sub folders
		protected void RefreshSubFolders()
		{
			// Skips the rebuild while modifications are locked, leaving the existing tree and
			// cache untouched.
			if (ModificationEventsLocked)
				return;

			// Reset everything...
			subFolders.Clear();
			if (mapiFolder == null)
			{
				// A client version not listed leaves folderKind unchanged, which may be null. The
				// root's Name is then null.
				switch (mapiSession.ClientVersion)
				{
					case MapiLibrary.Folders.Pim.Lotus:
					case MapiLibrary.Folders.Pim.Lotus6:
					case MapiLibrary.Folders.Pim.Lotus7:
					case MapiLibrary.Folders.Pim.Lotus8:
						folderKind = "NOTES";
						break;
					case MapiLibrary.Folders.Pim.Outlook98:
					case MapiLibrary.Folders.Pim.Outlook2000:
					case MapiLibrary.Folders.Pim.Outlook2002:
					case MapiLibrary.Folders.Pim.Outlook2003:
					case MapiLibrary.Folders.Pim.Outlook2007:
						folderKind = "OUTLOOK";
						break;
					case MapiLibrary.Folders.Pim.WAB:
						folderKind = "WAB";
						break;
					case MapiLibrary.Folders.Pim.Vista:
						folderKind = "VISTA";
						break;
				}

				k.Logger.Debug("MapiEventRep.RefreshSubFolders: EnumerateFolders()");
				// Get list of components...
				// In outlook, as retrieving the article list can be really long, I filter on the repository type (VEVENT or VTODO).
				// This significantly improves performance.
				mapiSession.EnumerateFolders(folderFilter);
				foreach (Component comp in mapiSession.GetFolderCollection)
					subFolders.Add(new FolderRepository(mapiSession, this, comp, this.className, "FOLDER"));
			}
			else
			{
				// Retrieve folders list (=> subcomponents)
				folderKind = mapiFolder.Name;
				for (int i = 0; i < mapiFolder.GetCount; i++)
					subFolders.Add(new FolderRepository(mapiSession, this, mapiFolder.Get(i), this.className, "FOLDER"));
			}
			// Cached items may belong to folders that no longer exist, so the cache is dropped
			// after every rebuild.
			ClearCache();
		}

		/// <summary>
		/// Reset the events list => must be follow an hierarchy change !
		/// </summary>
		protected void ClearCache()
		{
			// Post condition... Next call will retrieve data
			cachedEvents = null;
			cachedTasks = null;
		}

		/// <summary>
		/// Get the item associated to the given EntryID or null if item couln't be found
		/// </summary>
		protected object FindCachedItem(string EntryId)
		{
			// Only one cache is searched. An instance fills only the cache that matches its class.
			if (cachedEvents != null)
			{
				foreach (MapiAppointment e in cachedEvents)
				{
					BaseKey key = e.MapiEvt.ItemKey as BaseKey;

					if (key != null && EntryId == key.EntryIdString)
						return e;
				}
			}
			else if (cachedTasks != null)
			{
				foreach (MapiTaskAdapter t in cachedTasks)
				{
					BaseKey key = t.MapiTsk.ItemKey as BaseKey;

					if (key != null && EntryId == key.EntryIdString)
						return t;
				}
			}
			return null;
		}

		/// <summary>
		/// Set the refresh property for item associated to the give entry id
		/// </summary>
		protected bool MarkItemNeedsRefresh(string EntryId, bool refresh)
		{
			bool found = false; // Flag for events or tasks

			if (cachedEvents != null)
			{
				int idx = 0;
				foreach (MapiAppointment e in cachedEvents)
				{
					BaseKey key = e.MapiEvt.ItemKey as BaseKey;

					if (key != null && EntryId == key.EntryIdString)
					{
						e.NeedRefresh = refresh;
						// Writes the element back at the same index. It is the same reference, so
						// the list content does not change.
						cachedEvents[idx] = e;
						found = true;
						break;
					}
					++idx;
				}
			}
			else if (cachedTasks != null)
			{
				int idx = 0;
				foreach (MapiTaskAdapter t in cachedTasks)
				{
					BaseKey key = t.MapiTsk.ItemKey as BaseKey;

					if (key != null && EntryId == key.EntryIdString)
					{
						t.NeedRefresh = refresh;
						cachedTasks[idx] = t;
						found = true;
						break;
					}
					++idx;
				}
			}
			return found;
		}

		/// <summary>
		/// Retrieves the repository enclosing a given component
		/// </summary>
		/// <param name="EntryId">The EntryID associated to Mapi component</param>
		protected FolderRepository FindFolderByEntryId(string EntryId)
		{
			// Context check
			if (this.mapiFolder != null && this.mapiFolder.ItemKey != null)
			{
				// The null check above guarantees only ItemKey. A key of another type would still
				// throw here.
				BaseKey key = this.mapiFolder.ItemKey as BaseKey;

				if (EntryId == key.EntryIdString)
					return this;
			}

			foreach (FolderRepository subRep in this.subFolders)
			{
				FolderRepository found = subRep.FindFolderByEntryId(EntryId);
				if (null != found)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Retrieves the repository enclosing a given component
		/// </summary>
		/// <param name="itemKey">The BaseKey associated to Mapi component</param>
		protected FolderRepository FindFolderByItemKey(object itemKey)
		{
			if (this.cachedEvents != null)
			{
				// Parent of event...
				BaseKey key = itemKey as BaseKey;
				// Throws if itemKey is not a BaseKey. In the status handler it always is, because
				// it is checked first.
				String itemEntryId = key.EntryIdString;

				foreach (MapiAppointment e in this.cachedEvents)
				{
					BaseKey evtKey = e.MapiEvt.ItemKey as BaseKey;
					// Items whose key is not a BaseKey throw here. FindCachedItem skips them
					// instead.
					if (itemEntryId == evtKey.EntryIdString)
						return this;
				}
			}
			else if (this.cachedTasks != null)
			{
				// Parent of tasks...
				BaseKey key = itemKey as BaseKey;
				String itemEntryId = key.EntryIdString;

				foreach (MapiTaskAdapter t in this.cachedTasks)
				{
					BaseKey tskKey = t.MapiTsk.ItemKey as BaseKey;

					if (itemEntryId == tskKey.EntryIdString)
						return this;
				}
			}

			foreach (FolderRepository subRep in this.subFolders)
			{
				FolderRepository found = subRep.FindFolderByItemKey(itemKey);
				if (null != found)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Sets the static flag, so it suspends notifications for all instances, not only this one.
		/// </summary>
		public override void SuspendEvents()
		{
			// The class lock is set so as to prevent from re entrancy (when GetContents is called because several events are detected)...
			eventsSuspended = true;
		}

		public override void ResumeEvents()
		{
			eventsSuspended = false;
			// Changes that arrived while suspended were dropped, so the cache is cleared and
			// observers are told to reload.
			ClearCache();
			
			// Notify observer ...
			if (EventChanged != null)
				EventChanged(this, null);
		}

		/// <summary>
		/// Test if repository has been modified since last call...
		/// </summary>
		public void RefreshIfNeeded()
		{
			// Each level checks ModificationEventsLocked on its own node. A locked folder also
			// skips its whole subtree.
			if (ModificationEventsLocked == true)
				return;

			// A folder-level refresh takes priority. Item-level flags on the dropped cache are
			// then lost with it.
			if (needsRefresh)
			{
				ClearCache();

				// Notify observer ...
				if (EventChanged != null)
					EventChanged(this, null);
				
				needsRefresh = false;
			}
			else if (this.IsEvent && this.cachedEvents != null)
			{
				foreach (MapiAppointment e in this.cachedEvents)
				{
					if (e.NeedRefresh == true)
					{
						mapiSession.ReadCalendar(e.MapiEvt);
						// Update fields cache
						e.ImportFromMapi();
						
						// Notify observer ...
						if (EventChanged != null)
							EventChanged(this, e);
						e.NeedRefresh = false;
					}
				}
			}
			else if (this.IsTask && this.cachedTasks != null)
			{
				// Search which event needs to be refreshed...
				foreach (MapiTaskAdapter t in this.cachedTasks)
				{
					if (t.NeedRefresh == true)
					{
						// Unlike events, the task flag is cleared before reading. If ReadTask
						// throws, the task is not retried.
						t.NeedRefresh = false;

						mapiSession.ReadTask(t.MapiTsk);
						// Update fields cache
						t.LoadFromTaskItem();

						// Notify observer ...
						if (EventChanged != null)
							EventChanged(this, t);
					}
				}
			}

			foreach (FolderRepository rep in subFolders)
				rep.RefreshIfNeeded();
		}

		/// <summary>
		/// Writes the given event to the MAPI folder (creates it when it is new)
		/// </summary>
		public override void AddEvent(RepositoryEvent iEvent)
		{
			// Throws InvalidCastException if iEvent is not the concrete type for this folder. The
			// root folder has no mapiFolder and fails on it.
			if (this.IsEvent)
			{
				MapiAppointment newEvent = (MapiAppointment)iEvent;

				// An item with neither subject nor description gets a localized placeholder
				// subject. The Events getter does the same for loaded items.
				if (newEvent.Summary == null || newEvent.Summary.Length == 0)
				{
					if (newEvent.Description == null || newEvent.Description.Length == 0)
					{
						newEvent.Summary = l.LocalizedStrings.GetInstance().GetString("LB_NO_SUBJECT");
					}
				}
				// Remember the folder so that the notification produced by this write is ignored
				RecordLastEntryId(mapiFolder.ItemKey);

				// Update syncInfo field
				newEvent.ExportToMapi();

				// A null ItemKey means the item was never stored, so it is created. Otherwise the
				// existing item is overwritten.
				if (newEvent.MapiEvt.ItemKey == null)
				{
					// Call MAPI
					if (mapiSession.CreateCalendar(newEvent.MapiEvt, mapiFolder))
					{
						// Add new event to our cache
						if (cachedEvents != null)
							cachedEvents.Add(newEvent);
					}
					else
					{
						throw new l.ContactException(q.ErrorCode.WB_ERROR_FOLDER, "");
					}
				}
				else
				{
					if (!mapiSession.WriteCalendar(newEvent.MapiEvt))
						throw new l.ContactException(q.ErrorCode.WB_ERROR_FOLDER, "");
				}

				// Update event fields cache (for perfs!)
				newEvent.ImportFromMapi();
				// Update calendar relation info (for cloning (inc dependancy)...)
				newEvent.PurgeRelations();

				// Recorded again after the write so that any notification still pending for this
				// folder stays inside the suppression window.
				RecordLastEntryId(mapiFolder.ItemKey);
				return;
			}
			if (this.IsTask)
			{
				MapiTaskAdapter newTask = (MapiTaskAdapter)iEvent;

				// Remember the folder so that the notification produced by this write is ignored
				RecordLastEntryId(mapiFolder.ItemKey);

				// Update syncInfo field
				newTask.CopyToTaskItem();

				if (newTask.MapiTsk.ItemKey == null)
				{
					// Call MAPI
					if (mapiSession.CreateTask(newTask.MapiTsk, mapiFolder))
					{
						// Add new event to our cache
						if (cachedTasks != null)
							cachedTasks.Add(newTask);
					}
					else
					{
						throw new l.ContactException(q.ErrorCode.WB_ERROR_FOLDER, "");
					}
				}
				else
				{
					if (!mapiSession.WriteTask(newTask.MapiTsk))
						throw new l.ContactException(q.ErrorCode.WB_ERROR_FOLDER, "");
				}

				// Update event fields cache (for perfs!)
				newTask.LoadFromTaskItem();
				// Update calendar relation info (for cloning (inc dependancy)...)
				newTask.PurgeRelations();

				RecordLastEntryId(mapiFolder.ItemKey);
			}
		}

		public override void DeleteEvent(RepositoryEvent iEvent)
		{
			if (this.IsEvent)
			{
				// Recorded before the delete so that the resulting notification is suppressed.
				RecordLastEntryId(mapiFolder.ItemKey);

				MapiAppointment writeableEvent = (MapiAppointment)iEvent;
				if (cachedEvents != null)
					cachedEvents.Remove(writeableEvent);

				// The return value of the MAPI delete is not checked. A failure is silent and the
				// item has already left the cache.
				mapiSession.DeleteCalendar(writeableEvent.MapiEvt, mapiFolder);
				return;
			}
			if (this.IsTask)
			{
				RecordLastEntryId(mapiFolder.ItemKey);

				MapiTaskAdapter writeableTask = (MapiTaskAdapter)iEvent;
				if (cachedTasks != null)
					cachedTasks.Remove(writeableTask);

				mapiSession.DeleteTask(writeableTask.MapiTsk, mapiFolder);
			}
		}

		// Create empty event for use with an already opened repository (Modal entry)...
		// If the repository is not up to date, the update will fail...
		public override RepositoryEvent NewEvent()
		{
			if (this.IsEvent)
			{
				// MapiLibrary.CalendarItem is the object that wraps the Outlook calendar specific
				// data.
				MapiLibrary.CalendarItem calendarItem = new CalendarItem();
				// The new item is linked to this folder but is only stored when AddEvent is
				// called, because its ItemKey is still null.
				MapiAppointment newEvent = new MapiAppointment(calendarItem, mapiFolder);

				return newEvent;
			}
			else if (this.IsTask)
			{
				MapiLibrary.TaskItem taskItem = new TaskItem();
				MapiTaskAdapter newTask = new MapiTaskAdapter(taskItem, mapiFolder);

				return newTask;
			}
			return null;
		}

		// Create empty event for use with an already opened repository (Modal entry)...
		// If the repository is not up to date, the update will fail...
		public override RepositoryEvent CloneEvent(RepositoryEvent iCopyOf)
		{
			if (this.IsEvent)
			{
				// The copy gets no ItemKey from this folder, so AddEvent creates a new item
				// instead of overwriting the source.
				MapiAppointment evt = new MapiAppointment(iCopyOf, mapiFolder);
				return evt;
			}
			if (this.IsTask)
			{
				MapiTaskAdapter evt = new MapiTaskAdapter(iCopyOf, mapiFolder);
				return evt;
			}
			return null;
		}

		// Event caps of the MAPI folder
		public override ICapabilities Caps
		{
			get 
			{
				// Returns capacities depending on the folder type
				if (this.IsEvent)
				{
					// Built once and cached. Later changes to folder capabilities are not seen.
					// The root folder (null mapiFolder) returns null.
					if (eventCaps == null && mapiFolder != null)
					{
						eventCaps = new H.CapabilitySet();
						
						// Categories...
						if (mapiFolder.HasEventCategories != null)
						{
							eventCaps.EventCategories = mapiFolder.HasEventCategories;
						}
						else
						{
							// Use native list...(no categories at all!)
							eventCaps.EventCategories = new String[0];
						}
						// Classes...
						if (mapiFolder.HasEventClasses != null)
						{
							eventCaps.EventClasses = mapiFolder.HasEventClasses;
						}
						else
						{
							// Use native list...
							eventCaps.EventClasses = new String[0];
						}

						// Those fields are not supported by MAPI overlay...
						eventCaps.CanHaveBirthday = false;

						eventCaps.CanHaveCompletedDate = mapiFolder.HasEventCompleteddate;
						eventCaps.CanHaveDescription = mapiFolder.HasEventDescription;
						eventCaps.CanHaveSubject = mapiFolder.HasEventSummary;
						eventCaps.CanHaveLocation = mapiFolder.HasEventLocation;
						eventCaps.CanHaveReminder = mapiFolder.HasEventReminder;
						eventCaps.CanHaveDueDate = mapiFolder.HasEventDuedate;
						eventCaps.CanHaveStartDate = mapiFolder.HasEventStartdate;
						eventCaps.CanHaveEndDate = mapiFolder.HasEventEnddate;
						eventCaps.CanHaveAudioReminder = mapiFolder.HasEventAudioreminder;
						eventCaps.CanHavePriority = mapiFolder.HasEventPriority;
						// The Require* flags mark fields the folder cannot store without. The Has*
						// flags mark fields that are only supported.
						eventCaps.CanNeedStartDate = mapiFolder.EventRequireStartDate;
						eventCaps.CanNeedDueDate = mapiFolder.EventRequireDueDate;
						eventCaps.CanNeedEndDate = mapiFolder.EventRequireEndDate;
						eventCaps.CanBeRecurrent = mapiFolder.HasEventRecurencerule;
						eventCaps.CanHaveAlarmDate = mapiFolder.HasEventAlarmdate;
						eventCaps.CanHaveAlarmTime = mapiFolder.HasEventAlarmDateTime;
						eventCaps.AllDayEvent = mapiFolder.HasAllDayEvent;
						eventCaps.MaxEventDuration = mapiFolder.MaxEventDuration;
						eventCaps.RefreshList = false;

						eventCaps.CanBeCalled = false;
						eventCaps.CanHaveCancelledStatus = false;
						eventCaps.CanBeTentative = false;
						eventCaps.CanBeSent = false;
					}
					return eventCaps;
				}
				else if(this.IsTask)
				{
					if (taskCaps == null && mapiFolder != null)
					{
						taskCaps = new H.CapabilitySet();

						// Categories...
						if (mapiFolder.HasTaskCategories != null)
						{
							taskCaps.EventCategories = mapiFolder.HasTaskCategories;
						}
						else
						{
							// Use native list...(no categories at all!)
							taskCaps.EventCategories = new String[0];
						}
						// Classes...
						// Use native list...
						taskCaps.EventClasses = new String[0];

						// Those fields are not supported by MAPI overlay...
						taskCaps.CanHaveBirthday = false;
						taskCaps.CanHaveCompletedDate = false;
						taskCaps.CanHaveDescription = mapiFolder.HasTaskDescription;
						taskCaps.CanHaveSubject = mapiFolder.HasTaskSummary;
						taskCaps.CanHaveEndTime = false;
						taskCaps.CanHaveReminder = mapiFolder.HasTaskReminder;
						taskCaps.CanHaveDueDate = mapiFolder.HasTaskDuedate;
						taskCaps.CanHaveStartDate = mapiFolder.HasTaskStartdate;
						taskCaps.CanHaveEndDate = mapiFolder.HasTaskEnddate;
						taskCaps.CanHaveAudioReminder = mapiFolder.HasTaskAudioreminder;
						taskCaps.CanHavePriority = mapiFolder.HasTaskPriority;
						taskCaps.CanNeedStartDate = mapiFolder.TaskRequireStartDate;
						taskCaps.CanNeedDueDate = mapiFolder.TaskRequireDueDate;
						taskCaps.CanNeedEndDate = mapiFolder.TaskRequireEndDate;
						taskCaps.CanBeRecurrent = mapiFolder.HasTaskRecurencerule;
						taskCaps.CanHaveAlarmDate = mapiFolder.HasTaskAlarmdate;
						taskCaps.CanHaveAlarmTime = mapiFolder.HasTaskAlarmDateTime;
						taskCaps.CanNeedAlarmDueDate = mapiFolder.TaskAlarmeRequireDueDate;
						taskCaps.RefreshList = false;

						taskCaps.CanBeCalled = false;
						taskCaps.CanHaveCancelledStatus = false;
						taskCaps.CanBeTentative = false;
						taskCaps.CanBeSent = false;
					}
					return taskCaps;
				}
				return null;
			}
		}

		// Maximum allowed number of event in this repository
		public override int MaxEntries { get { return int.MaxValue; } }

		// Source information
		public override bool IsSyncSource { get { return this.CanWriteEvent; } }

		// Id is valid in the CURRENT context (not necessary long lived)
		public override string Id
		{
			get 
			{
				if (mapiFolder != null)
				{
					// Casts directly, so a null ItemKey or one of another type throws.
					// FindFolderByEntryId guards against that.
					BaseKey key = (BaseKey)mapiFolder.ItemKey;

					return key.EntryIdString;
				}

				return "";
			}
		}

		public override bool CanBeSynchronized { get { return this.CanWriteEvent; } }

		public override bool CanWriteEvent
		{
			get
			{
				// The root has no MAPI folder and is never writable, so it is also neither a sync
				// source nor synchronizable.
				return (null != mapiFolder && mapiFolder.HasCanWrite == true);
			}
		}

		// Folder cannot be deleted at device level
		public override bool CanDelete { get { return false; } }
		/// <summary>
		/// Returns a copy, so callers cannot change the tree. The copy goes stale after the next
		/// RefreshSubFolders.
		/// </summary>
		public override Repository[] SubRepositories { get { return subFolders.ToArray(); } }
		public override bool Refresh() { return Reload(false); }
		public override bool Reload(bool iEraseAlea)
		{
			RefreshSubFolders();
			if (HierarchyChanged != null)
				HierarchyChanged(null, null);
			// Post condition... Next call will retrieve data
			ClearCache();
			// Forces an immediate reload through the Events getter. Events is null only when the
			// class is neither VEVENT nor VTODO.
			return (this.Events != null);
		}

		public override bool Rebuild()
		{
			RefreshSubFolders();
			if (HierarchyChanged != null)
				HierarchyChanged(null, null);
			return true;
		}

		// Logical name of the mapi folder, depend on name of client as well as language + type of folder (calendar/tasks...)
		public override string Name { get { return folderKind; } }
		// Array of events (slow operation -> find better method name)
		public override RepositoryEvent[] Events
		{
			get
			{
				// GetEvents()...
				if (this.IsEvent)
				{
					if (cachedEvents == null)
					{
						// The list is created before loading. If GetContents fails, an empty list
						// is cached and not retried until the next ClearCache.
						cachedEvents = new List<MapiAppointment>();

						if (mapiFolder != null && mapiSession.GetContents(mapiFolder))
						{
							// This is all the events (sorted items list)
							ItemsCol itemsCol = (ItemsCol)mapiFolder.ItemsList;

							// Each item is cast to CalendarItem. An item of another type in the
							// collection throws.
							foreach (CalendarItem calendarItem in itemsCol.GetCollection)
							{
								MapiAppointment e = new MapiAppointment(calendarItem, mapiFolder);

								if (e.Summary == null || e.Summary.Length == 0)
								{
									if (e.Description == null || e.Description.Length == 0)
									{
										e.Summary = l.LocalizedStrings.GetInstance().GetString("LB_NO_SUBJECT");
									}
								}

								cachedEvents.Add(e);
							}
							OnLoaded();
						}
					}
					// Returns a copy, so callers can iterate while items are added or removed
					// through AddEvent and DeleteEvent.
					return cachedEvents.ToArray();
				}
				else if (this.IsTask)
				{
					if (cachedTasks == null)
					{
						cachedTasks = new List<MapiTaskAdapter>();

						if (mapiFolder != null && mapiSession.GetContents(mapiFolder))
						{
							// This is all the tasks (sorted items list)
							ItemsCol itemsCol = (ItemsCol)mapiFolder.ItemsList;

							foreach (TaskItem taskItem in itemsCol.GetCollection)
							{
								cachedTasks.Add(new MapiTaskAdapter(taskItem, mapiFolder));
							}
							OnLoaded();
						}
					}
					return cachedTasks.ToArray();
				}
				
				return null;
			}
		}
	}
}
