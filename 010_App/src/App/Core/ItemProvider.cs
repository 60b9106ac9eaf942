using System;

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
		/// parts are separated by "\n\x0001". SmartConnect.DeviceSession fills and sends the same
		/// record (it names it ContactRecord) under the names of the phone's replies, given below.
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

			public int contactId;
			public string SpeedDial;
			public string memory;
			public int? pictureId;
			public int ringtoneId;
			public int? position;
			public DateTime? birthday;
			public int? calendarMode;
			public int? poemId;

			/// <summary>
			/// The parts of the name; the record keeps them as one name.
			/// </summary>
			public string[] name
			{
				get { return Name == null ? null : new string[] { Name }; }
				set { Name = value == null ? null : String.Join(" ", value); }
			}

			public string[] phone
			{
				get { return PhoneNumbers; }
				set { PhoneNumbers = value; }
			}

			public string[] email
			{
				get { return Emails; }
				set { Emails = value; }
			}

			public string url
			{
				get { return Url; }
				set { Url = value; }
			}

			public string company
			{
				get { return Org; }
				set { Org = value; }
			}

			public string note
			{
				get { return Note; }
				set { Note = value; }
			}

			/// <summary>
			/// The contact's one group: the first of <see cref="Groups"/>.
			/// </summary>
			public int? groupId
			{
				get { return Groups == null || Groups.Length == 0 ? (int?)null : (int)Groups[0]; }
				set { Groups = value.HasValue ? new uint[] { (uint)value.Value } : null; }
			}

			public App.Obex.PictureKind privateFlag
			{
				get { return PictureType; }
				set { PictureType = value; }
			}
		}
	}
}
