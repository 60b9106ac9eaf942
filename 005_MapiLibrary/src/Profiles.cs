using System.Collections;

namespace MapiLibrary
{
	/// <summary>
	/// Profiles.
	/// </summary>
	public class Profiles
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public Profiles()
		{
			// Names are kept in the order they were added, and duplicates are not removed.
			arProfiles = new ArrayList();
		}
		
		/// <summary>
		/// Clear profiles collection.
		/// </summary>
		public void Clear()
		{
			arProfiles.Clear();
		}

		/// <summary>
		/// Add profile name to collection.
		/// </summary>
		/// <param name="name">Profile name</param>
		public void Add(string name)
		{
			arProfiles.Add(name);
		}

		/// <summary>
		/// Get profile name collection.
		/// </summary>
		public ArrayList GetCollection
		{
			get
			{	
				return this.arProfiles;
			}
		}

		/// <summary>
		/// Get first profile name.
		/// </summary>
		public string GetFirstName
		{
			get
			{	
				string name = "";
				// With no profiles this returns an empty string rather than null, so callers
				// cannot tell "no profiles" from a profile with an empty name.
				if (arProfiles.Count > 0)
				{
					name = (string)arProfiles[0];
				}
				return name;
			}
		}

		private ArrayList arProfiles;
	}
}
