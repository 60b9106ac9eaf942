using System.Collections.Generic;
using System.IO;
using Configuration;

namespace App.Export
{

  /// <summary>
  /// Exports and prints contacts: as text, delimited text or vCard, or printed as a list or as
  /// memos.
  /// </summary>
  public class ContactExporter : DocumentExporter
  {
    /// <summary>
    /// The contacts iContacts, of which iSelected are selected (null for none).
    /// </summary>
    public ContactExporter(Contact[] iContacts, Contact[] iSelected)
    {
      formats = new ExportFormat[] { ExportFormat.VCard, ExportFormat.Text, ExportFormat.DelimitedText };
      exportStyle = ExportFormat.VCard;
      items.AddRange(iContacts);
      if (iSelected != null && iSelected.Length > 0)
      {
        selectedItems.AddRange(iSelected);
        Range = ExportRange.Selection;
        AllowSelection = true;
      }
    }

    /// <summary>
    /// The full name, then each phone number, e-mail and postal address.
    /// </summary>
    protected override string[] GetItemLines(object iItem)
    {
      Contact contact = (Contact)iItem;
      List<string> lines = new List<string>();
      lines.Add(contact.FullName);
      if (!string.IsNullOrEmpty(contact.Company))
      {
        lines.Add(contact.Company);
      }
      foreach (Contact.TypedValue number in contact.PhoneNumbers)
      {
        lines.Add(number.Value);
      }
      foreach (Contact.TypedValue mail in contact.EMails)
      {
        lines.Add(mail.Value);
      }
      foreach (Contact.PostalAddress address in contact.MailAddresses)
      {
        lines.Add(address.Value);
      }
      return lines.ToArray();
    }

    protected override bool ExportVCard(string iFile)
    {
      using (FileStream output = new FileStream(iFile, FileMode.Create, FileAccess.Write))
      {
        foreach (Contact contact in ExportedItems)
        {
          Connections.ContactVCard card = new Connections.ContactVCard();
          contact.WriteToVCard(card);
          card.Write(output);
        }
      }
      return true;
    }
  }
}
