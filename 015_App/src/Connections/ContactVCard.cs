namespace Connections
{
    /// <summary>
    /// Electronic business card of a contact: the vCard of 010 (App.Configuration.VCard) under the
    /// engine's name.
    /// </summary>
    public class ContactVCard : App.Configuration.VCard
    {
        public ContactVCard()
        {
        }
    }
}
