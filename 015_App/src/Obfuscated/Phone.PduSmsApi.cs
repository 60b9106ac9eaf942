namespace Phone
{
    public class PduSmsApi
    {
    }
}
