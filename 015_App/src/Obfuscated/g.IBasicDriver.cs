namespace g
{
    public interface IBasicDriver
    {
    }
}
