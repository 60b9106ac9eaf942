/*
 * Adapts a MapiLibrary calendar item to the RepositoryEvent model, copying fields in both
 * directions. ImportFromMapi fills the inherited event properties from the wrapped item, and
 * ExportToMapi writes them back; each constructor runs one of the two once. Dates cross the
 * boundary as UTC file times, with DateTime.MinValue on the event side matching 0 on the item
 * side. The repository component is consulted only during import, for category support and the
 * all-day rule.
 */
using System;
using MapiLibrary;
using Configuration;

namespace App.Printing
{
	public class MapiAppointment : RepositoryEvent
	{

		#region Fields

		protected Component MapiRepository;

		protected bool RefreshPending;

		protected CalendarItem MapiItem;
		#endregion

		#region Constructors
		public MapiAppointment(CalendarItem iMapiEvt, Component iMapiRep)
		{
			this.MapiRepository = iMapiRep;
			this.MapiItem = iMapiEvt;
			this.ImportFromMapi();
		}

		/// <summary>
		/// MapiItem must be assigned before ExportToMapi runs, because export writes straight into
		/// it.
		/// </summary>
		public MapiAppointment(RepositoryEvent iCopyOf, Component iMapiRep)
		{
			this.C(iCopyOf);
			this.MapiItem = new CalendarItem();
			this.MapiRepository = iMapiRep;
			this.ExportToMapi();
		}
		#endregion

		#region Methods
		public void ExportToMapi()
		{
			this.MapiItem.Body = base.Description;
			this.MapiItem.Subject = base.Summary;
			this.MapiItem.CategoryString = base.Category;
			// Unrecognised category strings fall through to eeNone, while CategoryString still
			// keeps the original text.
			switch (base.Category)
			{
				case "MISCELLANEOUS":
					{
						MapiItem.Category = (short)CalendarItem.EventCategory.eeMiscellaneous;
						break;
					}
				case "BUSINESS":
					{
						MapiItem.Category = (short)CalendarItem.EventCategory.eeBusiness;
						break;
					}
				case "PERSONAL":
					{
						MapiItem.Category = (short)CalendarItem.EventCategory.eePersonal;
						break;
					}
				case "VACATION":
					{
						MapiItem.Category = (short)CalendarItem.EventCategory.eeVacation;
						break;
					}

				case "MEETING":
					{
						MapiItem.Category = (short)CalendarItem.EventCategory.eeMeeting;
						break;
					}
				case "TRAVEL":
					{
						MapiItem.Category = (short)CalendarItem.EventCategory.eeTravel;
						break;
					}

				case "ANNIVERSARY":
					{
						MapiItem.Category = (short)CalendarItem.EventCategory.eeAnniversary;
						break;
					}
				case "PHONE_CALL":
					{
						MapiItem.Category = (short)CalendarItem.EventCategory.eePhoneCall;
						break;
					}
				case "NONE":
					{
						MapiItem.Category = (short)CalendarItem.EventCategory.eeNone;
						break;
					}
				default:
					{
						MapiItem.Category = (short)CalendarItem.EventCategory.eeNone;
						break;
					}

			}

			// DateTime.MinValue means no date and is stored as 0, the same sentinel ImportFromMapi
			// turns back into MinValue.
			if (base.StartDate.Equals(DateTime.MinValue))
				this.MapiItem.StartDate = 0;
			else
				this.MapiItem.StartDate = base.StartDate.ToFileTimeUtc();
			if (base.EndDate.Equals(DateTime.MinValue))
				this.MapiItem.EndDate = 0;
			else
				this.MapiItem.EndDate = base.EndDate.ToFileTimeUtc();
			// The reminder time is taken from the already converted start file time, so it is 0
			// when there is no start date.
			this.MapiItem.ReminderTime = this.MapiItem.StartDate;

			TimeSpan lLocalTimeSpan;
			if (!base.AlarmDate.Equals(DateTime.MinValue))
			{
				this.MapiItem.ReminderSet = true;
				this.MapiItem.FlagDueBy = base.AlarmDate.ToFileTimeUtc();
				lLocalTimeSpan = base.StartDate - base.AlarmDate;
				// A positive span is stored negated: start 10:00 with alarm 9:45 gives 15 minutes
				// and stores -15, while alarm 10:10 gives -10 minutes and stores 10.
				if (lLocalTimeSpan.TotalMinutes > 0)
				{
					this.MapiItem.ReminderMinutesBeforeStart = (int)-lLocalTimeSpan.TotalMinutes;
				}
				else
				{
					this.MapiItem.ReminderMinutesBeforeStart = (int)Math.Abs(lLocalTimeSpan.TotalMinutes);
				}
			}
			else
			{
				this.MapiItem.ReminderSet = false;
				this.MapiItem.ReminderMinutesBeforeStart = 0;
			}
			bool lIsRecurring = this.MapiItem.Recurring;

			this.MapiItem.AppointmentType = base.AppointmentType;

		}


		public void ImportFromMapi()
		{
			this.Description = this.MapiItem.Body;
			this.Summary = this.MapiItem.Subject;
			// The item's category string is used only when the repository reports
			// HasEventCategories and the string exists; otherwise the event gets "NONE".
			if ((MapiRepository.HasEventCategories != null) && (this.MapiItem.CategoryString != null))
			{
				this.Category = this.MapiItem.CategoryString;
			}
			else
			{
				this.Category = "NONE";
			}
			this.AllDayEvent = false;
			this.AppointmentType = MapiItem.AppointmentType;
			// AllDayEvent becomes true only for recurring items, and then only when the
			// repository's MaxEventDuration is positive.
			if (base.AppointmentType == CalendarItem.AppType.eeRecurringEvent)
			{
				if (MapiRepository.MaxEventDuration > 0)
				{
					this.AllDayEvent = true;
				}
			}
			this.CreationDate = DateTime.MinValue;
			if (this.MapiItem.StartDate != 0)
				this.StartDate = DateTime.FromFileTimeUtc(this.MapiItem.StartDate);
			else
				this.StartDate = DateTime.MinValue;
			if (this.MapiItem.EndDate != 0)
				this.EndDate = DateTime.FromFileTimeUtc(this.MapiItem.EndDate);
			else
				this.EndDate = DateTime.MinValue;
			// AlarmDate comes from FlagDueBy, the field ExportToMapi fills from AlarmDate, and
			// stays MinValue when the reminder is off or FlagDueBy is 0.
			if (this.MapiItem.ReminderSet == true)
			{
				if (this.MapiItem.FlagDueBy != 0)
					this.AlarmDate = DateTime.FromFileTimeUtc(this.MapiItem.FlagDueBy);
				else
					this.AlarmDate = DateTime.MinValue;
			}
			else
			{
				this.AlarmDate = DateTime.MinValue;
				this.DisplayReminder = false;
				this.AudioReminder = false;
			}
			this.Priority = 1;

			bool lIsRecurring = this.MapiItem.Recurring;
		}

		#endregion

		#region Properties
		public override string MeId
		{
			get
			{
				// Returns an empty string when there is no wrapped item or it has no key.
				if ((MapiItem != null) && (MapiItem.ItemKey != null))
					return (MapiItem.ItemKey).ToString();
				return "";
			}
		}

		public bool NeedRefresh
		{
			get
			{
				return this.RefreshPending;
			}
			set
			{
				this.RefreshPending = value;
			}
		}
		#endregion
		/// <summary>
		/// Wraps Mapi calendar item
		/// </summary>
		public CalendarItem MapiEvt
		{
			get { return MapiItem; }
		}

	}
}
