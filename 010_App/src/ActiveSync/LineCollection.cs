using System.Collections;

namespace ActiveSync
{
	///<summary>
	/// TAPI Line Device Collection.
	///</summary>
	public class LineCollection : System.Collections.IEnumerable
	{
		/// <summary>
		/// Untyped list. Items come back as object and are cast by foreach in callers.
		/// </summary>
		private ArrayList lines;
		
		public LineCollection()
		{
			// Starts empty. Count is 0 until Add is called.
			lines = new ArrayList();
		}
		
		/// <summary>
		/// Gets the enumerator.
		/// </summary>
		/// <returns>An IEnumerator implementation.</returns>
		public IEnumerator GetEnumerator() 
		{
			return lines.GetEnumerator();
		}
		
		/// <summary>
		/// Adds the specified device to the collection.
		/// </summary>
		/// <param name="device">The device to add.</param>
		public void Add(global::CellBroadcast.LineDevice device)
		{
			// Accepts null and duplicates; nothing is checked.
			lines.Add(device);
		}
		
		/// <summary>
		/// Gets the number of lines in the collection.
		/// </summary>
		public int Count 
		{
			get { return lines.Count; }
		}

		/// <summary>
		/// Clears the collection.
		/// </summary>
		public void Clear()
		{
			lines.Clear();
		}

		/// <summary>
		/// Removes the specified device from the collection.
		/// </summary>
		/// <param name="device">The device to remove.</param>
		public void Remove(global::CellBroadcast.LineDevice device)
		{
			// Removes only the first entry that Equals the argument. Does nothing if the device is
			// not present.
			lines.Remove(device);
		}

		/// <summary>
		/// Determines if the collection contains the specified device.
		/// </summary>
		/// <param name="device">The device to check for.</param>
		/// <returns>True if the device exists in the collection.</returns>
		public bool Contains(global::CellBroadcast.LineDevice device)
		{
			// Uses Equals, so a matching line counts even if it is a different instance.
			return lines.Contains(device);
		}
	}
}
