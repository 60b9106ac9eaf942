/*
 * Defines the abstract base of a composite tree whose nodes carry a name, a key, type codes and
 * their own item collection. Each node also holds a table of per-field values and flags for
 * contacts, events and tasks, filled once from the client version passed to the constructor. The
 * constructor creates the item collection and then runs three independent switch-based
 * initialisers, one per record kind, each writing only its own group of fields. Versions that a
 * switch does not list leave that group at the C# defaults of 0, false and null. Derived classes
 * supply the tree operations (add, remove, count, indexed get, display).
 */
namespace MapiLibrary
{
	/// <summary>
	/// Composite design pattern participant
	/// </summary>
	public abstract class Component
	{
		/// <summary>
		/// Component types (values of ObjectType): a folder of contacts.
		/// </summary>
		public enum ComponentType
		{
			/// <summary>
			/// The member takes its numeric value from Folders.FolderItem.Contacts, so comparing
			/// ObjectType or FolderItemsType against FOLDER means comparing against that same
			/// number.
			/// </summary>
			FOLDER = Folders.FolderItem.Contacts
		}

		/// <summary>
		/// Set only by the constructor and exposed read-only through Name, so a node's name cannot
		/// change after it is built.
		/// </summary>
		private string	m_name;
		/// <summary>
		/// Opaque key of any type, assigned from outside through ItemKey; it stays null until a
		/// caller sets it.
		/// </summary>
		private object	m_key;
		/// <summary>
		/// Holds whatever integer a caller stores through ObjectType; nothing in this class sets or
		/// checks it, so it reads 0 until assigned.
		/// </summary>
		private int m_objectType;
        /// <summary>
        /// Like m_objectType, a caller-assigned integer with no internal use; it reads 0 until
        /// FolderItemsType is set.
        /// </summary>
        private int m_folderitemsType;

		/// <summary>
		/// Created as a new ItemsCol in the constructor, so it is never null on a constructed
		/// instance, though it is typed and exposed as object.
		/// </summary>
		private object m_itemsList;

		/// <summary>
		/// This and the contact fields that follow are written only by InitContactFields and have
		/// no setters, so their values are fixed by the client version passed to the constructor. A
		/// field a version's case does not assign keeps the int default of 0, which cannot be told
		/// apart from one explicitly set to 0.
		/// </summary>
		private int isdisplayname;
		private int isalias;
		private int istitle;
		private int iscompany;
		private int isfirstname;
		private int isfirstname2;
		private int islastname;
		private int issuffix;
		private int isprefix;
		private int isspousename;
		private int isweddinganniversary;
		private int isbirthday;
		private int isnickname;
		private int isdisplaynameemailaddress1;
		private int isemailaddress1;
		private int isdisplaynameemailaddress2;
		private int isemailaddress2;
		private int isdisplaynameemailaddress3;
		private int isemailaddress3;
		private int ismobilephonenumber;
		private int iswebpage;
		private int ishometelephonenumber;
		private int ishometelephone2number;
		private int ishomefaxnumber;
		private int ishomewebpage;
		private int ishomeaddressstreet;
		private int ishomeaddresscity;
		private int ishomeaddresscountry;
		private int ishomeaddresszipcode;
		private int ishomeaddressstate;
		private int iscartelephone;
		private int isimaaddress;
		private int isbody;
		private int iscategory;
		private int iscontact;
		private int isinternetfreebusyaddress;
		private int iscompanynumber;
		private int iscompanyname;
		private int isbusinessdepartmentname;
		private int isofficelocation;
		private int isprofession;
		private int isbusinessmanagername;
		private int isbusinessassistantname;
		private int isbusinesstelephonenumber;
		private int isbusinesstelephone2number;
		private int isbusinessfaxnumber;
		private int isbusinesswebpage;
		private int isbusinessaddressstreet;
		private int isbusinessaddresscity;
		private int isbusinessaddresscountry;
		private int isbusinessaddresszipcode;
		private int isbusinessaddressstate;
		/// <summary>
		/// Set to a nonzero value only for Outlook2003/2007, ContactVista, Notes6x/7x and Notes8x;
		/// every other version leaves it 0.
		/// </summary>
		private int isimagesupported;
		/// <summary>
		/// Paired with maxPictureHeight; both are assigned only in the cases that also set
		/// isimagesupported, otherwise they remain 0.
		/// </summary>
		private int maxPictureWidth;
		private int maxPictureHeight;

		//Event
		private string[] m_haseventcategories;
		/// <summary>
		/// Assigned null in every event case and never to an array, so HasEventClasses returns null
		/// whatever the client version.
		/// </summary>
		private string[] m_haseventclasses;
		private bool m_haseventcreationdate;
		private bool m_haseventcompleteddate;
		private int m_haseventdescription;
		private int m_haseventsummary;
		private int m_haseventlocation;
		private bool m_haseventreminder;
		private bool m_haseventduedate;
		private bool m_haseventstartdate;
		private bool m_haseventenddate;
		private bool m_eventrequirestartdate;
		private bool m_eventrequireduedate;
		private bool m_eventrequireenddate;
		private bool m_haseventaudioreminder;
		private bool m_haseventpriority;
		private bool m_haseventrecurencerule;
		private bool m_haseventalarmdate;
		private bool m_haseventalarmdatetime;
		/// <summary>
		/// Protected, unlike the other event fields, so a derived class may overwrite the value
		/// InitEventFields chose; the base constructor runs first, so any such assignment in a
		/// derived constructor wins.
		/// </summary>
		protected bool m_hasAllDayEvent;
		/// <summary>
		/// Protected for the same reason as m_hasAllDayEvent; its base value is 0 for
		/// Outlook2000/2002, 43200 for Outlook2003/2007 and 1440 for ContactVista and every Notes
		/// version.
		/// </summary>
		protected int m_maxEventDuration;

		//Tasks
		private string[] m_hastaskcategories;
		private bool m_hastaskcreationdate;
		private bool m_hastaskcompleteddate;
		private int m_hastaskdescription;
		private int m_hastasksummary;
		private bool m_hastaskdueby;
		private bool m_hastaskreminder;
		private bool m_hastaskduedate;
		private bool m_hastaskstartdate;
		private bool m_hastaskenddate;
		private bool m_taskrequirestartdate;
		private bool m_taskrequireduedate;
		private bool m_taskrequireenddate;
		private bool m_hastaskaudioreminder;
		private bool m_hastaskpriority;
		private bool m_hastaskrecurencerule;
		private bool m_hastaskalarmdate;
		private bool m_hastaskalarmdatetime;
		/// <summary>
		/// True only for the Notes versions, which are also the only ones where
		/// m_hastaskalarmdatetime is false.
		/// </summary>
		private bool m_taskalarmerequireduedate;

		/// <summary>
		/// Composite operations each derived node must implement; the base class keeps no child
		/// list of its own beyond m_itemsList, so how children are stored is up to the subclass.
		/// </summary>
		public abstract void Add(Component c);
		public abstract void Remove(Component c);
		/// <summary>
		/// Declared as a property despite the Get prefix; a subclass decides what it counts.
		/// </summary>
		public abstract int GetCount{get;}
		/// <summary>
		/// No base field backs this flag; each subclass computes its own answer.
		/// </summary>
		public abstract bool HasCanWrite{get;}
		/// <summary>
		/// Indexed access to a child; the valid index range and behaviour out of range are defined
		/// by the subclass.
		/// </summary>
		public abstract  Component Get(int item);
		/// <summary>
		/// The depth argument lets a subclass indent nested nodes as it recurses through the tree.
		/// </summary>
		public abstract void Display(int depth);

		// Constructor
		protected Component(string name, Folders.Pim clientVersion)
		{
			// The name is stored as given; a null or duplicate name is not checked here.
			m_name = name;
			// A fresh collection per instance, so two nodes never share an items list.
			m_itemsList = new ItemsCol();
			// The three initialisers touch disjoint field groups and read no shared state, so
			// their relative order does not affect the result. An unlisted clientVersion makes a
			// switch fall through with no match, leaving that group at defaults rather than
			// raising an error.
			InitContactFields(clientVersion);
			InitEventFields(clientVersion);
			InitTaskFields(clientVersion);
			
		}

		/// <summary>
		/// Returned as object, so callers must cast to ItemsCol to use it; the reference is the
		/// instance's own collection, so changes made through it persist on this node.
		/// </summary>
		public object ItemsList
		{
			get{return m_itemsList;}
		}
		/// <summary>
		/// Plain read/write storage; the class never compares it with ComponentType.FOLDER itself.
		/// </summary>
		public int ObjectType
		{
			get{return m_objectType;}
			set{m_objectType = value;}
		}
        /// <summary>
        /// Read/write storage with no validation and no link to ObjectType.
        /// </summary>
        public int FolderItemsType
        {
            get { return m_folderitemsType; }
            set { m_folderitemsType = value; }
        }

		/// <summary>
		/// Read-only view of the name fixed at construction.
		/// </summary>
		public string Name
		{
			get{return m_name;}
		}
		
		/// <summary>
		/// Read/write with no checks; any object, including null, is accepted.
		/// </summary>
		public object ItemKey
		{
			get{return m_key;}
			set{m_key = value;}
		}

		/// <summary>
		/// VARIBALES SPECIFIC TO CONTACTAPI
		/// </summary>
		public int IsDisplayName
		{
			// Each contact getter below returns the number InitContactFields stored for the
			// current client version, or 0 where that version's case skipped the field.
			get{return isdisplayname;}
		}
		public int IsAlias
		{
			get{return isalias;}
		}
		public int IsTitle
		{
			get{return istitle;}
		}
		public int IsCompany
		{
			get{return iscompany;}
		}
		public int IsFirstname
		{
			get{return isfirstname;}
		}
		public int IsFirstname2
		{
			get{return isfirstname2;}
		}
		public int IsLastname
		{
			get{return islastname;}
		}
		public int IsSuffix
		{
			get{return issuffix;}
		}
		public int IsPrefix
		{
			get{return isprefix;}
		}
		public int IsSpouseName
		{
			get{return isspousename;}
		}
		public int IsWeddingAnniversary
		{
			get{return isweddinganniversary;}
		}
		public int IsBirthday
		{
			get{return isbirthday;}
		}
		public int IsNickname
		{
			get{return isnickname;}
		}
		public int IsDisplayNameEmailAddress1
		{
			get{return isdisplaynameemailaddress1;}
		}
		public int IsEmailAddress1
		{
			get{return isemailaddress1;}
		}
		public int IsDisplayNameEmailAddress2
		{
			get{return isdisplaynameemailaddress2;}
		}
		public int IsEmailAddress2
		{
			get{return isemailaddress2;}
		}
		public int IsDisplayNameEmailAddress3
		{
			get{return isdisplaynameemailaddress3;}
		}
		public int IsEmailAddress3
		{
			get{return isemailaddress3;}
		}
		public int IsMobilePhoneNumber
		{
			get{return ismobilephonenumber;}
		}
		public int IsWebPage
		{
			get{return iswebpage;}
		}
		public int IsHomeTelephoneNumber
		{
			get{return ishometelephonenumber;}
		}
		public int IsHomeTelephone2Number
		{
			get{return ishometelephone2number;}
		}
		public int IsHomeFaxNumber
		{
			get{return ishomefaxnumber;}
		}
		public int IsHomeWebPage
		{
			get{return ishomewebpage;}
		}
		public int IsHomeAddressStreet
		{
			get{return ishomeaddressstreet;}
		}
		public int IsHomeAddressCity
		{
			get{return ishomeaddresscity;}
		}
		public int IsHomeAddressCountry
		{
			get{return ishomeaddresscountry;}
		}
		public int IsHomeAddressZipCode
		{
			get{return ishomeaddresszipcode;}
		}
		public int IsHomeAddressState
		{
			get{return ishomeaddressstate;}
		}
		public int IsCarTelephone
		{
			get{return iscartelephone;}
		}
		/// <summary>
		/// Backed by isimaaddress, which is nonzero only for Outlook2002 and Outlook2003/2007.
		/// </summary>
		public int IsImaAdress
		{
			get{return isimaaddress;}
		}
		public int IsBody
		{
			get{return isbody;}
		}
		public int IsCategory
		{
			get{return iscategory;}
		}
		public int IsContact
		{
			get{return iscontact;}
		}
		public int IsInternetFreeBusyAddress
		{
			get{return isinternetfreebusyaddress;}
		}
		public int IsCompanyNumber
		{
			get{return iscompanynumber;}
		}
		public int IsCompanyName
		{
			get{return iscompanyname;}
		}
		public int IsBusinessDepartmentName
		{
			get{return isbusinessdepartmentname;}
		}
		public int IsOfficeLocation
		{
			get{return isofficelocation;}
		}
		public int IsProfession
		{
			get{return isprofession;}
		}
		public int IsBusinessManagerName
		{
			get{return isbusinessmanagername;}
		}
		public int IsBusinessAssistantName
		{
			get{return isbusinessassistantname;}
		}
		public int IsBusinessTelephoneNumber
		{
			get{return isbusinesstelephonenumber;}
		}
		public int IsBusinessTelephone2Number
		{
			get{return isbusinesstelephone2number;}
		}
		public int IsBusinessFaxNumber
		{
			get{return isbusinessfaxnumber;}
		}
		public int IsBusinessWebPage
		{
			get{return isbusinesswebpage;}
		}
		public int IsBusinessAddressStreet
		{
			get{return isbusinessaddressstreet;}
		}
		public int IsBusinessAddressCity
		{
			get{return isbusinessaddresscity;}
		}
		public int IsBusinessAddressCountry
		{
			get{return isbusinessaddresscountry;}
		}
		public int IsBusinessAddressZipCode
		{
			get{return isbusinessaddresszipcode;}
		}
		public int IsBusinessAddressState
		{
			get{return isbusinessaddressstate;}
		}
		/// <summary>
		/// Values differ by version: 8192 for Outlook2003/2007, 1048576 for ContactVista and
		/// Notes6x/7x, 102400 for Notes8x, and 0 for Notes5x and for versions that never assign it.
		/// </summary>
		public int IsImageSupported
		{
			get{return isimagesupported;}
		}
		/// <summary>
		/// Example: for Notes8x this returns 55 and MaxPictureHeight returns 74; for ContactVista
		/// both return 2000.
		/// </summary>
		public int MaxPictureWidth
		{
			get{return maxPictureWidth;}
		}
		public int MaxPictureHeight
		{
			get{return maxPictureHeight;}
		}

		/// <summary>
		/// VARIABLES SPECIFIC TO CALENDARAPI
		/// </summary>
		public string[] HasEventCategories
		{
			// Returns the instance's own array, so a caller that edits an element changes what
			// later reads see; for Outlook2000/2002 and ContactVista it is null, so callers must
			// check before iterating.
			get{return m_haseventcategories;}
		}
		public string[] HasEventClasses
		{
			get{return m_haseventclasses;}
		}
		public bool HasEventCreationdate
		{
			get{return m_haseventcreationdate;}
		}
		public bool HasEventCompleteddate
		{
			get{return m_haseventcompleteddate;}
		}
		public int HasEventDescription
		{
			get{return m_haseventdescription;}
		}
		public int HasEventSummary
		{
			get{return m_haseventsummary;}
		}
		public int HasEventLocation
		{
			get{return m_haseventlocation;}
		}
		public bool HasEventReminder
		{
			get{return m_haseventreminder;}
		}
		public bool HasEventDuedate
		{
			get{return m_haseventduedate;}
		}
		public bool HasEventStartdate
		{
			get{return m_haseventstartdate;}
		}
		public bool HasEventEnddate
		{
			get{return m_haseventenddate;}
		}
		public bool EventRequireStartDate
		{
			get{return m_eventrequirestartdate;}
		}
		public bool EventRequireDueDate
		{
			get{return m_eventrequireduedate;}
		}
		public bool EventRequireEndDate
		{
			get{return m_eventrequireenddate;}
		}
		public bool HasEventAudioreminder
		{
			get{return m_haseventaudioreminder;}
		}
		public bool HasEventPriority
		{
			get{return m_haseventpriority;}
		}
		public bool HasEventRecurencerule
		{
			get{return m_haseventrecurencerule;}
		}
		public bool HasEventAlarmdate
		{
			get{return m_haseventalarmdate;}
		}
		public bool HasEventAlarmDateTime
		{
			get{return m_haseventalarmdatetime;}
		}
		/// <summary>
		/// Base values: false for Outlook2000/2002, true for Outlook2003/2007, ContactVista and
		/// Notes; a derived class may have replaced it through the protected field.
		/// </summary>
		public bool HasAllDayEvent
		{
			get{return m_hasAllDayEvent;}
		}
		/// <summary>
		/// Reads the protected field, so a subclass override of m_maxEventDuration is reflected
		/// here.
		/// </summary>
		public int MaxEventDuration
		{
			get{return m_maxEventDuration;}
		}

		/// <summary>
		/// VARIABLES SPECIFIC TO TASKSAPI
		/// </summary>
		public string[] HasTaskCategories
		{
			// Non-null only for Notes versions, where it holds six entries; every Outlook version
			// and ContactVista give null.
			get{return m_hastaskcategories;}
		}
		public bool HasTaskCreationdate
		{
			get{return m_hastaskcreationdate;}
		}
		public bool HasTaskCompleteddate
		{
			get{return m_hastaskcompleteddate;}
		}
		public bool HasTaskDueby
		{
			get{return m_hastaskdueby;}
		}
		public int HasTaskDescription
		{
			get{return m_hastaskdescription;}
		}
		public int HasTaskSummary
		{
			get{return m_hastasksummary;}
		}
		public bool HasTaskReminder
		{
			get{return m_hastaskreminder;}
		}
		public bool HasTaskDuedate
		{
			get{return m_hastaskduedate;}
		}
		public bool HasTaskStartdate
		{
			get{return m_hastaskstartdate;}
		}
		public bool HasTaskEnddate
		{
			get{return m_hastaskenddate;}
		}
		public bool TaskRequireStartDate
		{
			get{return m_taskrequirestartdate;}
		}
		public bool TaskRequireDueDate
		{
			get{return m_taskrequireduedate;}
		}
		public bool TaskRequireEndDate
		{
			get{return m_taskrequireenddate;}
		}
		public bool HasTaskAudioreminder
		{
			get{return m_hastaskaudioreminder;}
		}
		public bool HasTaskPriority
		{
			get{return m_hastaskpriority;}
		}
		public bool HasTaskRecurencerule
		{
			get{return m_hastaskrecurencerule;}
		}
		public bool HasTaskAlarmdate
		{
			get{return m_hastaskalarmdate;}
		}
		public bool HasTaskAlarmDateTime
		{
			get{return m_hastaskalarmdatetime;}
		}
		/// <summary>
		/// Backed by m_taskalarmerequireduedate, true only in the Notes task case.
		/// </summary>
		public bool TaskAlarmeRequireDueDate
		{
			get{return m_taskalarmerequireduedate;}
		}


		/// <summary>
		/// Fills the contact field table from a single switch on clientVersion; each case assigns
		/// its own subset, and there is no default branch, so unknown versions leave every contact
		/// value at 0.
		/// </summary>
		private void InitContactFields(Folders.Pim clientVersion)
		{
			switch(clientVersion)
			{
				// This case assigns no value to isalias, the three display-name email fields,
				// isemailaddress2/3, isimaaddress, iscategory, iscontact or the picture fields, so
				// those stay 0.
				case(Folders.Pim.OutlookExpress):
				{
					isdisplayname = 256;
					istitle = 256;
					iscompany = 0;
					isfirstname = 256;
					isfirstname2 = 256;
					islastname = 256;
					issuffix = 256;
					isprefix = 256;
					isspousename = 256;
					isweddinganniversary = 256;
					isbirthday = 256;
					isnickname = 256;
					isemailaddress1 = 256;
					ismobilephonenumber = 256;
					iswebpage = 0;
					ishometelephonenumber = 256;
					ishometelephone2number = 256;
					ishomefaxnumber = 256;
					ishomewebpage = 256;
					ishomeaddressstreet = 256;
					ishomeaddresscity = 256;
					ishomeaddresscountry = 256;
					ishomeaddresszipcode = 256;
					ishomeaddressstate = 256;
					iscartelephone = 0;
					// isbody uses 1568 here and for ContactVista, while every other version uses
					// 4096.
					isbody = 1568;
					iscompanynumber = 0;
					iscompanyname = 256;
					isbusinessdepartmentname = 256;
					isofficelocation = 256;
					isprofession = 256;
					isbusinessmanagername = 256;
					isbusinessassistantname = 256;
					isbusinesstelephonenumber = 256;
					isbusinesstelephone2number = 256;
					isbusinessfaxnumber = 256;
					isbusinesswebpage = 256;
					isbusinessaddressstreet = 256;
					isbusinessaddresscity = 256;
					isbusinessaddresscountry = 256;
					isbusinessaddresszipcode = 256;
					isbusinessaddressstate = 256;

					break;
				}
				// Outlook97 and Outlook2000 assign the same values; both omit isspousename and
				// isofficelocation, leaving them 0, and set the name and address fields to 128
				// rather than 256.
				case(Folders.Pim.Outlook97):
				{
					isdisplayname = 256;
					isalias = 256;
					istitle = 256;
					iscompany = 256;
					isfirstname = 128;
					isfirstname2 = 128;
					islastname = 128;
					issuffix = 128;
					isprefix = 128;
					isweddinganniversary = 256;
					isbirthday = 256;
					isnickname = 256;
					isdisplaynameemailaddress1 = 256;
					isemailaddress1 = 256;
					isdisplaynameemailaddress2 = 256;
					isemailaddress2 = 256;
					isdisplaynameemailaddress3 = 256;
					isemailaddress3 = 256;
					ismobilephonenumber = 256;
					iswebpage = 256;
					ishometelephonenumber = 256;
					ishometelephone2number = 256;
					ishomefaxnumber = 256;
					ishomewebpage = 0;
					ishomeaddressstreet = 128;
					ishomeaddresscity = 128;
					ishomeaddresscountry = 128;
					ishomeaddresszipcode = 128;
					ishomeaddressstate = 128;
					iscartelephone = 256;
					isbody = 4096;
					iscategory = 0;
					iscontact = 0;
					iscompanynumber = 256;
					iscompanyname = 256;
					isbusinessdepartmentname = 256;
					isprofession = 256;
					isbusinessmanagername = 256;
					isbusinessassistantname = 256;
					isbusinesstelephonenumber = 256;
					isbusinesstelephone2number = 256;
					isbusinessfaxnumber = 256;
					isbusinesswebpage = 0;
					isbusinessaddressstreet = 128;
					isbusinessaddresscity = 128;
					isbusinessaddresscountry = 128;
					isbusinessaddresszipcode = 128;
					isbusinessaddressstate = 128;

					break;
				}
				// Identical to the Outlook97 case; kept as a separate branch rather than a shared
				// case label.
				case(Folders.Pim.Outlook2000):
				{
					isdisplayname = 256;
					isalias = 256;
					istitle = 256;
					iscompany = 256;
					isfirstname = 128;
					isfirstname2 = 128;
					islastname = 128;
					issuffix = 128;
					isprefix = 128;
					isweddinganniversary = 256;
					isbirthday = 256;
					isnickname = 256;
					isdisplaynameemailaddress1 = 256;
					isemailaddress1 = 256;
					isdisplaynameemailaddress2 = 256;
					isemailaddress2 = 256;
					isdisplaynameemailaddress3 = 256;
					isemailaddress3 = 256;
					ismobilephonenumber = 256;
					iswebpage = 256;
					ishometelephonenumber = 256;
					ishometelephone2number = 256;
					ishomefaxnumber = 256;
					ishomewebpage = 0;
					ishomeaddressstreet = 128;
					ishomeaddresscity = 128;
					ishomeaddresscountry = 128;
					ishomeaddresszipcode = 128;
					ishomeaddressstate = 128;
					iscartelephone = 256;
					isbody = 4096;
					iscategory = 0;
					iscontact = 0;
					iscompanynumber = 256;
					iscompanyname = 256;
					isbusinessdepartmentname = 256;
					isprofession = 256;
					isbusinessmanagername = 256;
					isbusinessassistantname = 256;
					isbusinesstelephonenumber = 256;
					isbusinesstelephone2number = 256;
					isbusinessfaxnumber = 256;
					isbusinesswebpage = 0;
					isbusinessaddressstreet = 128;
					isbusinessaddresscity = 128;
					isbusinessaddresscountry = 128;
					isbusinessaddresszipcode = 128;
					isbusinessaddressstate = 128;

					break;
				}
				// Differs from Outlook2000 by also setting isspousename, isimaaddress,
				// isinternetfreebusyaddress and isofficelocation to 256.
				case(Folders.Pim.Outlook2002):
				{
					isdisplayname = 256;
					isalias = 256;
					istitle = 256;
					iscompany = 256;
					isfirstname = 128;
					isfirstname2 = 128;
					islastname = 128;
					issuffix = 128;
					isprefix = 128;
					isspousename = 256;
					isweddinganniversary = 256;
					isbirthday = 256;
					isnickname = 256;
					isdisplaynameemailaddress1 = 256;
					isemailaddress1 = 256;
					isdisplaynameemailaddress2 = 256;
					isemailaddress2 = 256;
					isdisplaynameemailaddress3 = 256;
					isemailaddress3 = 256;
					ismobilephonenumber = 256;
					iswebpage = 256;
					ishometelephonenumber = 256;
					ishometelephone2number = 256;
					ishomefaxnumber = 256;
					ishomewebpage = 0;
					ishomeaddressstreet = 128;
					ishomeaddresscity = 128;
					ishomeaddresscountry = 128;
					ishomeaddresszipcode = 128;
					ishomeaddressstate = 128;
					iscartelephone = 256;
					isimaaddress = 256;
					isbody = 4096;
					iscategory = 0;
					iscontact = 0;
					isinternetfreebusyaddress = 256;
					iscompanynumber = 256;
					iscompanyname = 256;
					isbusinessdepartmentname = 256;
					isofficelocation = 256;
					isprofession = 256;
					isbusinessmanagername = 256;
					isbusinessassistantname = 256;
					isbusinesstelephonenumber = 256;
					isbusinesstelephone2number = 256;
					isbusinessfaxnumber = 256;
					isbusinesswebpage = 0;
					isbusinessaddressstreet = 128;
					isbusinessaddresscity = 128;
					isbusinessaddresscountry = 128;
					isbusinessaddresszipcode = 128;
					isbusinessaddressstate = 128;

					break;
				}
				// Both labels share one body; it matches Outlook2002 and adds the picture fields:
				// isimagesupported 8192 with a 72 by 96 limit.
				case(Folders.Pim.Outlook2003):
				case(Folders.Pim.Outlook2007):
				{
					isdisplayname = 256;
					isalias = 256;
					istitle = 256;
					iscompany = 256;
					isfirstname = 128;
					isfirstname2 = 128;
					islastname = 128;
					issuffix = 128;
					isprefix = 128;
					isspousename = 256;
					isweddinganniversary = 256;
					isbirthday = 256;
					isnickname = 256;
					isdisplaynameemailaddress1 = 256;
					isemailaddress1 = 256;
					isdisplaynameemailaddress2 = 256;
					isemailaddress2 = 256;
					isdisplaynameemailaddress3 = 256;
					isemailaddress3 = 256;
					ismobilephonenumber = 256;
					iswebpage = 256;
					ishometelephonenumber = 256;
					ishometelephone2number = 256;
					ishomefaxnumber = 256;
					ishomewebpage = 0;
					ishomeaddressstreet = 128;
					ishomeaddresscity = 128;
					ishomeaddresscountry = 128;
					ishomeaddresszipcode = 128;
					ishomeaddressstate = 128;
					iscartelephone = 256;
					isimaaddress = 256;
					isbody = 4096;
					iscategory = 0;
					iscontact = 0;
					isinternetfreebusyaddress = 256;
					iscompanynumber = 256;
					iscompanyname = 256;
					isbusinessdepartmentname = 256;
					isofficelocation = 256;
					isprofession = 256;
					isbusinessmanagername = 256;
					isbusinessassistantname = 256;
					isbusinesstelephonenumber = 256;
					isbusinesstelephone2number = 256;
					isbusinessfaxnumber = 256;
					isbusinesswebpage = 0;
					isbusinessaddressstreet = 128;
					isbusinessaddresscity = 128;
					isbusinessaddresscountry = 128;
					isbusinessaddresszipcode = 128;
					isbusinessaddressstate = 128;
					// These three assignments are what separate this case from Outlook2002.
					isimagesupported = 8192;
					maxPictureWidth = 72;
					maxPictureHeight = 96;

					break;
				}
				// Like OutlookExpress it leaves isalias and the extra email fields at 0, but adds
				// picture support with a 2000 by 2000 limit.
				case(Folders.Pim.ContactVista):
				{
					isdisplayname = 256;
					istitle = 256;
					iscompany = 0;
					isfirstname = 256;
					isfirstname2 = 256;
					islastname = 256;
					issuffix = 256;
					isprefix = 256;
					isspousename = 256;
					isweddinganniversary = 256;
					isbirthday = 256;
					isnickname = 256;
					isemailaddress1 = 256;
					ismobilephonenumber = 256;
					ishometelephonenumber = 256;
					// ishometelephone2number and isbusinesstelephone2number are explicitly 0 here,
					// whereas OutlookExpress sets both to 256.
					ishometelephone2number = 0;
					ishomefaxnumber = 256;
					ishomewebpage = 256;
					ishomeaddressstreet = 256;
					ishomeaddresscity = 256;
					ishomeaddresscountry = 256;
					ishomeaddresszipcode = 256;
					ishomeaddressstate = 256;
					iscartelephone = 256;
					isbody = 1568;
					iscompanynumber = 0;
					iscompanyname = 256;
					isbusinessdepartmentname = 256;
					isofficelocation = 256;
					isprofession = 256;
					isbusinessmanagername = 256;
					isbusinessassistantname = 256;
					isbusinesstelephonenumber = 256;
					isbusinesstelephone2number = 0;
					isbusinessfaxnumber = 256;
					isbusinesswebpage = 256;
					isbusinessaddressstreet = 256;
					isbusinessaddresscity = 256;
					isbusinessaddresscountry = 256;
					isbusinessaddresszipcode = 256;
					isbusinessaddressstate = 256;
					isimagesupported = 1048576;
					maxPictureWidth = 2000;
					maxPictureHeight = 2000;

					break;
				}
				// Notes5x explicitly zeroes most secondary fields and, unlike the later Notes
				// cases, sets picture support and size to 0.
				case(Folders.Pim.Notes5x):
				{
					isdisplayname = 256;
					isalias = 0;
					istitle = 256;
					iscompany = 256;
					isfirstname = 256;
					isfirstname2 = 256;
					islastname = 256;
					issuffix = 256;
					isprefix = 0;
					isspousename = 256;
					isweddinganniversary = 256;
					isbirthday = 256;
					isnickname = 256;
					// Only the first email address is enabled for Notes5x; the second and third
					// and all display-name variants are 0.
					isdisplaynameemailaddress1 = 0;
					isemailaddress1 = 256;
					isdisplaynameemailaddress2 = 0;
					isemailaddress2 = 0;
					isdisplaynameemailaddress3 = 0;
					isemailaddress3 = 0;
					ismobilephonenumber = 256;
					iswebpage = 256;
					ishometelephonenumber = 256;
					ishometelephone2number = 0;
					ishomefaxnumber = 256;
					ishomewebpage = 0;
					ishomeaddressstreet = 256;
					ishomeaddresscity = 256;
					ishomeaddresscountry = 256;
					ishomeaddresszipcode = 256;
					ishomeaddressstate = 256;
					iscartelephone = 256;
					isimaaddress = 0;
					isbody = 4096;
					iscategory = 0;
					iscontact = 0;
					isinternetfreebusyaddress = 0;
					iscompanynumber = 0;
					iscompanyname = 256;
					isbusinessdepartmentname = 256;
					isofficelocation = 256;
					isprofession = 256;
					isbusinessmanagername = 256;
					isbusinessassistantname = 256;
					isbusinesstelephonenumber = 256;
					isbusinesstelephone2number = 0;
					isbusinessfaxnumber = 256;
					isbusinesswebpage = 0;
					isbusinessaddressstreet = 256;
					isbusinessaddresscity = 256;
					isbusinessaddresscountry = 256;
					isbusinessaddresszipcode = 256;
					isbusinessaddressstate = 256;
					isimagesupported = 0;
					maxPictureWidth = 0;
					maxPictureHeight = 0;

					break;
				}
				// Notes6x and Notes7x share this body; it differs from Notes5x by enabling
				// isemailaddress2/3 and picture support.
				case(Folders.Pim.Notes6x):
				case(Folders.Pim.Notes7x):
				{
					isdisplayname = 256;
					isalias = 0;
					istitle = 256;
					iscompany = 256;
					isfirstname = 256;
					isfirstname2 = 256;
					islastname = 256;
					issuffix = 256;
					isprefix = 0;
					isspousename = 256;
					isweddinganniversary = 256;
					isbirthday = 256;
					isnickname = 256;
					isdisplaynameemailaddress1 = 0;
					isemailaddress1 = 256;
					isdisplaynameemailaddress2 = 0;
					// The second and third addresses are 256 here but 0 in Notes5x.
					isemailaddress2 = 256;
					isdisplaynameemailaddress3 = 0;
					isemailaddress3 = 256;
					ismobilephonenumber = 256;
					iswebpage = 256;
					ishometelephonenumber = 256;
					ishometelephone2number = 0;
					ishomefaxnumber = 256;
					ishomewebpage = 0;
					ishomeaddressstreet = 256;
					ishomeaddresscity = 256;
					ishomeaddresscountry = 256;
					ishomeaddresszipcode = 256;
					ishomeaddressstate = 256;
					iscartelephone = 256;
					isimaaddress = 0;
					isbody = 4096;
					iscategory = 0;
					iscontact = 0;
					isinternetfreebusyaddress = 0;
					iscompanynumber = 0;
					iscompanyname = 256;
					isbusinessdepartmentname = 256;
					isofficelocation = 256;
					isprofession = 256;
					isbusinessmanagername = 256;
					isbusinessassistantname = 256;
					isbusinesstelephonenumber = 256;
					isbusinesstelephone2number = 0;
					isbusinessfaxnumber = 256;
					isbusinesswebpage = 0;
					isbusinessaddressstreet = 256;
					isbusinessaddresscity = 256;
					isbusinessaddresscountry = 256;
					isbusinessaddresszipcode = 256;
					isbusinessaddressstate = 256;
					isimagesupported = 1048576;
					maxPictureWidth = 2000;
					maxPictureHeight = 2000;

					break;
				}
				// Matches the Notes6x/7x case in every contact field except the three picture
				// values.
				case(Folders.Pim.Notes8x):
				{
					isdisplayname = 256;
					isalias = 0;
					istitle = 256;
					iscompany = 256;
					isfirstname = 256;
					isfirstname2 = 256;
					islastname = 256;
					issuffix = 256;
					isprefix = 0;
					isspousename = 256;
					isweddinganniversary = 256;
					isbirthday = 256;
					isnickname = 256;
					isdisplaynameemailaddress1 = 0;
					isemailaddress1 = 256;
					isdisplaynameemailaddress2 = 0;
					isemailaddress2 = 256;
					isdisplaynameemailaddress3 = 0;
					isemailaddress3 = 256;
					ismobilephonenumber = 256;
					iswebpage = 256;
					ishometelephonenumber = 256;
					ishometelephone2number = 0;
					ishomefaxnumber = 256;
					ishomewebpage = 0;
					ishomeaddressstreet = 256;
					ishomeaddresscity = 256;
					ishomeaddresscountry = 256;
					ishomeaddresszipcode = 256;
					ishomeaddressstate = 256;
					iscartelephone = 256;
					isimaaddress = 0;
					isbody = 4096;
					iscategory = 0;
					iscontact = 0;
					isinternetfreebusyaddress = 0;
					iscompanynumber = 0;
					iscompanyname = 256;
					isbusinessdepartmentname = 256;
					isofficelocation = 256;
					isprofession = 256;
					isbusinessmanagername = 256;
					isbusinessassistantname = 256;
					isbusinesstelephonenumber = 256;
					isbusinesstelephone2number = 0;
					isbusinessfaxnumber = 256;
					isbusinesswebpage = 0;
					isbusinessaddressstreet = 256;
					isbusinessaddresscity = 256;
					isbusinessaddresscountry = 256;
					isbusinessaddresszipcode = 256;
					isbusinessaddressstate = 256;
					// Smaller image allowance and dimensions than Notes6x/7x: 102400 with a 55 by
					// 74 limit.
					isimagesupported = 102400;
					maxPictureWidth = 55;
					maxPictureHeight = 74;

					break;
				}
			}
		}

		/// <summary>
		/// Fills the event flags and sizes from clientVersion; OutlookExpress and Outlook97 have no
		/// case, so their event fields stay false, 0 or null.
		/// </summary>
		private void InitEventFields(Folders.Pim clientVersion)
		{
			switch(clientVersion)
			{
				// Outlook2000 and Outlook2002 share this body; it is the only event case with no
				// all-day support and a duration of 0.
				case(Folders.Pim.Outlook2000):
				case(Folders.Pim.Outlook2002):
				{
					m_haseventcategories = null;
					m_haseventclasses = null;
					m_haseventcreationdate = true;
					m_haseventcompleteddate = false;
					m_haseventdescription = 4096;
					m_haseventsummary = 256;
					m_haseventlocation = 0;
					m_haseventreminder = true;
					m_haseventduedate = false;
					m_haseventstartdate = true;
					m_haseventenddate = true;
					m_eventrequirestartdate = true;
					m_eventrequireduedate = false;
					m_eventrequireenddate = true;
					m_haseventaudioreminder = true;
					m_haseventpriority = false;
					m_haseventrecurencerule = false;
					m_haseventalarmdate = true;
					m_haseventalarmdatetime = true;
					// Written to the protected field before any derived constructor runs, so a
					// subclass can still change it.
					m_hasAllDayEvent = false;
					m_maxEventDuration = 0;

					break;
				}
				// Same as the Outlook2000/2002 case except for the category list, all-day support
				// and the 43200 duration.
				case(Folders.Pim.Outlook2003):
				case(Folders.Pim.Outlook2007):
				{
					// A new array is built per instance, so one node's edits to it do not reach
					// another node.
					m_haseventcategories = new string[] {"BUSINESS", 
															"PERSONAL", 
															"VACATION", 
															"ANNIVERSARY", 
															"PHONE_CALL", 
															"MISCELLANEOUS", 
															"TRAVEL", 
															"MEETING"};
					m_haseventclasses = null;
					m_haseventcreationdate = true;
					m_haseventcompleteddate = false;
					m_haseventdescription = 4096;
					m_haseventsummary = 256;
					m_haseventlocation = 0;
					m_haseventreminder = true;
					m_haseventduedate = false;
					m_haseventstartdate = true;
					m_haseventenddate = true;
					m_eventrequirestartdate = true;
					m_eventrequireduedate = false;
					m_eventrequireenddate = true;
					m_haseventaudioreminder = true;
					m_haseventpriority = false;
					m_haseventrecurencerule = false;
					m_haseventalarmdate = true;
					m_haseventalarmdatetime = true;
					m_hasAllDayEvent = true;
					m_maxEventDuration = 43200;

					break;
				}
				// Differs from the Outlook cases by having no creation date and not requiring an
				// end date; duration is 1440.
				case(Folders.Pim.ContactVista):
				{
					m_haseventcategories = null;
					m_haseventclasses = null;
					m_haseventcreationdate = false;
					m_haseventcompleteddate = false;
					m_haseventdescription = 4096;
					m_haseventsummary = 256;
					m_haseventlocation = 0;
					m_haseventreminder = true;
					m_haseventduedate = false;
					m_haseventstartdate = true;
					m_haseventenddate = true;
					m_eventrequirestartdate = true;
					m_eventrequireduedate = false;
					// False here and in the Notes case, true in both Outlook cases.
					m_eventrequireenddate = false;
					m_haseventaudioreminder = true;
					m_haseventpriority = false;
					m_haseventrecurencerule = false;
					m_haseventalarmdate = true;
					m_haseventalarmdatetime = true;
					m_hasAllDayEvent = true;
					m_maxEventDuration = 1440;

					break;
				}
				// All four Notes versions share one event body with a six-entry category list and
				// a 1440 duration.
				case(Folders.Pim.Notes5x):
				case(Folders.Pim.Notes6x):
				case(Folders.Pim.Notes7x):
				case(Folders.Pim.Notes8x):
				{
					// Holds six entries, and its order differs from the Outlook2003/2007 list;
					// code comparing categories should not rely on index positions matching across
					// versions.
					m_haseventcategories = new string[] {"HOLIDAYS", "VACATION", "BUSINESS", "MISCELLANEOUS", "PHONE_CALL", "TRAVEL"};
					m_haseventclasses = null;
					m_haseventcreationdate = false;
					m_haseventcompleteddate = false;
					m_haseventdescription = 4096;
					m_haseventsummary = 256;
					m_haseventlocation = 0;
					m_haseventreminder = true;
					m_haseventduedate = false;
					m_haseventstartdate = true;
					m_haseventenddate = true;
					m_eventrequirestartdate = true;
					m_eventrequireduedate = false;
					m_eventrequireenddate = false;
					m_haseventaudioreminder = true;
					m_haseventpriority = false;
					m_haseventrecurencerule = false;
					m_haseventalarmdate = true;
					m_haseventalarmdatetime = true;
					m_hasAllDayEvent = true;
					m_maxEventDuration = 1440;

					break;
				}
			}
		}
		/// <summary>
		/// Fills the task flags from clientVersion; as with events, OutlookExpress and Outlook97
		/// have no case and keep defaults.
		/// </summary>
		private void InitTaskFields(Folders.Pim clientVersion)
		{
			switch(clientVersion)
			{
				// The Outlook2000/2002 and Outlook2003/2007 task cases assign identical values,
				// including a null category list.
				case(Folders.Pim.Outlook2000):
				case(Folders.Pim.Outlook2002):
				{
					m_hastaskcategories = null;
					m_hastaskcreationdate = true;
					m_hastaskcompleteddate = true;
					m_hastaskdescription = 4096;
					m_hastasksummary = 256;
					m_hastaskreminder = true;
					m_hastaskduedate = true;
					m_hastaskstartdate = true;
					m_hastaskenddate = false;
					m_hastaskdueby = true;
					m_taskrequirestartdate = false;
					m_taskrequireduedate = false;
					m_taskrequireenddate = false;
					m_hastaskaudioreminder = true;
					m_hastaskpriority = true;
					m_hastaskrecurencerule = false;
					m_hastaskalarmdate = true;
					m_hastaskalarmdatetime = true;
					m_taskalarmerequireduedate = false;

					break;
				}
				// Same values as the preceding case, kept as a separate branch.
				case(Folders.Pim.Outlook2003):
				case(Folders.Pim.Outlook2007):
				{
					m_hastaskcategories = null;
					m_hastaskcreationdate = true;
					m_hastaskcompleteddate = true;
					m_hastaskdescription = 4096;
					m_hastasksummary = 256;
					m_hastaskreminder = true;
					m_hastaskduedate = true;
					m_hastaskstartdate = true;
					m_hastaskenddate = false;
					m_hastaskdueby = true;
					m_taskrequirestartdate = false;
					m_taskrequireduedate = false;
					m_taskrequireenddate = false;
					m_hastaskaudioreminder = true;
					m_hastaskpriority = true;
					m_hastaskrecurencerule = false;
					m_hastaskalarmdate = true;
					m_hastaskalarmdatetime = true;
					m_taskalarmerequireduedate = false;

					break;
				}
				// Differs from the Outlook task cases by having no creation date, completed date,
				// due-by or priority.
				case(Folders.Pim.ContactVista):
				{
					m_hastaskcategories = null;
					m_hastaskcreationdate = false;
					m_hastaskcompleteddate = false;
					m_hastaskdescription = 4096;
					m_hastasksummary = 256;
					m_hastaskreminder = true;
					m_hastaskduedate = true;
					m_hastaskstartdate = true;
					m_hastaskenddate = false;
					// False here and for Notes, true for every Outlook version with a task case.
					m_hastaskdueby = false;
					m_taskrequirestartdate = false;
					m_taskrequireduedate = false;
					m_taskrequireenddate = false;
					m_hastaskaudioreminder = true;
					m_hastaskpriority = false;
					m_hastaskrecurencerule = false;
					m_hastaskalarmdate = true;
					m_hastaskalarmdatetime = true;
					m_taskalarmerequireduedate = false;

					break;
				}
				// The four Notes versions share one task body; it alone supplies a category list,
				// and it disables alarm date-time while requiring a due date for alarms.
				case(Folders.Pim.Notes5x):
				case(Folders.Pim.Notes6x):
				case(Folders.Pim.Notes7x):
				case(Folders.Pim.Notes8x):
				{
					// Same six categories as the Notes event list, but a separate array, so
					// editing one does not affect the other.
					m_hastaskcategories = new string[] {"HOLIDAYS", "VACATION", "BUSINESS", "MISCELLANEOUS", "PHONE_CALL", "TRAVEL"};
					m_hastaskcreationdate = false;
					m_hastaskcompleteddate = false;
					m_hastaskdescription = 4096;
					m_hastasksummary = 256;
					m_hastaskreminder = true;
					m_hastaskduedate = true;
					m_hastaskstartdate = true;
					m_hastaskenddate = false;
					m_hastaskdueby = false;
					m_taskrequirestartdate = false;
					m_taskrequireduedate = false;
					m_taskrequireenddate = false;
					m_hastaskaudioreminder = true;
					m_hastaskpriority = false;
					m_hastaskrecurencerule = false;
					m_hastaskalarmdate = true;
					// Combined with m_taskalarmerequireduedate set true just below, this is the
					// only task case where these two flags take these values.
					m_hastaskalarmdatetime = false;
					m_taskalarmerequireduedate = true;

					break;
				}
			}
		}
	}
}
