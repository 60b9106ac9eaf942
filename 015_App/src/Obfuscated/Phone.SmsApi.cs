namespace Phone
{
    public class SmsApi
    {
    }
}
