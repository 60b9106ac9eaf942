namespace o
{
    public class RasDeviceInfo
    {
    }
}
