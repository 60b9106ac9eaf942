namespace Network
{
    public class DriverSession
    {
    }
}
