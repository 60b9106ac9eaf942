namespace Connections
{
    public class ContactChanges2
    {
    }
}
