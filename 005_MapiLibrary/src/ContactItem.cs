using System;
using System.IO;
using System.Collections.Generic;

namespace MapiLibrary
{
	/// <summary>
	/// ContactItem class.
	/// </summary>
	public class ContactItem
	{
		//Image limits
		public const int MaxOutlookPictureWidth = 72;
		public const int MaxOutlookPictureHeight = 96;
		public const int MaxOutlookPictureSize = 8192;

		public const int MaxVistaPictureWidth = 2000;
		public const int MaxVistaPictureHeight = 2000;
		public const int MaxVistaPictureSize = 1048576;

		/// <summary>
		/// No case in the ContactType setter uses these values.
		/// </summary>
		public const int MaxNotes8PictureWidth = 55;
		public const int MaxNotes8PictureHeight = 74;
		public const int MaxNotes8PictureSize = 102400;

		/// <summary>
		/// ImageStoreMode enum.
		/// NOTE: Not all storage options are available on all platform.
		/// </summary>
		[FlagsAttribute]
		public enum ImageStoreMode 
		{
			/// <summary>
			/// No image.
			/// </summary>
			None = 0,
			/// <summary>
			/// Scanned image.
			/// </summary>
			Stream = 0X00000001,
			/// <summary>
			/// Link to file.
			/// </summary>
			Link = 0X00000002,
		}

    /// <summary>
    /// Constructor.
    /// </summary>
    public ContactItem()
    {
      // String fields start empty rather than null so callers can read them without null checks;
      // the date, image and key fields keep their default values.
      this.arPropTags = new List<int>();
      this.displayName = "";
      this.alias = "";
      this.title = "";
      this.company = "";
      this.firstname = "";
      this.firstname2 = "";
      this.lastname = "";
      this.suffix = "";
      this.prefix = "";
      this.spouseName = "";
      this.nickname = "";
      this.displayNameEmailAddress1 = "";
      this.emailAddress1 = "";
      this.displayNameEmailAddress2 = "";
      this.emailAddress2 = "";
      this.displayNameEmailAddress3 = "";
      this.emailAddress3 = "";
      this.mobilePhoneNumber = "";
      this.webPage = "";
      this.homeTelephoneNumber = "";
      this.homeTelephone2Number = "";
      this.homeFaxNumber = "";
      this.homeWebPage = "";
      this.homeAddressStreet = "";
      this.homeAddressCity = "";
      this.homeAddressCountry = "";
      this.homeAddressZipCode = "";
      this.homeAddressState = "";
      this.carTelephone = "";
      this.imaAdress = "";
      this.body = "";
      this.category = "";
      this.contact = "";
      this.internetFreeBusyAddress = "";
      this.companyNumber = "";
      this.businessDepartmentName = "";
      this.officeLocation = "";
      this.profession = "";
      this.businessManagerName = "";
      this.businessAssistantName = "";
      this.businessTelephoneNumber = "";
      this.businessTelephone2Number = "";
      this.businessFaxNumber = "";
      this.businessWebPage = "";
      this.businessAddressStreet = "";
      this.businessAddressCity = "";
      this.businessAddressCountry = "";
      this.businessAddressZipCode = "";
      this.businessAddressState = "";
    }


		private Folders.Pim contactType;
		/// <summary>
		/// Client type folder is from.
		/// </summary>
		public Folders.Pim ContactType 
		{
			get
			{
				return this.contactType;
			}
			set
			{
				this.contactType = value;
				// The picture limits are only set here, so MaxPictureWidth, MaxPictureHeight and
				// MaxPictureSize stay 0 until ContactType is assigned.
				switch (this.contactType)
				{
					case Folders.Pim.Outlook2003:
					case Folders.Pim.Outlook2007:
						this.maxPictureWidth = MaxOutlookPictureWidth;
						this.maxPictureHeight = MaxOutlookPictureHeight;
						this.maxPictureSize = MaxOutlookPictureSize;
						break;
					case Folders.Pim.ContactVista:
						this.maxPictureWidth = MaxVistaPictureWidth;
						this.maxPictureHeight = MaxVistaPictureHeight;
						this.maxPictureSize = MaxVistaPictureSize;
						break;
					// Every other client, Notes8x included, gets zero limits, so CheckPicture then
					// always returns false for it.
					default:
						this.maxPictureWidth = 0;
						this.maxPictureHeight = 0;
						this.maxPictureSize = 0;
						break;
				}
			}
		}

		private object key;
		/// <summary>
		/// Item key.
		/// NOTE: Not always relevent - 
		/// if client code requests items from an HTML or Persistent profile for example.
		/// </summary>
		public object ItemKey 
		{
			get
			{
				return this.key;
			}
			set
			{
				this.key = value;
			}
		}

		private List<int> arPropTags;
		/// <summary>
		/// Add proptag property to list.
		/// </summary>
		/// <param name="propTag">Proptag</param>
		public void AddPropTag(int propTag)
		{
			this.arPropTags.Add(propTag);
		}

		/// <summary>
		/// Is proptag property in list.
		/// </summary>
		/// <param name="propTag">Proptag</param>
		/// <returns>Permissions value</returns>
		public bool IsPropTag(int propTag)
		{
			// This is a linear scan, and duplicate tags are allowed by AddPropTag, so a tag added
			// twice is still just reported as present.
			bool present = false;;
			foreach (int tag in this.arPropTags)
			{
				if (tag == propTag)
				{
					present = true;
					break;
				}
			}
			return present;
		}

		private string displayName;
		/// <summary>
		/// Display Name.
		/// </summary>
		public string DisplayName 
		{
			get
			{
				return this.displayName;
			}
			set
			{
				this.displayName = value;
			}
		}

		private string alias;
		/// <summary>
		/// Alias.
		/// </summary>
		public string Alias 
		{
			get
			{
				return this.alias;
			}
			set
			{
				this.alias = value;
			}
		}

		private string title;
		/// <summary>
		/// Title.
		/// </summary>
		public string Title 
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
			}
		}

		private string company;
		/// <summary>
		/// Company.
		/// </summary>
		public string Company 
		{
			get
			{
				return this.company;
			}
			set
			{
				this.company = value;
			}
		}

		private string firstname;
		/// <summary>
		/// First name.
		/// </summary>
		public string Firstname
		{
			get
			{
				return this.firstname;
			}
			set
			{
				this.firstname = value;
			}
		}

		private string firstname2;
		/// <summary>
		/// 2nd first name.
		/// </summary>
		public string Firstname2
		{
			get
			{
				return this.firstname2;
			}
			set
			{
				this.firstname2 = value;
			}
		}

		private string lastname;
		/// <summary>
		/// Last name.
		/// </summary>
		public string Lastname 
		{
			get
			{
				return this.lastname;
			}
			set
			{
				this.lastname = value;
			}
		}

		private string suffix;
		/// <summary>
		/// Suffix.
		/// NOTE: Postfix.
		/// </summary>
		public string Suffix
		{
			get
			{
				return this.suffix;
			}
			set
			{
				this.suffix = value;
			}
		}

		private string prefix;
		/// <summary>
		/// Prefix.
		/// </summary>
		public string Prefix
		{
			get
			{
				return this.prefix;
			}
			set
			{
				this.prefix = value;
			}
		}
		
		private string spouseName;
		/// <summary>
		/// Spouse name.
		/// </summary>
		public string SpouseName
		{
			get
			{
				return this.spouseName;
			}
			set
			{
				this.spouseName = value;
			}
		}

		private long weddingAnniversary;
		/// <summary>
		/// Wedding Anniversary.
		/// </summary>
		public long WeddingAnniversary
		{
			get
			{
				return this.weddingAnniversary;
			}
			set
			{
				this.weddingAnniversary = value;
			}
		}

		/// <summary>
		/// Set anniversary date.
		/// </summary>
		/// <param name="day">Day</param>
		/// <param name="month">Month</param>
		/// <param name="year">Year</param>
		public void SetAnniversary(int day, int month, int year)
		{
			try
			{
				// Stored as a UTC file time, so 1 Jan 1601 is 0 and later dates count in 100 ns
				// ticks. An invalid date such as day 31 in month 2 makes DateTime throw, and the
				// catch stores 0.
				this.weddingAnniversary = new DateTime(year, month, day).ToFileTimeUtc();
			}
			catch (Exception)
			{
				// 0 here means "no date", which is also the file time of 1 Jan 1601, so that one
				// date cannot be told apart from a failed set.
				this.weddingAnniversary = 0;
			}
		}

		private long birthday;
		/// <summary>
		/// Birthday.
		/// </summary>
		public long Birthday
		{
			get
			{
				return this.birthday;
			}
			set
			{
				this.birthday = value;
			}
		}

		/// <summary>
		/// Set birthday.
		/// </summary>
		/// <param name="day">Day</param>
		/// <param name="month">Month</param>
		/// <param name="year">Year</param>
		public void SetBirthDay(int day, int month, int year)
		{
			try
			{
				// Same conversion and fallback as Anniversary: a bad day, month or year leaves the
				// birthday at 0 and does not throw.
				this.birthday = new DateTime(year, month, day).ToFileTimeUtc();
			}
			catch (Exception)
			{
				this.birthday = 0;
			}
		}

		/// <summary>
		/// Set birthday.
		/// </summary>
		/// <param name="day">Day</param>
		/// <param name="month">Month</param>
		/// <param name="year">Year</param>
		/// <param name="hour">Hour</param>
		/// <param name="minute">Minute</param>
		/// <param name="second">Second</param>
		public void SetBirthDay(int day, int month, int year, int hour, int minute, int second)
		{
			try
			{
				// Hour, minute and second out of range also fall back to 0.
				this.birthday = new DateTime(year, month, day, hour, minute, second).ToFileTimeUtc();
			}
			catch (Exception)
			{
				this.birthday = 0;
			}
		}

		private string nickname;
		/// <summary>
		/// Nick name.
		/// </summary>
		public string Nickname
		{
			get
			{
				return this.nickname;
			}
			set
			{
				this.nickname = value;
			}
		}

		private string displayNameEmailAddress1;
		/// <summary>
		/// Display name email address 1.
		/// </summary>
		public string DisplayNameEmailAddress1 
		{
			get
			{
				return this.displayNameEmailAddress1;
			}
			set
			{
				this.displayNameEmailAddress1 = value;
			}
		}

		private string emailAddress1;
		/// <summary>
		/// Email address 1.
		/// </summary>
		public string EmailAddress1 
		{
			get
			{
				return this.emailAddress1;
			}
			set
			{
				this.emailAddress1 = value;
			}
		}

		private string displayNameEmailAddress2;
		/// <summary>
		/// Display name email address 2.
		/// </summary>
		public string DisplayNameEmailAddress2 
		{
			get
			{
				return this.displayNameEmailAddress2;
			}
			set
			{
				this.displayNameEmailAddress2 = value;
			}
		}

		private string emailAddress2;
		/// <summary>
		/// Email address 2.
		/// </summary>
		public string EmailAddress2 
		{
			get
			{
				return this.emailAddress2;
			}
			set
			{
				this.emailAddress2 = value;
			}
		}

		private string displayNameEmailAddress3;
		/// <summary>
		/// Display name email address 3.
		/// </summary>
		public string DisplayNameEmailAddress3 
		{
			get
			{
				return this.displayNameEmailAddress3;
			}
			set
			{
				this.displayNameEmailAddress3 = value;
			}
		}

		private string emailAddress3;
		/// <summary>
		/// Email address 3.
		/// </summary>
		public string EmailAddress3 
		{
			get
			{
				return this.emailAddress3;
			}
			set
			{
				this.emailAddress3 = value;
			}
		}

		private string mobilePhoneNumber;
		/// <summary>
		/// Mobile phone number.
		/// </summary>
		public string MobilePhoneNumber 
		{
			get
			{
				return this.mobilePhoneNumber;
			}
			set
			{
				this.mobilePhoneNumber = value;
			}
		}

		private string webPage;
		/// <summary>
		/// Web page.
		/// </summary>
		public string WebPage 
		{
			get
			{
				return this.webPage;
			}
			set
			{
				this.webPage = value;
			}
		}

		private string homeTelephoneNumber;
		/// <summary>
		/// Home telephone number.
		/// </summary>
		public string HomeTelephoneNumber 
		{
			get
			{
				return this.homeTelephoneNumber;
			}
			set
			{
				this.homeTelephoneNumber = value;
			}
		}

		private string homeTelephone2Number;
		/// <summary>
		/// Home telephone number 2.
		/// </summary>
		public string HomeTelephone2Number 
		{
			get
			{
				return this.homeTelephone2Number;
			}
			set
			{
				this.homeTelephone2Number = value;
			}
		}

		private string homeFaxNumber;
		/// <summary>
		/// Home fax number.
		/// </summary>
		public string HomeFaxNumber 
		{
			get
			{
				return this.homeFaxNumber;
			}
			set
			{
				this.homeFaxNumber = value;
			}
		}

		private string homeWebPage;
		/// <summary>
		/// Home web page.
		/// </summary>
		public string HomeWebPage 
		{
			get
			{
				return this.homeWebPage;
			}
			set
			{
				this.homeWebPage = value;
			}
		}

		private string homeAddressStreet;
		/// <summary>
		/// Home address street.
		/// </summary>
		public string HomeAddressStreet 
		{
			get
			{
				return this.homeAddressStreet;
			}
			set
			{
				this.homeAddressStreet = value;
			}
		}

		private string homeAddressCity;
		/// <summary>
		/// Home address city.
		/// </summary>
		public string HomeAddressCity 
		{
			get
			{
				return this.homeAddressCity;
			}
			set
			{
				this.homeAddressCity = value;
			}
		}

		private string homeAddressCountry;
		/// <summary>
		/// Home address country.
		/// </summary>
		public string HomeAddressCountry 
		{
			get
			{
				return this.homeAddressCountry;
			}
			set
			{
				this.homeAddressCountry = value;
			}
		}

		private string homeAddressZipCode;
		/// <summary>
		/// Home address zipcode.
		/// </summary>
		public string HomeAddressZipCode 
		{
			get
			{
				return this.homeAddressZipCode;
			}
			set
			{
				this.homeAddressZipCode = value;
			}
		}

		private string homeAddressState;
		/// <summary>
		/// Home address state/county.
		/// </summary>
		public string HomeAddressState 
		{
			get
			{
				return this.homeAddressState;
			}
			set
			{
				this.homeAddressState = value;
			}
		}

		private string carTelephone;
		/// <summary>
		/// Car telephone.
		/// </summary>
		public string CarTelephone 
		{
			get
			{
				return this.carTelephone;
			}
			set
			{
				this.carTelephone = value;
			}
		}

		private string imaAdress;
		/// <summary>
		/// Instant messenger.
		/// </summary>
		public string ImaAdress 
		{
			get
			{
				return this.imaAdress;
			}
			set
			{
				this.imaAdress = value;
			}
		}

		private string body;
		/// <summary>
		/// Body.
		/// </summary>
		public string Body 
		{
			get
			{
				return this.body;
			}
			set
			{
				this.body = value;
			}
		}

		/// <summary>
		/// Set body.
		/// </summary>
		/// <param name="Text">Body</param>
		public void SetBody(string Text)
		{
			// Only a single trailing CR LF pair is stripped; "abc\r\n\r\n" becomes "abc\r\n". A
			// null or one-character text is stored as given.
			if (Text != null && Text.Length > 1)
			{
				if (Text.Substring(Text.Length - 2, 2) == "\r\n")
				{
					this.body = Text.Remove(Text.Length - 2, 2);
				}
				else
				{
					this.body = Text;
				}
			}
			else
			{
				this.body = Text;
			}
		}

		private string category;
		/// <summary>
		/// Categories.
		/// </summary>
		public string Category
		{
			get
			{
				return this.category;
			}
			set
			{
				this.category = value;
			}
		}

		private string contact;
		/// <summary>
		/// Contacts.
		/// </summary>
		public string Contact
		{
			get
			{
				return this.contact;
			}
			set
			{
				this.contact = value;
			}
		}

		private string internetFreeBusyAddress;
		/// <summary>
		/// Internet free/busy address.
		/// </summary>
		public string InternetFreeBusyAddress 
		{
			get
			{
				return this.internetFreeBusyAddress;
			}
			set
			{
				this.internetFreeBusyAddress = value;
			}
		}

		private	string companyNumber;
		/// <summary>
		/// Company number.
		/// </summary>
		public string CompanyNumber 
		{
			get
			{
				return this.companyNumber;
			}
			set
			{
				this.companyNumber = value;
			}
		}

		private string businessDepartmentName;
		/// <summary>
		/// Department.
		/// </summary>
		public string BusinessDepartmentName
		{
			get
			{
				return this.businessDepartmentName;
			}
			set
			{
				this.businessDepartmentName = value;
			}
		}

		private string officeLocation;
		/// <summary>
		/// Office location.
		/// </summary>
		public string OfficeLocation 
		{
			get
			{
				return this.officeLocation;
			}
			set
			{
				this.officeLocation = value;
			}
		}

		private string profession;
		/// <summary>
		/// Profession.
		/// </summary>
		public string Profession 
		{
			get
			{
				return this.profession;
			}
			set
			{
				this.profession = value;
			}
		}

		private string businessManagerName;
		/// <summary>
		/// Manager name.
		/// </summary>
		public string BusinessManagerName 
		{
			get
			{
				return this.businessManagerName;
			}
			set
			{
				this.businessManagerName = value;
			}
		}

		private string businessAssistantName;
		/// <summary>
		/// Assistant name.
		/// </summary>
		public string BusinessAssistantName 
		{
			get
			{
				return this.businessAssistantName;
			}
			set
			{
				this.businessAssistantName = value;
			}
		}

		private string businessTelephoneNumber;
		/// <summary>
		/// Business telephone number.
		/// </summary>
		public string BusinessTelephoneNumber
		{
			get
			{
				return this.businessTelephoneNumber;
			}
			set
			{
				this.businessTelephoneNumber = value;
			}
		}

		private string businessTelephone2Number;
		/// <summary>
		/// Business telephone number 2.
		/// </summary>
		public string BusinessTelephone2Number 
		{
			get
			{
				return this.businessTelephone2Number;
			}
			set
			{
				this.businessTelephone2Number = value;
			}
		}

		private string businessFaxNumber;
		/// <summary>
		/// Business fax number.
		/// </summary>
		public string BusinessFaxNumber 
		{
			get
			{
				return this.businessFaxNumber;
			}
			set
			{
				this.businessFaxNumber = value;
			}
		}

		private string businessWebPage;
		/// <summary>
		/// Business web page.
		/// </summary>
		public string BusinessWebPage 
		{
			get
			{
				return this.businessWebPage;
			}
			set
			{
				this.businessWebPage = value;
			}
		}

		private string businessAddressStreet;
		/// <summary>
		/// Business address street.
		/// </summary>
		public string BusinessAddressStreet 
		{
			get
			{
				return this.businessAddressStreet;
			}
			set
			{
				this.businessAddressStreet = value;
			}
		}

		private string businessAddressCity;
		/// <summary>
		/// Business address city.
		/// </summary>
		public string BusinessAddressCity 
		{
			get
			{
				return this.businessAddressCity;
			}
			set
			{
				this.businessAddressCity = value;
			}
		}

		private string businessAddressCountry;
		/// <summary>
		/// Business address country.
		/// </summary>
		public string BusinessAddressCountry 
		{
			get
			{
				return this.businessAddressCountry;
			}
			set
			{
				this.businessAddressCountry = value;
			}
		}

		private string businessAddressZipCode;
		/// <summary>
		/// Business address zipcode.
		/// </summary>
		public string BusinessAddressZipCode 
		{
			get
			{
				return this.businessAddressZipCode;
			}
			set
			{
				this.businessAddressZipCode = value;
			}
		}

		private string businessAddressState;
		/// <summary>
		/// Business address state/county.
		/// </summary>
		public string BusinessAddressState 
		{
			get
			{
				return this.businessAddressState;
			}
			set
			{
				this.businessAddressState = value;
			}
		}

		private byte[] imageStream;
		/// <summary>
		/// Image data stream.
		/// </summary>
		public byte[] ImageStream 
		{
			get
			{
				return this.imageStream;
			}
			set
			{
				this.imageStream = value;
			}
		}

		/// <summary>
		/// Get extension from path/filename.
		/// </summary>
		/// <param name="filePath">File path</param>
		/// <returns>File extension</returns>
		public string GetExtension(string filePath)
		{
			string ext = null;
			try
			{
				// Path.GetExtension returns the extension with its leading dot, for example
				// ".jpg". Invalid path characters throw and are turned into null here.
				ext = Path.GetExtension(filePath);
			}
			catch (Exception)
			{
			}
			return ext;
		}

		/// <summary>
		/// Is path/filename valid extension for .NET image.
		/// </summary>
		/// <param name="filePath">File path</param>
		/// <param name="format">File extension</param>
		/// <returns>True if valid extension</returns>
		public bool IsValidImageExtension(string filePath, out System.Drawing.Imaging.ImageFormat format)
		{
			bool valid = false;
			string ext = null;
			// The out value must be set on every path, so Jpeg stands as the default even when the
			// result is false.
			format = System.Drawing.Imaging.ImageFormat.Jpeg;
			try
			{
				ext = GetExtension(filePath);
				// Matching ignores case, so ".JPG" or ".Png" is accepted. The forms without a
				// dot never come from GetExtension, which always includes it.
				switch (ext == null ? null : ext.ToLowerInvariant())
				{
					case "jpg":
					case ".jpg":
					case "jpeg":
					case ".jpeg":
						format = System.Drawing.Imaging.ImageFormat.Jpeg;
						valid = true;
						break;
					case "bmp":
					case ".bmp":
						format = System.Drawing.Imaging.ImageFormat.Bmp;
						valid = true;
						break;
					case "gif":
					case ".gif":
						format = System.Drawing.Imaging.ImageFormat.Gif;
						valid = true;
						break;
					case "tif":
					case ".tif":
					case "tiff":
					case ".tiff":
						format = System.Drawing.Imaging.ImageFormat.Tiff;
						valid = true;
						break;
					case "png":
					case ".png":
						format = System.Drawing.Imaging.ImageFormat.Png;
						valid = true;
						break;
					default:
						valid = false;
						break;
				}
			}
			catch (Exception)
			{
				valid = false;
			}
			return valid;
		}

		/// <summary>
		/// Read picture from file (check extension is valid by default).
		/// </summary>
		/// <param name="filePath">Image file path</param>
		/// <returns>Success</returns>
		public bool ImageFromPath(string filePath)
		{
			return this.ImageFromPath(filePath, true);
		}
		
		/// <summary>
		/// Read picture from file.
		/// </summary>
		/// <param name="filePath">Image file path</param>
		/// <param name="checkExtension">Check file extension</param>
		/// <returns>True if success</returns>
		public bool ImageFromPath(string filePath, bool checkExtension)
		{			
			bool result = false;
			try
			{
				System.Drawing.Imaging.ImageFormat format;
				bool valid = false;

				if (checkExtension == true)
				{
					valid = IsValidImageExtension(filePath, out format);
				}
				else
				{
					valid = true;
				}

				if (valid == true)
				{
					// The file is decoded by content, not by extension, so with checkExtension
					// false any format Bitmap can read is accepted.
					System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(filePath);
					if (bmp != null)
					{
						if (bmp.Width > 0 && bmp.Height > 0)
						{
							MemoryStream bmpStream = new MemoryStream();
							// Every source format is re-encoded as JPEG, so ImageSize is the JPEG
							// byte count, not the file size, and transparency and animation are
							// lost.
							bmp.Save(bmpStream, System.Drawing.Imaging.ImageFormat.Jpeg);
							if (bmpStream.Length > 0)
							{
								this.imageStream = bmpStream.ToArray();
								// ImageModified is left untouched here; callers that track changes
								// must set it themselves.
								this.imageSize = (int)bmpStream.Length;
								this.imageStored = ImageStoreMode.Stream;
								this.imageName = System.IO.Path.GetFileName(filePath);
								result = true;
							}
							bmpStream.Close();
						}
						bmp.Dispose();
					}
				}
			}
			catch (Exception)
			{
				// Any failure, including an unreadable file, clears all image fields, so a failed
				// load also drops a picture that was already stored.
				result = false;
				this.imageStream = null;
				this.imageSize = 0;
				this.imageStored = ImageStoreMode.None;
				this.imageName = null;
			}
			return result;
		}

		/// <summary>
		/// Save pcicture to file.
		/// </summary>
		/// <param name="filePath">File path (directory)</param>
		/// <param name="filename">File name (in the path folder)</param>
		/// <returns>Success</returns>
		public bool SaveImage(string filePath, string filename)
		{
			return SaveImage(filePath, filename, true);
		}

		/// <summary>
		/// Save pcicture to file.
		/// </summary>
		/// <param name="filePath">File path (directory)</param>
		/// <param name="filename">File name (in the path folder)</param>
		/// <param name="checkExtension">Check file extension</param>
		/// <returns>True if success</returns>
		public bool SaveImage(string filePath, string filename, bool checkExtension)
		{			
			bool result = false;
			try
			{
				string fullpath;
				System.Drawing.Imaging.ImageFormat format = System.Drawing.Imaging.ImageFormat.Jpeg;

				// The extension is checked on the combined path, so the filename part decides the
				// output format.
				fullpath = Path.Combine(filePath, filename);

				bool valid = false;

				if (checkExtension == true)
				{
					valid = IsValidImageExtension(fullpath, out format);
				}
				else
				{
					valid = true;
				}

				if (valid == true)
				{
					// A null ImageStream makes this throw, and the catch returns false.
					MemoryStream str = new MemoryStream(this.imageStream);
					if (str != null)
					{
						System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(str);
						if (bmp != null)
						{
							// The image is decoded and re-encoded in the format matching the
							// extension, not written out as the raw stored bytes.
							bmp.Save(fullpath, format);
							result = true;
							bmp.Dispose();
						}
						str.Close();
					}
				}
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		private string imageLink;
		/// <summary>
		/// Image link.
		/// </summary>
		public string ImageLink 
		{
			get
			{
				return this.imageLink;
			}
			set
			{
				this.imageLink = value;
			}
		}

		private ImageStoreMode imageStored;
		/// <summary>
		/// Image store mode (binary, link or none).
		/// </summary>
		public ImageStoreMode ImageStoredAs 
		{
			get
			{
				return this.imageStored;
			}
			set
			{
				this.imageStored = value;
			}
		}

		private bool imageModified;
		/// <summary>
		/// True if image has been modified.
		/// </summary>
		public bool ImageModified 
		{
			get
			{
				return this.imageModified;
			}
			set
			{
				this.imageModified = value;
			}
		}

		private int imageSize;
		/// <summary>
		/// Size of the image in bytes.
		/// </summary>
		public int ImageSize 
		{
			get
			{
				return this.imageSize;
			}
			set
			{
				this.imageSize = value;
			}
		}

		private int imagenum;
		/// <summary>
		/// Image index.
		/// </summary>
		public int ImageNum 
		{
			get
			{
				return this.imagenum;
			}
			set
			{
				this.imagenum = value;
			}
		}

		private string imageName;
		/// <summary>
		/// Image name.
		/// </summary>
		public string ImageName 
		{
			get
			{
				return this.imageName;
			}
			set
			{
				this.imageName = value;
			}
		}

		/// <summary>
		/// Check picture against limits.
		/// </summary>
		/// <returns>True if valid picture</returns>
		public bool CheckPicture()
		{
			bool bOK = false;
			try
			{
				if (ImageStream != null)
				{
					System.IO.MemoryStream mstream = new System.IO.MemoryStream(ImageStream);
					if (mstream != null)
					{
						System.Drawing.Bitmap bmp = (System.Drawing.Bitmap)(System.Drawing.Image.FromStream(mstream));
						if (bmp != null)
						{
							// Width and height must each be between 1 and the current maximum, so
							// with limits of 0 no picture passes. MaxPictureSize and the byte
							// count are not checked.
							if (bmp.Width > 0 && bmp.Width <= MaxPictureWidth)
							{
								if (bmp.Height > 0 && bmp.Height <= MaxPictureHeight)
								{
									bOK = true;
								}
							}
							// If the size check fails, the bitmap and stream are still disposed;
							// they are only skipped when an exception is thrown.
							bmp.Dispose();
						}
						mstream.Dispose();
					}
				}
			}
			catch (Exception)
			{
				bOK = false;
			}
			return bOK;
		}

		private long creationTime;
		/// <summary>
		/// Creation time.
		/// </summary>
		public long CreationTime 
		{
			get
			{
				return this.creationTime;
			}
			set
			{
				this.creationTime = value;
			}
		}

		/// <summary>
		/// Set creation time.
		/// </summary>
		/// <param name="day">Day</param>
		/// <param name="month">Month</param>
		/// <param name="year">Year</param>
		public void SetCreationTime(int day, int month, int year)
		{
			// This has no try/catch, unlike the birthday setters, so an invalid date throws
			// ArgumentOutOfRangeException to the caller.
			this.creationTime = new DateTime(year, month, day).ToFileTimeUtc();
		}

		private long lastModificationTime;
		/// <summary>
		/// Last modification time.
		/// </summary>
		public long LastModificationTime 
		{
			get
			{
				return lastModificationTime;
			}
			set
			{
				this.lastModificationTime = value;
			}
		}

		/// <summary>
		/// Set last modified time.
		/// </summary>
		/// <param name="day">Day</param>
		/// <param name="month">Month</param>
		/// <param name="year">Year</param>
		public void SetLastModificationTime(int day, int month, int year)
		{
			// Same as SetCreationTime: an invalid date throws instead of storing 0.
			this.lastModificationTime = new DateTime(year, month, day).ToFileTimeUtc();
		}

		private int maxPictureWidth;
		/// <summary>
		/// Max. picture width.
		/// </summary>
		public int MaxPictureWidth 
		{
			get
			{
				return this.maxPictureWidth;
			}
		}

		private int maxPictureHeight;
		/// <summary>
		/// Max. picture height.
		/// </summary>
		public int MaxPictureHeight 
		{
			get
			{
				return this.maxPictureHeight;
			}
		}

		private int maxPictureSize;
		/// <summary>
		/// Max. picture size.
		/// </summary>
		public int MaxPictureSize 
		{
			get
			{
				return this.maxPictureSize;
			}
		}
	}
}
