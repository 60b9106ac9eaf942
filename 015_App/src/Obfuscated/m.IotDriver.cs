namespace m
{
    public class IotDriver
    {
    }
}
