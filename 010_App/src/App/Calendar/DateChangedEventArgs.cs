using System;
using System.Globalization;

namespace App.Calendar
{
	/// <summary>
	/// To Store selected date to update the MonthCalendar control user interface.
	/// </summary>
	public class DateChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Set only by the constructor, so the date a handler reads cannot change after the event
		/// is raised.
		/// </summary>
		private System.DateTime objSelDate;
		/// <summary>
		/// Accessor for selected date.
		/// </summary>
		public DateTime SelectedDate
		{
			get
			{
				return this.objSelDate;
			}
		}
		/// <summary>
		/// Constructor of DateChangedEventArgs
		/// </summary>
		public DateChangedEventArgs(System.DateTime SelDate)
		{
			// Stored as given, so any time part is kept.
			this.objSelDate = SelDate;
		}
	}
}
