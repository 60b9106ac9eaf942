namespace App.Sims
{
    public abstract class ContactsStore
    {
    }
}
