namespace n
{
    public class ContactMemory
    {
    }
}
