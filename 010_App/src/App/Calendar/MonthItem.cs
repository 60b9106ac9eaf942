using System.Globalization;

namespace App.Calendar
{
    /// <summary>
    /// Month and year shown as an item of the month list.
    /// </summary>
	public class MonthItem
	{
        /// <summary>
        /// Holds month
        /// </summary>
        int _month;

        /// <summary>
        /// Accessor for month
        /// </summary>
        public int Month
        {
            set
            {
                _month = value;
            }
            get
            {
                return _month;
            }
        }

        /// <summary>
        /// Holds year
        /// </summary>
        int _year;

        /// <summary>
        /// Accessor for year
        /// </summary>
        public int Year
        {
            set
            {
                _year = value;
            }
            get
            {
                return _year;
            }
        }

        /// <summary>
        /// Constructor for the MonthItem
        /// </summary>
        /// <param name="month"></param>
        /// <param name="year"></param>
        public MonthItem(int month, int year)
		{
            // Stored without range checks. The drawing code indexes month names with Month - 1, so
            // Month must be between 1 and 12.
            this._month = month;
            // The year is shown as is next to the month name. onDateMouseDown only creates items
            // for months next to the displayed year.
            this._year = year;		
		}
	}
}
