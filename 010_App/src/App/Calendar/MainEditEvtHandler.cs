using System.Windows.Forms;

namespace App.Calendar
{
	#region MessagesBox

	/// <summary>
	/// The coordinates arrive as two separate ints rather than a Point.
	/// </summary>
	public delegate void MouseLocationHandler (object sender, int X, int Y);  

	public delegate void SelectionChangedHandler (object sender, DropDownEventArgs args);

	/// <summary>
	/// Handler for the Event of type ClickEvent
	/// </summary>
	/// <param name="sender">System object</param>
	/// <param name="e">Arguments of the click event</param>
	public delegate void DayClickHandler (object sender, ClickEventArgs e);

	public delegate void CalendarEventHandler (object sender, DetailEventArgs args);


	#endregion

	#region Template Events

	/// <summary>
	/// Implementers receive mouse down, move and up as raw MouseEventArgs. SelectionStarted has a
	/// setter, so callers can change it as well as read it.
	/// </summary>
	public interface ICalendarView 
	{
		CalendarDayView DayView 
		{
			get;
			set;
		}

		bool SelectionStarted 
		{
			get;
			set;
		}

		void ResetView();

		void HandleMouseDown (MouseEventArgs e);

		void HandleMouseMove (MouseEventArgs e);

		void HandleMouseUp (MouseEventArgs e);
	}
	#endregion
}
