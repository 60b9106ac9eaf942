namespace Configuration
{
    public class RepositoryEvent
    {
    }
}
