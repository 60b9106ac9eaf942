/*
 * Maintains a set of phonebook contacts as vCards, keyed by a string record id. Each concrete
 * store fills itself from the device through `Load`, adding entries through `AddContact`, and
 * records which storage it reads from and how many entries that storage can hold.
 */
using System.Collections.Generic;

using App.Core;
using App.Phonebook;

namespace App.Contacts
{
  public abstract class ContactStore : Dictionary<string, VCard>
  {

    public enum ContactStorage
    {
      Sim = 0,
      PhoneMemory = 1
    }

    protected ContactStore() { }

    #region Public Methods

    /// <summary>
    /// Null or empty ids and null cards are rejected with `PhonebookException` before reaching the
    /// dictionary; a duplicate id still throws `ArgumentException` from `Dictionary.Add`.
    /// </summary>
    public void AddContact(string keyId, VCard vCard)
    {
      if (string.IsNullOrEmpty(keyId))
        throw new PhonebookException("Can't add contact whith Null or Empty keyId!");

      if (vCard == null)
        throw new PhonebookException("Can't add contact whith Null content!");

      this.Add(keyId, vCard);
    }

    public abstract void Load();
    #endregion

    #region Public Properties

    /// <summary>
    /// Holds the default set by the subclass constructor until a `Load` overwrites it with the
    /// value reported by the device.
    /// </summary>
    public int Caps_EntriesCapacity
    {
      get { return entriesCapacity; }
      set { entriesCapacity = value; }
    }

    public ContactStorage Source
    {
      get { return source; }
    }
    #endregion

    #region Protected members
    protected ContactStorage source;
    protected string sourceName;
    protected int entriesCapacity;
    #endregion
  }
}
