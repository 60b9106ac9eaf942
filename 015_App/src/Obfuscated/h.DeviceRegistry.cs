namespace h
{
    public class DeviceRegistry
    {
    }
}
