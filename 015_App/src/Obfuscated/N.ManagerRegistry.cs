namespace N
{
    public class ManagerRegistry
    {
    }
}
