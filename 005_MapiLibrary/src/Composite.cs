namespace MapiLibrary
{
	/// <summary>
	/// Composite class.
	/// </summary>
	public class Composite : Component
	{		
		/// <summary>
		/// Only reported through HasCanWrite and CanWrite; it defaults to false until a caller sets
		/// it, so a new folder reads as not writable.
		/// </summary>
		private bool canWrite;
		private System.Collections.ArrayList children = new System.Collections.ArrayList();

		public Composite(string name, Folders.Pim clientVersion) : base(name, clientVersion)
		{
		}
		
		//This method is overridden for the Composite node
		public override void Add(Component c) 
		{
			children.Add(c);
		}
    
		//This method is overridden for the Composite node
		public override void Remove(Component c) 
		{
			children.Remove(c);
		}

		//This method is overridden for the Composite node
		public override Component Get(int item) 
		{
			// Throws ArgumentOutOfRangeException when item is outside 0 to GetCount - 1, and the
			// cast fails if a non-Component was put in through Children.
			return ((Component)(children[item]));
		}

		//This method is overridden for the Composite node
		public override int GetCount 
		{
			get
			{
				return children.Count;
			}
		}

		//This method is overridden for the Composite node
		public override bool HasCanWrite 
		{
			get
			{
				return canWrite;
			}
		}

		/// <summary>
		/// Is Composite writable.
		/// </summary>
		public bool CanWrite 
		{
			get
			{
				return this.canWrite;
			}
			set
			{
				this.canWrite = value;
			}
		}

		/// <summary>
		/// Return child collection.
		/// </summary>
		public System.Collections.ArrayList Children
		{
			// This is the live list, not a copy, so callers that add, remove or clear through it
			// change the tree directly.
			get
			{
				return this.children;
			}
		}

		//This method is overridden for the Composite node
		public override void Display(int depth) 
		{
			// Children are shown two levels deeper than the depth passed in, and the depth is
			// capped at 10 first, so nesting past that point prints at depth 12 at most.
			foreach (Component component in children) 
			{
				if (depth > 10)
				{
					depth = 10;
				}
				component.Display(depth+2);
			}
		}
	}
}
