namespace L
{
    public class PhoneContactRecord
    {
    }
}
