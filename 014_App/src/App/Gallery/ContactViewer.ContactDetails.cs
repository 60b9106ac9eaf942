using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ConnectionParameters;
using Configuration;

namespace App.Gallery
{
  public partial class ContactViewer
  {
    /// <summary>
    /// Lays out iContact: its picture on the right, its names, then a block each for its phone
    /// numbers, e-mails, addresses and web pages, and its note; the fields iCaps does not keep are
    /// left out.
    /// </summary>
    private void LayOutContact(k.Capabilities iCaps, Contact iContact)
    {
      this.ClearControls();
      addressRows.Clear();
      if (iContact == null)
      {
        return;
      }
      int width = this.ClientSize.Width;
      int valuesRight = width;
      currentTop = this.namesLabel.Top;
      contactImage = iContact.Picture;
      Rectangle pictureRect = Rectangle.Empty;
      if (contactImage != null)
      {
        pictureRect = this.GetPictureRectangle();
        pictureBox = new PictureBox();
        pictureBox.Bounds = pictureRect;
        pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
        pictureBox.Image = contactImage;
        this.Controls.Add(pictureBox);
        valuesRight = pictureRect.Left - 10;
      }

      StringBuilder names = new StringBuilder();
      StringBuilder values = new StringBuilder();
      AddLine(names, values, "LB_FULLNAME", iContact.FullName, iCaps, k.Capabilities.CapabilityFlag.FullName, valuesRight);
      AddLine(names, values, "LB_NAME", iContact.Name, iCaps, k.Capabilities.CapabilityFlag.Name, valuesRight);
      AddLine(names, values, "LB_FIRSTNAME", iContact.FirstName, iCaps, k.Capabilities.CapabilityFlag.FirstName, valuesRight);
      AddLine(names, values, "LB_NICKNAME", iContact.Nickname, iCaps, k.Capabilities.CapabilityFlag.Nickname, valuesRight);
      AddLine(names, values, "LB_COMPANY", iContact.Company, iCaps, k.Capabilities.CapabilityFlag.Company, valuesRight);
      AddLine(names, values, "LB_JOBTITLE", iContact.JobTitle, iCaps, k.Capabilities.CapabilityFlag.JobTitle, valuesRight);
      if (iContact.Birthday != DateTime.MinValue)
      {
        AddLine(names, values, "LB_BIRTHDAY", iContact.Birthday.ToLongDateString(), iCaps, k.Capabilities.CapabilityFlag.BIRTHDAY, valuesRight);
      }
      this.namesLabel.Text = names.ToString();
      this.valuesLabel.Text = values.ToString();
      this.Controls.Add(this.namesLabel);
      this.Controls.Add(this.valuesLabel);
      currentTop = this.namesLabel.Top + (CountOccurrences(this.namesLabel.Text, "\n") + 1) * lineHeight + 10;
      if (pictureBox != null && pictureRect.Bottom + 10 > currentTop)
      {
        currentTop = pictureRect.Bottom + 10;
      }

      if (iContact.PhoneNumbers.Length > 0)
      {
        separator1 = AddBlock("LB_PHONES", "f_Sep1", iContact.PhoneNumbers, out extraLabel1, out extraLabel2, width);
      }
      if (iContact.EMails.Length > 0)
      {
        separator2 = AddBlock("LB_EMAILS", "f_Sep2", iContact.EMails, out extraLabel3, out extraLabel4, width);
      }
      int index = 0;
      foreach (Contact.PostalAddress address in iContact.MailAddresses)
      {
        EasyLine line = CreateSeparator(GetAddressTypeLabel(address.AddrType) + " " + Localize("LB_ADDRESS"), "f_Adr" + index, 10, currentTop, width - 20, 100);
        this.Controls.Add(line);
        currentTop += line.Height;
        Label addressNames = CreateLabel("f_AdrNames" + index, 16, currentTop, true);
        Label addressValues = CreateLabel("f_AdrValues" + index, 99, currentTop, false);
        addressNames.Text = Localize("LB_ADDRESS");
        addressValues.Text = address.Value;
        this.Controls.Add(addressNames);
        this.Controls.Add(addressValues);
        addressRows.Add(new AddressRow(line, addressNames, addressValues));
        currentTop += (CountOccurrences(address.Value ?? "", "\n") + 1) * lineHeight + 10;
        index++;
      }
      if (iContact.Urls.Length > 0)
      {
        separator3 = AddBlock("LB_WEB", "f_Sep3", iContact.Urls, out extraLabel5, out extraLabel6, width);
      }
      if (!string.IsNullOrEmpty(iContact.Note))
      {
        separator4 = CreateSeparator(Localize("LB_NOTE"), "f_Sep4", 10, currentTop, width - 20, 100);
        this.Controls.Add(separator4);
        currentTop += separator4.Height;
        extraLabel7 = CreateLabel("f_NoteNames", 16, currentTop, true);
        extraLabel8 = CreateLabel("f_NoteValues", 99, currentTop, false);
        extraLabel8.Text = iContact.Note;
        this.Controls.Add(extraLabel7);
        this.Controls.Add(extraLabel8);
      }
    }

    private void AddLine(StringBuilder ioNames, StringBuilder ioValues, string iLabel, string iValue, k.Capabilities iCaps, k.Capabilities.CapabilityFlag iFlag, int iRight)
    {
      if (string.IsNullOrEmpty(iValue) || (iCaps != null && !iCaps.IsSupported(iFlag)))
      {
        return;
      }
      if (ioNames.Length > 0)
      {
        ioNames.Append("\n");
        ioValues.Append("\n");
      }
      ioNames.Append(Localize(iLabel));
      ioValues.Append(TruncateText(this.valuesLabel.Font, this.valuesLabel.Left, iValue, iRight));
    }

    /// <summary>
    /// A titled block of typed values: the kinds on the left, the values on the right.
    /// </summary>
    private EasyLine AddBlock(string iTitle, string iName, Contact.TypedValue[] iValues, out Label oNames, out Label oValues, int iWidth)
    {
      EasyLine line = CreateSeparator(Localize(iTitle), iName, 10, currentTop, iWidth - 20, 100);
      this.Controls.Add(line);
      currentTop += line.Height;
      oNames = CreateLabel(iName + "Names", 16, currentTop, true);
      oValues = CreateLabel(iName + "Values", 99, currentTop, false);
      StringBuilder names = new StringBuilder();
      StringBuilder values = new StringBuilder();
      foreach (Contact.TypedValue value in iValues)
      {
        if (values.Length > 0)
        {
          names.Append("\n");
          values.Append("\n");
        }
        names.Append(GetAddressTypeLabel(value.AddrType));
        values.Append(TruncateText(oValues.Font, oValues.Left, value.Value, iWidth));
      }
      oNames.Text = names.ToString();
      oValues.Text = values.ToString();
      this.Controls.Add(oNames);
      this.Controls.Add(oValues);
      currentTop += iValues.Length * lineHeight + 10;
      return line;
    }
  }
}
