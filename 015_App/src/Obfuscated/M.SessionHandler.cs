namespace M
{
    public class SessionHandler
    {
    }
}
