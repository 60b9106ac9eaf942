using System;
using System.Windows.Forms;

namespace App.Calendar
{
	/// <summary>
	/// Arguments of a selection change in a drop-down of the calendar views.
	/// </summary>
	public class DropDownEventArgs : EventArgs
	{
	}

	/// <summary>
	/// Arguments of a click on a day of the calendar views.
	/// </summary>
	public class ClickEventArgs : EventArgs
	{
	}

	/// <summary>
	/// Arguments of an event that shows the details of a calendar entry.
	/// </summary>
	public class DetailEventArgs : EventArgs
	{
	}

	/// <summary>
	/// The day view that an ICalendarView draws into.
	/// </summary>
	public class CalendarDayView : UserControl
	{
	}
}
