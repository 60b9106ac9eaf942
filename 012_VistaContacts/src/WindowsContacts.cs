/*
 * Bridges a contact-sync layer to the Windows Contacts store, which keeps each contact as a file
 * under the contact manager's root directory. Folders are subdirectories, and items are identified
 * by VistaKey pairs: EntryId is a contact id or a folder's full path, and ParentEntryId is the
 * containing directory. Reads and writes convert between ContactItem fields and Contact objects
 * through GetContact and SetContact. A FileSystemWatcher reports outside changes through the
 * DelegateEvent callback given to the constructor. The imageSupported flag set during folder
 * enumeration decides whether photos are read or written.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;
using MapiLibrary;
using Microsoft.Communications.Contacts;
using Microsoft.Win32;
using System.Drawing;
using System.Drawing.Imaging;


namespace VistaContacts
{
	/// <summary>
	/// Every public operation first checks that contactManager is not null, so an instance whose
	/// store failed to open answers false, null or UNK instead of throwing.
	/// </summary>
	public class WindowsContacts
	{
		/// <summary>
		/// Receives every MapiEvent this class produces, both from the watcher handlers and from
		/// the timer that drains queued events; it may be null, in which case events are dropped.
		/// </summary>
		private DelegateEvent Dlgtcallback;


		/// <summary>
		/// Null means the Windows Contacts store could not be opened in the constructor or has been
		/// disposed; nearly every method tests it before touching the store.
		/// </summary>
		private ContactManager contactManager = null;
		/// <summary>
		/// A single list instance that GetProfiles clears and refills on each call, so callers that
		/// keep the returned reference see later refills.
		/// </summary>
		private Profiles Profiles = null;
		/// <summary>
		/// Copied from the root folder's IsImageSupported in AddRoot; until EnumerateFolders has
		/// created a root, GetContact and SetContact skip all photo handling.
		/// </summary>
		private bool imageSupported = false;

		#region External Change Events 


		// FileSystemWatcher
		private System.IO.FileSystemWatcher filesWatcher = null;

		/// <summary>
		/// Snapshot keyed by full file or directory path, holding ContactInfos with the id and
		/// whether the entry is a file or a folder; UpdateContactInfosCollection rebuilds it
		/// completely each time.
		/// </summary>
		private Hashtable ContactsTable = null;

		#endregion

		/// <summary>
		/// The order of steps matters: arEvents exists before anything can fail so GetEvent can
		/// always lock it, ContactsTable is created before UpdateContactInfosCollection fills it,
		/// and the timer is created but left stopped until UpdateContents queues an event. If the
		/// contact manager cannot be created, no watcher, table or timer is built.
		/// </summary>
		public WindowsContacts(DelegateEvent callback)
		{
			Dlgtcallback = callback;

			VistaLayer.GetInstance().Info("WindowsContacts Initializing...");
			Profiles = new Profiles();
			arEvents = new ArrayList();

			try
			{
				contactManager = new Microsoft.Communications.Contacts.ContactManager();
			}
			catch (Exception ex)
			{
				contactManager = null;
				VistaLayer.GetInstance().Error("WindowsContacts error: " + ex.Message);
			}

			if (contactManager != null)
			{
				VistaLayer.GetInstance().Info("WindowsContacts Initialized.");

				try
				{
					// The watcher covers the whole store root recursively, with any file name, so
					// changes to contact files and to folder directories both raise events.
					filesWatcher = new FileSystemWatcher(contactManager.RootDirectory,"*.*");
					filesWatcher.IncludeSubdirectories = true;
					// Flags are combined so that file and directory names, attribute changes and
					// last-write times all count as changes.
					filesWatcher.NotifyFilter = NotifyFilters.FileName;
					filesWatcher.NotifyFilter |= NotifyFilters.DirectoryName; 
					filesWatcher.NotifyFilter |= NotifyFilters.Attributes; 
					filesWatcher.NotifyFilter |= NotifyFilters.LastWrite;
					filesWatcher.Changed += new FileSystemEventHandler(filesWatcher_Changed);
					filesWatcher.Created += new FileSystemEventHandler(filesWatcher_Created);
					filesWatcher.Renamed += new RenamedEventHandler(filesWatcher_Renamed);
					filesWatcher.Deleted += new FileSystemEventHandler(filesWatcher_Deleted);
					filesWatcher.EnableRaisingEvents = true;
					
					
					// Get Contacts infos List
					ContactsTable = new Hashtable();
					// Takes the first snapshot of paths and ids, so a later delete can still be
					// mapped back to the id of a file that no longer exists.
					UpdateContactInfosCollection();
					
					// Stays stopped here; each Elapsed call stops it again and restarts it only
					// while queued events remain, which spaces deliveries by TIMER_INTERVAL.
					s_Timer = new System.Timers.Timer();
					s_Timer.Interval = TIMER_INTERVAL;
					s_Timer.Elapsed += new System.Timers.ElapsedEventHandler(this.s_Timer_Elapsed);
					VistaLayer.GetInstance().Info("FileSystemWatcher ready.");
				}
				catch (Exception ex)
				{
					filesWatcher = null;
					VistaLayer.GetInstance().Error("FileSystemWatcher error: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Tears down in reverse order of use: the watcher first so no more change events arrive,
		/// then the path table, then the store itself; contactManager is cleared so later calls
		/// take their null-store paths.
		/// </summary>
		public void Dispose()
		{
			// Release FileSystemWatcher
			if (filesWatcher != null)
			{
				// Removal with fresh delegate instances works because delegates compare equal when
				// target and method match.
				filesWatcher.Changed -= new FileSystemEventHandler(filesWatcher_Changed);
				filesWatcher.Created -= new FileSystemEventHandler(filesWatcher_Created);
				filesWatcher.Renamed -= new RenamedEventHandler(filesWatcher_Renamed);
				filesWatcher.Deleted -= new FileSystemEventHandler(filesWatcher_Deleted);

				filesWatcher.Dispose();
				filesWatcher = null;
			}

			// Clear resources
			if (ContactsTable != null)
			{
				ContactsTable.Clear();
			}
			if (contactManager != null)
			{
				contactManager.Dispose();
			}

			contactManager = null;
		}

		/// <summary>
		/// Only the CONTACTS folder type is handled; every other FolderItem value returns false.
		/// </summary>
		public bool IsSupported(Folders.FolderItem folder)
		{
			return (folder == Folders.FolderItem.CONTACTS);
		}

		#region Properties

		public string GetDefaultProfile
		{
			get
			{
				string name = "";

				if (contactManager != null)
				{
					try
					{
						if ((contactManager.MeContact != null) && (contactManager.MeContact.Path != null))
						{
							// GetDirectoryName removes the last path segment and GetFileName keeps
							// the last segment of what remains.
							name = Path.GetFileName(Path.GetDirectoryName(contactManager.RootDirectory));
							VistaLayer.GetInstance().Info("WindowsContacts.GetDefaultProfile=" + name);
						}
					}
					catch
					{
						name = "";
					}
				}
				
				return name;
			}
		}


		/// <summary>
		/// Returns the shared Profiles list holding exactly one entry, the default profile name,
		/// which may be an empty string; returns null when the store is not open.
		/// </summary>
		public Profiles GetProfiles
		{
			get
			{
				if (contactManager != null)
				{
					// Clearing first keeps repeated calls from piling up duplicate names in the
					// shared list.
					Profiles.Clear();
					Profiles.Add(this.GetDefaultProfile);
					return Profiles;
				}
				return null;
			}
		}

		/// <summary>
		/// Stamped on items and events as their origin; WAB whenever the store opened, UNK
		/// otherwise.
		/// </summary>
		public Folders.Pim GetClientVersion
		{
			get
			{
				if (contactManager != null)
				{
					return Folders.Pim.WAB;
					
				}
				else
				{
					return Folders.Pim.UNK;
				}
			}
		}

		#endregion


		#region Public overrides
		
		
		/// <summary>
		/// Enumerates all folders in the folders list for the specified profile.
		/// The EnumFolders object can be used to produce a user interface.
		/// </summary>
		/// <param name="folders">List object to be populated</param>
		/// <param name="folderRestrict">Folder types to enumerate</param>
		/// <returns>True if the folders could be enumerated</returns>
		public bool EnumerateFolders(Folders folders, int folderRestrict)
		{
			bool success = false;

			VistaLayer.GetInstance().Info(">>> WindowsContacts.EnumerateFolders()");

			// folderRestrict is a bit mask, so any mask that includes the CONTACTS bit passes,
			// even with other bits set; masks without it only log a warning and return false.
			if ((folderRestrict & (int)Folders.FolderItem.CONTACTS) == (int)Folders.FolderItem.CONTACTS)
			{
				if (contactManager != null)
				{
					// Starts the recursive walk at the store root with no parent, so the root
					// directory becomes the top folder via AddRoot.
					success = EnumerateFolders(folders, contactManager.RootDirectory, null);
				}
			}
			else
			{
				VistaLayer.GetInstance().Warning("Invalid folder type: " + folderRestrict);
			}
			
			VistaLayer.GetInstance().Info("<<< WindowsContacts.EnumerateFolders()=" + success);

			return success;
		}

		/// <summary>
		/// Gets the content of a given component.
		/// </summary>
		/// <param name="icomponent">Parent object.</param>
		/// <returns>True if no errors occurred.</returns>
		public bool GetContents(Component icomponent)
		{
			bool success = false;
			int count = 0;
			
			VistaLayer.GetInstance().Info(">>> WindowsContacts.GetContents()");
			// Only FOLDER components are expanded; the item list is cleared before filling, so a
			// failed read leaves it empty instead of holding stale contacts.
			if ((icomponent != null) && (icomponent.ItemKey != null))
			{
				int parentType = icomponent.ObjectType;

				switch(parentType)
				{
					case (int)Component.ComponentType.FOLDER :
						ItemsCol itemsList = (ItemsCol)icomponent.ItemsList;
						itemsList.Clear();
						
						
						// Folder keys come from EnumerateFolders, where EntryId is already the
						// full directory path.
						VistaKey Id = (VistaKey)icomponent.ItemKey;
						if ((Id != null) && (Id.EntryId != null))
						{
							// Because EntryId is a rooted path, Path.Combine returns it unchanged:
							// Combine("C:\R", "C:\R\Work") gives "C:\R\Work", which is then
							// matched against each contact's directory.
							success = this.GetContactsFromPath(System.IO.Path.Combine(Id.ParentEntryId, Id.EntryId), itemsList);

							if (success)
							{
								count = itemsList.GetCollection.Count;
							}
						}
						break;
					default:
						VistaLayer.GetInstance().Warning("Invalid object type: " + parentType);
						break;
				}
			}
			VistaLayer.GetInstance().Info("<<< WindowsContacts.GetContent()=" + success + " " + count + " contact(s) found");

			return success;
	}




		/// <summary>
		/// Indicate an update.
		/// </summary>
		public bool UpdateContents(int eventType, string fileName)
		{
			// Resolves the changed path to an id and object type through ContactsTable, then
			// queues a MapiEvent for the timer to deliver. An event is queued only when an id is
			// found, and the method returns true in every case, including null or empty fileName.
			if ((fileName != null) && (fileName.Length > 0))
			{
				string id = null;

				// Set ObjType
				MapiEvent.ObjTypeItem objType = MapiEvent.ObjTypeItem.MAPI_MESSAGE;
				// For a delete, the lookup has to run against the snapshot taken before the
				// rebuild, because the rebuilt table no longer lists the removed path.
				if (eventType == (int)MapiEvent.EventTypeItem.MAPI_DELETE)
				{
					// Use ContactInfos Collection instead of GetContact for determining ItemType here because the item has been just deleted !
					if ((ContactsTable != null) && (ContactsTable.ContainsKey(fileName)))
					{
						ContactInfos infos = ContactsTable[fileName] as ContactInfos;
						if (infos != null)
						{
							id = infos.ID;
							if (infos.Attribute == ContactInfos.FileAttribute.Folder)
							{
								objType = MapiEvent.ObjTypeItem.MAPI_FOLDER;
							}
						}
					}
				}
				// Update ContactInfos Collection
				UpdateContactInfosCollection();
				// Creates and modifications are looked up after the rebuild, so newly created
				// files and folders are already in the table; a path the rebuild does not list
				// leaves id null and nothing is queued.
				if (eventType != (int)MapiEvent.EventTypeItem.MAPI_DELETE)
				{
					if ((ContactsTable != null) && (ContactsTable.ContainsKey(fileName)))
					{
						ContactInfos infos = ContactsTable[fileName] as ContactInfos;
						if (infos != null)
						{
							id = infos.ID;
							if (infos.Attribute == ContactInfos.FileAttribute.Folder)
							{
								objType = MapiEvent.ObjTypeItem.MAPI_FOLDER;
							}
						}
					}
				}

				// The ObjType default is MAPI_MESSAGE, and it becomes MAPI_FOLDER only when the
				// table entry is marked as a folder.
				MapiEvent evt = new MapiEvent();
				evt.PimEvent = MapiEvent.PimEventType.MAPI_ONTVIEW;
				evt.ObjType = (int)objType;
				
				
				evt.ClientType = this.GetClientVersion;
				evt.EventType = eventType;
				
				try
				{
					string parent = System.IO.Path.GetDirectoryName(fileName);

					// The key mirrors GetContact's keys: the id from the table plus the directory
					// that holds the changed path.
					if ((id != null) && (id.Length > 0))
					{
						VistaKey key = new VistaKey();
						key.EntryId = id;
						key.ParentEntryId = parent;
						evt.ItemKey = key;
						VistaLayer.GetInstance().Info("Object Id=" + id);
						VistaLayer.GetInstance().Info("Object ParentId=" + parent);

						// Add to events list
						lock (arEvents.SyncRoot)
						{
							// arEvents is shared with the timer thread in GetEvent, so adds and
							// removals both lock its SyncRoot.
							arEvents.Add(evt);
						}


						// Starting an already running timer leaves it running, so a burst of
						// changes is delivered one event per interval, for example three queued
						// events arrive about 200, 400 and 600 ms later.
						s_Timer.Start();
						
					}
				}
				catch(Exception ex)
				{
					s_Timer.Stop();
					VistaLayer.GetInstance().Error("UpdateContents error: " + ex.Message);
				}
				
			}
			return true;
		}

		/// <summary>
		/// Reads the contact.
		/// </summary>
		/// <param name="ci">The ci.</param>
		/// <returns></returns>
		public bool ReadContact(ContactItem ci)
		{
			bool success = false;

			VistaLayer.GetInstance().Info(">>> WindowsContacts.ReadContact()");
			// Reads the contact using its ID.
			if ((contactManager != null) && (ci != null) && (ci.ItemKey != null))
			{
				try
				{
					Contact contact = new Contact();
					// The lookup scans the whole store by id; when nothing matches, the
					// placeholder Contact stays unused and the method returns false without
					// touching ci.
					if (this.GetContactByID(((VistaKey)ci.ItemKey).EntryId, ref contact))
					{
						success = this.GetContact(ci, contact);
					}
				}
				catch (Exception)
				{
					VistaLayer.GetInstance().Error("WindowsContacts.ReadContact: Error when reading contact.");
					success = false;
				}
				
			}

			VistaLayer.GetInstance().Info("<<< WindowsContacts.ReadContact()=" + success);

			return success;
		}

		/// <summary>
		/// Writes the contact to the backend.
		/// </summary>
		/// <param name="ci">The ci.</param>
		/// <returns></returns>
		public bool WriteContact(ContactItem ci)
		{
			
			bool success = false;

			VistaLayer.GetInstance().Info(">>> WindowsContacts.WriteContact()");
			// Reads the contact using its ID.
			if ((contactManager != null) && (ci != null) && (ci.ItemKey != null))
			{
				try
				{
					Contact contact = new Contact();
					// The existing contact is needed only for its file path and its contact id;
					// every field is rebuilt from ci in a fresh Contact, so data not mapped by
					// SetContact is not carried over.
					if (this.GetContactByID(((VistaKey)ci.ItemKey).EntryId, ref contact))
					{
						ci.ContactType = this.GetClientVersion;
						//first write data
						Contact modContact = new Contact();


						// ImageStoredAs forced to Stream for all new providers.
						if ((ci.ImageStream != null) && (ci.ImageStream.Length > 0))
						{
							// A present image is written as an embedded stream when it was
							// modified or had no storage mode; an unmodified linked image keeps
							// its Link mode, so SetContact stores the link again.
							if ((ci.ImageModified) || (ci.ImageStoredAs == ContactItem.ImageStoreMode.None))
							{
								ci.ImageStoredAs = ContactItem.ImageStoreMode.Stream;
							}
						}

						// If SetContact fails, the old file is left untouched and the method
						// returns false.
						if (SetContact(ci, modContact))
						{
							//then set contactid for keeping consistency

							String modifyedId = contact.GetStringProperty(string.Format(PropertyNames.ContactIdValueFormat,1));
							// Copying the id value into the new contact means the rewritten file
							// keeps the id that ci.ItemKey and GetContactByID rely on.
							modContact.SetStringProperty(string.Format(PropertyNames.ContactIdValueFormat, 1), modifyedId);

							// The path is captured before Dispose, because the old contact object
							// is no longer used afterwards.
							String fileName = contact.Path;

							contact.Dispose();
							// The old contact's file is kept in memory, so that a failed save can
							// put it back.
							byte[] oldData = System.IO.File.ReadAllBytes(fileName);
							
							//ok! first delete old contact, the save the new
							try
							{
								// A failed delete is only logged; the save below still runs
								// against the same path.
								System.IO.File.Delete(fileName);
							}
							catch (Exception)
							{
								VistaLayer.GetInstance().Error("WindowsContacts.WriteContact: Error when deleting old contact.");
							}
							try
							{
								// Writing to the original path keeps the folder unchanged, so
								// ParentEntryId in the item key stays valid.
								modContact.Save(fileName);
								// success shows that SetContact and the save succeeded.
								success = true;
							}
							catch (Exception ex1)
							{
								VistaLayer.GetInstance().Error("WindowsContacts.WriteContact(): Error when saving contact=" + ex1.Message);
								// Restores the bytes read before the delete, so a failed save does
								// not lose the contact.
								System.IO.File.WriteAllBytes(fileName, oldData);
							}
						}
					}
				}
				catch (Exception)
				{
					VistaLayer.GetInstance().Error("WindowsContacts.WriteContact: Error when writing contact.");
					success = false;
				}
			}
			VistaLayer.GetInstance().Info("<<< WindowsContacts.WriteContact()=" + success);
			return success;
		}

		/// <summary>
		/// Deletes the contact.
		/// </summary>
		/// <param name="ci">The contact.</param>
		/// <param name="icomponent">The parent folder.</param>
		/// <returns></returns>
		public bool DeleteContact(ContactItem ci, Component icomponent)
		{
			bool success = false;

			VistaLayer.GetInstance().Info(">>> WindowsContacts.DeleteContact()");
			// Deletes the contact using its WC Id.
			if ((contactManager != null) && (ci != null) && (icomponent != null) && (ci.ItemKey != null))
			{
				try
				{
					Contact contact = new Contact();
					// Finds the contact by the id in ci.ItemKey; icomponent is only checked for
					// null and is not used otherwise.
					if (this.GetContactByID(((VistaKey)ci.ItemKey).EntryId, ref contact))
					{
						// The return value of Remove becomes the result directly; the watcher
						// later reports the file's deletion separately.
						success = contactManager.Remove(contact);
					}
				}
				catch (Exception ex1)
				{
					VistaLayer.GetInstance().Error("WindowsContacts.DeleteContact(): Error when deleting contact=" + ex1.Message);
					success = false;
				}
			}

			VistaLayer.GetInstance().Info("<<< WindowsContacts.DeleteContact()=" + success);
			return success;
		}

		/// <summary>
		/// Creates the contact.
		/// </summary>
		/// <param name="ci">The contact.</param>
		/// <param name="icomponent">The parent folder.</param>
		/// <returns></returns>
		public bool CreateContact(ContactItem ci, Component icomponent)
		{
			bool success = false;

			VistaLayer.GetInstance().Info(">>> WindowsContacts.CreateContact()");
			if ((contactManager != null) && (ci != null) && (icomponent != null))
			{
				try
				{
					// The new contact lives only in memory until it is saved under a file name
					// built from its formatted name.
					Contact contact = contactManager.CreateContact();

					// New contacts always embed their image as a stream, whatever mode the caller
					// set.
					ci.ImageStoredAs = ContactItem.ImageStoreMode.Stream;

					if (SetContact(ci, contact))
					{
						//this is exactly same as in wab... so if user edits the contact it wont be moved.
						String parentId = "";
						//use ItemKey Method for that!
						VistaKey parentKey = (VistaKey)icomponent.ItemKey;
						parentId = parentKey.EntryId;

						VistaKey newKey = new VistaKey();

						// parentKey.EntryId is the folder's full path, as built by
						// EnumerateFolders, so the file goes straight into that directory.
						String fileName = MakeNewContactFileName(parentId, contact.Names.Default.FormattedName);
						try
						{
							// A failed save is only logged; the reload below then fails as well
							// and turns the result to false.
							contact.Save(fileName);
						}
						catch (Exception ex1)
						{
							VistaLayer.GetInstance().Error("WindowsContacts.CreateContact(): Error when saving contact=" + ex1.Message);
						}

						try
						{
							// Reloading from disk gives the object the id and path the store
							// assigns, which become the caller's new ItemKey.
							contact.Dispose();
							//reload new resource form wab
							contact = new Contact(fileName);
					
							//use ItemKey Method for that!
							newKey.EntryId = contact.Id;
							newKey.ParentEntryId = System.IO.Path.GetDirectoryName(contact.Path);
							ci.ItemKey = newKey;

							success = true;
						}
						catch (Exception ex)
						{
							VistaLayer.GetInstance().Error("WindowsContacts.CreateContact(): Error when reloading contact=" + ex.Message);
							success = false;
						}
					}
				}
				catch (Exception ex)
				{
					VistaLayer.GetInstance().Error("WindowsContacts.CreateContact(): Error when creating contact=" + ex.Message);
					success = false;
				}
			}

			VistaLayer.GetInstance().Info("<<< WindowsContacts.CreateContact()=" + success);
			return success;
		}


		
		#endregion

		#region Public

		/// <summary>
		/// Gets whether WC is fully initialized
		/// </summary>
		public bool IsInitialized
		{
			get
			{
				// True only with an open store whose root directory is a non-empty string.
				return ((contactManager != null) && (contactManager.RootDirectory != null) && (contactManager.RootDirectory.Length > 0));
			}
		}


		#endregion

		#region Events Management 

		/// <summary>
		/// Const : Timer Interval (ms) - 200ms = 5 events per second... 
		/// </summary>
		private const int TIMER_INTERVAL = 200;
		// Events list
		private ArrayList arEvents = null;

		// Timer
		private System.Timers.Timer s_Timer = null;

		/// <summary>
		/// Gets the first event of the list then remove it.
		/// </summary>
		/// <returns></returns>
		private MapiEvent GetEvent()
		{
			// Takes events in FIFO order under the same lock UpdateContents uses; returns null
			// when the queue is empty.
			lock (arEvents.SyncRoot)
			{
				if (arEvents.Count > 0)
				{
					MapiEvent evt = (MapiEvent)arEvents[0];
					arEvents.RemoveAt(0);
					return evt;
				}
			}
			return null;
		}

		#endregion


		/// <summary>
		/// Reads a per-user registry value and reports a link mode when it is nonzero; a missing
		/// key gives false, and an access denial is logged and also gives false.
		/// </summary>
		private bool IsPictureStoredAsLink
		{
			get
			{
				bool isLink = false;
				RegistryKey rk = Registry.CurrentUser;
				
				try
				{
					using (RegistryKey kLinkMode = rk.OpenSubKey(@"Software\Microsoft\WAB\Advanced Settings", false))
					{
						if (kLinkMode != null)
						{
							// The value is cast straight to Int32, so it has to be stored as a
							// DWORD for the check to work.
							int val = (Int32)kLinkMode.GetValue("Store Picture As Link");
							if (val != 0)
							{
								isLink = true;
							}
						}
					}
				}
				catch (UnauthorizedAccessException ex)
				{
					VistaLayer.GetInstance().Error("IsPictureStoredAsLink error: " + ex.Message);
				}

				return isLink;
			}
		}

		/// <summary>
		/// Builds "&lt;path&gt;\&lt;prefix&gt;.contact", replacing characters not allowed in file
		/// names with underscores, and numbers the name when the file exists. For prefix "A/B" with
		/// A_B.contact and A_B (1).contact already present, the result is "&lt;path&gt;\A_B
		/// (2).contact". Any exception, including a null prefix, returns an empty string.
		/// </summary>
		private string MakeNewContactFileName(string path, string prefix)
		{
			int i = 0;
			string filename = "";

			try
			{
				// GetInvalidFileNameChars includes the path separators, so a display name cannot
				// push the file into another directory.
				char[] bad = Path.GetInvalidFileNameChars();

				string prefix2 = prefix;
				foreach (char c in bad)
				{
					prefix2 = prefix2.Replace(c, '_');
				}

				// The separator is written in by hand, so path is expected without a trailing
				// backslash to avoid a doubled one.
				filename = String.Format("{0}\\{1}.contact", path, prefix2);
				// Check if the file name already exists
				if (System.IO.File.Exists(filename))
				{
					// Rebuild file name until an unused name is found
					do
					{
						// Counting starts at 1 and goes up until File.Exists is false; the check
						// and the later save are separate steps.
						i = i + 1;
						filename = String.Format("{0}\\{1} ({2}).contact", path, prefix2, i);

					} while (File.Exists(filename));
				}
			}
			catch(Exception ex)
			{
				VistaLayer.GetInstance().Error(String.Format("MakeNewContactFileName error: {0}", ex.Message));
				filename = "";
			}

			return filename;
		}

		/// <summary>
		/// Registers the top-level contacts folder and records whether the consumer supports
		/// images, which then controls photo handling in GetContact and SetContact.
		/// </summary>
		private Composite AddRoot(Folders folders, string folderName, VistaKey rootkey)
		{
			Composite root = folders.AddFolder(folderName, rootkey
				, (int)Folders.FolderItem.CONTACTS, true, Folders.Pim.WAB);

			// .NET BUG : Fix remoting Bool issue...
			imageSupported = (root.IsImageSupported > 0) ? true : false;

			return root;
		}


		/// <summary>
		/// Walks the directory tree depth-first. A directory with subdirectories becomes a folder
		/// (the root or a subfolder) and is recursed into; a directory without any becomes an item
		/// under its parent, or the root when it has no parent. Only failures at this level set
		/// false, since the recursive results are not combined.
		/// </summary>
		private bool EnumerateFolders(Folders ifolders, string path, Composite parent)
		{
			bool success = true;

			if ((path != null) && (path.Length > 0))
			{
				try
				{
					System.Diagnostics.Trace.WriteLine("Path=[" + path + "]");
					// Only subdirectories decide the shape; contact files inside a directory are
					// not looked at here but are read later by GetContactsFromPath.
					string[] directories = System.IO.Directory.GetDirectories(path);
					string parentpath = Path.GetDirectoryName(path);
					// GetFileNameWithoutExtension treats a dot in a directory name as an
					// extension, so a directory named "a.b" is shown as "a".
					string name = Path.GetFileNameWithoutExtension(path);
					if ((directories != null) && (directories.Length > 0))
					{
						if (parent != null)
						{
							System.Diagnostics.Trace.WriteLine("+ " + parent.Name + "\\" + name);
						}
						else
						{
							System.Diagnostics.Trace.WriteLine("+ " + name);
						}

						VistaKey windowsId = new VistaKey();
						windowsId.EntryId = path;
						windowsId.ParentEntryId = parentpath;

						Composite folder;
						if (parent == null)
						{
							// Only the first call, with no parent, creates the root, which also
							// sets imageSupported.
							folder = AddRoot(ifolders, name, windowsId);
						}
						else
						{
							folder = ifolders.AddSubFolder(name, parent, windowsId, (int)Folders.FolderItem.CONTACTS, Folders.Pim.WAB, (int)Folders.CanContainTypes.MIX);
						}

						// Each subdirectory is added beneath the folder just created, so the
						// folder tree mirrors the directory tree.
						foreach (string d in directories)
						{
							EnumerateFolders(ifolders, d, folder);
						}
					}
					else
					{
						// The leaf key has the same shape as folder keys: the full path plus the
						// directory holding it.
						VistaKey windowsId = new VistaKey();
						windowsId.EntryId = path;
						windowsId.ParentEntryId = parentpath;

						if (parent != null)
						{
							System.Diagnostics.Trace.WriteLine("+ " + parent.Name + "\\" + name);
							ifolders.AddItem(name, parent, windowsId, (int)Folders.FolderItem.CONTACTS, Folders.Pim.WAB, (int)Folders.CanContainTypes.MIX);
						}
						else
						{
							System.Diagnostics.Trace.WriteLine("+ \\" + name);
							AddRoot(ifolders, name, windowsId);
						}
					}
				}
				catch (Exception ex)
				{
					// An exception, for example an access denial while listing directories, stops
					// the walk at this level; folders added before it stay in the list.
					VistaLayer.GetInstance().Error(String.Format("Error in EnumerateFolders(): {0}", ex.Message));
					success = false;
				}
			}
			else
			{
				success = false;
			}

			return success;
		}


		/// <summary>
		/// Gets the contacts stored in a folder.
		/// </summary>
		/// <param name="path">Folder path.</param>
		/// <param name="itemsList">Itemslist.</param>
		/// <returns>True if no errors.</returns>
		private bool GetContactsFromPath(string path, ItemsCol itemsList)
		{
			bool success = false;
			VistaLayer.GetInstance().Info(">>> WindowsContacts.GetContactsFromPath()");
			if ((path != null) && (path.Length > 0) && (itemsList != null))
			{
				success = true;

				try
				{
					// Enumerates every contact in the store and keeps only those whose directory
					// matches exactly, so contacts in subfolders of path are not included.
					foreach (Contact contact in contactManager.GetContactCollection())
					{
						String fileName = System.IO.Path.GetDirectoryName(contact.Path);
						// Plain string equality is used, so the path has to match the casing and
						// form of the contact's stored path.
						if (fileName == path)
						{
							ContactItem ci = new ContactItem();
							if (this.GetContact(ci, contact))
							{
								itemsList.Add(ci);
							}
						}
					}
				}
				catch (Exception ex)
				{
					VistaLayer.GetInstance().Error(String.Format("Error in GetContactsFromPath(): {0}", ex.Message));
					success = false;
				}
			}

			VistaLayer.GetInstance().Info("<<< WindowsContacts.GetContactsFromPath()=" + success);
			return success;
		}

		/// <summary>
		/// Find a contact using it WC Id
		/// </summary>
		/// <param name="id"></param>
		/// <param name="contact"></param>
		/// <returns></returns>
		private bool GetContactByID(string id, ref Contact contact)
		{
			bool success = false;
			VistaLayer.GetInstance().Info(">>> WindowsContacts.GetContactByID()");
			try
			{
				// Linear scan of the whole store; the first contact whose Id matches wins, and the
				// ref parameter is replaced only on a match.
				foreach (Contact wcContact in contactManager.GetContactCollection())
				{
					if (wcContact.Id == id)
					{
						contact = wcContact;
						success = true;
						break;
					}
				}
			}
			catch (System.Exception ex)
			{
				VistaLayer.GetInstance().Error(String.Format("Error in GetContactByID(): {0}", ex.Message));
				success = false;
			}
			VistaLayer.GetInstance().Info("<<< WindowsContacts.GetContactByID()=" + success);
			return success;
		}


		/// <summary>
		/// Get a contact using its contact instance.
		/// </summary>
		/// <param name="contactItem"></param>
		/// <param name="contact"></param>
		/// <returns></returns>
		private bool GetContact(ContactItem contactItem, Contact contact)
		{
			// Copies a Contact into a ContactItem: key, names, people, business position, dates,
			// addresses, phones, web pages, the first three e-mail addresses, notes and, when
			// images are supported, one picture. Photo errors only clear the picture fields; any
			// other exception makes the result false.
			bool success = false;
			VistaLayer.GetInstance().Info(">>> WindowsContacts.GetContact()");
			if ((contactItem != null) && (contact != null))
			{
				try
				{
					// The key matches the one UpdateContents builds: the contact id plus the
					// directory holding the contact file.
					string parent = System.IO.Path.GetDirectoryName(contact.Path);

					VistaKey Key = new VistaKey();
					Key.EntryId = contact.Id;
					Key.ParentEntryId = parent;
					contactItem.ItemKey = Key;

					// The type of PIM client that retrieved this item
					contactItem.ContactType = this.GetClientVersion;
					
					// Default is the contact's main name entry; each of its parts is copied into
					// the item field of matching meaning.
					Name name = contact.Names.Default;
					contactItem.DisplayName = name.FormattedName;
					contactItem.Firstname = name.GivenName;
					contactItem.Firstname2 = name.MiddleName;
					contactItem.Lastname = name.FamilyName;
					contactItem.Nickname = name.NickName;
					contactItem.Prefix = name.Prefix;
					contactItem.Suffix = name.Generation;
					

					// The indexers are used without null checks, so an exception here, or any
					// later one outside the photo block, aborts the copy and the result stays
					// false.
					Person spouse = contact.People[Microsoft.Communications.Contacts.PeopleLabels.Spouse];
					contactItem.SpouseName = spouse.Name;

					Person assistant = contact.People[PropertyLabels.Business, PeopleLabels.Assistant];
					contactItem.BusinessAssistantName = assistant.Name;

					// Backend field
					Position position = contact.Positions[Microsoft.Communications.Contacts.PropertyLabels.Business];
					contactItem.BusinessDepartmentName = position.Department;

					Person manager = contact.People[Microsoft.Communications.Contacts.PeopleLabels.Manager];
					contactItem.BusinessManagerName = manager.Name;

					// Backend field
					position = contact.Positions[Microsoft.Communications.Contacts.PropertyLabels.Business];
					contactItem.Company = position.Company;

					
					// Backend field
					contactItem.CompanyNumber = "";
					position = contact.Positions[Microsoft.Communications.Contacts.PropertyLabels.Business];
					contactItem.OfficeLocation = position.Office;


					position = contact.Positions[Microsoft.Communications.Contacts.PropertyLabels.Business];
					contactItem.Profession = position.JobTitle;


					// Dates are sent as UTC FILETIME values, 100-nanosecond ticks since
					// 1601-01-01; a missing date leaves the item field as it was, and SetContact
					// reads 0 as not set.
					DateTime? date = contact.Dates[Microsoft.Communications.Contacts.DateLabels.Anniversary];

					if (date!=null)
						contactItem.WeddingAnniversary = date.Value.ToFileTimeUtc();

					date = contact.Dates[Microsoft.Communications.Contacts.DateLabels.Birthday];
					if (date != null)
						contactItem.Birthday = date.Value.ToFileTimeUtc();

					PhysicalAddress h;
					h = contact.Addresses[Microsoft.Communications.Contacts.PropertyLabels.Personal];
					contactItem.HomeAddressStreet = h.Street;
					contactItem.HomeAddressCity = h.City;
					contactItem.HomeAddressZipCode = h.ZipCode;
					contactItem.HomeAddressCountry = h.Country;
					contactItem.HomeAddressState = h.State;

					PhysicalAddress w;
					w = contact.Addresses[Microsoft.Communications.Contacts.PropertyLabels.Business];
					contactItem.BusinessAddressStreet = w.Street;
					contactItem.BusinessAddressCity = w.City;
					contactItem.BusinessAddressZipCode = w.ZipCode;
					contactItem.BusinessAddressCountry = w.Country;
					contactItem.BusinessAddressState = w.State;


					PhoneNumber pn;
					// Home numbers are looked up by the Personal label together with a phone kind;
					// the business numbers below use the Business label.
					pn = contact.PhoneNumbers[Microsoft.Communications.Contacts.PropertyLabels.Personal, Microsoft.Communications.Contacts.PhoneLabels.Voice];
					contactItem.HomeTelephoneNumber = pn.Number;
					// Hack for forcing the client to create empty fields
					contactItem.HomeTelephone2Number = "";
					pn = contact.PhoneNumbers[Microsoft.Communications.Contacts.PropertyLabels.Personal, Microsoft.Communications.Contacts.PhoneLabels.Fax];
					contactItem.HomeFaxNumber = pn.Number;
					Uri url;
					if (contact.Urls[Microsoft.Communications.Contacts.PropertyLabels.Personal] != null)
					{
						url = contact.Urls[Microsoft.Communications.Contacts.PropertyLabels.Personal];
						contactItem.HomeWebPage = url.AbsoluteUri;
					}

					pn = contact.PhoneNumbers[Microsoft.Communications.Contacts.PropertyLabels.Business, Microsoft.Communications.Contacts.PhoneLabels.Voice];
					contactItem.BusinessTelephoneNumber = pn.Number;
					// Hack for forcing the client to create empty fields
					contactItem.BusinessTelephone2Number = "";
					pn = contact.PhoneNumbers[Microsoft.Communications.Contacts.PropertyLabels.Business, Microsoft.Communications.Contacts.PhoneLabels.Fax];
					contactItem.BusinessFaxNumber = pn.Number;
					if (contact.Urls[Microsoft.Communications.Contacts.PropertyLabels.Business] != null)
					{
						url = contact.Urls[Microsoft.Communications.Contacts.PropertyLabels.Business];
						contactItem.BusinessWebPage = url.AbsoluteUri;
					}

					PhoneNumber mpn;
					// Mobile and car numbers are looked up by phone kind alone, with no personal
					// or business label.
					mpn = contact.PhoneNumbers[Microsoft.Communications.Contacts.PhoneLabels.Cellular];
					contactItem.MobilePhoneNumber = mpn.Number;

					PhoneNumber cpn;
					cpn = contact.PhoneNumbers[Microsoft.Communications.Contacts.PhoneLabels.Car];
					contactItem.CarTelephone = cpn.Number;

					EmailAddress emailAddress;
					if (contact.EmailAddresses.Count > 0)
					{
						// Only the first three addresses are kept, in store order; any further
						// addresses fall outside the switch.
						for (int i = 0; i < contact.EmailAddresses.Count; i++)
						{
							emailAddress = contact.EmailAddresses[i];
							string address = emailAddress.Address;


							switch (i + 1)
							{
								case 1:
									contactItem.EmailAddress1 = address;
									break;
								case 2:
									contactItem.EmailAddress2 = address;
									break;
								case 3:
									contactItem.EmailAddress3 = address;
									break;
							}
						}
					}


					contactItem.Body = contact.Notes;

					// Image Properties
					contactItem.ImageStream = null;
					contactItem.ImageSize = 0;
					contactItem.ImageLink = null;
					contactItem.ImageModified = false;
					contactItem.ImageStoredAs = ContactItem.ImageStoreMode.None;
					// Every image field was reset just above, so an item read with images
					// unsupported, or from a contact without a photo, carries no picture.
					if (imageSupported)
					{
						try
						{
							StringBuilder node = new StringBuilder();
							// Reads the binary value of the photo entry built with index 1.
							Stream stream = contact.GetBinaryProperty(String.Format(PropertyNames.PhotoValueFormat, 1), node);

							// An embedded photo is used first: its bytes are copied as they are
							// and the mode becomes Stream; an empty stream leaves the fields
							// cleared.
							if ((contact.Photos.Count > 0) && (stream != null))
							{
								contactItem.ImageStream = new byte[stream.Length];
								stream.Read(contactItem.ImageStream, 0, (int)stream.Length);
								
								if (contactItem.ImageStream.Length > 0)
								{
									contactItem.ImageSize = contactItem.ImageStream.Length;
									contactItem.ImageStoredAs = ContactItem.ImageStoreMode.Stream;
								}
								else
								{
									contactItem.ImageStream = null;
									contactItem.ImageSize = 0;
								}
								
								stream.Close();
							}
							else if ((contact.Photos[Microsoft.Communications.Contacts.PhotoLabels.UserTile].Url) != null)
							{
								// Fallback when nothing is embedded: the UserTile photo's URL is
								// taken as a local file path.
								contactItem.ImageLink = contact.Photos[Microsoft.Communications.Contacts.PhotoLabels.UserTile].Url.LocalPath;

								
								// The linked file is loaded and re-encoded as JPEG, so ImageStream
								// carries the picture while ImageLink keeps the path; ImageSize is
								// not set in this branch.
								Bitmap img = new Bitmap(contactItem.ImageLink);
								if (img != null)
								{
									MemoryStream ms = new MemoryStream();
									img.Save(ms, ImageFormat.Jpeg); 
									if (ms.Length > 0)
									{
										contactItem.ImageStream = ms.ToArray();
										contactItem.ImageStoredAs = ContactItem.ImageStoreMode.Link;
									}
									ms.Close();
									img.Dispose();
								}
							}

						}
						catch(Exception)
						{
							// Any picture failure, such as an unreadable linked file, only clears
							// the image fields so the rest of the contact still loads.
							contactItem.ImageStream = null;
							contactItem.ImageSize = 0;
							contactItem.ImageLink = null;
							contactItem.ImageModified = false;
							contactItem.ImageStoredAs = ContactItem.ImageStoreMode.None;
						}
					}

					success = true;
				}
				catch(Exception ex)
				{
					VistaLayer.GetInstance().Error("Error on WindowsContacts.GetContact(): " + ex.Message);
				}
			}

			VistaLayer.GetInstance().Info("<<< WindowsContacts.GetContact()=" + success);
			return success;
		}

		//For supporting all data coming from client, tab and vertical tab were replaced with space
		// Noise for backend!
		private string BlankBodyControlChars(string text)
		{
			// Turns bell, backspace, form feed, tab and vertical tab into spaces for the notes
			// text; carriage return and line feed are kept so line breaks survive. A null text
			// throws, which SetContact's outer catch turns into a false result.
			string str = text;
			char[] bad = {  (char)0x7, (char)0x8, (char)0xC, '\t', (char)0xB };
			foreach (char c in bad) 
			{
				str = str.Replace(c, ' ');
			}
			return str;
		}


		/// <summary>
		/// Single-line fields lose every control character from 0x01 to 0x1F, line breaks included,
		/// each replaced by a space; "A\tB\r\nC" becomes "A B  C". As with the body version, null
		/// input throws.
		/// </summary>
		private string BlankFieldControlChars(string text)
		{
			string str = text;
			char[] bad = { (char)0x1, (char)0x2, (char)0x3, (char)0x4, (char)0x5, (char)0x6, (char)0x7, (char)0x8, '\t', '\n', (char)0xB, (char)0xC, '\r'
						   , (char)0xE, (char)0xF, (char)0x10, (char)0x11, (char)0x12, (char)0x13, (char)0x14, (char)0x15, (char)0x16, (char)0x17, (char)0x18, (char)0x19, (char)0x1A, (char)0x1B, (char)0x1C, (char)0x1D, (char)0x1E, (char)0x1F};
			foreach (char c in bad) 
			{
				str = str.Replace(c, ' ');
			}
			return str;

		}

		/// <summary>
		/// Sets the contact using its contact instance.
		/// </summary>
		/// <param name="contactItem"></param>
		/// <param name="contact"></param>
		/// <returns></returns>
		private bool SetContact(ContactItem contactItem, Contact contact)
		{
			// Writes a ContactItem into a Contact. Each collection is removed before being
			// rebuilt, so only the values in the item remain. The method cleans field text in
			// place on contactItem, so the caller's object is changed too. Date, URL and photo
			// failures are logged without failing the call; other exceptions return false.
			bool success = false;
			VistaLayer.GetInstance().Info(">>> WindowsContacts.SetContact()");
			if ((contactItem != null) && (contact != null))
			{
				try
				{
					// If Display name is empty ... build one
					if (contactItem.DisplayName.Length == 0)
					{
						// For example Firstname "Ann" and Lastname "Lee" give "Ann Lee"; a null
						// DisplayName throws on Length and fails the whole call.
						contactItem.DisplayName = string.Format("{0} {1}", contactItem.Firstname, contactItem.Lastname);
					}
					// If Display name is still empty ...
					if (contactItem.DisplayName.Length == 0)
					{
						contactItem.DisplayName = "Unknown";
					}
					// Check chars for tab ...
					contactItem.DisplayName = BlankFieldControlChars(contactItem.DisplayName);
					contactItem.Prefix = BlankFieldControlChars(contactItem.Prefix);
					contactItem.Firstname = BlankFieldControlChars(contactItem.Firstname);
					contactItem.Firstname2 = BlankFieldControlChars(contactItem.Firstname2);
					contactItem.Lastname = BlankFieldControlChars(contactItem.Lastname);
					contactItem.Suffix = BlankFieldControlChars(contactItem.Suffix);
					contactItem.Nickname = BlankFieldControlChars(contactItem.Nickname);

					// Each field is cleaned before use, and the empty strings fill the name parts
					// this mapping does not carry.
					Name name = new Name(contactItem.DisplayName, "", contactItem.Prefix, "", contactItem.Firstname,
										contactItem.Firstname2, contactItem.Lastname, contactItem.Suffix, "", contactItem.Nickname);
					contact.Names.Default = name;

					// Warning :
					//       Don't know why it's doesn't remove field properly. It has to be done to delete old fields at each updates
					try
					{
						// Removing the whole people collection first lets the spouse, assistant
						// and manager entries below replace rather than add to earlier ones; a
						// failed removal, for example when nothing is there yet, is ignored.
						contact.RemoveProperty(PropertyNames.PersonCollection);
					}
					catch (Exception)
					{
					}
					contactItem.SpouseName = BlankFieldControlChars(contactItem.SpouseName);
					// The spouse, assistant and manager are always added, even with empty names,
					// mirroring the unconditional reads in GetContact.
					Person person = new Person(contactItem.SpouseName, PeopleLabels.Spouse);
					contact.People.Add(person);

					contactItem.BusinessAssistantName = BlankFieldControlChars(contactItem.BusinessAssistantName);
					Person assistant = new Person(contactItem.BusinessAssistantName);
					contact.People.Add(assistant, PropertyLabels.Business, PeopleLabels.Assistant);

					// Set Department
					contactItem.Company = BlankFieldControlChars(contactItem.Company);
					contactItem.BusinessDepartmentName = BlankFieldControlChars(contactItem.BusinessDepartmentName);
					contactItem.OfficeLocation = BlankFieldControlChars(contactItem.OfficeLocation);
					contactItem.Title = BlankFieldControlChars(contactItem.Title);
					contactItem.Profession = BlankFieldControlChars(contactItem.Profession);
					// One business position holds company, department, office and profession;
					// Title is cleaned above but does not go into it.
					Position position = new Position("", "", contactItem.Company , contactItem.BusinessDepartmentName, contactItem.OfficeLocation,contactItem.Profession, "");
					contact.Positions.Add(position, PropertyLabels.Business);

					contactItem.BusinessManagerName = BlankFieldControlChars(contactItem.BusinessManagerName);
					Person manager = new Person(contactItem.BusinessManagerName);
					contact.People.Add(manager, PropertyLabels.Business, PeopleLabels.Manager);
					
					// Warning :
					//       Don't know why it's doesn't remove field properly. It has to be done to delete old fields at each updates
					try
					{
						contact.RemoveProperty(PropertyNames.DateCollection);
					}
					catch (Exception)
					{
					}
					try
					{
						// Dates are FILETIME values, and 0 means "not set". GetContact produces
						// these values with ToFileTimeUtc.
						if (contactItem.WeddingAnniversary != 0)
						{

							// Reverses GetContact's ToFileTimeUtc; a value outside the FILETIME
							// range throws, and if that happens for the anniversary, the birthday
							// is skipped too.
							DateTime date = DateTime.FromFileTimeUtc(contactItem.WeddingAnniversary);
							contact.Dates.Add(date, DateLabels.Anniversary);
						}
						if (contactItem.Birthday != 0)
						{
							DateTime date = DateTime.FromFileTimeUtc(contactItem.Birthday);
							contact.Dates.Add(date, DateLabels.Birthday);
						}

					}
					catch (Exception ex)
					{
						VistaLayer.GetInstance().Error("Error on WindowsContacts.SetContact() in contact.Dates.Add(): " + ex.Message);
					}
					

					// Warning :
					//       Don't know why it's doesn't remove field properly. It has to be done to delete old fields at each updates
					try
					{
						// Both addresses are rebuilt unconditionally, so an item with empty fields
						// still writes empty home and business entries.
						contact.RemoveProperty(PropertyNames.PhysicalAddressCollection);
					}
					catch (Exception)
					{
					}
					contactItem.HomeAddressStreet = BlankFieldControlChars(contactItem.HomeAddressStreet);
					contactItem.HomeAddressCity = BlankFieldControlChars(contactItem.HomeAddressCity);
					contactItem.HomeAddressState = BlankFieldControlChars(contactItem.HomeAddressState);
					contactItem.HomeAddressZipCode = BlankFieldControlChars(contactItem.HomeAddressZipCode);
					contactItem.HomeAddressCountry = BlankFieldControlChars(contactItem.HomeAddressCountry);
					PhysicalAddress h = new PhysicalAddress("", contactItem.HomeAddressStreet, contactItem.HomeAddressCity, contactItem.HomeAddressState, contactItem.HomeAddressZipCode,
																contactItem.HomeAddressCountry, "", "");
					contact.Addresses.Add(h, PropertyLabels.Personal);

					contactItem.BusinessAddressStreet = BlankFieldControlChars(contactItem.BusinessAddressStreet);
					contactItem.BusinessAddressCity = BlankFieldControlChars(contactItem.BusinessAddressCity);
					contactItem.BusinessAddressState = BlankFieldControlChars(contactItem.BusinessAddressState);
					contactItem.BusinessAddressZipCode = BlankFieldControlChars(contactItem.BusinessAddressZipCode);
					contactItem.BusinessAddressCountry = BlankFieldControlChars(contactItem.BusinessAddressCountry);
					PhysicalAddress w = new PhysicalAddress("", contactItem.BusinessAddressStreet, contactItem.BusinessAddressCity, contactItem.BusinessAddressState, contactItem.BusinessAddressZipCode,
																contactItem.BusinessAddressCountry, "", "");
					contact.Addresses.Add(w, PropertyLabels.Business);

					// Warning :
					//       Don't know why it's doesn't remove field properly. It has to be done to delete old fields at each updates
					try
					{
						contact.RemoveProperty(PropertyNames.PhoneNumberCollection);
					}
					catch (Exception)
					{
					}
					// Phone numbers are added only when non-empty, so a blank field removes that
					// number from the stored contact.
					if ((contactItem.HomeTelephoneNumber != null) && (contactItem.HomeTelephoneNumber.Length > 0))
					{
						PhoneNumber pn = new PhoneNumber(contactItem.HomeTelephoneNumber);
						contact.PhoneNumbers.Add(pn, PropertyLabels.Personal, PhoneLabels.Voice);
					}
					if ((contactItem.HomeFaxNumber != null) && (contactItem.HomeFaxNumber.Length > 0))
					{
						PhoneNumber pb = new PhoneNumber(contactItem.HomeFaxNumber);
						contact.PhoneNumbers.Add(pb, PropertyLabels.Personal, PhoneLabels.Fax);
					}
					if ((contactItem.HomeWebPage != null) && (contactItem.HomeWebPage.Length > 0))
					{
						try
						{
							UriBuilder uri = new UriBuilder(contactItem.HomeWebPage);
							contact.Urls.Add(uri.Uri, Microsoft.Communications.Contacts.PropertyLabels.Personal);
						}
						catch(Exception ex)
						{
							VistaLayer.GetInstance().Error("Error on WindowsContacts.SetContact() in contact.Urls.Add(): " + ex.Message);
						}
						
					}
					if ((contactItem.BusinessTelephoneNumber != null) && (contactItem.BusinessTelephoneNumber.Length > 0))
					{
						PhoneNumber pn = new PhoneNumber(contactItem.BusinessTelephoneNumber);
						contact.PhoneNumbers.Add(pn, PropertyLabels.Business, PhoneLabels.Voice);
					}
					if ((contactItem.BusinessFaxNumber != null) && (contactItem.BusinessFaxNumber.Length > 0))
					{
						PhoneNumber pb = new PhoneNumber(contactItem.BusinessFaxNumber);
						contact.PhoneNumbers.Add(pb, PropertyLabels.Business, PhoneLabels.Fax);
					}
					if ((contactItem.BusinessWebPage != null) && (contactItem.BusinessWebPage.Length > 0))
					{
						try
						{
							UriBuilder uri = new UriBuilder(contactItem.BusinessWebPage);
							contact.Urls.Add(uri.Uri, Microsoft.Communications.Contacts.PropertyLabels.Business);
						}
						catch (Exception ex)
						{
							VistaLayer.GetInstance().Error("Error on WindowsContacts.SetContact() in contact.Urls.Add(): " + ex.Message);
						}
						
					}
					if ((contactItem.MobilePhoneNumber != null) && (contactItem.MobilePhoneNumber.Length > 0))
					{
						PhoneNumber pn = new PhoneNumber(contactItem.MobilePhoneNumber);
						// Mobile and car numbers carry only a phone-kind label, matching how
						// GetContact looks them up.
						contact.PhoneNumbers.Add(pn, PhoneLabels.Cellular);
					}
					if ((contactItem.CarTelephone != null) && (contactItem.CarTelephone.Length > 0))
					{
						PhoneNumber pn = new PhoneNumber(contactItem.CarTelephone);
						contact.PhoneNumbers.Add(pn, PhoneLabels.Car);
					}

					// Warning :
					//       Don't know why it's doesn't remove field properly. It has to be done to delete old fields at each updates
					try
					{
						contact.RemoveProperty(PropertyNames.EmailAddressCollection);
					}
					catch (Exception)
					{
					}
					// Addresses are added in field order, so a later GetContact returns them in
					// the same slots.
					if ((contactItem.EmailAddress1 != null) && (contactItem.EmailAddress1.Length > 0))
					{
						EmailAddress em = new EmailAddress(contactItem.EmailAddress1);
						contact.EmailAddresses.Add(em);
					}
					if ((contactItem.EmailAddress2 != null) && (contactItem.EmailAddress2.Length > 0))
					{
						EmailAddress em = new EmailAddress(contactItem.EmailAddress2);
						contact.EmailAddresses.Add(em);
					}
					if ((contactItem.EmailAddress3 != null) && (contactItem.EmailAddress3.Length > 0))
					{
						EmailAddress em = new EmailAddress(contactItem.EmailAddress3);
						contact.EmailAddresses.Add(em);
					}

					// The body keeps its line breaks, unlike the single-line fields above.
					String body = BlankBodyControlChars(contactItem.Body);
					contact.Notes = body;
					

					// Image Properties
					if (imageSupported)
					{
						// Warning :
						//       Don't know why it's doesn't remove field properly. It has to be done to delete old fields at each updates
						try
						{
							// The old photos are removed before any new one is written, so an item
							// without an image leaves the contact with no photo.
							contact.RemoveProperty(PropertyNames.PhotoCollection);
						}
						catch (Exception)
						{
						}

						try
						{
							// Nothing is written for an empty stream; a Link-mode item with no
							// link, or a None-mode item, also writes nothing and logs a false
							// result.
							if ((contactItem.ImageStream != null) && (contactItem.ImageStream.Length > 0))
							{
								bool setOk = false;
								string mode = "None";

								if (contactItem.ImageStoredAs == ContactItem.ImageStoreMode.Stream)
								{
									mode = "Stream";

									MemoryStream stContact = new MemoryStream(contactItem.ImageStream);
									if (stContact != null)
									{
										// Decoding the caller's bytes and re-encoding to JPEG
										// makes the stored photo JPEG whatever the input format;
										// bytes that are not an image throw and only log an error.
										Bitmap image = new Bitmap(stContact);
										if (image != null)
										{
											MemoryStream msPhoto = new MemoryStream();
											if (msPhoto != null)
											{
												image.Save(msPhoto, System.Drawing.Imaging.ImageFormat.Jpeg);

												// A new photo node gets the JPEG bytes as its binary
												// value with an image/jpeg type and the UserTile
												// label, the label GetContact checks in its link
												// fallback.
												string nodename = contact.AddNode(PropertyNames.PhotoCollection, true);
												contact.SetBinaryProperty(nodename + PropertyNames.Value, msPhoto, "image/jpeg");

												contact.GetLabelCollection(nodename).Add("UserTile");

												msPhoto.Dispose();
												setOk = true;
											}
											image.Dispose();
										}
										stContact.Dispose();
									}
								}
								else if ((contactItem.ImageStoredAs == ContactItem.ImageStoreMode.Link) && ((contactItem.ImageLink != null) && (contactItem.ImageLink.Length > 0)))
								{
									// Link mode stores only a URI to the picture file; ImageLink
									// has to be a string the Uri constructor accepts, such as an
									// absolute local path.
									mode = "Link";
									contact.AddNode(PropertyNames.PhotoCollection, true);

									Uri uri = new Uri(contactItem.ImageLink);
									Photo photo = new Photo(uri);
									contact.Photos[PhotoLabels.UserTile] = photo;
									setOk = true;
								}

								VistaLayer.GetInstance().Info("Picture saved as an " + mode + " :Result=" + setOk);
							}
						}
						catch(Exception ex)
						{
							VistaLayer.GetInstance().Error("Error when storing image on WindowsContacts.SetContact(): " + ex.Message);
						}
					}

					// Reached even when the date, URL or photo steps logged errors, since those
					// have their own catch blocks.
					success = true;
				}
				catch (Exception ex)
				{
					VistaLayer.GetInstance().Error("Error on WindowsContacts.SetContact(): " + ex.Message);
				}
			}
			
			VistaLayer.GetInstance().Info("<<< WindowsContacts.SetContact()=" + success);
			return (success);
		}

		#region Events Handlers


		#region from SynCEOLConsole (MapiLibrary)

		/// <summary>
		/// Raises the event.
		/// </summary>
		/// <param name="evt">The evt.</param>
		private void RaiseEvent(MapiEvent evt)
		{
			// Calls the callback synchronously on the caller's thread when one is set.
			if (Dlgtcallback != null)
			{
				Dlgtcallback(evt);
			}
		}

		#endregion

		/// <summary>
		/// Its signature matches UpdateContents and contactmanager_ContactChanged: an event type
		/// code and a full path.
		/// </summary>
		public delegate void DelegateUpdateContact(int eventType, string fileName);

		// Update List of contacts
		private void UpdateContactInfosCollection()
		{
			// Rebuilds ContactsTable from scratch: contact files map to their contact ids and each
			// directory directly under the root maps to its own path. If the root directory is
			// missing, the table is left empty.
			ContactInfos infos;
			// Clearing sits outside the try, so ContactsTable must already exist, which the
			// constructor ensures before the first call.
			ContactsTable.Clear();
			try
			{
				// Check that directory exists
				if(System.IO.Directory.Exists(contactManager.RootDirectory))
				{
					foreach (Contact contact in contactManager.GetContactCollection())
					{
						// The path check keeps a path reported twice from throwing on
						// Hashtable.Add.
						if (!ContactsTable.ContainsKey(contact.Path))
						{
							infos = new ContactInfos(contact.Path, ContactInfos.FileAttribute.File, contact.Id);
							ContactsTable.Add(contact.Path, infos);
						}
					}
					// Get Only directories
					System.IO.DirectoryInfo rootDirInfo = new System.IO.DirectoryInfo(contactManager.RootDirectory);
					{
						// GetDirectories lists only the root's immediate subdirectories, so deeper
						// folders have no entry and their deletion resolves to no id.
						System.IO.DirectoryInfo[] dInfo = rootDirInfo.GetDirectories();
						{
							foreach( System.IO.DirectoryInfo di in dInfo)
							{
								// A folder's id is its full path, the same value EnumerateFolders
								// puts in a folder's EntryId.
								infos = new ContactInfos(di.FullName, ContactInfos.FileAttribute.Folder, di.FullName);
								ContactsTable.Add(di.FullName, infos);
							}
						}
					}
				}

			}
			catch (Exception ex)
			{
				// An error leaves the table partly filled with whatever was added before it.
				VistaLayer.GetInstance().Error(String.Format("Error in UpdateContactInfosCollection(): {0}", ex.Message));
			}
		}

		/// <summary>
		/// Timer Elapsed : Send events every X ms...
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void s_Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Stop Timer
			s_Timer.Stop();

			// The timer is stopped first so each tick delivers at most one event, with the
			// callback running on a thread-pool thread.
			MapiEvent evt = GetEvent();

			if (evt != null)
			{
				if (Dlgtcallback != null)
				{
					Dlgtcallback(evt);
				}

				// If other events are in the list, restart the timer !
				if (arEvents.Count > 0)
				{
					// Restarting only while events remain keeps the timer idle once the queue is
					// drained, until UpdateContents starts it again.
					s_Timer.Start();
				}
			}
		}


		// File system watcher code handlers for creating, deleting, modified and rename ...

		private void filesWatcher_Deleted(object sender, System.IO.FileSystemEventArgs e)
		{
			// Each watcher event is passed on right away with its full path and a delete, create
			// or modify code.
			VistaLayer.GetInstance().Info("filesWatcher_Deleted: " + e.ChangeType + " " + e.Name);
			contactmanager_ContactChanged((int)MapiEvent.EventTypeItem.MAPI_DELETE, e.FullPath);
		}

		private void filesWatcher_Renamed(object sender, System.IO.RenamedEventArgs e)
		{
			VistaLayer.GetInstance().Info("filesWatcher_Renamed: " + e.ChangeType + " " + e.Name);
			// A rename is reported as a modification of the new full path; the old path is not
			// passed on.
			contactmanager_ContactChanged((int)MapiEvent.EventTypeItem.MAPI_MODIFY, e.FullPath);
		}

		private void filesWatcher_Created(object sender, System.IO.FileSystemEventArgs e)
		{
			VistaLayer.GetInstance().Info("filesWatcher_Created: " + e.ChangeType + " " + e.Name);
			// Created, Changed and Renamed all fire for contact files and directories alike, since
			// the filter includes directory names.
			contactmanager_ContactChanged((int)MapiEvent.EventTypeItem.MAPI_CREATE, e.FullPath);
		}

		private void filesWatcher_Changed(object sender, System.IO.FileSystemEventArgs e)
		{
			VistaLayer.GetInstance().Info("filesWatcher_Changed: " + e.ChangeType + " " + e.Name);
			// One save can raise several Changed events, and each one is forwarded.
			contactmanager_ContactChanged((int)MapiEvent.EventTypeItem.MAPI_MODIFY, e.FullPath);
		}


		/// <summary>
		/// Event Management (children->parent)
		/// </summary>
		/// <param name="eventType"></param>
		/// <param name="fileName"></param>
		private void contactmanager_ContactChanged(int eventType, string fileName)
		{
			// Sends a raw notification straight to the callback on the watcher's thread, without
			// looking up ids or using the timer queue; a null path is ignored.
			if (fileName != null)
			{
				MapiEvent evt = new MapiEvent();
				evt.ClientType = this.GetClientVersion;
				evt.PimEvent = MapiEvent.PimEventType.MAPI_ONTVIEW;
				evt.ObjType = (int)MapiEvent.ObjTypeItem.MAPI_MESSAGE;
				evt.EventType = (int)MapiEvent.EventTypeItem.UNKNOW;
				// EventType stays UNKNOW while the actual change kind goes in CallEvent and the
				// path in FileName, leaving the receiver to resolve the item.
				evt.CallEvent = eventType;
				evt.FileName = fileName;

				if (Dlgtcallback != null)
				{
					// The watcher delivers its events on a thread-pool thread, so the callback can
					// run at the same time as timer deliveries.
					Dlgtcallback(evt);
				}
			}
		}

		#endregion
	}
}
