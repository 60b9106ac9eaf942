namespace O
{
    public class AckMessage
    {
    }
}
