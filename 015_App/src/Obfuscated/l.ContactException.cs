namespace l
{
    public class ContactException : System.Exception
    {
    }
}
