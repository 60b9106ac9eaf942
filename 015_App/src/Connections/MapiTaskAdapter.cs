/*
 * Converts between a repository event and a MAPI task item, in both directions. Building from a
 * task item loads its fields into the inherited event properties, while building from another
 * event copies that event and then writes it into a new task item. DateTime.MinValue on the event
 * side and 0 on the task side both mean an unset date, and other dates travel as UTC file times.
 */
using System;
using Configuration;

namespace Connections
{
	public class MapiTaskAdapter:RepositoryEvent
	{
		protected MapiLibrary.Component  mapiComponent= null;
		protected bool refreshNeeded= false;
		protected MapiLibrary.TaskItem   mapiTask= null;

		public MapiTaskAdapter(MapiLibrary.TaskItem iMapiTsk,MapiLibrary.Component iMapiRep)
		{
			mapiComponent = iMapiRep;
			mapiTask = iMapiTsk;
			LoadFromTaskItem();
		}


		/// <summary>
		/// CopyFrom must run before CopyToTaskItem, which writes the copied properties, and both
		/// fields must be set first because CopyToTaskItem uses them.
		/// </summary>
		public MapiTaskAdapter(RepositoryEvent iCopyOf,MapiLibrary.Component iMapiRep)
		{
			CopyFrom(iCopyOf);
			mapiTask = new MapiLibrary.TaskItem();
			mapiComponent = iMapiRep;
			CopyToTaskItem();
		}


		
		public void CopyToTaskItem()
		{	mapiTask.Body				= this.Description;
			mapiTask.Subject	    = this.Summary;

			// When the component reports no task categories (null), the event's category is not
			// written, and "NONE" with numeric category 0 is stored instead.
			if (mapiComponent.HasTaskCategories!=null)
			{
				mapiTask.CategoryString = this.Category;
			}
			else
			{	mapiTask.CategoryString	= "NONE";
				mapiTask.Category     = 0;
			}

			
			// An unset MinValue date is stored as 0; any other date becomes a UTC file time.
			mapiTask.CreationTime	 = (CreationDate	==DateTime.MinValue)?0:this.CreationDate.ToFileTimeUtc();
			
			mapiTask.StartDate		 = (StartDate	==DateTime.MinValue)?0:this.StartDate.ToFileTimeUtc();
			mapiTask.EndDate		 = (EndDate			==DateTime.MinValue)?0:this.EndDate.ToFileTimeUtc();
			mapiTask.DueDate		 = (DueDate			==DateTime.MinValue)?0:this.DueDate.ToFileTimeUtc();

			mapiTask.DateCompleted = (CompletedDate==DateTime.MinValue)?0:this.CompletedDate.ToFileTimeUtc();

			if (this.AlarmDate!=DateTime.MinValue)
			{mapiTask.ReminderSet	=true;
				mapiTask.ReminderTime = this.AlarmDate.ToFileTimeUtc();
				// Example: due 10:00 and alarm 09:30 give a 30-minute difference, stored as -30;
				// an alarm 15 minutes after due time is stored as 15; with no due date, 0 is stored.
				TimeSpan wDiff		  = (DueDate==DateTime.MinValue)?TimeSpan.Zero:DueDate.Subtract(AlarmDate);
				// The int cast truncates fractional minutes, so a 90-second gap gives 1.
				if (wDiff.TotalMinutes>0)
					mapiTask.ReminderMinutesBeforeStart = -(int)wDiff.TotalMinutes;
				else
				{	mapiTask.ReminderMinutesBeforeStart = System.Math.Abs((int)wDiff.TotalMinutes);
				}
			}
			else
			{	mapiTask.ReminderSet	=false;
				mapiTask.ReminderTime = 0;
				mapiTask.ReminderMinutesBeforeStart = 0;
			}

			bool x = mapiTask.Recurring;

		}


		public void LoadFromTaskItem()
		{	Description		= mapiTask.Body;
			Summary				= mapiTask.Subject;

			// A null category string from the task also falls back to "NONE".
			if (mapiComponent.HasTaskCategories!=null && mapiTask.CategoryString!=null)
			{
				Category				= mapiTask.CategoryString;
			}
			else
			{	Category				= "NONE";
			}
			
			// The creation time is not read back from the task, so it always loads as MinValue.
			CreationDate		= DateTime.MinValue; 

			if (mapiTask.StartDate!=0)
			{	StartDate  = DateTime.FromFileTimeUtc(mapiTask.StartDate);
			}
			else
			{	StartDate	= DateTime.MinValue;
			}

			if (mapiTask.EndDate!=0)
			{	EndDate  = DateTime.FromFileTimeUtc(mapiTask.EndDate);
			}
			else
			{	EndDate	= DateTime.MinValue;
			}


			if (mapiTask.DueDate!=0)
			{	DueDate  = DateTime.FromFileTimeUtc(mapiTask.DueDate);
			}
			else
			{	DueDate	= DateTime.MinValue;
			}
			
			
			if (mapiTask.DateCompleted!=0)
			{	CompletedDate  = DateTime.FromFileTimeUtc(mapiTask.DateCompleted);
			}
			else
			{	CompletedDate	= DateTime.MinValue;
			}


			// An alarm is loaded only when the reminder flag is set and its time is non-zero.
			if (mapiTask.ReminderSet)
			{	if (mapiTask.ReminderTime!=0)
			  {	AlarmDate  = DateTime.FromFileTimeUtc(mapiTask.ReminderTime);
			  }
			  else
			  {	AlarmDate	= DateTime.MinValue;
			  }
			}
			else
			{	AlarmDate		= DateTime.MinValue;
			}

			// Priority is fixed at 1 whatever the task holds.
			Priority			= 1;


			bool x = mapiTask.Recurring;
		}
        
		public override string MeId
		{
			get
			{
				// An empty string is returned when there is no task or no item key.
				return (mapiTask==null || mapiTask.ItemKey==null)?"":mapiTask.ItemKey.ToString(); 
			}
		}	

		public bool NeedRefresh
		{	get
			{
			return refreshNeeded;
			}
			set
			{
			refreshNeeded=value;
			}
		}

		

		public MapiLibrary.TaskItem MapiTsk
		{
			get{return mapiTask;}
		}
		
	}
}
