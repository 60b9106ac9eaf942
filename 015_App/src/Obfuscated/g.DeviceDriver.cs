namespace g
{
    public class DeviceDriver
    {
    }
}
