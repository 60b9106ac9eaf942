/*
 * Holds one task's fields in memory: text, flags, counters and several moments stored as Windows
 * file-time longs. Dates can be set as raw longs through the properties, or from day, month and
 * year parts through the Set methods. Those Set methods store 0 when the parts are invalid instead
 * of throwing. Category names pass through GetCategory, which turns a name into a short code, and
 * then SetCategoryType, which turns the code into a stored number. A list of property tags records
 * which tags were added, so callers can later ask IsPropTag whether one is present.
 */
using System;
using System.Collections.Generic;

namespace MapiLibrary
{
    /// <summary>
    /// Summary description for TaskItem.
    /// </summary>
    public class TaskItem
    {
        #region variable decalration
        int m_taskType;
        object m_key;
        /// <summary>
        /// Filled by AddPropTag. It is created in the constructor, never replaced, and may hold
        /// duplicates.
        /// </summary>
        List<int> m_arPropTags;
		string m_subject;
        string m_body;
		/// <summary>
		/// The long date fields below hold Windows file-time values. 0 is both the default and what
		/// the Set methods store when the date parts are invalid.
		/// </summary>
		long m_startdate;
		long m_enddate;
		long m_duedate;
		bool m_complete;
		string m_owner;
		int m_status;
		bool m_recurring;
		int m_importance;
		double m_percentcomplete;
		int m_actualwork;
		int m_totalwork;
		bool m_reminderset;
		long m_remindertime;
		long m_flagdueby;
		int m_reminderminutesbeforestart;
		string m_mileage;
		string m_billinginformation;
		long m_datecompleted;
        long m_creationTime;
        long m_lastModificationTime;

        int m_category;
        string m_categorystring;
        int m_taskEntryType;        

		#region Task categories
		/// <summary>
		/// Values that SetCategoryType stores into Category. Other is the fallback for any
		/// unrecognised code.
		/// </summary>
		[Flags]
		public enum Categories
			{
				None=0,
				Holiday=1,
				Vacation =2,
				Projects =3 ,
				Clients =4,
				PhoneCalls=5,
				Travel=6,
				Other=99
			}
		/// <summary>
		/// TaskEntryType is a plain int, so a value of this enum must be cast when it is assigned
		/// there.
		/// </summary>
		[Flags]
		public enum TaskEntry
		{
			None =0,
			Appointment=1,
			Anniversary=2,
			Event =3,
			Meeting =4,
			Reminder=5,
			Holiday =6,
			Vacation=7,
			Projects=8,
			Clients=9,
			PhoneCalls=10,
			Travel=11,
			Other=99
		}
		#endregion

		#endregion


		#region constructor and destructor

		public TaskItem()
		{
			// These strings start empty rather than null, so callers can read them without null
			// checks. CategoryString is not initialised here and stays null until it is set.
			m_arPropTags = new List<int>();

			m_subject = "";
			m_body = "";
			m_owner = "";
			m_mileage = "";
			m_billinginformation = "";
		}
		#endregion

		public int TaskType
		{
			get{return m_taskType;}
			set {m_taskType =value;}
		}

		#region category mgmt
		/// <summary>
		/// Sets the category of the task. The category enum is above.
		/// </summary>
		public int Category	
		{
			get{return m_category;}
			// Holds a raw int, and nothing checks that it matches a Categories value.
			set {m_category =value;}
		}
		
		public string CategoryString	
		{
			get{return m_categorystring;}
			set {m_categorystring =value;}
		}

		/// <summary>
		/// Maps a short code to a Categories value and stores it as an int. The codes are
		/// case-sensitive, and any other input, including "" or null, stores Other (99).
		/// CategoryString is left unchanged.
		/// </summary>
		public void SetCategoryType(string task)
		{
			switch (task)
			{
				case "H":
					m_category = (int) Categories.Holiday;
					break;
				case "V":
					m_category = (int) Categories.Vacation;
					break;
				case "P":
					m_category = (int) Categories.Projects;
					break;
				case "C":
					m_category = (int) Categories.Clients;
					break;
				case "PC":
					m_category = (int) Categories.PhoneCalls;
					break;
				case "T":
					m_category = (int) Categories.Travel;
					break;
				default:
					m_category = (int) Categories.Other;
					break;
			}
		}
		/// <summary>
		/// returns the task type as a string
		/// </summary>
		public string GetCategory(string taskString)
		{
			// Starts empty, so any unmatched name, including a lowercase spelling, returns "".
			// SetCategoryType then maps that to Other.
			string category ="";
			// For example, GetCategory("PHONE_CALL") returns "PC", and SetCategoryType("PC") then
			// stores 5. This method reads and changes no field.
			switch (taskString)
			{
				case "HOLIDAYS":
					category= "H";
					break;
				case "VACATION":
					category= "V";
					break;
				case "BUSINESS":
					category= "P";
					break;
				case "MISCELLANEOUS":
					category= "C";
					break;
				case "PHONE_CALL":
					category= "PC";
					break;
				case "TRAVEL":
					category= "T";
					break;
			}
			return category;
		}
		
		#endregion category mgmt
        /// <summary>
        /// An opaque key object that this class only stores and returns.
        /// </summary>
        public object ItemKey
        {
            get { return m_key; }
            set { m_key = value; }
        }

		public void AddPropTag (int propTag)
		{
			m_arPropTags.Add(propTag);

		}
		
		/// <summary>
		/// Scans the added tags in order and returns true at the first match. An empty list gives
		/// false.
		/// </summary>
		public bool IsPropTag(int propTag)
		{
			bool blnRetVal=false;
			foreach (int i in m_arPropTags)
			{
				if(i == propTag)
				{
					blnRetVal = true;
					break;
				}
			}
			return blnRetVal;			

		}
		#region tasks properties section 

		public string Subject
		{
			get {return m_subject;	}
			set {m_subject=value;}
		}
    
		public string Body
		{
				get {return m_body;	}
				set {m_body =value;	}
		}

		/// <summary>
		/// Unlike the Body setter, this drops one trailing CRLF pair. "abc\r\n" becomes "abc", and
		/// "a\r\n\r\n" keeps one "\r\n". Null or one-character text is stored unchanged.
		/// </summary>
		public void SetBody(string Text)
		{
			
			if(Text != null)
			{
				// This length check guards the two-character Substring below, which would throw on
				// shorter text.
				if((Text.Length >1))
				{
					if(Text.Substring(Text.Length - 2 ,2) == "\r\n")
						m_body = Text.Remove(Text.Length-2,2);
					else
						m_body = Text;
				}
				else
					m_body = Text;
			}
			else
				m_body = Text;
		}

		public long StartDate
		{
			get 
			{
				return m_startdate;
			}
			set 
			{	
				m_startdate = value;
			}
		}

		public long EndDate
		{
			get 
			{
				return m_enddate;
			}
			set 
			{	
				m_enddate = value;
			}
		}

		/// <summary>
		/// Assums the time is set to Midnight
		/// </summary>
		public void SetStartDate(int day,int month, int year)
		{
			
			try
			{
				// The parts are taken as UTC with no conversion. An impossible date, such as day
				// 31 in a 30-day month, or a moment before the file-time range throws, and the
				// catch stores 0.
				m_startdate = new DateTime(year,month,day).ToFileTimeUtc();
			}
			catch( Exception )
			{
					m_startdate = 0;
			}
		
		}

		public void SetStartDate(int day,int month,int year,int hour,int minute, int second)
		{
			
			try
			{
				m_startdate = new DateTime(year,month,day,hour,minute, second).ToFileTimeUtc();
			}
			catch( Exception )
			{
				m_startdate = 0;
			}
		
		}

		public void SetStartDateLocal(int day,int month,int year,int hour,int minute, int second)
		{
			
			try
			{
				// ToFileTime treats the parts as local time and converts them to UTC. The stored
				// value therefore differs from SetStartDate's by the local offset at that moment.
				m_startdate = new DateTime(year,month,day,hour,minute, second).ToFileTime();
			}
			catch( Exception )
			{
				m_startdate = 0;
			}
		
		}
		public long DueDate
		{
			get 
			{
				return m_duedate;
			}
			set 
			{	
				m_duedate = value;
			}
		}

		/// <summary>
		/// Assums the time is set to Midnight
		/// </summary>
		public void SetDueDate(int day,int month, int year)
		{
			
			try
			{
				// Same conversion as SetStartDate: midnight taken as UTC, or 0 if the parts do not
				// form a valid date.
				m_duedate = new DateTime(year,month,day).ToFileTimeUtc();
			}
			catch( Exception )
			{
					m_duedate = 0;
			}
		
		}

		public void SetDueDate(int day,int month,int year,int hour,int minute, int second)
		{
			
			try
			{
				m_duedate = new DateTime(year,month,day,hour,minute, second).ToFileTimeUtc();
			}
			catch( Exception)
			{
					m_duedate = 0;
			}
		
		}

		public void SetDueDateLocal(int day,int month,int year,int hour,int minute, int second)
		{
			
			try
			{
				// Local-time counterpart of the overload above, working like SetStartDateLocal.
				m_duedate = new DateTime(year,month,day,hour,minute, second).ToFileTime();
			}
			catch( Exception)
			{
					m_duedate = 0;
			}
		
		}

		public bool Complete
		{
			get {return m_complete;}
			set {m_complete = value;}
		}

		public string Owner
		{
			get {return m_owner;}
			set {m_owner = value;}
		}

		public int Status 
		{
			get {return m_status;}
			set {m_status = value;}
		}

		public bool Recurring
		{
			get {return m_recurring;}
			set {m_recurring = value;}
		}

		public int Importance
		{
			get {return m_importance;}
			set {m_importance = value;}
		}

		/// <summary>
		/// Any double is accepted, and no range is enforced.
		/// </summary>
		public double PercentComplete
		{
			get {return m_percentcomplete;}
			set {m_percentcomplete = value;}
		}
    
		public int ActualWork
		{
			get {return m_actualwork;}
			set {m_actualwork= value;}
		}
    
		public int TotalWork
		{
			get {return m_totalwork;}
			set {m_totalwork = value;}
		}
    
		public bool ReminderSet
		{
			get {return m_reminderset;}
			set {m_reminderset = value;}
		}

		public long ReminderTime
		{
			get {return m_remindertime;}
			set {m_remindertime = value;}
		}
		/// <summary>
		/// Stores the reminder as a UTC file time. ReminderSet and ReminderMinutesBeforeStart are
		/// not touched and must be set separately.
		/// </summary>
		public void SetReminderTime(int day,int month,int year,int hour,int minute, int second)
		{
			try
			{
				m_remindertime = new DateTime(year,month,day,hour,minute, second).ToFileTimeUtc();
			}
			catch( Exception )
			{
					m_remindertime = 0;
			}
		}

		public long FlagDueBy
		{
			get {return m_flagdueby;}
			set {m_flagdueby = value;}
		}

		public void SetFlagDueBy(int day,int month,int year,int hour,int minute, int second)
		{
			try
			{
				m_flagdueby = new DateTime(year,month,day,hour,minute, second).ToFileTimeUtc();
			}
			catch( Exception )
			{
					m_flagdueby = 0;
			}
		
		}
    
		public int ReminderMinutesBeforeStart
		{
			get {return m_reminderminutesbeforestart;}
			set {m_reminderminutesbeforestart = value;}
		}
    
		public string Mileage
		{
			get {return m_mileage;}
			set {m_mileage= value;}
		}
    
		public string BillingInformation
		{
			get {return m_billinginformation;}
			set {m_billinginformation = value;}
		}
    
		public long DateCompleted
		{
			get {return m_datecompleted;}
			set {m_datecompleted = value;}
		}


		public void SetDateCompleted(int day,int month,int year,int hour,int minute, int second)
		{
			
			try
			{
				m_datecompleted = new DateTime(year,month,day,hour,minute, second).ToFileTimeUtc();
			}
			catch( Exception )
			{
					m_datecompleted = 0;
			}
		
		}

        public long CreationTime
        {
            get { return m_creationTime; }
            set { m_creationTime = value; }
        }

        /// <summary>
        /// Assums the time is set to Midnight
        /// </summary>
        public void SetCreationTime(int day, int month, int year)
        {

            try
            {
                m_creationTime = new DateTime(year, month, day).ToFileTimeUtc();
            }
            catch (Exception)
            {
                m_creationTime = 0;
            }

        }

        public long LastModificationTime
        {
            get { return m_lastModificationTime; }
            set { m_lastModificationTime = value; }
        }

        /// <summary>
        /// Assums the time is set to Midnight
        /// </summary>
        public void SetLastModificationTime(int day, int month, int year)
        {

            try
            {
                m_lastModificationTime = new DateTime(year, month, day).ToFileTimeUtc();
            }
            catch (Exception)
            {
                m_lastModificationTime = 0;
            }

        }
        public int TaskEntryType
        {
            get { return m_taskEntryType; }
            set { m_taskEntryType = value; }
        }

        /// <summary>
        /// Unlike the Set methods, this touches no field. On invalid parts it returns the current
        /// local time instead of 0, so a caller cannot tell the fallback from a real result.
        /// </summary>
        public DateTime MakeDateTime(int day, int month, int year, int hour, int minute, int second)
        {
            try
            {
                return new DateTime(year, month, day, hour, minute, second);
            }
            catch (Exception)
            {
                return DateTime.Now;
            }
        }


		#endregion tasks propeties section


    }
}
