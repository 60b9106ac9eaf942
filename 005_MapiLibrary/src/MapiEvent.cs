using Microsoft.Win32;
using System.IO;

namespace MapiLibrary
{
	/// <summary>
	/// MapiEvent arguments class.
	/// </summary>
	public class MapiEvent
	{
		/// <summary>
		/// Contant - event types.
		/// </summary>
		public const int ObjectNewMail			= 1;
		/// <summary>
		/// These are values for EventType and are kept in a separate range from the object-type
		/// constants below.
		/// </summary>
		public const int ObjectCopied			= 2;
		public const int ObjectCreated			= 3;
		public const int ObjectDeleted			= 4;
		public const int ObjectModified			= 5;
		public const int ObjectMoved			= 6;
		public const int SearchComplete			= 7;

		/// <summary>
		/// Contant - object types.
		/// </summary>
		public const int AddressBookContainer	= 0X00000100;
		/// <summary>
		/// Object-type values for ObjType start at 0x100, so they cannot be confused with event
		/// types 1 to 7.
		/// </summary>
		public const int Folder					= 0X00000101;
		public const int AddressBook			= 0X00000102;
		public const int DistribList			= 0X00000103;
		public const int Attachment				= 0X00000104;
		public const int MailUser				= 0X00000105;
		public const int Message				= 0X00000106;
		public const int MsgStore				= 0X00000107;

		/// <summary>
		/// Contant - update needed.
		/// </summary>
		public const int UpdateNeeded			= 0X00000200;
		
		/// <summary>
		/// Pim event type.
		/// </summary>
		public enum PimEventType 
		{
			Unknown = 0,
			Contact = 1,
			Event = 2,
			Task = 3,
			/// <summary>Other names: a contact changed (in view), a calendar changed, an event
			/// folder item received (2) or sent (3).</summary>
			MAPI_ONTVIEW = Contact,
			ContactEvent = Contact,
			Calendar = Event,
			EventReceived = Event,
			EventSent = Task
		}

		/// <summary>
		/// Event types (values of EventType).
		/// </summary>
		public enum EventTypeItem
		{
			/// <summary>Kind not known yet: the contents need an update (the real kind is in
			/// CallEvent).</summary>
			UNKNOW = UpdateNeeded,
			MAPI_CREATE = ObjectCreated,
			MAPI_DELETE = ObjectDeleted,
			MAPI_MODIFY = ObjectModified
		}

		/// <summary>
		/// Object types (values of ObjType).
		/// </summary>
		public enum ObjTypeItem
		{
			MAPI_FOLDER = Folder,
			MAPI_MESSAGE = Message
		}

		/// <summary>
		/// Object types of calendar stores (values of ObjType): a calendar is a folder of events.
		/// </summary>
		public enum ObjectType
		{
			CALENDAR = Folder
		}

		/// <summary>
		/// Flags of EventType: a change to a message whose contents need an update.
		/// </summary>
		public enum FlagType
		{
			MESSAGE = UpdateNeeded
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public MapiEvent()
		{
			// Only the PIM event type gets an explicit start value; EventType, ObjType and
			// CallEvent start at 0, and ClientType at Pim.Unknown, which is also 0.
			this.pimEventType = PimEventType.Unknown;
		}

		private PimEventType pimEventType;
		/// <summary>
		/// Pim event type.
		/// </summary>
		public PimEventType PimEvent 
		{
			get
			{
				return this.pimEventType;
			}
			set
			{
				this.pimEventType = value;
			}
		}

		private object key;
		/// <summary>
		/// Key of event item.
		/// </summary>
		public object ItemKey 
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}

		private int eventType;
		/// <summary>
		/// Event type.
		/// </summary>
		public int EventType 
		{
			get
			{
				return eventType;
			}
			set
			{
				eventType = value;
			}
		}

		private int objType;
		/// <summary>
		/// Entry type.
		/// </summary>
		public int ObjType 
		{
			get
			{
				return objType;
			}
			set
			{
				objType = value;
			}
		}

		private Folders.Pim clientType;
		/// <summary>
		/// Client type.
		/// NOTE: Not always initalised.
		/// </summary>
		public Folders.Pim ClientType 
		{
			get
			{
				return clientType;
			}
			set
			{
				clientType = value;
			}
		}

		private int callEvent;
		/// <summary>
		/// File/registry update event.
		/// </summary>
		public int CallEvent 
		{
			get
			{
				return callEvent;
			}
			set
			{
				callEvent = value;
			}
		}

		private string filename;
		/// <summary>
		/// File name (Outlook file delete).
		/// </summary>
		public string FileName 
		{
			get
			{
				return filename;
			}
			set
			{
				filename = value;
			}
		}
	}
}
