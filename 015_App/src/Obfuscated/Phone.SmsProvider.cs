namespace Phone
{
    public class SmsProvider
    {
    }
}
