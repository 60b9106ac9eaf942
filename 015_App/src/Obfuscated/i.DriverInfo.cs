namespace i
{
    public class DriverInfo
    {
    }
}
