namespace MapiLibrary
{
	/// <summary>
	/// An Item class that has no children.
	/// </summary>
	public class Item : Component
	{
		/// <summary>
		/// This is the leaf of the folder tree: it has no children, and the child operations do
		/// nothing or return empty values.
		/// </summary>
		public Item(string name, Folders.Pim clientVersion) : base(name, clientVersion)
		{
		}

		//This method is overridden for the Composite node
		public override void Add(Component c) 
		{
		}
    
		//This method is overridden for the Composite node
		public override void Remove(Component c) 
		{
		}

		//This method is overridden for the Composite node
		public override Component Get(int item) 
		{
			// Returns null instead of throwing, so callers walking the tree must check for null.
			return null;
		}

		//This method is overridden for the Composite node
		public override int GetCount 
		{
			get
			{
				return 0;
			}
		}

		//This method is overridden for the Composite node
		public override bool HasCanWrite 
		{
			get
			{
				// Leaves always report themselves as writable, whatever the setting on their
				// folder.
				return true;
			}
		}

		//This method is overridden for the Composite node
		public override void Display(int depth) 
		{
		}
	}
}
