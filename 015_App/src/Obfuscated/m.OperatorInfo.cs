namespace m
{
    public class OperatorInfo
    {
    }
}
