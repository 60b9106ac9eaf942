namespace l
{
    public class LocalizedStrings
    {
    }
}
