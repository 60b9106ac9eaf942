namespace p
{
    public class DeviceCall
    {
    }
}
