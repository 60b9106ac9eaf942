namespace Phone
{
    public enum SmsStatus
    {
    }
}
