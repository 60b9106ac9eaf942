namespace g
{
    public class Pdu
    {
    }
}
