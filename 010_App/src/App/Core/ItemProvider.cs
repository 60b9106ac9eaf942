namespace App.Core
{
	/// <summary>
	/// Has no members.
	/// </summary>
	public class ItemProvider
	{
		public ItemProvider()
		{}

		/// <summary>
		/// One phonebook record as the phone stores it: a name, numbers and e-mails with their
		/// type flags, groups and paths of the attached picture, avatar and ring tone. Address
		/// parts are separated by "\n\x0001".
		/// </summary>
		public struct RawContact
		{
			public string Name;
			public string[] PhoneNumbers;
			public int[] PhoneTypes;
			public string[] Emails;
			public int[] EmailTypes;
			public uint[] Groups;
			public uint Unknown;
			public App.Obex.PictureKind PictureType;
			public string PicturePath;
			public string AvatarPath;
			public string RingtonePath;
			public string Url;
			public string AdrHome;
			public string AdrWork;
			public string Org;
			public string Job;
			public string Note;
		}
	}
}
