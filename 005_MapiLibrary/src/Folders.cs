using System;
using System.Collections;
using System.Diagnostics;

namespace MapiLibrary
{
	/// <summary>
	/// Folders class.
	/// </summary>
	public class Folders
	{
		/// <summary>
		/// Folder types.
		/// </summary>
		public enum Pim
		{
			/// <summary>PIM unknown.</summary>
			Unknown = 0,
			/// <summary>Outlook express.</summary>
			OutlookExpress = 1, //POP3 server
			/// <summary>Outlook 97.</summary>
			Outlook97 = 2,
			/// <summary>Outlook 2000.</summary>
			Outlook2000 = 3,
			/// <summary>Outlook 2002.</summary>
			Outlook2002 = 4,
			/// <summary>Oulook 2003.</summary>
			Outlook2003 = 5,
			/// <summary>Outlook 2007.</summary>
			Outlook2007 = 6,

			/// <summary>Notes 5 - not supported.</summary>
			Notes5x = 10,
			/// <summary>Notes 6 - not supported.</summary>
			Notes6x = 11,
			/// <summary>Notes 7 - not supported.</summary>
			Notes7x = 12,
			/// <summary>Notes 8.</summary>
			Notes8x = 13,

			/// <summary>Vista contacts.</summary>
			ContactVista = 14,

			/// <summary>Client unknown (other names of Unknown).</summary>
			OutlookUnknown = Unknown,
			UNK = Unknown,
			/// <summary>Windows address book: the Windows Contacts store, with its Windows
			/// Calendar, has the capabilities of Vista contacts.</summary>
			WAB = ContactVista,
			/// <summary>Windows Calendar, part of the same client as WAB.</summary>
			Windows = WAB,
			/// <summary>Vista client reported by neither back-end here, kept apart from WAB.</summary>
			Vista = 15,
			Outlook_Vista = Vista,
			/// <summary>Outlook 98.</summary>
			Outlook98 = 7,
			/// <summary>Outlook 97 and 98 (other names).</summary>
			Outlook_97 = Outlook97,
			Outlook_98 = Outlook98,
			/// <summary>Outlook express 4, 5 and 6.</summary>
			OE_4 = 8,
			OE_5 = 9,
			OE_6 = OutlookExpress,
			/// <summary>Notes 5 to 8 (other names).</summary>
			Lotus = Notes5x,
			Lotus6 = Notes6x,
			Lotus7 = Notes7x,
			Lotus8 = Notes8x,
			/// <summary>Notes 5.0, 5.0.1, 6 and 6.5.</summary>
			LotusNotes50 = Notes5x,
			LotusNotes501 = 16,
			LotusNotes6 = Notes6x,
			LotusNotes65 = 17
		}

		/// <summary>
		/// Enum FolderItem
		/// </summary>
		[FlagsAttribute]
		public enum FolderItem 
		{
			/// <summary>None</summary>
			None = 0,
			/// <summary>Contact folder</summary>
			Contacts = 0X00000001,
			/// <summary>Email folder</summary>
			Mail = 0X00000002,
			/// <summary>Appointments folder</summary>
			Events = 0X00000004,
			/// <summary>Notes folder</summary>
			Notes = 0X00000008,
			/// <summary>Tasks folder</summary>
			Tasks = 0X00000010,
			/// <summary>Journal folder</summary>
			Journal = 0X00000020,
			/// <summary>Other names of Contacts, Events and Tasks.</summary>
			CONTACTS = Contacts,
			Contact = Contacts,
			CALENDAR = Events,
			Calendar = Events,
			TASK = Tasks,
			Task = Tasks,
		}

		/// <summary>
		/// Folder types to enumerate (bits of FolderItem).
		/// </summary>
		[FlagsAttribute]
		public enum Restrict
		{
			Contacts = FolderItem.Contacts,
			Calendar = FolderItem.Events,
			Tasks = FolderItem.Tasks,
		}

		/// <summary>
		/// Item types a folder can hold.
		/// </summary>
		public enum CanContainTypes
		{
			/// <summary>Items of every type.</summary>
			MIX = FolderItem.Contacts | FolderItem.Mail | FolderItem.Events | FolderItem.Notes | FolderItem.Tasks | FolderItem.Journal,
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public Folders()
		{
			Root = new Composite("root", Pim.Unknown);
		}

		/// <summary>
		/// Get root.
		/// </summary>
		public Composite GetRoot
		{
			get
			{
				return Root;
			}
		}
	
		/// <summary>
		/// Clear root.
		/// </summary>
		public void Clear()
		{
			// Only the top-level list is cleared; subfolders are dropped along with their parents.
			Root.Children.Clear();
		}

		/// <summary>
		/// Add top level folder.
		/// </summary>
		/// <param name="name">Folder name</param>
		/// <param name="key">Folder key</param>
		/// <param name="objectType">Object type</param>
		/// <param name="writeAllowed">Writing allowed</param>
		/// <param name="clientVersion">Client version</param>
		/// <returns>Folder allocated</returns>
		public Composite AddFolder(string name, object key, int objectType, bool writeAllowed, Pim clientVersion)
		{
			Composite p = new Composite(name, clientVersion);
			p.ItemKey = key;
			p.ObjectType = objectType;
			p.CanWrite = writeAllowed;
			Root.Add(p);
			return p;
		}

		/// <summary>
		/// Add subfolder.
		/// </summary>
		/// <param name="name">Folder name</param>
		/// <param name="parent">Parent folder</param>
		/// <param name="key">Folder key</param>
		/// <param name="objectType">Object type</param>
		/// <param name="clientVersion">Client version</param>
		/// <param name="itemsType">Item type (flags)</param>
		/// <returns>Folder allocated</returns>
		public Composite AddSubFolder(string name, Component parent, object key, int objectType, Pim clientVersion, int itemsType)
		{
			Composite p = new Composite(name, clientVersion);
			p.ItemKey = key;
			p.ObjectType = objectType;
			// This overload always makes the subfolder writable; use the overload with
			// writeAllowed to control it.
			p.CanWrite = true;
			p.FolderItemsType = itemsType;
			// With a null parent the folder is created but attached to nothing, and the caller
			// must add it somewhere.
			if (parent != null)
			{
				parent.Add(p);
			}
			return p;
		}

		/// <summary>
		/// Add subfolder.
		/// </summary>
		/// <param name="name">Folder name</param>
		/// <param name="parent">Parent folder</param>
		/// <param name="key">Folder key</param>
		/// <param name="objectType">Object type</param>
		/// <param name="writeAllowed">Writing allowed</param>
		/// <param name="clientVersion">Client version</param>
		/// <param name="itemsType">Item type (flags)</param>
		/// <returns>Folder allocated</returns>
		public Composite AddSubFolder(string name, Component parent, object key, int objectType, bool writeAllowed, Pim clientVersion, int itemsType)
		{
			Composite p = new Composite(name, clientVersion);
			p.ItemKey = key;
			p.ObjectType = objectType;
			p.CanWrite = writeAllowed;
			p.FolderItemsType = itemsType;
			if (parent != null)
			{
				parent.Add(p);
			}
			return p;
		}

		/// <summary>
		/// Add item to folder.
		/// </summary>
		/// <param name="name">Item name</param>
		/// <param name="parent">Parent folder</param>
		/// <param name="key">Item key</param>
		/// <param name="objectType">Object type</param>
		/// <param name="clientVersion">Client version</param>
		/// <param name="itemsType">Item type</param>
		public void AddItem(string name, Component parent, object key, int objectType, Pim clientVersion, int itemsType)
		{
			// The Item returned here is not handed back to the caller, so with a null parent it is
			// lost.
			Item p = new Item(name, clientVersion);
			p.ItemKey = key;
			p.ObjectType = objectType;
			p.FolderItemsType = itemsType;
			if (parent != null)
			{
				parent.Add(p);
			}
		}

		/// <summary>
		/// Get collection of root folders.
		/// </summary>
		public ArrayList GetCollection
		{
			get
			{
				return Root.Children;
			}
		}

		/// <summary>
		/// Get folder by path name and parent folder.
		/// </summary>
		/// <param name="name">Path name</param>
		/// <param name="parent">Folder</param>
		/// <returns>Folder component</returns>
		public Component FindParent(string name, Composite parent)
		{
			Component fldr = null;
			try
			{
				if (name != null && name.Length > 0)
				{
					// Only the directory part of name is matched; for "a\b\c" the search looks for
					// the folder whose path is "a\b".
					string directoryName = System.IO.Path.GetDirectoryName(name);
					Composite tfldr;
					string tdirname;

					//Check all root folders
					if (parent == null)
					{
						// Each root entry is cast to Composite, so anything else in the root list
						// throws InvalidCastException, which the catch below logs before returning
						// null.
						foreach (Composite lfldr in GetCollection)
						{
							if (string.Compare(lfldr.Name, directoryName, true) != 0)
							{
								// The loop stops at the first root that matches or whose subtree
								// holds a match.
								fldr = FindParent(name, lfldr);
								if (fldr != null)
								{
									break;
								}
							}
							else
							{
								fldr = lfldr;
								break;
							}
						}
					}
					else //Check all child folders
					{
						foreach (object lfldr in parent.Children)
						{
							if (lfldr.GetType() == typeof(Composite))
							{
								tfldr = (Composite)lfldr;
								//Get first part of path
								tdirname = System.IO.Path.Combine((tfldr.ItemKey as BaseKey).ParentEntryIdString, tfldr.Name);
								//Is 1st part of path
								if (string.Compare(tdirname, directoryName, true) != 0)
								{
									fldr = FindParent(name, tfldr);
									if (fldr != null)
									{
										break;
									}
								}
								else
								{
									fldr = tfldr;
									break;
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// Errors are only traced; callers just see null, as if nothing matched.
				Trace.WriteLine(string.Format("Error in FindParent(): {0}", e.Message));
				fldr = null;
			}
			return fldr;
		}		

		/// <summary>
		/// Root folder.
		/// </summary>
		private Composite Root;
	}
}
