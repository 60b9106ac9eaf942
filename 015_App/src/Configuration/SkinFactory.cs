namespace Configuration
{
    public class SkinFactory
    {
    }
}
