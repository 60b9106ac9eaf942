/*
 * Wraps a MapiLibrary ContactItem in a Contact and copies fields in both directions.
 * PullFromOutlook replaces the contact's names, dates, picture, e-mails, IMs, web pages, phones
 * and postal addresses with the item's values and tags each value with a type number.
 * PushToOutlook writes them back and routes the typed values into the item's fixed slots. The
 * Component passed in can block slots: any whose flag is 0 is pre-filled with a "--used--"
 * placeholder so routing that looks for a free slot passes it over, and the placeholder becomes an
 * empty string on output. originalAlias, set on each pull or by ResetOriginalNodes, decides
 * whether a push rewrites the display name.
 */
using System;


using Configuration;

using MapiLibrary;

namespace App.CallLists
{
	public class OutlookContact: Contact
	{
		#region Private members
		/// <summary>
		/// May be null, in which case PushToOutlook treats every slot as free.
		/// </summary>
		private Component mapiComponent;
		protected ContactItem outlookContact;
		/// <summary>
		/// Starts empty, so a contact built by the copy constructor always has its display name
		/// written on its first push.
		/// </summary>
		protected string originalAlias = "";
		protected bool needRefresh = false;
		#endregion

		#region Constructors
		/// <summary>
		/// Wraps an existing item and pulls its values at once, which also sets the name baseline.
		/// </summary>
		public OutlookContact(ContactItem iOutlookCtc, Component iMapiRep)
		{
			mapiComponent = iMapiRep;
			outlookContact = iOutlookCtc;
			PullFromOutlook();
		}
		/// <summary>
		/// Copies iCopyOf's fields, then writes them into a new item. mapiComponent is assigned
		/// before PushToOutlook because the push reads its slot flags.
		/// </summary>
		public OutlookContact(Contact iCopyOf, Component iMapiRep)
		{
			CopyFrom(iCopyOf);
			outlookContact = new ContactItem();
			mapiComponent = iMapiRep;
			PushToOutlook();
		}
		#endregion

		#region Private static methods
		/// <summary>
		/// Builds the new display text for an e-mail slot by swapping the old address inside the
		/// old display text. Example: display "Ann (OLD)", previous "OLD", new "NEW" gives "Ann
		/// (NEW)". If either address is empty or the display lacks the old one, the new address
		/// alone becomes the display text, which is "" when the address is removed.
		/// </summary>
		private static string ReplaceEmail(string iPrevDisplayName, string iPrevEmail, string iNewEmail)
		{
			if (!string.IsNullOrEmpty(iPrevEmail)
				&& !string.IsNullOrEmpty(iNewEmail)
				&& iPrevDisplayName.Contains(iPrevEmail))
			{
				return iPrevDisplayName.Replace(iPrevEmail, iNewEmail);
			}

			return iNewEmail;
		}
		#endregion
	
		#region Public methods
		/// <summary>
		/// Makes the current name the baseline that PushToOutlook compares against, so that
		/// only later edits of the name rewrite the item's display name.
		/// </summary>
		public void ResetOriginalNodes()
		{
			originalAlias = fullName;
		}

		/// <summary>
		/// Writes every contact field into the item. Slots with no matching value are cleared to
		/// "".
		/// </summary>
		public void PushToOutlook()
		{
			// The name is rewritten only when it changed since the baseline or is empty, so an
			// unchanged name leaves the item's own display name and alias alone.
			if (originalAlias != fullName || fullName == "")
			{
				outlookContact.DisplayName = FullName;
				outlookContact.Alias = FullName;
			}

			outlookContact.Firstname = firstName;

			// With no first or last name, the full name is stored as the last name so the item
			// still has a name part.
			if (lastName == "" && firstName == "")
				outlookContact.Lastname = FullName;
			else
				outlookContact.Lastname = lastName;

			outlookContact.Company = company;
			outlookContact.Body = note;
			outlookContact.Profession = jobTitle;

			// Marked Local so ToFileTimeUtc converts from local time. DateTime.MinValue, meaning
			// no birthday, is stored as 0.
			birthday = DateTime.SpecifyKind(birthday, DateTimeKind.Local);
			outlookContact.Birthday = birthday == DateTime.MinValue ? 0 : birthday.ToFileTimeUtc();

			outlookContact.Company = company;

			// Each of the three slots takes the e-mail at the same index. A slot's display text is
			// touched only when its address actually changes.
			string str = eMails.Length > 0 ? eMails[0].Value : "";
			if (str != outlookContact.EmailAddress1)
			{
				outlookContact.DisplayNameEmailAddress1 = ReplaceEmail(outlookContact.DisplayNameEmailAddress1, outlookContact.EmailAddress1, str);
				outlookContact.EmailAddress1 = str;
			}

			str = eMails.Length > 1 ? eMails[1].Value : "";
			if (str != outlookContact.EmailAddress2)
			{
				outlookContact.DisplayNameEmailAddress2 = ReplaceEmail(outlookContact.DisplayNameEmailAddress2, outlookContact.EmailAddress2, str);
				outlookContact.EmailAddress2 = str;
			}

			str = eMails.Length > 2 ? eMails[2].Value : "";
			if (str != outlookContact.EmailAddress3)
			{
				outlookContact.DisplayNameEmailAddress3 = ReplaceEmail(outlookContact.DisplayNameEmailAddress3, outlookContact.EmailAddress3, str);
				outlookContact.EmailAddress3 = str;
			}

			outlookContact.ImaAdress = ims.Length > 0 ? ims[0].Value : "";

			outlookContact.WebPage = urls.Length > 0 ? urls[0].Value : "";

			// Byte arrays compare by reference, so any array other than the one last pulled or
			// pushed counts as a new picture. ImageSize is left as it was when the picture is
			// removed.
			if ((pictureData != outlookContact.ImageStream))
			{
				outlookContact.ImageStream = pictureData;
				outlookContact.ImageModified = true;
				if (pictureData != null)
					outlookContact.ImageSize = pictureData.Length;
			}

			string webPersonalMarker = "";
			string webBusinessMarker = "";
			string webOtherMarker = "";

			if (mapiComponent != null)
			{
				if (mapiComponent.IsWebPage == 0)
					webOtherMarker = "--used--";
				if (mapiComponent.IsBusinessWebPage == 0)
					webBusinessMarker = "--used--";
				if (mapiComponent.IsHomeWebPage == 0)
					webPersonalMarker = "--used--";
			}

			// Routing by type: a value with any bit of 100 goes to business if that slot is free,
			// then bit 2 to personal, and anything else to the first free of other, personal and
			// business. Pulled types round-trip: 4 & 100 is 4, so it goes to business; 2 & 100 is
			// 0 and 2 has bit 2, so it goes to personal; 0 goes to other. URLs left after all
			// three slots are taken are dropped.
			foreach (Contact.TypedValue addr in urls)
			{
				if ((addr.AddrType & 100) != 0

					&& String.IsNullOrEmpty(webBusinessMarker))
				{
					webBusinessMarker = addr.Value;
				}
				else if ((addr.AddrType & 2) != 0

					&& String.IsNullOrEmpty(webPersonalMarker))
				{
					webPersonalMarker = addr.Value;
				}
				else
				{
					if (String.IsNullOrEmpty(webOtherMarker))
					{
						webOtherMarker = addr.Value;
					}
					else if (String.IsNullOrEmpty(webPersonalMarker))
					{
						webPersonalMarker = addr.Value;
					}
					else if (String.IsNullOrEmpty(webBusinessMarker))
					{
						webBusinessMarker = addr.Value;
					}
				}
			}

			// Overwrites the WebPage value set earlier in this method.
			outlookContact.WebPage = (webOtherMarker == "--used--") ? "" : webOtherMarker;
			outlookContact.BusinessWebPage = (webBusinessMarker == "--used--") ? "" : webBusinessMarker;
			outlookContact.HomeWebPage = (webPersonalMarker == "--used--") ? "" : webPersonalMarker;

			string businessFaxMarker = "";
			string businessTelephoneMarker = "";
			string businessTelephone2Marker = "";
			string companyMarker = "";
			string homeFaxMarker = "";
			string homeTelephoneMarker = "";
			string homeTelephone2Marker = "";
			string mobileMarker = "";
			string carMobileMarker = "";

			if (mapiComponent != null)
			{
				if (mapiComponent.IsBusinessFaxNumber == 0)
					businessFaxMarker = "--used--";
				if (mapiComponent.IsBusinessTelephoneNumber == 0)
					businessTelephoneMarker = "--used--";
				if (mapiComponent.IsBusinessTelephone2Number == 0)
					businessTelephone2Marker = "--used--";
				if (mapiComponent.IsCompanyNumber == 0)
					companyMarker = "--used--";
				if (mapiComponent.IsMobilePhoneNumber == 0)
					mobileMarker = "--used--";
				if (mapiComponent.IsCarTelephone == 0)
					carMobileMarker = "--used--";
				if (mapiComponent.IsHomeFaxNumber == 0)
					homeFaxMarker = "--used--";
				if (mapiComponent.IsHomeTelephoneNumber == 0)
					homeTelephoneMarker = "--used--";
				if (mapiComponent.IsHomeTelephone2Number == 0)
					homeTelephone2Marker = "--used--";
			}

			// Values with bit 8 go to a fax slot and overwrite it even if blocked or already set.
			// Example: pulled 12 has bit 8 and 12 & 100 is 4, so it goes to business fax, while 10
			// & 100 is 0, so it goes to home fax. Bit 16 fills mobile, then car; bit 64 fills
			// company.
			foreach (Contact.TypedValue phone in phoneNumbers)
			{
				if ((phone.AddrType & 8) != 0)
				{
					if ((phone.AddrType & 100) != 0)
						businessFaxMarker = phone.Value;
					else
						homeFaxMarker = phone.Value;
				}
				else if ((phone.AddrType & 16) != 0
					&& String.IsNullOrEmpty(mobileMarker))
				{
					mobileMarker = phone.Value;
				}
				else if ((phone.AddrType & 16) != 0
					&& String.IsNullOrEmpty(carMobileMarker))
				{
					carMobileMarker = phone.Value;
				}
				else if ((phone.AddrType & 64) != 0
					&& String.IsNullOrEmpty(companyMarker))
				{
					companyMarker = phone.Value;
				}
				else if ((phone.AddrType & 100) != 0
					&& (String.IsNullOrEmpty(businessTelephoneMarker)
						|| String.IsNullOrEmpty(businessTelephone2Marker)
						|| String.IsNullOrEmpty(companyMarker)))
				{
					if (String.IsNullOrEmpty(businessTelephoneMarker))
					{
						businessTelephoneMarker = phone.Value;
					}
					else if (String.IsNullOrEmpty(businessTelephone2Marker))
					{
						businessTelephone2Marker = phone.Value;
					}
					else if (String.IsNullOrEmpty(companyMarker))
					{
						companyMarker = phone.Value;
					}
				}
				else if (String.IsNullOrEmpty(homeTelephoneMarker))
				{
					homeTelephoneMarker = phone.Value;
				}
				else if (String.IsNullOrEmpty(homeTelephone2Marker))
				{
					homeTelephone2Marker = phone.Value;
				}
				else if (String.IsNullOrEmpty(carMobileMarker))
				{
					carMobileMarker = phone.Value;
				}
				else if (String.IsNullOrEmpty(mobileMarker))
				{
					mobileMarker = phone.Value;
				}
				else if (String.IsNullOrEmpty(companyMarker))
				{
					companyMarker = phone.Value;
				}
				else if (String.IsNullOrEmpty(businessTelephone2Marker))
				{
					businessTelephone2Marker = phone.Value;
				}
				else if (String.IsNullOrEmpty(businessTelephoneMarker))
				{
					businessTelephoneMarker = phone.Value;
				}
			}
			outlookContact.BusinessFaxNumber = businessFaxMarker == "--used--" ? "" : businessFaxMarker;
			outlookContact.BusinessTelephoneNumber = businessTelephoneMarker == "--used--" ? "" : businessTelephoneMarker;
			outlookContact.BusinessTelephone2Number = businessTelephone2Marker == "--used--" ? "" : businessTelephone2Marker;
			outlookContact.CarTelephone = carMobileMarker == "--used--" ? "" : carMobileMarker;
			outlookContact.CompanyNumber = companyMarker == "--used--" ? "" : companyMarker;
			outlookContact.HomeFaxNumber = homeFaxMarker == "--used--" ? "" : homeFaxMarker;
			outlookContact.HomeTelephoneNumber = homeTelephoneMarker == "--used--" ? "" : homeTelephoneMarker;
			outlookContact.HomeTelephone2Number = homeTelephone2Marker == "--used--" ? "" : homeTelephone2Marker;
			outlookContact.MobilePhoneNumber = mobileMarker == "--used--" ? "" : mobileMarker;

			PostalAddress homeAddress = null;
			PostalAddress businessAddress = null;
			// The first address with bit 4 becomes business and the first with bit 2 becomes home.
			// Otherwise an address fills home if empty, or replaces business, so with several
			// extra addresses the last one wins.
			foreach (PostalAddress locAddr in mailAddresses)
			{
				if (businessAddress == null
					&& (((Contact.TypedValue)locAddr).AddrType & 4) != 0)
				{
					businessAddress = locAddr;
				}
				else if (homeAddress == null
					&& (((Contact.TypedValue)locAddr).AddrType & 2) != 0)
				{
					homeAddress = locAddr;
				}
				else if (homeAddress == null)
				{
					homeAddress = locAddr;
				}
				else
				{
					businessAddress = locAddr;
				}
			}

			outlookContact.HomeAddressStreet = homeAddress == null ? "" : homeAddress.Street;
			outlookContact.HomeAddressCity = homeAddress == null ? "" : homeAddress.Locality;
			outlookContact.HomeAddressState = homeAddress == null ? "" : homeAddress.Region;
			outlookContact.HomeAddressZipCode = homeAddress == null ? "" : homeAddress.PostalCode;
			outlookContact.HomeAddressCountry = homeAddress == null ? "" : homeAddress.Country;

			outlookContact.BusinessAddressStreet = businessAddress == null ? "" : businessAddress.Street;
			outlookContact.BusinessAddressCity = businessAddress == null ? "" : businessAddress.Locality;
			outlookContact.BusinessAddressState = businessAddress == null ? "" : businessAddress.Region;
			outlookContact.BusinessAddressZipCode = businessAddress == null ? "" : businessAddress.PostalCode;
			outlookContact.BusinessAddressCountry = businessAddress == null ? "" : businessAddress.Country;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Replaces the contact's fields with the item's values. An item birthday of 0 leaves birthday as
		/// it was.
		/// </summary>
		public void PullFromOutlook()
		{
			lastName = outlookContact.Lastname;
			firstName = outlookContact.Firstname;
			// Line breaks become spaces so the name stays on one line. An empty alias falls back
			// to the display name.
			fullName = outlookContact.Alias.Replace("\n", " ").Replace("\r", " ");

			if (String.IsNullOrEmpty(fullName))
			{
				fullName = outlookContact.DisplayName;
			}

			originalAlias = fullName;
			company = outlookContact.Company;
			note = outlookContact.Body;
			jobTitle = outlookContact.Profession;
			// FromFileTime yields local time, matching the Local kind PushToOutlook sets before
			// converting back.
			if (outlookContact.Birthday != 0)
				birthday = DateTime.FromFileTime(outlookContact.Birthday);
			pictureData = outlookContact.ImageStream;

			#region Email address
			// One list is reused for every category. ToArray makes a new array each time, so
			// clearing the list afterwards leaves the stored arrays intact.
			System.Collections.Generic.List<Contact.TypedValue> emailList = new System.Collections.Generic.List<Contact.TypedValue>();
			if (!String.IsNullOrEmpty(outlookContact.EmailAddress1))
				emailList.Add(new Contact.TypedValue(0, outlookContact.EmailAddress1));
			if (!String.IsNullOrEmpty(outlookContact.EmailAddress2))
				emailList.Add(new Contact.TypedValue(0, outlookContact.EmailAddress2));
			if (!String.IsNullOrEmpty(outlookContact.EmailAddress3))
				emailList.Add(new Contact.TypedValue(0, outlookContact.EmailAddress3));
			eMails = emailList.ToArray();
			emailList.Clear();
			#endregion

			if (!String.IsNullOrEmpty(outlookContact.ImaAdress))
				emailList.Add(new Contact.TypedValue(0, outlookContact.ImaAdress));
			ims = emailList.ToArray();
			emailList.Clear();

			#region Urls
			if (!String.IsNullOrEmpty(outlookContact.WebPage))
				emailList.Add(new Contact.TypedValue(0, outlookContact.WebPage));
			// Business and home pages get types 4 and 2 so PushToOutlook routes them back to the
			// same slots.
			if (!String.IsNullOrEmpty(outlookContact.BusinessWebPage))
				emailList.Add(new Contact.TypedValue(4, outlookContact.BusinessWebPage));
			if (!String.IsNullOrEmpty(outlookContact.HomeWebPage))
				emailList.Add(new Contact.TypedValue(2, outlookContact.HomeWebPage));
			urls = emailList.ToArray();
			emailList.Clear();
			#endregion

			#region Phones
			// Types are chosen so PushToOutlook's bit tests return each number to its slot: 12 and
			// 10 to the two faxes, 16 to mobile then car, 64 to company, 4 to business, and 2 to
			// home.
			if (!String.IsNullOrEmpty(outlookContact.BusinessFaxNumber))
				emailList.Add(new Contact.TypedValue(12, outlookContact.BusinessFaxNumber));
			if (!String.IsNullOrEmpty(outlookContact.BusinessTelephoneNumber))
				emailList.Add(new Contact.TypedValue(4, outlookContact.BusinessTelephoneNumber));
			if (!String.IsNullOrEmpty(outlookContact.BusinessTelephone2Number))
				emailList.Add(new Contact.TypedValue(4, outlookContact.BusinessTelephone2Number));
			if (!String.IsNullOrEmpty(outlookContact.MobilePhoneNumber))
				emailList.Add(new Contact.TypedValue(16, outlookContact.MobilePhoneNumber));
			if (!String.IsNullOrEmpty(outlookContact.CarTelephone))
				emailList.Add(new Contact.TypedValue(16, outlookContact.CarTelephone));
			if (!String.IsNullOrEmpty(outlookContact.CompanyNumber))
				emailList.Add(new Contact.TypedValue(64, outlookContact.CompanyNumber));
			if (!String.IsNullOrEmpty(outlookContact.HomeFaxNumber))
				emailList.Add(new Contact.TypedValue(10, outlookContact.HomeFaxNumber));
			if (!String.IsNullOrEmpty(outlookContact.HomeTelephoneNumber))
				emailList.Add(new Contact.TypedValue(2, outlookContact.HomeTelephoneNumber));
			if (!String.IsNullOrEmpty(outlookContact.HomeTelephone2Number))
				emailList.Add(new Contact.TypedValue(2, outlookContact.HomeTelephone2Number));
			phoneNumbers = emailList.ToArray();
			#endregion

			#region Addresses
			System.Collections.Generic.List<PostalAddress> addrList = new System.Collections.Generic.List<PostalAddress>();
			// Home uses type 2 and business type 4. An address is kept only when it is not empty.
			PostalAddress temp = new PostalAddress(2, "", "", outlookContact.HomeAddressStreet, outlookContact.HomeAddressCity, outlookContact.HomeAddressState, outlookContact.HomeAddressZipCode, outlookContact.HomeAddressCountry);
			if (!temp.IsEmpty) addrList.Add(temp);
			temp = new PostalAddress(4, "", "", outlookContact.BusinessAddressStreet, outlookContact.BusinessAddressCity, outlookContact.BusinessAddressState, outlookContact.BusinessAddressZipCode, outlookContact.BusinessAddressCountry);
			if (!temp.IsEmpty) addrList.Add(temp);
			mailAddresses = addrList.ToArray();
			#endregion
		}
		#endregion

		#region MeId
		/// <summary>
		/// Empty when there is no item or the item has no key.
		/// </summary>
		public override string MeId { get { return (outlookContact != null && outlookContact.ItemKey != null) ? outlookContact.ItemKey.ToString() : ""; } }
		#endregion

		#region Public properties
		public ContactItem OutlookCtc { get { return outlookContact; } }
		public bool NeedRefresh { get { return needRefresh; } set { needRefresh = value; } }
		#endregion
	}
}
