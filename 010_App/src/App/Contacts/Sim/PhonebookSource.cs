namespace App.Contacts.Sim
{
    /// <summary>
    /// A message or phonebook memory of the phone: the phone's own (ME), the SIM's (SM), or both
    /// seen as one (MT).
    /// </summary>
    public enum PhonebookSource
    {
        None,
        Phone,
        Sim,
        Mixed
    }
}
