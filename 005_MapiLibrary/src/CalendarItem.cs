/*
 * Holds one calendar entry as plain fields behind get/set properties, with helpers that fill those
 * fields from separate date parts or short codes. Each time value is a long Windows file time, and
 * each date setter stores 0 when the parts do not form a valid date. Property tags are collected
 * in a list that can only be added to and searched. Category helpers go in two steps: GetCategory
 * turns a long category name into a short code, and SetCategoryType turns that code into a
 * Categories value stored in Category. No call order is required, since the constructor leaves the
 * list and most strings non-null.
 */
using System;
using System.Collections.Generic;

namespace MapiLibrary
{
	public class CalendarItem
	{
		/// <summary>
		/// Appointment type, anniversary, meeting, etc.
		/// </summary>
		public enum AppType:int
		{
			Appointment = 0,
			Anniversary = 1,
			AllDayEvent = 2,
			Meeting = 3,
			Reminder = 4,
			/// <summary>Other names of an all-day event.</summary>
			Event = AllDayEvent,
			/// <summary>
			/// Event and this name share value 2 with AllDayEvent, so a switch on AppType treats
			/// all three as one case.
			/// </summary>
			eeRecurringEvent = AllDayEvent
		}

		/// <summary>
		/// Event categories (values of Category).
		/// </summary>
		public enum EventCategory:int
		{
			eeNone = 0,
			eeMiscellaneous = 1,
			eeBusiness = 2,
			eePersonal = 3,
			eeVacation = 4,
			eeMeeting = 5,
			eeTravel = 6,
			eeAnniversary = 7,
			eePhoneCall = 8
		}

		/// <summary>
		/// Contains a list of calendar entry types.
		/// </summary>
		[Flags] public enum CalendarEntry:int
		{
			None = 0,
			Appointment = 1,
			Anniversary = 2,
			Event = 3,
			Meeting = 4,
			Reminder = 5,
			Holiday = 6,
			Vacation = 7,
			Projects = 8,
			Clients = 9,
			PhoneCalls = 10,
			Travel = 11,
			Other = 99,
		}

		/// <summary>
		/// Categories: Holiday, Vacation, etc.
		/// </summary>
		[Flags] public enum Categories:int
		{
			/// <summary>
			/// SetCategoryType stores these as ints in m_category, and Other (99) catches every
			/// unrecognised code.
			/// </summary>
			None = 0,
			Holiday = 1,
			Vacation = 2,
			Projects = 3,
			Clients = 4,
			PhoneCalls = 5,
			Travel = 6,
			Other = 99
		}

		private int		m_calendarType;
		private object	m_key;
		/// <summary>
		/// Tags are kept in insertion order with duplicates allowed, and only AddPropTag and
		/// IsPropTag touch this list.
		/// </summary>
		private List<int> m_arPropTags;
		private string	m_subject;
		private string	m_body;
		/// <summary>
		/// This and the other long time fields hold file times, counted in 100-nanosecond ticks
		/// since 1601 UTC, with 0 meaning unset or invalid input.
		/// </summary>
		private long	m_startdate;
		private long	m_enddate;
		private string	m_sendername;
		private string	m_senderemailaddress;
		private int		m_busystatus;
		private bool	m_recurring;
		private int		m_importance;
		private bool	m_reminderset;
		private long	m_remindertime;
		private long	m_flagdueby;
		private int		m_reminderminutesbeforestart;
		private int		m_category;
		/// <summary>
		/// The constructor does not set this field, so it stays null until assigned, unlike the
		/// other strings.
		/// </summary>
		private string  m_categorystring;
		/// <summary>
		/// Defaults to Appointment (0) until assigned.
		/// </summary>
		private AppType m_appointmentType;

		private long	m_creationTime;
		private long	m_lastModificationTime;

		private int		m_calendarEntryType;

		/// <summary>
		/// Numeric fields start at 0, but the list and four strings are made non-null here.
		/// </summary>
		public CalendarItem()
		{
			m_arPropTags			= new List<int>();

			m_subject				= "";
			m_body					= "";

			m_sendername			= "";
			m_senderemailaddress	= "";
		}

		public int CalendarType
		{
			get {
				return m_calendarType;
			}
			set {
				m_calendarType = value;
			}
		}

		public object ItemKey
		{
			get {
				return m_key;
			}
			set {
				m_key = value;
			}
		}

		/// <summary>
		/// Adds the tag without checking for duplicates.
		/// </summary>
		public void AddPropTag(int propTag)
		{
			m_arPropTags.Add(propTag);
		}

		/// <summary>
		/// Linear scan that stops at the first equal tag, so cost grows with the number of tags
		/// added.
		/// </summary>
		public bool IsPropTag(int propTag)
		{
			bool isTag = false;
			foreach (int tempProp in m_arPropTags) {
				if (tempProp == propTag) {
					isTag = true;
					break;
				}
			}
			return isTag;
		}

		public string Subject
		{
			get {
				return m_subject;
			}
			set {
				m_subject = value;
			}
		}


		public string Body
		{
			get {
				return m_body;
			}
			set {
				m_body = value;
			}

		}
		
		/// <summary>
		/// SetBody - strip a trailing \r\n from the text.
		/// </summary>
		/// <param name="Text"></param>
		public void SetBody(string Text)
		{
			// The length check keeps Substring from taking a negative start, and null falls
			// through to the else branch. Only one pair is removed, so "a\r\n\r\n" becomes
			// "a\r\n", and a lone trailing "\n" is kept.
			if (Text != null && Text.Length > 1 && (Text.Substring(Text.Length-2, 2) == "\r\n")) {
				m_body = Text.Remove(Text.Length-2,2);
			} else {
				m_body = Text;
			}
		}

		public long StartDate
		{
			get {
				return m_startdate;
			}
			set {
				m_startdate = value;
			}
		}

		/// <summary>
		/// The DateTime has unspecified kind, which ToFileTimeUtc treats as UTC, so the parts are
		/// stored without a zone shift. An impossible date such as 31/2/2020, or a year before
		/// 1601, throws and leaves 0.
		/// </summary>
		public void SetStartDate(int day, int month, int year)
		{
			try {
				m_startdate = new DateTime(year, month, day).ToFileTimeUtc();
			} catch (Exception) {
				m_startdate = 0;
			}
		}

		public void SetStartDate(int day, int month, int year, int hour, int minute, int second)
		{
			try {
				m_startdate = new DateTime(year, month, day, hour, minute, second).ToFileTimeUtc();
			} catch (Exception) {
				m_startdate = 0;
			}
		}

		/// <summary>
		/// ToFileTime treats the parts as local time and converts them to UTC first. In a zone one
		/// hour ahead of UTC, 10:00 is stored as the file time for 09:00 UTC.
		/// </summary>
		public void SetStartDateLocal(int day, int month, int year, int hour, int minute, int second)
		{
			try {
				m_startdate = new DateTime(year, month, day, hour, minute, second).ToFileTime();
			} catch (Exception) {
				m_startdate = 0;
			}
		}

		public long EndDate
		{
			get {
				return m_enddate;
			}
			set {
				m_enddate = value;
			}
		}

		/// <summary>
		/// Same conversion and 0 fallback as the matching SetStartDate overload.
		/// </summary>
		public void SetEndDate(int day, int month, int year)
		{
			try {
				m_enddate = new DateTime(year, month, day).ToFileTimeUtc();
			} catch (Exception) {
				m_enddate = 0;
			}
		}

		public void SetEndDate(int day, int month, int year, int hour, int minute, int second)
		{
			try {
				m_enddate = new DateTime(year, month, day, hour, minute, second).ToFileTimeUtc();
			} catch (Exception) {
				m_enddate = 0;
			}
		}

		/// <summary>
		/// Local-time counterpart of SetEndDate, converted to UTC like SetStartDateLocal.
		/// </summary>
		public void SetEndDateLocal(int day, int month, int year, int hour, int minute, int second)
		{
			try {
				m_enddate = new DateTime(year, month, day, hour, minute, second).ToFileTime();
			} catch (Exception) {
				m_enddate = 0;
			}
		}

		public string SenderName
		{
			get {
				return m_sendername;
			}
			set {
				m_sendername = value;
			}
		}

		public string SenderEmailAddress
		{
			get {
				return m_senderemailaddress;
			}
			set {
				m_senderemailaddress = value;
			}
		}

		public int BusyStatus
		{
			get {
				return m_busystatus;
			}
			set {
				m_busystatus = value;
			}
		}

		public bool Recurring
		{
			get {
				return m_recurring;
			}
			set {
				m_recurring = value;
			}
		}

		public int Importance
		{
			get {
				return m_importance;
			}
			set {
				m_importance = value;
			}
		}

		public bool ReminderSet
		{
			get {
				return m_reminderset;
			}
			set {
				m_reminderset = value;
			}
		}

		public long ReminderTime
		{
			get {
				return m_remindertime;
			}
			set {
				m_remindertime = value;
			}
		}

		/// <summary>
		/// Parts are taken as UTC, and an invalid date stores 0.
		/// </summary>
		public void SetReminderTime(int day, int month, int year, int hour, int minute, int second)
		{
			try {
				m_remindertime = new DateTime(year, month, day, hour, minute, second).ToFileTimeUtc();
			} catch (Exception) {
				m_remindertime = 0;
			}
		}

		public long FlagDueBy
		{
			get {
				return m_flagdueby;
			}
			set {
				m_flagdueby = value;
			}
		}

		/// <summary>
		/// Same UTC handling and 0 fallback as SetReminderTime.
		/// </summary>
		public void SetFlagDueBy(int day, int month, int year, int hour, int minute, int second)
		{
			try {
				m_flagdueby = new DateTime(year, month, day, hour, minute, second).ToFileTimeUtc();
			} catch (Exception) {
				m_flagdueby = 0;
			}
		}

		public int ReminderMinutesBeforeStart 
		{
			get {
				return m_reminderminutesbeforestart;
			}
			set {
				m_reminderminutesbeforestart = value;
			}
		}

		public int Category
		{
			get {
				return m_category;
			}
			set {
				m_category = value;
			}
		}

		public string CategoryString
		{
			get {
				return m_categorystring;
			}
			set {
				m_categorystring = value;
			}
		}

		/// <summary>
		/// SetCategoryType - set the display category from its short code.
		/// </summary>
		/// <param name="calendar">The Calendar category, such as HOLIDAY</param>
		public void SetCategoryType(string calendar)
		{
			// Matching is exact and case-sensitive, and null or "" reaches default. For example,
			// "PC" stores 5, while "pc" stores 99.
			switch (calendar) {
			case "H":
				m_category = (int)Categories.Holiday;
				break;
			case "V":
				m_category = (int)Categories.Vacation;
				break;
			case "P":
				m_category = (int)Categories.Projects;
				break;
			case "C":
				m_category = (int)Categories.Clients;
				break;
			case "PC":
				m_category = (int)Categories.PhoneCalls;
				break;
			case "T":
				m_category = (int)Categories.Travel;
				break;
			default:
				m_category = (int)Categories.Other;
				break;
			}
		}

		/// <summary>
		/// Maps a long category name to the short code that SetCategoryType reads, so "BUSINESS"
		/// gives "P" and then Projects (3). An unknown name returns "", which SetCategoryType turns
		/// into Other (99).
		/// </summary>
		public string GetCategory(string calendarString)
		{
			string cat="";
			switch (calendarString) {
			case "HOLIDAYS":
				cat = "H";
				break;
			case "VACATION":
				cat = "V";
				break;
			case "BUSINESS":
				cat = "P";
				break;
			case "MISCELLANEOUS":
				cat = "C";
				break;
			case "PHONE_CALL":
				cat = "PC";
				break;
			case "TRAVEL":
				cat = "T";
				break;
			}

			return cat;
		}

		public AppType AppointmentType
		{
			get {
				return m_appointmentType;
			}
			set {
				m_appointmentType = value;
			}
		}

		/// <summary>
		/// Returns the enum's numeric value as a digit string. Appointment, and any value not
		/// listed such as (AppType)7, give "0".
		/// </summary>
		public string GetAppointmentType(AppType apptype)
		{
			string appType="";
			switch (apptype) {
			case AppType.Anniversary:
				appType = "1";
				break;
			case AppType.AllDayEvent:
				appType = "2";
				break;
			case AppType.Meeting:
				appType = "3";
				break;
			case AppType.Reminder:
				appType = "4";
				break;
			default:
				appType = "0";
				break;
			}
			return appType;
		}

		public long CreationTime
		{
			get {
				return m_creationTime;
			}
			set {
				m_creationTime = value;
			}
		}

		/// <summary>
		/// Parts are taken as UTC, and an invalid date stores 0.
		/// </summary>
		public void SetCreationTime(int day, int month, int year)
		{
			try {
				m_creationTime = new DateTime(year, month, day).ToFileTimeUtc();
			} catch (Exception) {
				m_creationTime = 0;
			}
		}

		public long LastModificationTime
		{
			get {
				return m_lastModificationTime;
			}
			set {
				m_lastModificationTime = value;
			}
		}

		/// <summary>
		/// Same UTC handling and 0 fallback as SetCreationTime.
		/// </summary>
		public void SetLastModificationTime(int day, int month, int year)
		{
			try {
				m_lastModificationTime = new DateTime(year, month, day).ToFileTimeUtc();
			} catch (Exception) {
				m_lastModificationTime = 0;
			}
		}

		public int CalendarEntryType
		{
			get {
				return m_calendarEntryType;
			}
			set {
				m_calendarEntryType = value;
			}
		}

		/// <summary>
		/// Unlike the setters, which store 0, an invalid date here returns the current local time,
		/// so callers cannot tell the fallback from a real result. A valid result has unspecified
		/// kind.
		/// </summary>
		public DateTime MakeDateTime(int day, int month, int year, int hour, int minute, int second)
		{
			try {
				return new DateTime(year, month, day, hour, minute, second);
			} catch (Exception) {
				return DateTime.Now;
			}
		}
	}
}
