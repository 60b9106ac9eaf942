using System;
using JaldeVel;

namespace B
{
	/// <summary>
	/// Settings of the events or the to-dos item: beside the common ones, the date window
	/// (Filter): only the entries from DateBefore units before today to DateAfter units after it
	/// are synchronized.
	/// </summary>
	public class CalendarSettings : SyncItemSettings
	{
		private bool filter;
		private int dateBefore = 1;
		private SmartSyncDateType dateBeforeType = SmartSyncDateType.Month;
		private int dateAfter = 1;
		private SmartSyncDateType dateAfterType = SmartSyncDateType.Year;

		public CalendarSettings(ItemType iType)
			: base(iType)
		{
		}

		public bool Filter
		{
			get
			{
				return this.filter;
			}
			set
			{
				this.filter = value;
			}
		}

		public int DateBefore
		{
			get
			{
				return this.dateBefore;
			}
			set
			{
				this.dateBefore = value;
			}
		}

		public SmartSyncDateType DateBeforeType
		{
			get
			{
				return this.dateBeforeType;
			}
			set
			{
				this.dateBeforeType = value;
			}
		}

		public int DateAfter
		{
			get
			{
				return this.dateAfter;
			}
			set
			{
				this.dateAfter = value;
			}
		}

		public SmartSyncDateType DateAfterType
		{
			get
			{
				return this.dateAfterType;
			}
			set
			{
				this.dateAfterType = value;
			}
		}

		/// <summary>
		/// True when iDate lies inside the window around iNow, or when no window is set. An entry
		/// without a date is always kept.
		/// </summary>
		public bool IsInWindow(DateTime iDate, DateTime iNow)
		{
			if (!this.filter || iDate == DateTime.MinValue)
			{
				return true;
			}
			DateTime from = CalendarSettings.Move(iNow.Date, -this.dateBefore, this.dateBeforeType);
			DateTime to = CalendarSettings.Move(iNow.Date, this.dateAfter, this.dateAfterType).AddDays(1);
			return iDate >= from && iDate < to;
		}

		private static DateTime Move(DateTime iDate, int iCount, SmartSyncDateType iUnit)
		{
			switch (iUnit)
			{
			case SmartSyncDateType.Day:
				return iDate.AddDays(iCount);
			case SmartSyncDateType.Month:
				return iDate.AddMonths(iCount);
			default:
				return iDate.AddYears(iCount);
			}
		}
	}
}
