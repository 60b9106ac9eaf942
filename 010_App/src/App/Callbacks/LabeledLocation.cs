using System.Drawing;

namespace App.Callbacks
{
	/// <summary>
	/// Contains a name together with a location.
	/// </summary>
	public class LabeledLocation
	{
		/// <summary>
		/// Initializes a new instance of <see cref="LabeledLocation" />
		/// with the specified name and location.
		/// </summary>
		/// <param name="label">The name.</param>
		/// <param name="x">The x-coordinate of the location.</param>
		/// <param name="y">The y-coordinate of the location.</param>
		public LabeledLocation(string label, int x, int y)
		{
			_name = label;
			
			_location = new Point(x, y);
		}
		
		/// <summary>
		/// The name.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		/// <summary>
		/// The location.
		/// </summary>
		public Point Location
		{
			get { return _location; }
			set { _location = value; }
		}

		private string _name;
		private Point _location;
	}
}
