namespace Phone
{
    public class SmsMessageSource
    {
    }
}
