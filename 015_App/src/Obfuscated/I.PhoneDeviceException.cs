namespace I
{
    public class PhoneDeviceException : System.Exception
    {
    }
}
