using System.Collections;

namespace MapiLibrary
{
	/// <summary>
	/// Items collection.
	/// </summary>
	public class ItemsCol
	{
		public ItemsCol()
		{
			// The list is untyped and accepts null and duplicates; GetCollection returns the live
			// list.
			arItemsCol = new ArrayList();
		}
		
		/// <summary>
		/// Clear collection.
		/// </summary>
		public void Clear()
		{
			arItemsCol.Clear();
		}

		/// <summary>
		/// Add item to collection.
		/// </summary>
		/// <param name="c">Item</param>
		public void Add(object c)
		{
			arItemsCol.Add(c);
		}

		/// <summary>
		/// Get collection.
		/// </summary>
		public ArrayList GetCollection
		{
			get
			{
				return this.arItemsCol;
			}
		}

		private ArrayList arItemsCol; //Items
	}
}
