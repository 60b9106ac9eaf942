/*
 * Loads the contacts stored on the SIM into the store. `Load` empties the store, resets the device
 * contact access, reads the raw entries and converts each one with no groups, speed dials or
 * picture. If the reset or the read fails, it returns silently with the store empty.
 */
using System.Collections.Generic;

using App.Core;
using SmartConnect;

namespace App.Contacts.Sim
{
  public class SimContacts : ContactStore
  {
    public SimContacts()
    {
      source = ContactStorage.Sim;
      sourceName = "Sim";
      entriesCapacity = 50;
    }

    public override void Load()
    {
      bool bOutcome = false;
      Dictionary<int, ItemProvider.RawContact> simItems = null;

      this.Clear(); 
      
      #region Init Backend Com
      // The reset must succeed before `GetContactNames` is called; otherwise nothing is read.
      bOutcome = DeviceSession.ResetContacts();
      if (bOutcome == false)
        return;
      #endregion
      
      bOutcome = DeviceSession.GetContactNames(out simItems);
      if (bOutcome == false)
        return;

      foreach (int recordId in simItems.Keys)
      {
        // Passing null groups makes `FromRawContact` skip the group fields, and null picture bytes
        // mean no embedded photo.
        VCard vCard = VCard.FromRawContact(simItems[recordId], null, null,
                                       null);
        if (vCard != null)
          AddContact(recordId.ToString(), vCard);
        else
          throw new ContactParseException("An error has occured during parsing an SIM contact!");
      }
    }
  }
}
