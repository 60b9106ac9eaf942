/*
 * Converts between the device's raw contact record and a vCard field list, in both directions.
 * `FromRawContact` builds the card field by field: name, typed phone numbers, emails, groups, an
 * opaque value, a picture or avatar, a ringtone, a URL, addresses and organisation details. It
 * returns null when the name or the first number is missing. `ToRawContact` reads the same fields
 * back into a new raw record. It maps type parameters to the phone type constants and restores the
 * device address separators. The phone type constants are single bits of the device's type mask.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

using App.Configuration;
using App.Obex;

using smlBase = App.Configuration;
namespace App.Core
{
  public class VCard : smlBase.VCard
  {
    /// <summary>
    /// Bit flags: raw phone types are tested with `&amp;`, so a mask can carry several flags.
    /// `ToRawContact` writes back only a single flag per number.
    /// </summary>
    private const int PhoneTypeCell = 1;
    private const int PhoneTypeHome = 2;
    private const int PhoneTypeWork = 4;
    private const int PhoneTypeFax = 8;
    private const int PhoneTypePager = 16;
    private const int PhoneTypeVoice = 32;

    protected VCard() { }
    /// <summary>
    /// The cast requires the source card's `Fields` to be an `ArrayList`, otherwise it throws
    /// `InvalidCastException`.
    /// </summary>
    public VCard(smlBase.VCard vc)
    {
      fieldList = (ArrayList)vc.Fields;
    }

    public static VCard FromRawContact(
                                         ItemProvider.RawContact rawContact
                                        ,Dictionary<int, string> groups
                                        ,Dictionary<int, int> speedDials
                                        ,byte[] pictureContent)
    {
      VCard vCard= new VCard();
      
      #region Contact name & phone numbers
      // No name means no card; callers treat the null result as a parse failure.
      if (String.IsNullOrEmpty(rawContact.Name))
        return null;

      VCardField p = new VCardField("FN", rawContact.Name);
      vCard.AddField(p);

      // Only the first number must be present; later empty entries are skipped below.
      if (rawContact.PhoneNumbers == null
          || rawContact.PhoneNumbers.Length == 0 
          || String.IsNullOrEmpty(rawContact.PhoneNumbers[0]))
      {
        return null;
      }

      for (int i = 0; i < rawContact.PhoneNumbers.Length; i++)
      {
        string phone = rawContact.PhoneNumbers[i];
        if (!String.IsNullOrEmpty(phone))
        {
          p = new VCardField("TEL", phone);
          StringBuilder str = new StringBuilder();
          // With a type array present, it must have at least as many entries as `PhoneNumbers`.
          // The first matching flag in the order CELL, HOME, WORK, FAX, PAGER, VOICE wins, so mask
          // 5 (cell plus work) yields only "CELL". A mask of 0 matches nothing, and no TYPE
          // property is added.
          if (rawContact.PhoneTypes == null)
            str.Append("VOICE");
          else if ((rawContact.PhoneTypes[i] & PhoneTypeCell) == PhoneTypeCell)
            str.Append("CELL");
          else if ((rawContact.PhoneTypes[i] & PhoneTypeHome) == PhoneTypeHome)
          {
            if (str.Length > 0)
              str.Append(",");
            str.Append("HOME");
          }
          else if ((rawContact.PhoneTypes[i] & PhoneTypeWork) == PhoneTypeWork)
          {
            if (str.Length > 0)
              str.Append(",");
            str.Append("WORK");
          }
          else if ((rawContact.PhoneTypes[i] & PhoneTypeFax) == PhoneTypeFax)
          {
            if (str.Length > 0)
              str.Append(",");
            str.Append("FAX");
          }
          else if ((rawContact.PhoneTypes[i] & PhoneTypePager) == PhoneTypePager)
          {
            if (str.Length > 0)
              str.Append(",");
            str.Append("PAGER");
          }
          else if ((rawContact.PhoneTypes[i] & PhoneTypeVoice) == PhoneTypeVoice)
          {
            if (str.Length > 0)
              str.Append(",");
            str.Append("VOICE");
          }
          if (str.Length > 0)
            p.AddProperty(new VCardProperty("TYPE", str.ToString(), false));
          vCard.AddField(p);
        }

      }

      #endregion
      
      #region Contact emails
      if (rawContact.Emails != null && rawContact.Emails.Length > 0)
      {
        // The type depends on position: the first email gets "INTERNET,PREF", the second
        // "INTERNET,WORK", and any later one just "INTERNET".
        for (int i = 0; i < rawContact.Emails.Length; i++)
        {
          string email = rawContact.Emails[i];
          if (!String.IsNullOrEmpty(email))
          {
            p = new VCardField("EMAIL", email);
            StringBuilder str = new StringBuilder();
            str.Append("INTERNET");
            if (i == 0)
            {
              if (str.Length > 0)
                str.Append(",");
              str.Append("PREF");
            }
            else if (i == 1)
            {
              if (str.Length > 0)
                str.Append(",");
              str.Append("WORK");
            }
            if (str.Length > 0)
              p.AddProperty(new VCardProperty("TYPE", str.ToString(), true));
            vCard.AddField(p);
          }
          
        } 
      }
      #endregion

      #region Contact groups
      // Groups are only written when both the group table and the contact's group list are
      // present.
      if (groups != null && rawContact.Groups != null && 
          rawContact.Groups.Length > 0)
      {
        StringBuilder strGroupsNames = new StringBuilder();
        StringBuilder strGroupNumbers = new StringBuilder();
        foreach (uint groupNumber in rawContact.Groups)
        {
          // Group number 0 is skipped. The name is looked up by the low byte only, so number 259
          // uses table key 3 while CATEGORIES keeps "259"; a missing key throws
          // `KeyNotFoundException`.
          if (groupNumber != 0)
          {
            if (strGroupsNames.Length > 0)
              strGroupsNames.Append(", ");
            strGroupsNames.Append(groups[(int)(groupNumber & 255)]);
            if (strGroupNumbers.Length > 0)
              strGroupNumbers.Append(",");
            strGroupNumbers.Append(groupNumber.ToString());

          }
        }
        // CATEGORIES carries the group numbers that ToRawContact reads back; the group-name
        // property carries the names.
        if (strGroupsNames.Length > 0)
        {
          // vCard CATEGORIES
          p = new VCardField("CATEGORIES", strGroupNumbers.ToString());
          vCard.AddField(p);
          // Group names
          p = new VCardField("X-QUASATO-GROUP", strGroupsNames.ToString());
          vCard.AddField(p);
        }
      }
      #endregion
      
      #region Contact Unknown field
      // Always written, so `ToRawContact` can parse the value back.
      p = new VCardField("X-LG-UNKNOWN", rawContact.Unknown.ToString());
      vCard.AddField(p);
      #endregion
      
      // A picture contact gets an X-PHOTO uri plus a PHOTO field. PHOTO holds the bytes as BASE64,
      // with a MIME type taken from the path's extension, when bytes were supplied, and otherwise
      // the same path as a uri. Other picture kinds produce nothing here.
      switch(rawContact.PictureType)
      {
        case PictureKind.Picture:
          if (!String.IsNullOrEmpty(rawContact.PicturePath))
          {
            p = new VCardField("X-PHOTO", rawContact.PicturePath);
            p.AddProperty(new VCardProperty("VALUE", "uri"));
            vCard.AddField(p);
          }
          if (!String.IsNullOrEmpty(rawContact.PicturePath))
          {
            string picType = MimeTypes.GetMimeTypeForExtension(Path.GetExtension(
                                  rawContact.PicturePath));
            if (pictureContent != null)
            {
              p = new VCardField("PHOTO", pictureContent);
              p.AddProperty(new VCardProperty("TYPE", picType, true));
              p.AddProperty(new VCardProperty("ENCODING", "BASE64"));
            }
            else
            {
              p = new VCardField("PHOTO", rawContact.PicturePath);
              p.AddProperty(new VCardProperty("VALUE", "uri"));
            }
            vCard.AddField(p);
          }
          break;
        // Avatar contacts keep only the avatar path; no PHOTO field is written.
        case PictureKind.Avatar:
          if (!String.IsNullOrEmpty(rawContact.AvatarPath))
          {
            p = new VCardField("X-AVATAR", rawContact.AvatarPath);
            p.AddProperty(new VCardProperty("VALUE", "uri"));
            vCard.AddField(p);
          }
          
          break;
      }
      if (!String.IsNullOrEmpty(rawContact.RingtonePath))
      {
        p = new VCardField("X-MELODY", rawContact.RingtonePath);
        p.AddProperty(new VCardProperty("VALUE", "uri"));
        vCard.AddField(p);
      }
      
      if (!String.IsNullOrEmpty(rawContact.Url))
      {
        p = new VCardField("URL", rawContact.Url);
        vCard.AddField(p);
      }
      
      if (!String.IsNullOrEmpty(rawContact.AdrHome))
      {
        string contactAddress = rawContact.AdrHome;
        // The device separates address parts with `\x0001`, sometimes next to a newline. The
        // combined forms are replaced first so the newline does not survive, and each separator
        // becomes a vCard `;`.
        contactAddress = contactAddress.Replace("\n\x0001", ";");
        contactAddress = contactAddress.Replace("\x0001\n", ";");
        contactAddress = contactAddress.Replace("\x0001", ";");
        // Without any separator, the whole text is put in the street position, so "Main St"
        // becomes ";;Main St;;;".
        contactAddress = (contactAddress.Contains(";")) 
                          ? contactAddress
                          : String.Format(";;{0};;;", rawContact.AdrHome);
        p = new VCardField("ADR", contactAddress);
        p.AddProperty(new VCardProperty("TYPE", "dom,home,postal", true));
        vCard.AddField(p); 
      }
      
      if (!String.IsNullOrEmpty(rawContact.AdrWork))
      {
        string contactAddress = rawContact.AdrWork;
        contactAddress = contactAddress.Replace("\n\x0001", ";");
        contactAddress = contactAddress.Replace("\x0001\n", ";");
        contactAddress = contactAddress.Replace("\x0001", ";");
        contactAddress = (contactAddress.Contains(";")) 
                          ? contactAddress
                          : String.Format(";;{0};;;", rawContact.AdrWork);
        p = new VCardField("ADR", contactAddress);
        p.AddProperty(new VCardProperty("TYPE", "work,postal", true));
        vCard.AddField(p);
      }

      if (!String.IsNullOrEmpty(rawContact.Org))
      {
        // Commas are escaped with a backslash because a comma separates units in a vCard ORG
        // value.
        p = new VCardField("ORG", rawContact.Org.Replace(",", "\\,"));
        vCard.AddField(p);

      }
      
      if (!String.IsNullOrEmpty(rawContact.Job))
      {
        string companyTitle = rawContact.Job;
        p = new VCardField("TITLE", companyTitle);
        vCard.AddField(p);
      }
      if (!String.IsNullOrEmpty(rawContact.Note))
      {
        string note = rawContact.Note;
        p = new VCardField("NOTE", note);
        vCard.AddField(p);
      }
      return vCard;
    }

    /// <summary>
    /// Always creates a new record. Single-valued fields take the first matching vCard field and
    /// stay null when there is none.
    /// </summary>
    public void ToRawContact(out ItemProvider.RawContact rawContact)
    {
      rawContact = new ItemProvider.RawContact();

      VCardField[] props = GetFields("FN");
      rawContact.Name = (props != null && props.Length > 0) ? props[0].Text : null;

      #region Phone Numbers parse

      // Each TEL field fills the same index in both arrays. A type stays 0 when no known keyword
      // is found.
      props = GetFields("TEL");
      rawContact.PhoneNumbers = new string[props.Length];
      rawContact.PhoneTypes = new int[props.Length];
      for (int i = 0; i < props.Length; i++)
      {
        VCardField p = props[i];

        rawContact.PhoneNumbers[i] = p.Text;

        VCardProperty par = p.umGetParam("TYPE");
        if (par != null)
        {
          string v = par.Value;
          // Unlike the build direction, every check runs and later ones overwrite earlier ones. So
          // "CELL,VOICE" ends as `PhoneTypeVoice`, and OTHER also maps to voice.
          if (v.Contains("CELL"))
            rawContact.PhoneTypes[i] = PhoneTypeCell;
          if (v.Contains("HOME"))
            rawContact.PhoneTypes[i] = PhoneTypeHome;
          if (v.Contains("WORK"))
            rawContact.PhoneTypes[i] = PhoneTypeWork;
          if (v.Contains("FAX"))
            rawContact.PhoneTypes[i] = PhoneTypeFax;
          if (v.Contains("PAGER"))
            rawContact.PhoneTypes[i] = PhoneTypePager;
          if (v.Contains("VOICE") || v.Contains("OTHER"))
            rawContact.PhoneTypes[i] = PhoneTypeVoice;
        }
        else
        {
          // Without a TYPE parameter, the types are looked for as bare parameter names, with the
          // same last-match-wins order.
          foreach (VCardProperty param in p.Properties)
          {
            Debug.WriteLine(String.Format("Property {0} has param {1}",
                              p.Name, param.Name));
          }
          VCardProperty tmp = p.umGetParam("CELL");
          if (tmp != null)
          {
            rawContact.PhoneTypes[i] = PhoneTypeCell;
          }

          tmp = p.umGetParam("HOME");
          if (tmp != null)
          {
            rawContact.PhoneTypes[i] = PhoneTypeHome;
          }

          tmp = p.umGetParam("WORK");
          if (tmp != null)
          {
            rawContact.PhoneTypes[i] = PhoneTypeWork;
          }

          tmp = p.umGetParam("FAX");
          if (tmp != null)
          {
            rawContact.PhoneTypes[i] = PhoneTypeFax;
          }
          tmp = p.umGetParam("PAGER");
          if (tmp != null)
          {
            rawContact.PhoneTypes[i] = PhoneTypePager;
          }

          tmp = p.umGetParam("VOICE");
          if (tmp == null)
          {
            tmp = p.umGetParam("OTHER");
          }
          if (tmp != null)
          {
            rawContact.PhoneTypes[i] = PhoneTypeVoice;
          }

        }
      }
      #endregion

      #region Contact emails parse

      props = GetFields("EMAIL");
      rawContact.Emails = new string[props.Length];
      rawContact.EmailTypes = new int[props.Length];
      for (int i = 0; i < props.Length; i++)
      {
        VCardField p = props[i];

        rawContact.Emails[i] = p.Text;

        // Email types depend on position, not the TYPE value. When TYPE exists, the first email
        // gets 1 and the second 2, and the rest stay 0.
        VCardProperty par = p.umGetParam("TYPE");
        if (par != null)
        {
          if (i == 0)
            rawContact.EmailTypes[i] = PhoneTypeCell;
          if (i == 1)
            rawContact.EmailTypes[i] = PhoneTypeHome;
        }
      }
      #endregion

      #region Contact groups parse

      props = GetFields("CATEGORIES");
      if (props != null && props.Length > 0)
      {
        // One group for each comma-separated entry. Entries that fail to parse are left at 0.
        rawContact.Groups = new uint[props[0].Text.Split(',').Length];
        int i = 0;
        foreach (string s in props[0].Text.Split(','))
          uint.TryParse(s, out rawContact.Groups[i++]);
      }

      #endregion

      #region Contact Unknown field
      props = GetFields("X-LG-UNKNOWN");
      // A card without this field yields 0. A non-numeric value makes `UInt32.Parse` throw
      // `FormatException`.
      rawContact.Unknown = UInt32.Parse((props != null && props.Length > 0) 
        ? props[0].Text : "0");
      #endregion

      // The picture path comes from X-PHOTO, not PHOTO. When an X-AVATAR is also present, the
      // avatar kind overrides the picture kind.
      rawContact.PictureType = PictureKind.None;
      props = GetFields("X-PHOTO");
      rawContact.PicturePath = (props != null && props.Length > 0) ? props[0].Text : null;
      if (rawContact.PicturePath != null)
        rawContact.PictureType = PictureKind.Picture;
      props = GetFields("X-AVATAR");
      rawContact.AvatarPath = (props != null && props.Length > 0) ? props[0].Text : null;

      if (rawContact.AvatarPath != null)
        rawContact.PictureType = PictureKind.Avatar;

      props = GetFields("X-MELODY");
      rawContact.RingtonePath = (props != null && props.Length > 0) ? props[0].Text : null;

      props = GetFields("URL");
      rawContact.Url = (props != null && props.Length > 0) ? props[0].Text : null;

      props = GetFields("ADR");
      for (int i = 0; i < props.Length; i++)
      {
        VCardField p = props[i];
        string adr = p.Text;
        // Device separators and vCard `;` are all first collapsed to the placeholder `¤`, and then
        // every placeholder becomes `\n\x0001`. Doing it in one pass keeps a separator that is
        // already in device form from being doubled. For example ";;Main St" turns into two
        // separators followed by "Main St".
        adr = adr.Replace("\n\x0001", "¤");
        adr = adr.Replace("\x0001\n", "¤");
        adr = adr.Replace("\x0001", "¤");
        adr = adr.Replace(";", "¤");
        adr = adr.Replace("¤", "\n\x0001");

        // A TYPE containing HOME or WORK, in any case, selects the target, and one address may
        // fill both. Later ADR fields overwrite earlier ones.
        VCardProperty par = p.umGetParam("TYPE");
        if (par != null)
        {
          string v = par.Value;
          if (v.ToUpper().Contains("HOME"))
          {
            rawContact.AdrHome = adr;
          }
          if (v.ToUpper().Contains("WORK"))
          {
            rawContact.AdrWork = adr;
          }
        } 
        else
        {
          // Without a TYPE, position decides: the first address is home, the second is work, and
          // later ones are ignored.
          if (i == 0)
          {
            rawContact.AdrHome = adr;
          }
          if (i == 1)
          {
            rawContact.AdrWork = adr;
          }
        }
      }

      props = GetFields("ORG");
      rawContact.Org = (props != null && props.Length > 0) ? props[0].Text : null;

      props = GetFields("TITLE");
      rawContact.Job = (props != null && props.Length > 0) ? props[0].Text : null;

      props = GetFields("NOTE");
      rawContact.Note = (props != null && props.Length > 0) ? props[0].Text : null;
    }
  }
}
