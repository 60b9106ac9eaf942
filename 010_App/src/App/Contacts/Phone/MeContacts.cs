/*
 * Loads the contacts kept in phone memory through the device session and turns each into a vCard.
 * `Load` first empties the store, then reads the entry capacity, the group list and the raw
 * contacts in that order. If any of these reads fails, it logs an error and returns with the store
 * still empty. Each raw contact is then converted together with the group names and its picture
 * bytes, and stored under its record id as a decimal string. A contact that cannot be converted
 * stops the load with an exception, and the contacts already added stay in the store.
 */
using System;
using System.Collections.Generic;

using App.Contacts2;
using App.Core;
using SmartConnect;

namespace App.Contacts.Phone
{
  public class MeContacts : ContactStore
  {
    public MeContacts()
    {
      source = ContactStorage.PhoneMemory;
      sourceName = "Me";
      // Initial capacity, replaced by the device value when `Load` runs.
      entriesCapacity = 500;
    }

    public override void Load()
    {
      bool bOutcome = false;

      Dictionary<int, string> meGroups = null;
      Dictionary<int, int> meSpeedDials = null;
      Dictionary<int, ItemProvider.RawContact> meItems = null;

      this.Clear();
      // `GetEntriesCapacity` writes straight into the inherited `entriesCapacity` field.
      bOutcome = DeviceSession.GetEntriesCapacity(out entriesCapacity);
      if (bOutcome == false)
      {
        Log.LogError("LgBridge, ReadMeContactsInfo returns error!");
        return;
      }
      bOutcome = DeviceSession.GetGroupList(out meGroups);
      if (bOutcome == false)
      {
        Log.LogError("LgBridge, ReadMeContactsGroups returns error!");
        return;
      }
      bOutcome = DeviceSession.GetContacts(out meItems);
      if (bOutcome == false)
      {
        Log.LogError("LgBridge, ReadMeContactsItems returns error!");
        return;
      }

      // Each record id becomes the dictionary key as text, for example id 12 is stored under "12".
      foreach (int recordId in meItems.Keys)
      {
        byte[] pictureContent;
       
        // Picture bytes are fetched only when a picture path is set. If the read fails, the
        // contact is still added, and `FromRawContact` then writes the path as a uri instead of
        // embedded data.
        if (!String.IsNullOrEmpty(meItems[recordId].PicturePath))
        {
          if (!DeviceSession.GetContactPhoto(recordId, out pictureContent))
          {
            pictureContent = null;
            Log.LogError("Unable to read the ME Photo for contact Id: 0x{0:X4}",
                         new object[] { recordId });
          }
        }
        else if (meItems[recordId].AvatarPath != null)
        {
          pictureContent = null;
        }
        else
        {
          pictureContent = null;
        }

        VCard vCard = VCard.FromRawContact(meItems[recordId], meGroups, meSpeedDials,
                                                   pictureContent);
        // `FromRawContact` returns null when the name or the first phone number is empty, and that
        // case aborts the whole load.
        if (vCard != null)
          AddContact(recordId.ToString(), vCard);
        else
          throw new ContactParseException("An error has occured during parsing an ME contact!");
      }
    }
  }
}
