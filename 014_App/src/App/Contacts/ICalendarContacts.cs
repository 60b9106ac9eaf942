namespace App.Contacts
{
    /// <summary>
    /// The contacts the calendar view may show beside its events (its field "contacts"); the
    /// view asks nothing of them yet.
    /// </summary>
    public interface ICalendarContacts
    {
    }
}
