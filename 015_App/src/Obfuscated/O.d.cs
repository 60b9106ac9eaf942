namespace O
{
    public abstract class d
    {
    }
}
