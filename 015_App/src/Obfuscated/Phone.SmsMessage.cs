namespace Phone
{
    public class SmsMessage
    {
    }
}
